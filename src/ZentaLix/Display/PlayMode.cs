namespace ZentaLix.Display
{
	/// <summary>
	/// How MovieClip._update moves through an animation. The game's other names stand for the same
	/// three behaviours: looping, playing once and stopping on the last frame, and ping-pong.
	/// </summary>
	public enum PlayMode
	{
		NORMAL,
		NOLOOP,
		PINGPONG,

		LOOP = NORMAL,
		FORWARD = NORMAL,
		Forward = NORMAL,
		PLAY = NORMAL,
		PLAY_2 = NORMAL,
		PLAY_AND_PAUSE = NORMAL,
		CONTINUOUS_ADDITIVE = NORMAL,

		ONCE = NOLOOP,
		ONESHOT = NOLOOP,
		ONE_SHOT = NOLOOP,
		ONCE_STAY = NOLOOP,
		STOP_AT_END = NOLOOP,
		STOP = NOLOOP,
		CONTROLLED = NOLOOP
	}
}
