namespace ZentaLix.Display
{
	/// <summary>
	/// Display event sent through an EventDispatcher to the listeners of its type.
	/// </summary>
	public class Event
	{
		public const string ENTER_FRAME = "enterFrame";

		public string type;
		// Signed number of frames played, for ENTER_FRAME.
		public int frames;

		public Event( string p_type )
		{
			type = p_type;
		}
	}
}
