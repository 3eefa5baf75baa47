// Stand-in for UnityEngine.Resources: loads the assets under `<dataPath>/Resources`, one file per asset, the file's
// extension telling its type. A loaded asset is kept, so loading it again gives the same object.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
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
				foreach ( string file in Directory.GetFiles( dir, name + ".*" ) )
				{
					if ( Path.GetFileNameWithoutExtension( file ) != name ) continue;
					asset = Read( file );
					if ( asset != null && p_type.IsInstanceOfType( asset ) )
					{
						asset.name = name;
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
					return new Material( Shader.Find( File.ReadAllText( p_file ).Trim() ) );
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
		public byte[] bytes { get { return _bytes; } }

		public override string ToString()
		{
			return text;
		}
	}
}
