using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace ZentaLix.Display
{
	/// <summary>
	/// Bitmap font for TextField, read from Resources/Fonts/&lt;name&gt;: a text file in the BMFont
	/// format ("common lineHeight=.. scaleW=.. scaleH=.." and one "char id=.. x=.. y=.. width=..
	/// height=.. xoffset=.. yoffset=.. xadvance=.." line a glyph) beside its page image.
	/// </summary>
	public class FontData
	{
		public struct Glyph
		{
			public Rect uv;
			public float width;
			public float height;
			public float xOffset;
			public float yOffset;
			public float xAdvance;
		}

		public int lineHeight;
		public Material material;
		public Dictionary<char, Glyph> glyphs = new Dictionary<char, Glyph>();

		public void load( string p_name )
		{
			TextAsset data = Resources.Load( "Fonts/" + p_name, typeof( TextAsset ) ) as TextAsset;
			if ( data == null ) { Debug.LogError( "Font " + p_name + " has not been found" ); return; }
			float scaleW = 1f, scaleH = 1f;
			foreach ( string line in data.text.Split( '\n' ) )
			{
				Dictionary<string, float> values = new Dictionary<string, float>();
				string[] words = line.Trim().Split( ' ' );
				foreach ( string word in words )
				{
					string[] pair = word.Split( '=' );
					float value;
					if ( pair.Length == 2 && float.TryParse( pair[ 1 ], NumberStyles.Float, CultureInfo.InvariantCulture, out value ) ) values[ pair[ 0 ] ] = value;
				}
				if ( words[ 0 ] == "common" )
				{
					lineHeight = (int)values[ "lineHeight" ];
					scaleW = values[ "scaleW" ];
					scaleH = values[ "scaleH" ];
				}
				else if ( words[ 0 ] == "char" )
				{
					Glyph g = new Glyph();
					g.width = values[ "width" ];
					g.height = values[ "height" ];
					g.xOffset = values[ "xoffset" ];
					g.yOffset = values[ "yoffset" ];
					g.xAdvance = values[ "xadvance" ];
					// BMFont measures y from the top of the page, texture coordinates from its bottom.
					g.uv = new Rect( values[ "x" ] / scaleW, 1f - ( values[ "y" ] + g.height ) / scaleH, g.width / scaleW, g.height / scaleH );
					glyphs[ (char)values[ "id" ] ] = g;
				}
			}
			material = new Material( Shader.Find( "spriteAlphaVertexColor" ) );
			material.mainTexture = Resources.Load( "Fonts/" + p_name, typeof( Texture2D ) ) as Texture2D;
		}
	}
}
