// Stand-in for UnityEngine.MonoBehaviour: a script whose messages (Awake, Start, Update, LateUpdate, FixedUpdate,
// OnGUI, OnDestroy, OnApplicationQuit, ...) the engine loop calls, with coroutines and Invoke.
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

		public Coroutine StartCoroutine( string p_method )
		{
			return Engine.StartCoroutine( this, (IEnumerator)Engine.Send( this, p_method, null ) );
		}

		public void StopCoroutine( string p_method )
		{
			Engine.StopCoroutines( this, p_method );
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines( this, null );
		}

		public void Invoke( string p_method, float p_delay )
		{
			Engine.Invoke( this, p_method, p_delay, -1f );
		}

		public void InvokeRepeating( string p_method, float p_delay, float p_rate )
		{
			Engine.Invoke( this, p_method, p_delay, p_rate );
		}

		public void CancelInvoke()
		{
			Engine.CancelInvoke( this, null );
		}

		public void CancelInvoke( string p_method )
		{
			Engine.CancelInvoke( this, p_method );
		}

		public bool IsInvoking( string p_method )
		{
			return Engine.IsInvoking( this, p_method );
		}

		public static void print( object p_message )
		{
			Debug.Log( p_message );
		}
	}

	/// <summary>Stand-in for the engine's coroutine handle; a routine can yield it to wait for another.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal string method;
		internal object waitingFor;
		internal bool done;
		internal int lastFrame;
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds( float p_seconds )
		{
			seconds = p_seconds;
		}
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
