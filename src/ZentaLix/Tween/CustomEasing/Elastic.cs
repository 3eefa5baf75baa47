/*
 * Elastic easing curves: each function divides arg.t by arg.d, returns arg.b or arg.b+arg.c
 * exactly at the ends, defaults arg.p, chooses phase shift s, then scales a sine by a power of
 * two.
 */
namespace ZentaLix.Tween.CustomEasing 
{
public class Elastic
{
	static float _2PI = 2f*(float)System.Math.PI;

	public static float easeIn( EaseArg arg ) 
	{
		if (arg.t==0f) return arg.b; 
		if ((arg.t/=arg.d)==1f) return arg.b+arg.c;

		// A zero arg.p defaults to 0.3 times arg.d; with arg.d=2 that gives 0.6.
		if (arg.p==0f) arg.p = arg.d*0.3f;
		float s;
		// If arg.a is zero or below the magnitude of arg.c, it becomes arg.c and s is arg.p/4,
		// which keeps the Asin argument within range.
		if (arg.a == 0f || (arg.c > 0 && arg.a < arg.c) || (arg.c < 0 && arg.a < -arg.c)) { 
			arg.a=arg.c; s = arg.p/4; 
		} else {
			s = (float)(arg.p/_2PI * System.Math.Asin (arg.c/arg.a));
		}
		return (float)(-(arg.a*System.Math.Pow(2,10*(arg.t=arg.t-1)) * System.Math.Sin( (arg.t*arg.d-s)*_2PI/arg.p )) + arg.b);
	}

	public static float easeOut( EaseArg arg ) 
	{
		if (arg.t==0f) return arg.b; 
		if ((arg.t/=arg.d)==1f) return arg.b+arg.c;

		if (arg.p==0f) arg.p = arg.d*0.3f;
		float s;
		if (arg.a == 0f || (arg.c > 0 && arg.a < arg.c) || (arg.c < 0 && arg.a < -arg.c)) { 
			arg.a=arg.c; s = arg.p/4; 
		} else {
			s = (float)(arg.p/_2PI * System.Math.Asin (arg.c/arg.a));
		}
		return (float)(arg.a*System.Math.Pow(2,-10*arg.t) * System.Math.Sin( (arg.t*arg.d-s)*_2PI/arg.p ) + arg.c + arg.b);
	}

	public static float easeInOut( EaseArg arg ) 
	{
		if (arg.t==0f) return arg.b; 
		// Dividing by half of arg.d rescales arg.t to run from 0 to 2; values below 1 take the
		// first branch.
		if ((arg.t/=arg.d*0.5f)==2f) return arg.b+arg.c;

		if (arg.p==0f) arg.p = arg.d*(.3f*1.5f);
		float s;
		if (arg.a == 0f || (arg.c > 0 && arg.a < arg.c) || (arg.c < 0 && arg.a < -arg.c)) { 
			arg.a=arg.c; s = arg.p/4; 
		} else {
			s = (float)(arg.p/_2PI * System.Math.Asin (arg.c/arg.a));
		}
		if (arg.t < 1) return (float)(-.5*(arg.a*System.Math.Pow(2,10*(arg.t=arg.t-1)) * System.Math.Sin( (arg.t*arg.d-s)*_2PI/arg.p )) + arg.b);
		return (float)(arg.a*System.Math.Pow(2,-10*(arg.t=arg.t-1)) * System.Math.Sin( (arg.t*arg.d-s)*_2PI/arg.p )*.5 + arg.c + arg.b);
	}
}
}
