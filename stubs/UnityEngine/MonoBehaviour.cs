// Stand-in for UnityEngine.MonoBehaviour: a script whose messages (Awake, Start, Update, LateUpdate, FixedUpdate,
// OnGUI, OnDestroy, OnApplicationQuit, ...) the engine loop calls, with coroutines.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine( IEnumerator p_routine )
		{
			return Engine.StartCoroutine( this, p_routine );
		}

		public static void print( object p_message )
		{
			Debug.Log( p_message );
		}
	}

	/// <summary>Stand-in for the engine's coroutine handle; a routine can yield it to wait for another.</summary>
	public sealed class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal object waitingFor;
		internal bool done;
		internal int lastFrame;
	}
}
