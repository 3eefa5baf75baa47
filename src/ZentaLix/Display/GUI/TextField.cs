using System.Collections.Generic;
using UnityEngine;

namespace ZentaLix.Display.GUI
{
	/// <summary>
	/// Text drawn with a bitmap font: one quad a glyph in this component's mesh. Lines break at
	/// "~" and "\n", and words wrap at the width given to init; align lines the lines up within
	/// the widest one.
	/// </summary>
	public class TextField : UIComponent
	{
		private string _text = "";
		private FontData _font;
		private Align _align = Align.LEFT;
		private int _charSpacing;
		private int _textWidth;
		private int _textHeight;

		public string text
		{
			get { return _text; }
			set { _text = value ?? ""; layout(); }
		}

		public FontData font { get { return _font; } }

		public Align align
		{
			get { return _align; }
			set { _align = value; layout(); }
		}

		public int charSpacing
		{
			get { return _charSpacing; }
			set { _charSpacing = value; layout(); }
		}

		public int textWidth { get { return _textWidth; } }
		public int textHeight { get { return _textHeight; } }

		public void setFont( FontData p_font )
		{
			_font = p_font;
			if ( graphics != null ) material = _font.material;
			layout();
		}

		public void init( string p_name, float p_width, float p_height )
		{
			init( p_name, p_width, p_height, Vector2.zero );
		}

		public override void init( string p_name, float p_width, float p_height, Vector2 p_pivotOffset )
		{
			base.init( p_name, p_width, p_height, p_pivotOffset );
			if ( _font != null ) material = _font.material;
			layout();
		}

		public override void _update( float p_deltaTime )
		{
			// A new pivot moves every glyph, not only the first quad that MovieClip rebuilds.
			if ( _verticeChange )
			{
				_verticeChange = false;
				layout();
			}
			base._update( p_deltaTime );
		}

		private float advance( char p_char )
		{
			FontData.Glyph glyph;
			return _font.glyphs.TryGetValue( p_char, out glyph ) ? glyph.xAdvance + _charSpacing : 0f;
		}

		private float measure( string p_line )
		{
			float w = 0f;
			foreach ( char c in p_line ) w += advance( c );
			return w;
		}

		/// <summary>
		/// Splits the text into lines: at each forced break, then word by word so no line is wider
		/// than the field (a single word wider than that stays whole).
		/// </summary>
		private List<string> wrap()
		{
			List<string> lines = new List<string>();
			foreach ( string paragraph in _text.Split( '~', '\n' ) )
			{
				string line = "";
				foreach ( string word in paragraph.Split( ' ' ) )
				{
					string candidate = line.Length == 0 ? word : line + " " + word;
					if ( line.Length > 0 && measure( candidate ) > _width )
					{
						lines.Add( line );
						line = word;
					}
					else line = candidate;
				}
				lines.Add( line );
			}
			return lines;
		}

		/// <summary>
		/// Rebuilds the mesh: four vertices a glyph, y growing downward from the top left corner
		/// less the pivot, in the current colour. An empty text keeps one empty quad.
		/// </summary>
		private void layout()
		{
			if ( _font == null || graphics == null ) return;
			List<string> lines = wrap();
			float maxWidth = 0f;
			foreach ( string line in lines ) maxWidth = Mathf.Max( maxWidth, measure( line ) );
			_textWidth = Mathf.RoundToInt( maxWidth );
			_textHeight = lines.Count * _font.lineHeight;

			Color current = graphics.mesh.colors.Length > 0 ? graphics.mesh.colors[ 0 ] : _color;
			List<Vector3> vertices = new List<Vector3>();
			List<Vector2> uvs = new List<Vector2>();
			for ( int l = 0; l < lines.Count; l++ )
			{
				float lineWidth = measure( lines[ l ] );
				float penX = _align == Align.RIGHT ? maxWidth - lineWidth : _align == Align.CENTER ? ( maxWidth - lineWidth ) / 2f : 0f;
				float penY = l * _font.lineHeight;
				foreach ( char c in lines[ l ] )
				{
					FontData.Glyph g;
					if ( !_font.glyphs.TryGetValue( c, out g ) ) continue;
					float left = penX + g.xOffset - _pivotOffset.x, top = -( penY + g.yOffset ) + _pivotOffset.y;
					vertices.Add( new Vector3( left, top, 0f ) );
					vertices.Add( new Vector3( left + g.width, top, 0f ) );
					vertices.Add( new Vector3( left, top - g.height, 0f ) );
					vertices.Add( new Vector3( left + g.width, top - g.height, 0f ) );
					uvs.Add( new Vector2( g.uv.xMin, g.uv.yMax ) );
					uvs.Add( new Vector2( g.uv.xMax, g.uv.yMax ) );
					uvs.Add( new Vector2( g.uv.xMin, g.uv.yMin ) );
					uvs.Add( new Vector2( g.uv.xMax, g.uv.yMin ) );
					penX += g.xAdvance + _charSpacing;
				}
			}
			if ( vertices.Count == 0 )
			{
				for ( int i = 0; i < 4; i++ ) { vertices.Add( Vector3.zero ); uvs.Add( Vector2.zero ); }
			}

			int quads = vertices.Count / 4;
			int[] triangles = new int[ quads * 6 ];
			Color[] colors = new Color[ vertices.Count ];
			Vector3[] normals = new Vector3[ vertices.Count ];
			for ( int q = 0; q < quads; q++ )
			{
				int[] quad = { 0, 1, 2, 2, 1, 3 };
				for ( int k = 0; k < 6; k++ ) triangles[ q * 6 + k ] = q * 4 + quad[ k ];
			}
			for ( int i = 0; i < colors.Length; i++ )
			{
				colors[ i ] = current;
				normals[ i ] = new Vector3( 0f, 0f, -1f );
			}
			Mesh mesh = graphics.mesh;
			mesh.triangles = new int[ 0 ];
			mesh.vertices = vertices.ToArray();
			mesh.uv = uvs.ToArray();
			mesh.normals = normals;
			mesh.colors = colors;
			mesh.triangles = triangles;
			mesh.RecalculateBounds();
		}
	}
}
