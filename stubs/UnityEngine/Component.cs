// Stand-in for UnityEngine.Component: a part attached to a GameObject, with the engine's shortcut properties.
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

		public override string name
		{
			get { return _gameObject.name; }
			set { _gameObject.name = value; }
		}

		public T GetComponent<T>() where T : Component
		{
			return _gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return _gameObject.GetComponentsInChildren<T>();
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
