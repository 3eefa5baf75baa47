/*
 * Converts colours between RGB and hue, saturation and brightness, each in 0..1, and carries alpha
 * across unchanged.
 */
using UnityEngine;

namespace ZentaLix.Display
{
	/// <summary>
	/// Colour as hue, saturation and brightness, each in 0..1, with alpha.
	/// </summary>
	public struct HSBColor
	{
		public float h;
		public float s;
		public float b;
		public float a;

		public static HSBColor FromColor( Color p_color )
		{
			HSBColor hsb = new HSBColor();
			float max = Mathf.Max( p_color.r, Mathf.Max( p_color.g, p_color.b ) );
			float min = Mathf.Min( p_color.r, Mathf.Min( p_color.g, p_color.b ) );
			float delta = max - min;
			hsb.b = max;
			// Black has max 0, so saturation is set to 0 instead of dividing by zero.
			hsb.s = max > 0f ? delta / max : 0f;
			hsb.a = p_color.a;
			if ( delta > 0f )
			{
				// Grey has delta 0 and keeps hue 0. Otherwise hue is counted in sixths from the
				// largest channel, and a tie for largest goes to red, then green.
				if ( max == p_color.r ) hsb.h = ( p_color.g - p_color.b ) / delta;
				else if ( max == p_color.g ) hsb.h = 2f + ( p_color.b - p_color.r ) / delta;
				else hsb.h = 4f + ( p_color.r - p_color.g ) / delta;
				// Repeat wraps negative hues: magenta (1, 0, 1) gives (0 - 1) / 1 = -1 sixth,
				// which becomes 5/6.
				hsb.h = Mathf.Repeat( hsb.h / 6f, 1f );
			}
			return hsb;
		}

		public Color ToColor()
		{
			// Wrapping turns h = 1 into 0, so sector runs 0 to 5, and the default case is sector
			// 5.
			float hue = Mathf.Repeat( h, 1f ) * 6f;
			int sector = (int)hue;
			float f = hue - sector;
			float p = b * ( 1f - s ), q = b * ( 1f - s * f ), t = b * ( 1f - s * ( 1f - f ) );
			switch ( sector )
			{
				case 0: return new Color( b, t, p, a );
				case 1: return new Color( q, b, p, a );
				case 2: return new Color( p, b, t, a );
				case 3: return new Color( p, q, b, a );
				case 4: return new Color( t, p, b, a );
				default: return new Color( b, p, q, a );
			}
		}
	}
}
