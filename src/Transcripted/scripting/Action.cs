/*
 * Base for one scripted step on an actor: subclasses override Do and set done when finished,
 * callers poll isDone, and init, called from the constructor, clears the flag.
 */
namespace Transcripted.scripting
{
	public class Action<T> where T : class
	{
		private bool _done;
		public bool isDone
		{
			get
			{
				return _done;
			}
		}
		public bool done
		{
			set
			{
				_done = value;
			}
		}
		
		protected string _what;
		public string what
		{
			get
			{
				return _what;
			}
		}
		
		public Action( string p_what ) 
		{
			_what = p_what;
			init();
		}
		
		public virtual void init()
		{
			done = false;
		}
		
		
		//method used to define th behavior
		public virtual void Do( T p_actor )
		{
			
		}
	}
}
