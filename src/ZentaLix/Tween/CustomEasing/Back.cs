/*
 * Back easing curves. The result can go past the start or end value, by an amount set by the s
 * field of EaseArg. The arg is a struct passed by value, so changing arg.t does not affect the
 * caller.
 */
using UnityEngine; 

namespace ZentaLix.Tween.CustomEasing
{
	public class Back
	{

		public static float easeIn ( EaseArg arg  )
		{
			// t is normalised to the range 0 to 1 first. The term (s+1)t−s is negative for small
			// t, so the value dips below b at the start.
			return arg.c * (arg.t /= arg.d) * arg.t * ((arg.s + 1) * arg.t - arg.s) + arg.b;
		}

		public static float easeOut ( EaseArg arg  )
		{
			return arg.c * ((arg.t = arg.t / arg.d - 1) * arg.t * ((arg.s + 1) * arg.t + arg.s) + 1) + arg.b;
		}

		public static float easeInOut ( EaseArg arg  )
		{
			float s = arg.s;
			
			// s is scaled by 1.525 for each half. The first half uses t in the range 0 to 2 before
			// shifting.
			return (arg.t /= arg.d * .5f) < 1 ? arg.c * .5f * (arg.t * arg.t * (((s *= (1.525f)) + 1) * arg.t - s)) + arg.b : arg.c / 2 * ((arg.t -= 2) * arg.t * (((s *= (1.525f)) + 1) * arg.t + s) + 2) + arg.b;
		}
		
	}
}
