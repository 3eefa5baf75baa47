// Stand-in for UnityEngine.Texture and Texture2D: a readable pixel grid, with mip levels, and the packing and PNG
// encoding the framework calls. PNG files are read and written for real (8-bit RGB and RGBA); an empty placeholder file gives a
// blank 1x1 white texture.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture : Object
	{
		protected int _width;
		protected int _height;

		public virtual int width { get { return _width; } }
		public virtual int height { get { return _height; } }
	}

	public class Texture2D : Texture
	{
		private Color[] _pixels;
		private readonly TextureFormat _format;
		private readonly bool _mipmap;
		private readonly Dictionary<int, Color[]> _mips = new Dictionary<int, Color[]>();

		public Texture2D( int p_width, int p_height ) : this( p_width, p_height, TextureFormat.ARGB32, true )
		{
		}

		public Texture2D( int p_width, int p_height, TextureFormat p_format, bool p_mipmap )
		{
			_format = p_format;
			_mipmap = p_mipmap;
			Resize( p_width, p_height );
		}

		public TextureFormat format { get { return _format; } }

		private void Resize( int p_width, int p_height )
		{
			_width = p_width;
			_height = p_height;
			_pixels = new Color[ p_width * p_height ];
			_mips.Clear();
		}

		/// <summary>With mipmaps, levels halve the size down to 1x1.</summary>
		public int mipmapCount
		{
			get
			{
				int count = 1;
				for ( int size = Math.Max( _width, _height ); _mipmap && size > 1; size >>= 1 ) count++;
				return count;
			}
		}

		/// <summary>A mip level's pixels: those set on it, else the level above averaged by 2x2 blocks.</summary>
		public Color[] GetPixels( int p_level )
		{
			if ( p_level == 0 ) return GetPixels();
			Color[] level;
			if ( _mips.TryGetValue( p_level, out level ) ) return (Color[])level.Clone();
			int w = Math.Max( 1, _width >> ( p_level - 1 ) ), h = Math.Max( 1, _height >> ( p_level - 1 ) );
			int hw = Math.Max( 1, w >> 1 ), hh = Math.Max( 1, h >> 1 );
			Color[] above = GetPixels( p_level - 1 );
			level = new Color[ hw * hh ];
			for ( int y = 0; y < hh; y++ )
			{
				for ( int x = 0; x < hw; x++ )
				{
					int x1 = Math.Min( x * 2 + 1, w - 1 ), y1 = Math.Min( y * 2 + 1, h - 1 );
					level[ y * hw + x ] = ( above[ y * 2 * w + x * 2 ] + above[ y * 2 * w + x1 ] + above[ y1 * w + x * 2 ] + above[ y1 * w + x1 ] ) / 4f;
				}
			}
			return level;
		}

		public void SetPixels( Color[] p_colors, int p_level )
		{
			if ( p_level == 0 ) SetPixels( p_colors );
			else _mips[ p_level ] = (Color[])p_colors.Clone();
		}

		public Color GetPixel( int p_x, int p_y )
		{
			// Out-of-range coordinates are always clamped here, whereas the engine clamps or
			// repeats them by the texture's wrap mode.
			p_x = Mathf.Clamp( p_x, 0, _width - 1 );
			p_y = Mathf.Clamp( p_y, 0, _height - 1 );
			return _pixels[ p_y * _width + p_x ];
		}

		public void SetPixel( int p_x, int p_y, Color p_color )
		{
			if ( p_x >= 0 && p_y >= 0 && p_x < _width && p_y < _height ) _pixels[ p_y * _width + p_x ] = p_color;
		}

		public Color[] GetPixels()
		{
			return GetPixels( 0, 0, _width, _height );
		}

		public Color[] GetPixels( int p_x, int p_y, int p_width, int p_height )
		{
			Color[] block = new Color[ p_width * p_height ];
			for ( int j = 0; j < p_height; j++ )
			{
				for ( int i = 0; i < p_width; i++ ) block[ j * p_width + i ] = _pixels[ ( p_y + j ) * _width + p_x + i ];
			}
			return block;
		}

		public void SetPixels( Color[] p_colors )
		{
			SetPixels( 0, 0, _width, _height, p_colors );
		}

		public void SetPixels( int p_x, int p_y, int p_width, int p_height, Color[] p_colors )
		{
			for ( int j = 0; j < p_height; j++ )
			{
				for ( int i = 0; i < p_width; i++ ) SetPixel( p_x + i, p_y + j, p_colors[ j * p_width + i ] );
			}
		}

		public void Apply()
		{
			Apply( true );
		}

		/// <summary>Updating the mipmaps makes every level follow the top one again.</summary>
		public void Apply( bool p_updateMipmaps )
		{
			if ( p_updateMipmaps ) _mips.Clear();
		}

		/// <summary>The pixels stay as they are: nothing is drawn, so there is no graphics format to compress to.</summary>
		public void Compress( bool p_highQuality )
		{
		}

		public Rect[] PackTextures( Texture2D[] p_textures, int p_padding )
		{
			return PackTextures( p_textures, p_padding, 2048, false );
		}

		/// <summary>Packs the textures into this one, which grows to the smallest power-of-two square (up to
		/// p_maxSize) that holds them in rows, tallest first; returns each texture's rect in 0..1 units, in order.</summary>
		public Rect[] PackTextures( Texture2D[] p_textures, int p_padding, int p_maxSize, bool p_makeNoLongerReadable )
		{
			// p_makeNoLongerReadable is ignored, so the atlas stays readable; in the engine, true
			// frees the texture's readable copy of its pixels.
			int[] order = new int[ p_textures.Length ];
			for ( int i = 0; i < order.Length; i++ ) order[ i ] = i;
			Array.Sort( order, ( a, b ) => p_textures[ b ].height.CompareTo( p_textures[ a ].height ) );
			int size = 1;
			int[] xs = new int[ order.Length ], ys = new int[ order.Length ];
			while ( !Place( p_textures, order, p_padding, size, xs, ys ) && size < p_maxSize ) size *= 2;
			Resize( size, size );
			Rect[] rects = new Rect[ p_textures.Length ];
			foreach ( int i in order )
			{
				Texture2D t = p_textures[ i ];
				// When the textures do not fit at p_maxSize, a texture running past the edge is
				// cut here, while the engine scales the textures down to fit.
				int w = Math.Min( t.width, size - xs[ i ] ), h = Math.Min( t.height, size - ys[ i ] );
				for ( int y = 0; y < h; y++ )
				{
					Array.Copy( t._pixels, y * t.width, _pixels, ( ys[ i ] + y ) * size + xs[ i ], w );
				}
				rects[ i ] = new Rect( (float)xs[ i ] / size, (float)ys[ i ] / size, (float)w / size, (float)h / size );
			}
			return rects;
		}

		private static bool Place( Texture2D[] p_textures, int[] p_order, int p_padding, int p_size, int[] p_xs, int[] p_ys )
		{
			int x = 0, y = 0, rowHeight = 0;
			foreach ( int i in p_order )
			{
				Texture2D t = p_textures[ i ];
				if ( x + t.width > p_size )
				{
					x = 0;
					y += rowHeight + p_padding;
					rowHeight = 0;
				}
				if ( x + t.width > p_size || y + t.height > p_size ) return false;
				p_xs[ i ] = x;
				p_ys[ i ] = y;
				x += t.width + p_padding;
				rowHeight = Math.Max( rowHeight, t.height );
			}
			return true;
		}

		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using ( ZLibStream z = new ZLibStream( raw, CompressionLevel.Optimal, true ) )
			{
				for ( int y = _height - 1; y >= 0; y-- )
				{
					z.WriteByte( 0 );
					for ( int x = 0; x < _width; x++ )
					{
						Color c = _pixels[ y * _width + x ];
						z.Write( new byte[] { Byte( c.r ), Byte( c.g ), Byte( c.b ), Byte( c.a ) }, 0, 4 );
					}
				}
			}
			MemoryStream png = new MemoryStream();
			png.Write( new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8 );
			byte[] header = new byte[ 13 ];
			WriteInt( header, 0, _width );
			WriteInt( header, 4, _height );
			header[ 8 ] = 8;
			header[ 9 ] = 6;
			WriteChunk( png, "IHDR", header );
			WriteChunk( png, "IDAT", raw.ToArray() );
			WriteChunk( png, "IEND", new byte[ 0 ] );
			return png.ToArray();
		}

		internal static Texture2D FromFile( string p_file )
		{
			byte[] data = File.ReadAllBytes( p_file );
			Texture2D texture = new Texture2D( 1, 1 );
			if ( data.Length < 8 )
			{
				texture._pixels[ 0 ] = Color.white;
				return texture;
			}
			texture.LoadPNG( data );
			return texture;
		}

		/// <summary>Reads an 8-bit, non-interlaced RGB or RGBA PNG; rows are stored bottom-up, as the engine does.</summary>
		private void LoadPNG( byte[] p_data )
		{
			MemoryStream idat = new MemoryStream();
			int width = 0, height = 0, colorType = 6;
			for ( int pos = 8; pos + 8 <= p_data.Length; )
			{
				int length = ReadInt( p_data, pos );
				string type = System.Text.Encoding.ASCII.GetString( p_data, pos + 4, 4 );
				if ( type == "IHDR" )
				{
					width = ReadInt( p_data, pos + 8 );
					height = ReadInt( p_data, pos + 12 );
					colorType = p_data[ pos + 17 ];
				}
				else if ( type == "IDAT" ) idat.Write( p_data, pos + 8, length );
				pos += length + 12;
			}
			int bpp = colorType == 6 ? 4 : 3;
			Resize( width, height );
			idat.Position = 0;
			using ( ZLibStream z = new ZLibStream( idat, CompressionMode.Decompress ) )
			{
				byte[] prev = new byte[ width * bpp ], row = new byte[ width * bpp ];
				for ( int y = 0; y < height; y++ )
				{
					int filter = z.ReadByte();
					z.ReadExactly( row, 0, row.Length );
					Unfilter( filter, row, prev, bpp );
					for ( int x = 0; x < width; x++ )
					{
						int i = x * bpp;
						_pixels[ ( height - 1 - y ) * width + x ] = new Color( row[ i ] / 255f, row[ i + 1 ] / 255f, row[ i + 2 ] / 255f, bpp == 4 ? row[ i + 3 ] / 255f : 1f );
					}
					byte[] swap = prev;
					prev = row;
					row = swap;
				}
			}
		}

		private static void Unfilter( int p_filter, byte[] p_row, byte[] p_prev, int p_bpp )
		{
			for ( int i = 0; i < p_row.Length; i++ )
			{
				int a = i >= p_bpp ? p_row[ i - p_bpp ] : 0, b = p_prev[ i ], c = i >= p_bpp ? p_prev[ i - p_bpp ] : 0;
				int add = 0;
				switch ( p_filter )
				{
					case 1: add = a; break;
					case 2: add = b; break;
					case 3: add = ( a + b ) / 2; break;
					case 4:
						int p = a + b - c, pa = Math.Abs( p - a ), pb = Math.Abs( p - b ), pc = Math.Abs( p - c );
						add = pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
						break;
				}
				p_row[ i ] = (byte)( p_row[ i ] + add );
			}
		}

		private static byte Byte( float p_channel )
		{
			return (byte)Mathf.RoundToInt( Mathf.Clamp01( p_channel ) * 255f );
		}

		private static int ReadInt( byte[] p_data, int p_pos )
		{
			return ( p_data[ p_pos ] << 24 ) | ( p_data[ p_pos + 1 ] << 16 ) | ( p_data[ p_pos + 2 ] << 8 ) | p_data[ p_pos + 3 ];
		}

		private static void WriteInt( byte[] p_data, int p_pos, int p_value )
		{
			p_data[ p_pos ] = (byte)( p_value >> 24 );
			p_data[ p_pos + 1 ] = (byte)( p_value >> 16 );
			p_data[ p_pos + 2 ] = (byte)( p_value >> 8 );
			p_data[ p_pos + 3 ] = (byte)p_value;
		}

		private static void WriteChunk( Stream p_out, string p_type, byte[] p_data )
		{
			byte[] head = new byte[ 8 ];
			WriteInt( head, 0, p_data.Length );
			System.Text.Encoding.ASCII.GetBytes( p_type, 0, 4, head, 4 );
			p_out.Write( head, 0, 8 );
			p_out.Write( p_data, 0, p_data.Length );
			uint crc = 0xFFFFFFFF;
			for ( int i = 4; i < 8 + p_data.Length; i++ )
			{
				crc ^= i < 8 ? head[ i ] : p_data[ i - 8 ];
				for ( int k = 0; k < 8; k++ ) crc = ( crc & 1 ) != 0 ? 0xEDB88320 ^ ( crc >> 1 ) : crc >> 1;
			}
			byte[] tail = new byte[ 4 ];
			WriteInt( tail, 0, (int)~crc );
			p_out.Write( tail, 0, 4 );
		}
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}
}
