// Stand-in for UnityEngine.Object: the base of every engine object, with the engine's "destroyed equals null"
// comparison, deferred Destroy, DontDestroyOnLoad and Instantiate.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private static int _nextId = 1;
		private readonly int _id = _nextId++;
		internal bool _destroyed;
		internal bool _keepOnLoad;
		private string _name = "";

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		public override int GetHashCode()
		{
			return _id;
		}

		public override bool Equals( object p_other )
		{
			return ReferenceEquals( this, p_other ) || ( p_other == null && _destroyed );
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		private static bool IsNull( Object p_object )
		{
			return ReferenceEquals( p_object, null ) || p_object._destroyed;
		}

		public static bool operator ==( Object p_a, Object p_b )
		{
			if ( IsNull( p_a ) || IsNull( p_b ) ) return IsNull( p_a ) && IsNull( p_b );
			return ReferenceEquals( p_a, p_b );
		}

		public static bool operator !=( Object p_a, Object p_b )
		{
			return !( p_a == p_b );
		}

		public static implicit operator bool( Object p_object )
		{
			return !IsNull( p_object );
		}

		public static void Destroy( Object p_object )
		{
			Destroy( p_object, 0f );
		}

		public static void Destroy( Object p_object, float p_delay )
		{
			if ( IsNull( p_object ) ) return;
			Engine.ScheduleDestroy( p_object, Time.time + p_delay );
		}

		public static void DestroyImmediate( Object p_object )
		{
			if ( IsNull( p_object ) ) return;
			p_object.DestroyNow();
		}

		internal virtual void DestroyNow()
		{
			_destroyed = true;
		}

		public static void DontDestroyOnLoad( Object p_object )
		{
			if ( IsNull( p_object ) ) return;
			GameObject go = p_object as GameObject;
			if ( p_object is Component ) go = ( (Component)p_object ).gameObject;
			// A child or its component marks its root to be kept; the engine keeps only root
			// objects and warns about others.
			if ( go != null ) go.transform.root.gameObject._keepOnLoad = true;
			else p_object._keepOnLoad = true;
		}

		public static Object Instantiate( Object p_original )
		{
			if ( p_original is GameObject ) return ( (GameObject)p_original ).Clone( null );
			if ( p_original is Component ) return ( (Component)p_original ).gameObject.Clone( null ).GetComponent( p_original.GetType() );
			if ( p_original is Material ) return new Material( (Material)p_original );
			// The copy keeps the original's id, so its hash code, whereas the engine gives every
			// new object a new instance id.
			Object copy = (Object)p_original.MemberwiseClone();
			copy._destroyed = false;
			return copy;
		}

		public static Object[] FindObjectsOfType( Type p_type )
		{
			List<Object> found = new List<Object>();
			foreach ( GameObject go in Engine.SceneObjects() )
			{
				if ( !go.isActive ) continue;
				if ( p_type.IsInstanceOfType( go ) ) found.Add( go );
				foreach ( Component c in go.components )
				{
					if ( p_type.IsInstanceOfType( c ) ) found.Add( c );
				}
			}
			return found.ToArray();
		}
	}
}
