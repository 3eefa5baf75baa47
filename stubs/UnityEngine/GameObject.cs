// Stand-in for UnityEngine.GameObject: a named node of the scene with a Transform, components, layer, tag and
// active state (Unity 4's `active` included). Instances of placeholder prefabs answer child and component look-ups
// with blank parts, so code that expects art can run.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool _activeSelf = true;
		internal bool placeholder;
		internal bool isAsset;
		private Transform _transform;

		public int layer;
		public string tag = "Untagged";

		public GameObject() : this( "New Game Object" )
		{
		}

		public GameObject( string p_name ) : this( p_name, Engine.creatingAsset )
		{
		}

		private GameObject( string p_name, bool p_isAsset )
		{
			name = p_name;
			isAsset = p_isAsset;
			_transform = (Transform)AddComponent( typeof( Transform ) );
			if ( !isAsset ) Engine.Register( this );
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return _transform; } }
		public Renderer renderer { get { return (Renderer)GetComponent( typeof( Renderer ) ); } }
		public Camera camera { get { return (Camera)GetComponent( typeof( Camera ) ); } }
		public Collider collider { get { return (Collider)GetComponent( typeof( Collider ) ); } }
		public Light light { get { return (Light)GetComponent( typeof( Light ) ); } }

		/// <summary>Whether this object itself is active. As in the engine the game was written for, an object's
		/// active state is its own: switching a parent off leaves its children as they are (SetActiveRecursively
		/// switches a whole subtree).</summary>
		internal bool isActive
		{
			get { return _activeSelf && !_destroyed; }
		}

		public bool active
		{
			get { return isActive; }
			set { SetActive( value ); }
		}

		public void SetActive( bool p_value )
		{
			if ( _activeSelf == p_value ) return;
			_activeSelf = p_value;
			Engine.ActiveChanged( this, p_value );
		}

		public void SetActiveRecursively( bool p_value )
		{
			SetActive( p_value );
			foreach ( Transform child in _transform ) child.gameObject.SetActiveRecursively( p_value );
		}

		public Component AddComponent( Type p_type )
		{
			Component component = Engine.CreateComponent( this, p_type );
			components.Add( component );
			Engine.ComponentAdded( component );
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent( typeof( T ) );
		}

		public Component AddComponent( string p_className )
		{
			Type type = Engine.FindType( p_className );
			return type == null ? null : AddComponent( type );
		}

		public Component GetComponent( Type p_type )
		{
			foreach ( Component c in components )
			{
				if ( !c._destroyed && p_type.IsInstanceOfType( c ) ) return c;
			}
			if ( !placeholder || p_type.IsAbstract || !typeof( Component ).IsAssignableFrom( p_type ) ) return null;
			// A blank part: a renderer of a placeholder draws with a blank material.
			Component blank = AddComponent( p_type );
			if ( blank is Renderer ) ( (Renderer)blank ).sharedMaterial = new Material( (Shader)null );
			return blank;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent( typeof( T ) );
		}

		public Component GetComponent( string p_type )
		{
			foreach ( Component c in components )
			{
				if ( !c._destroyed && ( c.GetType().Name == p_type || c.GetType().FullName == p_type ) ) return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return GetComponentsInChildren<T>( false );
		}

		public T[] GetComponentsInChildren<T>( bool p_includeInactive ) where T : Component
		{
			List<T> found = new List<T>();
			CollectInChildren( found, p_includeInactive );
			return found.ToArray();
		}

		private void CollectInChildren<T>( List<T> p_found, bool p_includeInactive ) where T : Component
		{
			foreach ( Component c in components )
			{
				if ( !c._destroyed && c is T && ( p_includeInactive || isActive ) ) p_found.Add( (T)c );
			}
			foreach ( Transform child in _transform ) child.gameObject.CollectInChildren( p_found, p_includeInactive );
		}

		public static GameObject Find( string p_name )
		{
			foreach ( GameObject go in Engine.SceneObjects() )
			{
				if ( !go.isActive ) continue;
				if ( p_name.Contains( "/" ) )
				{
					if ( go.transform.parent == null )
					{
						Transform found = go.transform.Find( p_name.Substring( p_name.IndexOf( '/' ) + 1 ) );
						if ( go.name == p_name.Substring( 0, p_name.IndexOf( '/' ) ) && found != null ) return found.gameObject;
					}
				}
				else if ( go.name == p_name ) return go;
			}
			return null;
		}

		public static GameObject FindWithTag( string p_tag )
		{
			GameObject[] found = FindGameObjectsWithTag( p_tag );
			return found.Length > 0 ? found[ 0 ] : null;
		}

		public static GameObject[] FindGameObjectsWithTag( string p_tag )
		{
			// FindWithTag and FindGameObjectsWithTag give null or an empty array for any tag here;
			// Unity throws for a tag that is not defined in its tag list.
			List<GameObject> found = new List<GameObject>();
			foreach ( GameObject go in Engine.SceneObjects() )
			{
				if ( go.isActive && go.tag == p_tag ) found.Add( go );
			}
			return found.ToArray();
		}

		public static GameObject CreatePrimitive( PrimitiveType p_type )
		{
			GameObject go = new GameObject( p_type.ToString() );
			// The cube mesh built here has eight vertices shared by all faces, while Unity's
			// primitive cube has 24, four per face, so vertex counts and normals differ.
			go.AddComponent<MeshFilter>().mesh = Mesh.Cube();
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material( Shader.Find( "Diffuse" ) );
			go.AddComponent<BoxCollider>();
			return go;
		}

		/// <summary>Copies this object, its components (field by field) and its children; references between them
		/// are pointed at the copies.</summary>
		internal GameObject Clone( Transform p_parent )
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree( p_parent, map );
			foreach ( KeyValuePair<Object, Object> pair in map )
			{
				if ( pair.Value is Component && !( pair.Value is Transform ) ) Engine.CopyFields( (Component)pair.Key, (Component)pair.Value, map );
			}
			foreach ( KeyValuePair<Object, Object> pair in map )
			{
				if ( pair.Value is Component && !( pair.Value is Transform ) ) Engine.ComponentAdded( (Component)pair.Value );
			}
			return copy;
		}

		private GameObject CloneTree( Transform p_parent, Dictionary<Object, Object> p_map )
		{
			// Unity's Instantiate adds "(Clone)" to the name of any copied root; here only a copy
			// of an asset made with no parent gets it, so copying a scene object keeps its name.
			GameObject copy = new GameObject( p_parent == null && isAsset ? name + "(Clone)" : name, false );
			copy.layer = layer;
			copy.tag = tag;
			copy._activeSelf = _activeSelf;
			copy.placeholder = placeholder;
			p_map[ this ] = copy;
			p_map[ transform ] = copy.transform;
			copy.transform.SetParent( p_parent, false );
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach ( Component c in components )
			{
				if ( c is Transform || c._destroyed ) continue;
				Component cc = Engine.CreateComponent( copy, c.GetType() );
				copy.components.Add( cc );
				p_map[ c ] = cc;
			}
			foreach ( Transform child in transform ) child.gameObject.CloneTree( copy.transform, p_map );
			return copy;
		}

		internal override void DestroyNow()
		{
			if ( _destroyed ) return;
			foreach ( Transform child in transform ) child.gameObject.DestroyNow();
			foreach ( Component c in components.ToArray() ) c.DestroyNow();
			_transform.SetParent( null, false );
			base.DestroyNow();
			Engine.Unregister( this );
		}
	}
}
