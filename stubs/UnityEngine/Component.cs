// Stand-in for UnityEngine.Component: a part attached to a GameObject, with the engine's shortcut properties.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		private readonly GameObject _gameObject;

		public Component()
		{
			_gameObject = Engine.constructingFor;
		}

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }
		public Renderer renderer { get { return _gameObject.renderer; } }
		public Camera camera { get { return _gameObject.camera; } }
		public Collider collider { get { return _gameObject.collider; } }
		public Rigidbody rigidbody { get { return _gameObject.rigidbody; } }
		public AudioSource audio { get { return _gameObject.audio; } }
		public Light light { get { return _gameObject.light; } }
		public Animation animation { get { return _gameObject.animation; } }

		public override string name
		{
			get { return _gameObject.name; }
			set { _gameObject.name = value; }
		}

		public string tag
		{
			get { return _gameObject.tag; }
			set { _gameObject.tag = value; }
		}

		public Component GetComponent( Type p_type )
		{
			return _gameObject.GetComponent( p_type );
		}

		public T GetComponent<T>() where T : Component
		{
			return _gameObject.GetComponent<T>();
		}

		public Component GetComponent( string p_type )
		{
			return _gameObject.GetComponent( p_type );
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return _gameObject.GetComponentsInChildren<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return _gameObject.GetComponentInChildren<T>();
		}

		public void SendMessage( string p_method, object p_value )
		{
			_gameObject.SendMessage( p_method, p_value );
		}

		internal override void DestroyNow()
		{
			if ( _destroyed ) return;
			Engine.ComponentRemoved( this );
			base.DestroyNow();
			_gameObject.components.Remove( this );
		}
	}

	/// <summary>Stand-in for UnityEngine.Behaviour: a component that can be switched off.</summary>
	public class Behaviour : Component
	{
		private bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if ( _enabled == value ) return;
				_enabled = value;
				Engine.EnabledChanged( this );
			}
		}
	}
}
