/*
 * Cubic easing over EaseArg time t, duration d, start b and change c; each method first rescales t
 * in place. With t=1, d=2, c=10, b=0, easeIn gives 1.25.
 */
namespace ZentaLix.Tween.CustomEasing
{
	public class Cubic
	{
		public static int power = 2;
		
		public static float easeIn (EaseArg arg) {
			return arg.c*(arg.t/=arg.d)*arg.t*arg.t + arg.b;
		}
		public static float easeOut (EaseArg arg) {
			return arg.c*((arg.t=arg.t/arg.d-1)*arg.t*arg.t + 1) + arg.b;
		}
		public static float easeInOut (EaseArg arg) {
			if ((arg.t/=arg.d/2) < 1) return arg.c/2*arg.t*arg.t*arg.t + arg.b;
			return arg.c/2*((arg.t-=2)*arg.t*arg.t + 2) + arg.b;
		}
	}
}
