// The stand-in engine's own loop (not a Unity class): it keeps the scene, calls the scripts' messages in the
// engine's order each frame, runs coroutines, deferred Destroy and level loads, and prints the log. The
// player program drives it one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		private static readonly List<GameObject> _objects = new List<GameObject>();
		private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		private static readonly List<KeyValuePair<Object, float>> _destroys = new List<KeyValuePair<Object, float>>();
		private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
		/// <summary>The colliders of the scene, for the physics queries.</summary>
		internal static readonly List<Collider> colliders = new List<Collider>();
		/// <summary>The cameras of the scene, for the renderers' visibility.</summary>
		internal static readonly List<Camera> cameras = new List<Camera>();
		private static float _fixedTimeAccumulator;
		private static string _pendingLevel;

		internal static bool creatingAsset;
		internal static GameObject constructingFor;

		/// <summary>Where Debug.Log and the engine's own lines go.</summary>
		public static TextWriter output = Console.Out;

		/// <summary>Builds the named scene; set by the player. Returns false for a scene it doesn't know.</summary>
		public static Func<string, bool> sceneBuilder;

		public static bool quitRequested { get; internal set; }

		/// <summary>Forgets the whole scene and the engine's state, so a new run starts clean.</summary>
		public static void Reset()
		{
			_objects.Clear();
			colliders.Clear();
			cameras.Clear();
			Physics.changes++;
			_behaviours.Clear();
			_coroutines.Clear();
			_destroys.Clear();
			_fixedTimeAccumulator = 0f;
			_pendingLevel = null;
			quitRequested = false;
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Resources.Reset();
			GUI.Reset();
		}

		public static void Log( string p_line )
		{
			output.WriteLine( "[" + Time.frameCount + "] " + p_line.Replace( "\n", "\n    " ) );
			output.Flush();
		}

		/// <summary>Loads a scene now: the objects not kept by DontDestroyOnLoad go, then the scene builder runs.</summary>
		public static void LoadScene( string p_name )
		{
			foreach ( GameObject go in _objects.ToArray() )
			{
				if ( go.transform.parent == null && !go._keepOnLoad ) go.DestroyNow();
			}
			if ( sceneBuilder == null || !sceneBuilder( p_name ) )
			{
				Log( "Error: Level '" + p_name + "' couldn't be loaded because it has not been added to the build settings." );
				return;
			}
			foreach ( MonoBehaviour mb in _behaviours.ToArray() )
			{
				if ( IsRunning( mb ) ) Send( mb, "OnLevelWasLoaded", 0 );
			}
		}

		/// <summary>A blank scene object, as an instance of a placeholder prefab: it answers child and component
		/// look-ups with blank parts.</summary>
		public static GameObject Placeholder( string p_name )
		{
			GameObject go = new GameObject( p_name );
			go.placeholder = true;
			return go;
		}

		internal static void RequestLevel( string p_name )
		{
			_pendingLevel = p_name;
		}

		internal static void RequestQuit()
		{
			quitRequested = true;
		}

		/// <summary>Runs one frame: Start, FixedUpdate steps, Update, coroutines, LateUpdate, OnGUI, then the
		/// end of frame (deferred destroys and level load).</summary>
		public static void Frame()
		{
			Time.Advance();
			RunStarts();
			_fixedTimeAccumulator += Time.deltaTime;
			while ( _fixedTimeAccumulator >= Time.fixedDeltaTime )
			{
				_fixedTimeAccumulator -= Time.fixedDeltaTime;
				CallAll( "FixedUpdate" );
			}
			RunStarts();
			CallAll( "Update" );
			ResumeCoroutines();
			CallAll( "LateUpdate" );
			GUI.RunFrame( () => CallAll( "OnGUI" ) );
			for ( int i = 0; i < _destroys.Count; i++ )
			{
				if ( _destroys[ i ].Value <= Time.time )
				{
					Object o = _destroys[ i ].Key;
					_destroys.RemoveAt( i-- );
					o.DestroyNow();
				}
			}
			if ( _pendingLevel != null )
			{
				string level = _pendingLevel;
				_pendingLevel = null;
				LoadScene( level );
			}
		}

		/// <summary>Ends the run as the engine does on quit: OnApplicationQuit on every script, then the scene goes and
		/// PlayerPrefs are written.</summary>
		public static void Shutdown()
		{
			foreach ( MonoBehaviour mb in _behaviours.ToArray() )
			{
				if ( !mb._destroyed && mb.awoken ) Send( mb, "OnApplicationQuit", null );
			}
			foreach ( GameObject go in _objects.ToArray() )
			{
				if ( go.transform.parent == null ) go.DestroyNow();
			}
			PlayerPrefs.Save();
		}

		/// <summary>Prints the active objects, one a line, indented by depth: name, world position, whether the
		/// renderer is on, and the first vertex colour of the mesh.</summary>
		public static void Dump()
		{
			output.WriteLine( "[" + Time.frameCount + "] dump" );
			List<string> lines = new List<string>();
			foreach ( GameObject go in _objects )
			{
				if ( go.transform.parent == null ) DumpTree( go, 1, lines );
			}
			// A run of identical lines (pooled objects, say) is printed once, with its count.
			for ( int i = 0, n; i < lines.Count; i += n )
			{
				for ( n = 1; i + n < lines.Count && lines[ i + n ] == lines[ i ]; n++ ) { }
				output.WriteLine( n > 1 ? lines[ i ] + " x" + n : lines[ i ] );
			}
			GUI.Dump( output );
			output.Flush();
		}

		/// <summary>Adds an active object's line and its subtree's; an inactive object shows only as the parent of
		/// active ones, marked so.</summary>
		private static void DumpTree( GameObject p_go, int p_depth, List<string> p_lines )
		{
			int at = p_lines.Count;
			foreach ( Transform child in p_go.transform ) DumpTree( child.gameObject, p_depth + 1, p_lines );
			if ( !p_go.isActive && p_lines.Count == at ) return;
			Vector3 p = p_go.transform.position;
			string line = new string( ' ', p_depth * 2 ) + p_go.name + " " + Format( p.x ) + "," + Format( p.y ) + "," + Format( p.z );
			if ( !p_go.isActive ) line += " (inactive)";
			Renderer r = p_go.renderer;
			if ( r != null ) line += r.enabled ? " renderer:on" : " renderer:off";
			MeshFilter mf = (MeshFilter)p_go.GetComponent( typeof( MeshFilter ) );
			if ( mf != null && mf.sharedMesh != null && mf.sharedMesh.colorCount > 0 )
			{
				Color c = mf.sharedMesh.FirstColor();
				line += " color:" + Format( c.r ) + "," + Format( c.g ) + "," + Format( c.b ) + "," + Format( c.a );
			}
			p_lines.Insert( at, line );
		}

		internal static string Format( float p_value )
		{
			return p_value.ToString( "0.##", CultureInfo.InvariantCulture );
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			return _objects.ToArray();
		}

		internal static void Register( GameObject p_go )
		{
			_objects.Add( p_go );
		}

		internal static void Unregister( GameObject p_go )
		{
			_objects.Remove( p_go );
		}

		internal static void ScheduleDestroy( Object p_object, float p_time )
		{
			_destroys.Add( new KeyValuePair<Object, float>( p_object, p_time ) );
		}

		internal static Component CreateComponent( GameObject p_go, Type p_type )
		{
			GameObject previous = constructingFor;
			constructingFor = p_go;
			try
			{
				return (Component)Activator.CreateInstance( p_type, true );
			}
			catch ( TargetInvocationException e )
			{
				throw e.InnerException;
			}
			finally
			{
				constructingFor = previous;
			}
		}

		internal static Type FindType( string p_name )
		{
			foreach ( Assembly assembly in AppDomain.CurrentDomain.GetAssemblies() )
			{
				foreach ( Type type in assembly.GetTypes() )
				{
					if ( ( type.Name == p_name || type.FullName == p_name ) && typeof( Component ).IsAssignableFrom( type ) ) return type;
				}
			}
			return null;
		}

		/// <summary>Copies a component's fields to its clone, pointing references inside the cloned tree at the
		/// copies.</summary>
		internal static void CopyFields( Component p_from, Component p_to, Dictionary<Object, Object> p_map )
		{
			for ( Type t = p_from.GetType(); t != typeof( Component ) && t != null; t = t.BaseType )
			{
				foreach ( FieldInfo f in t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
				{
					object value = f.GetValue( p_from );
					Object mapped;
					if ( value is Object && p_map.TryGetValue( (Object)value, out mapped ) ) value = mapped;
					f.SetValue( p_to, value );
				}
			}
		}

		internal static void ComponentAdded( Component p_component )
		{
			if ( p_component is Collider && !p_component.gameObject.isAsset )
			{
				colliders.Add( (Collider)p_component );
				Physics.changes++;
			}
			if ( p_component is Camera && !p_component.gameObject.isAsset ) cameras.Add( (Camera)p_component );
			MonoBehaviour mb = p_component as MonoBehaviour;
			if ( mb == null || p_component.gameObject.isAsset ) return;
			_behaviours.Add( mb );
			if ( mb.gameObject.isActive ) Wake( mb );
		}

		private static void Wake( MonoBehaviour p_mb )
		{
			if ( !p_mb.awoken )
			{
				p_mb.awoken = true;
				Send( p_mb, "Awake", null );
			}
			if ( p_mb.enabled && !p_mb._destroyed ) Send( p_mb, "OnEnable", null );
		}

		internal static void ComponentRemoved( Component p_component )
		{
			if ( colliders.Remove( p_component as Collider ) ) Physics.changes++;
			cameras.Remove( p_component as Camera );
			MonoBehaviour mb = p_component as MonoBehaviour;
			if ( mb == null || !_behaviours.Contains( mb ) ) return;
			if ( mb.awoken )
			{
				if ( mb.enabled && mb.gameObject.isActive ) Send( mb, "OnDisable", null );
				Send( mb, "OnDestroy", null );
			}
			_behaviours.Remove( mb );
			StopCoroutines( mb );
		}

		internal static void ActiveChanged( GameObject p_go, bool p_nowActive )
		{
			foreach ( Component c in p_go.components.ToArray() )
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ( mb == null || !_behaviours.Contains( mb ) ) continue;
				if ( p_nowActive ) Wake( mb );
				else
				{
					if ( mb.enabled && mb.awoken ) Send( mb, "OnDisable", null );
					StopCoroutines( mb );
				}
			}
		}

		internal static void EnabledChanged( Behaviour p_behaviour )
		{
			MonoBehaviour mb = p_behaviour as MonoBehaviour;
			if ( mb == null || !mb.awoken || !mb.gameObject.isActive ) return;
			Send( mb, mb.enabled ? "OnEnable" : "OnDisable", null );
		}

		private static bool IsRunning( MonoBehaviour p_mb )
		{
			return !p_mb._destroyed && p_mb.enabled && p_mb.awoken && p_mb.gameObject.isActive;
		}

		private static void RunStarts()
		{
			foreach ( MonoBehaviour mb in _behaviours.ToArray() )
			{
				if ( mb.started || !IsRunning( mb ) ) continue;
				mb.started = true;
				object result = Send( mb, "Start", null );
				if ( result is IEnumerator ) StartCoroutine( mb, (IEnumerator)result );
			}
		}

		private static void CallAll( string p_method )
		{
			foreach ( MonoBehaviour mb in _behaviours.ToArray() )
			{
				if ( mb.started && IsRunning( mb ) ) Send( mb, p_method, null );
			}
		}

		private static MethodInfo FindMethod( Type p_type, string p_name )
		{
			string key = p_type.FullName + ":" + p_name;
			MethodInfo method;
			if ( _methods.TryGetValue( key, out method ) ) return method;
			for ( Type t = p_type; t != null && method == null; t = t.BaseType )
			{
				foreach ( MethodInfo m in t.GetMethods( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
				{
					if ( m.Name == p_name && m.GetParameters().Length <= 1 ) { method = m; break; }
				}
			}
			_methods[ key ] = method;
			return method;
		}

		/// <summary>Calls a script's message by name, as the engine does; an exception is printed and the run goes on.</summary>
		internal static object Send( MonoBehaviour p_mb, string p_method, object p_value )
		{
			MethodInfo method = FindMethod( p_mb.GetType(), p_method );
			if ( method == null ) return null;
			try
			{
				return method.Invoke( p_mb, method.GetParameters().Length == 0 ? null : new object[] { p_value } );
			}
			catch ( TargetInvocationException e )
			{
				Debug.LogException( e.InnerException );
				return null;
			}
		}

		internal static Coroutine StartCoroutine( MonoBehaviour p_owner, IEnumerator p_routine )
		{
			Coroutine c = new Coroutine();
			c.owner = p_owner;
			c.routine = p_routine;
			if ( p_routine == null ) { c.done = true; return c; }
			_coroutines.Add( c );
			Step( c );
			return c;
		}

		private static void Step( Coroutine p_c )
		{
			try
			{
				if ( !p_c.routine.MoveNext() )
				{
					p_c.done = true;
					_coroutines.Remove( p_c );
					return;
				}
			}
			catch ( Exception e )
			{
				Debug.LogException( e );
				p_c.done = true;
				_coroutines.Remove( p_c );
				return;
			}
			object current = p_c.routine.Current;
			p_c.waitingFor = current;
			p_c.lastFrame = Time.frameCount;
		}

		private static void ResumeCoroutines()
		{
			foreach ( Coroutine c in _coroutines.ToArray() )
			{
				if ( c.done || !_coroutines.Contains( c ) ) continue;
				object w = c.waitingFor;
				bool ready;
				if ( c.lastFrame == Time.frameCount ) ready = false;
				else if ( w is Coroutine ) ready = ( (Coroutine)w ).done;
				else if ( w is WWW ) ready = ( (WWW)w ).isDone;
				else ready = true;
				if ( ready ) Step( c );
			}
		}

		internal static void StopCoroutines( MonoBehaviour p_owner )
		{
			foreach ( Coroutine c in _coroutines.ToArray() )
			{
				if ( c.owner == p_owner )
				{
					c.done = true;
					_coroutines.Remove( c );
				}
			}
		}
	}
}
