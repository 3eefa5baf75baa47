/*
 * Quartic (fourth-power) easing curves, and the EaseArg parameter struct they share. The
 * constructors set b to the start, c to the change, d to the duration and t to the current time.
 */
namespace ZentaLix.Tween.CustomEasing
{
	public class Quart
	{
		public static float easeIn ( EaseArg arg )
		{
			// With t 1, d 2, c 10 and b 0, t becomes 0.5 and the result is 10 × 0.0625 = 0.625.
			return arg.c * (arg.t /= arg.d) * arg.t * arg.t * arg.t + arg.b;
		}

		public static float easeOut ( EaseArg arg )
		{
			// With the same inputs, t becomes -0.5 and the result is -10 × (0.0625 − 1) = 9.375.
			return -arg.c * ((arg.t = arg.t / arg.d - 1) * arg.t * arg.t * arg.t - 1) + arg.b;
		}

		public static float easeInOut ( EaseArg arg )
		{
			// At the midpoint (t 1, d 2) t becomes 1, so the second branch gives 5, half of c.
			return (arg.t /= arg.d * .5f) < 1 ? arg.c * .5f * arg.t * arg.t * arg.t * arg.t + arg.b : -arg.c * .5f * ((arg.t -= 2) * arg.t * arg.t * arg.t - 2) + arg.b;
		}

		public static int power = 3;
	}
	
	
	public struct EaseArg {
		
		public float t;
		public float b;
        public float c;
		public float d;
		
		public float s;
		public float a;
		public float p;
		
		
		/// <summary>
		/// The shorter constructors start from 0 to 1 with the default s, and the longer ones chain
		/// and override those values.
		/// </summary>
		public EaseArg(float time, float duration) {
			t = time;
			d = duration;
			
			// default
			b = 0f; c = 1f;
			// back
			s = 1.70158f;
			// elastic
			a = 0; p = 0;
		}
        public EaseArg(float time, float start, float change, float duration)
			: this(time, duration)
		{
			b = start;
			c = change;
        }
        public EaseArg(float time, float start, float change, float duration, float p_s)
			: this(time, start, change, duration)
		{
			s = p_s;
        }
        public EaseArg(float time, float start, float change, float duration, float p_a, float p_p)
			: this(time, start, change, duration)
		{
			a = p_a;
			p = p_p;
        }
	};
} 
