// Stand-in for UnityEngine.Resources: loads the assets under `<dataPath>/Resources`, one file per asset, the file's
// extension telling its type. A loaded asset is kept, so loading it again (with any type) gives the same object.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		// By file, and by the path and type asked for.
		private static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

		internal static void Reset()
		{
			_loaded.Clear();
		}

		public static Object Load( string p_path )
		{
			return Load( p_path, typeof( Object ) );
		}

		public static Object Load( string p_path, Type p_type )
		{
			string key = p_path + "|" + p_type.FullName;
			Object asset;
			if ( _loaded.TryGetValue( key, out asset ) ) return asset;
			string dir = Path.Combine( Application.dataPath, "Resources", Path.GetDirectoryName( p_path ) ?? "" );
			string name = Path.GetFileName( p_path );
			if ( Directory.Exists( dir ) )
			{
				string[] files = Directory.GetFiles( dir, name + ".*" );
				Array.Sort( files, StringComparer.Ordinal );
				foreach ( string file in files )
				{
					if ( Path.GetFileNameWithoutExtension( file ) != name ) continue;
					if ( !_loaded.TryGetValue( file, out asset ) )
					{
						asset = Read( file );
						if ( asset != null ) asset.name = name;
						_loaded[ file ] = asset;
					}
					if ( asset != null && p_type.IsInstanceOfType( asset ) )
					{
						_loaded[ key ] = asset;
						return asset;
					}
				}
			}
			return null;
		}

		/// <summary>Makes the asset a file holds, by its extension; art files are blank placeholders.</summary>
		private static Object Read( string p_file )
		{
			switch ( Path.GetExtension( p_file ).ToLowerInvariant() )
			{
				case ".png":
					return Texture2D.FromFile( p_file );
				case ".txt":
				case ".xml":
				case ".csv":
				case ".bytes":
				case ".fnt":
					return new TextAsset( File.ReadAllBytes( p_file ) );
				case ".shader":
					return Shader.Find( Path.GetFileNameWithoutExtension( p_file ) );
				case ".mat":
					return ReadMaterial( File.ReadAllLines( p_file ) );
				case ".wav":
					return AudioClip.FromFile( p_file );
				case ".ogv":
					return MovieTexture.FromFile( p_file );
				case ".prefab":
					Engine.creatingAsset = true;
					try
					{
						GameObject prefab = new GameObject( Path.GetFileNameWithoutExtension( p_file ) );
						prefab.placeholder = true;
						foreach ( string line in File.ReadAllLines( p_file ) ) AddPart( prefab, line );
						return prefab;
					}
					finally
					{
						Engine.creatingAsset = false;
					}
				case ".guiskin":
					return new GUISkin();
				case ".ttf":
					return new Font();
			}
			return null;
		}

		/// <summary>A line of a prefab file: a part its art carries, by type, with the values of its fields
		/// (`BoxCollider center=256,0,0 size=512,40,40`: numbers, or vectors of three), fields or properties; a
		/// mesh filter's mesh is given by two opposite corners of its bounds (`MeshFilter mesh=0,-20,0,512,20,0`).</summary>
		private static void AddPart( GameObject p_prefab, string p_line )
		{
			string[] words = p_line.Trim().Split( new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries );
			if ( words.Length == 0 ) return;
			Component part = p_prefab.AddComponent( words[ 0 ] );
			for ( int i = 1; i < words.Length; i++ )
			{
				string[] pair = words[ i ].Split( '=' );
				float[] v = Array.ConvertAll( pair[ 1 ].Split( ',' ), f => float.Parse( f, System.Globalization.CultureInfo.InvariantCulture ) );
				if ( v.Length == 6 )
				{
					( (MeshFilter)part ).mesh.vertices = new Vector3[] { new Vector3( v[ 0 ], v[ 1 ], v[ 2 ] ), new Vector3( v[ 3 ], v[ 4 ], v[ 5 ] ) };
					continue;
				}
				object value = v.Length == 3 ? (object)new Vector3( v[ 0 ], v[ 1 ], v[ 2 ] ) : v[ 0 ];
				System.Reflection.FieldInfo field = part.GetType().GetField( pair[ 0 ] );
				if ( field != null ) field.SetValue( part, value );
				else part.GetType().GetProperty( pair[ 0 ] ).SetValue( part, value );
			}
		}

		/// <summary>A material file: its shader's name on the first line, then a line for each texture it holds, the
		/// property's name and the texture's path under Resources (`_MainTex Textures/Gauges/Life_BG_0`).</summary>
		private static Material ReadMaterial( string[] p_lines )
		{
			Material material = new Material( Shader.Find( p_lines.Length > 0 ? p_lines[ 0 ].Trim() : "" ) );
			for ( int i = 1; i < p_lines.Length; i++ )
			{
				string[] parts = p_lines[ i ].Trim().Split( new char[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries );
				if ( parts.Length == 2 ) material.SetTexture( parts[ 0 ], (Texture)Load( parts[ 1 ].Trim(), typeof( Texture ) ) );
			}
			return material;
		}

		public static void UnloadUnusedAssets()
		{
		}
	}

	/// <summary>Stand-in for UnityEngine.TextAsset: a text or binary data file.</summary>
	public class TextAsset : Object
	{
		private readonly byte[] _bytes;

		internal TextAsset( byte[] p_bytes )
		{
			_bytes = p_bytes;
		}

		public string text { get { return new System.IO.StreamReader( new MemoryStream( _bytes ), System.Text.Encoding.UTF8, true ).ReadToEnd(); } }

		public override string ToString()
		{
			return text;
		}
	}
}
