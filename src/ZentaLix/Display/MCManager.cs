/*
 * A static registry for animated sprite clips. load parses clip XML into DataClip records.
 * addPrototype turns one of them into an MCPrototype and groups it by atlas id. buildAtlas then
 * packs every frame texture of that group into one Texture2D, or takes a prebuilt atlas from
 * Resources with its UV XML, and gives all prototypes of the group that texture and one shared
 * material. update advances visible clips each frame. Calls must run in order: load, then every
 * addPrototype for an atlas, with addPaddedAtlas or keepAtlasWritable before buildAtlas.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Globalization;

namespace ZentaLix.Display
{

	public class MCManager
	{
		/// <summary>
		/// Clip name to DataClip, filled by load; addPrototype reads it but never creates it.
		/// </summary>
		public static Hashtable protoHash;
		/// <summary>
		/// Clip name to MCPrototype; Hashtable.Add throws if the same clip is added twice.
		/// </summary>
		public static Hashtable protoLib;
		/// <summary>
		/// Atlas id to List&lt;MCPrototype&gt;; this is the set of prototypes buildAtlas packs
		/// together.
		/// </summary>
		private static Hashtable protoByAtlas;
		private static Hashtable atlasLib;
		/// <summary>
		/// Atlas id to the shared Material; adding it again on a second buildAtlas of the same id
		/// throws.
		/// </summary>
		private static Hashtable materialLib;
		public static List<MovieClip> clipList = new List<MovieClip>();
		/// <summary>
		/// Ids listed here and in writableAtlases are consumed by buildAtlas: each is removed after
		/// its first build.
		/// </summary>
		private static List<string> paddedAtlases;
		private static List<string> writableAtlases;

		/// <summary>
		/// Atlas id to (frame path to UV rect), read from the prebuilt atlas's _uvs XML.
		/// </summary>
		private static Dictionary<string,Dictionary<string,Rect>> _atlasUVs;
		/// <summary>
		/// Caches whether Resources holds Atlas/&lt;id&gt;, so each texture is probed only once.
		/// </summary>
		private static Dictionary<string, bool> _existingsAtlas;


		/***************************************
		 * Constructor
		 */
		public MCManager()
		{
			// Creating an instance clears the registries; clipList and writableAtlases are left as
			// they are.
			protoLib = new Hashtable();
			protoByAtlas = new Hashtable();
			atlasLib = new Hashtable();
			materialLib = new Hashtable();
			protoHash = new Hashtable();
			paddedAtlases = new List<string>();
			_atlasUVs = new Dictionary<string, Dictionary<string, Rect>>();	
			_existingsAtlas = new Dictionary<string, bool>();
		}

		/***************************************
		 * MISC Functions
		 */
		public static void update( float p_customTime = -1 )
		{
			// -1 stands for the frame delta; any other value, 0 included, is used as given.
			if( p_customTime == -1 ){
				p_customTime = Time.deltaTime;
			}

			int i = 0;
			int l = clipList.Count;
			// Walking from the end means a clip removed from clipList during its own _update does
			// not shift the clips still to visit.
			for( i = l - 1; i > -1 ; i-- ){

				MovieClip mc = clipList[ i ];
				if( mc.hasDisplay && mc.renderer.enabled ){
					mc._update( p_customTime );
				}
			}
		}
		public static void cleanTex()
		{
			Resources.UnloadUnusedAssets();
		}

		/***************************************
		 * PROTOTYPE Functions
		 */
		
		public static MCPrototype addPrototype( string p_clip, string p_atlas_id, Shader p_shader )
		{
			// Lazy setup for when no instance was ever built.
			if( protoLib == null){
				protoLib = new Hashtable();
				protoByAtlas = new Hashtable();
				atlasLib = new Hashtable();
				materialLib = new Hashtable();
				_existingsAtlas = new Dictionary<string, bool>();
			}

			// An unknown clip logs an error and returns null, with nothing registered.
			if( !protoHash.ContainsKey( p_clip ) ){
				Debug.LogError( p_clip + " has not been found in the library" );
				return null;
			}

			DataClip clipData = protoHash[ p_clip ] as DataClip;

			string[] allPath = new string[0];
			int[] allFrames= new int[0];
			float[] allWidth= new float[0];
			float[] allHeight= new float[0];
			Vector2[] allPivotOffset = new Vector2[0];
			
			bool targetAtlasExists;
			if( !_existingsAtlas.ContainsKey( p_atlas_id ) )
			{
				targetAtlasExists = ( Resources.Load( "Atlas/" + p_atlas_id ) as Texture2D ) != null;
				_existingsAtlas.Add( p_atlas_id, targetAtlasExists );
			}else{
				targetAtlasExists = _existingsAtlas[ p_atlas_id ];
			}
			Dictionary<string, MCAnim> animations = new Dictionary<string, MCAnim>();
			// One MCAnim per DataAnim, built from parallel per-frame arrays. allFrames holds
			// positions rather than DataFrame.num: frames with ids 5, 6, 7 become 0, 1, 2.
			foreach( DataAnim anim in clipData.animations )
			{
				allPath = new string[ anim.frames.Count ];
				allFrames = new int[ anim.frames.Count ];
				allWidth = new float[ anim.frames.Count ];
				allHeight = new float[ anim.frames.Count ];
				allPivotOffset = new Vector2[ anim.frames.Count ];

				int k = 0;
				foreach( DataFrame frame in anim.frames ){
					allFrames[ k ] = k;
					allPath[ k ] = frame.path;
					allWidth[ k ] = frame.width;
					allHeight[ k ] = frame.height;
					allPivotOffset[ k ] = new Vector2( (float)frame.pivotX, frame.pivotY );
					k ++;
				}
				
				MCAnim mAnim = new MCAnim( anim.name, allPath, allFrames, allPivotOffset, allWidth, allHeight);
				animations.Add( anim.name, mAnim );
			}

			// Making the Prototype
			MCPrototype mPro = new MCPrototype( p_clip, p_shader, animations, p_atlas_id, targetAtlasExists );
			
			mPro.defaultFPS = clipData.FPS;
			mPro.defaultAnim = clipData.defaultAnim;
			
			// Registering the Prototyp
			protoLib.Add( p_clip, mPro );

			// Linking Atlas
			List<MCPrototype> atlasedProtos;
			// Appends to the atlas's list, creating the list on first use.
			if( protoByAtlas.ContainsKey( mPro.atlasId ) ){
				atlasedProtos = protoByAtlas[ mPro.atlasId ] as List<MCPrototype>;
				atlasedProtos.Add( mPro );
				protoByAtlas[ mPro.atlasId ] = atlasedProtos;
			}else{
				atlasedProtos = new List<MCPrototype>();
				atlasedProtos.Add( mPro );
				protoByAtlas.Add( mPro.atlasId, atlasedProtos );
			}

			return mPro;
		}

		/***************************************
		 * ATLAS Functions
		 */

		public static void buildAtlases()
		{
			foreach( DictionaryEntry entry in protoByAtlas )
				buildAtlas( (string)entry.Key );
		}
		public static void buildAtlases( string[] p_atlasIdArray )
		{
			foreach( string id in p_atlasIdArray )
				buildAtlas( id );
		}

		/// <summary>
		/// Shifts the hue of every pixel by angle and writes the result into outTex, which is read
		/// with inTex's size.
		/// </summary>
		public static void HueRot( Texture2D inTex, Texture2D outTex, float angle )
		{
			Color[] colors = inTex.GetPixels( 0, 0, inTex.width, inTex.height );
			for( int i = 0; i < colors.Length; i++ ){
				HSBColor hsbColor = HSBColor.FromColor( colors[ i ] );
				hsbColor.h += angle;
				colors[ i ] = hsbColor.ToColor();
			}
			
			outTex.SetPixels( 0, 0, inTex.width, inTex.height, colors );
			outTex.Apply();
		}

		/// <summary>
		/// Marks an atlas both for padding and for the writable packing path in buildAtlas.
		/// </summary>
		public static void addPaddedAtlas( string p_id )
		{
			if( paddedAtlases == null ){
				paddedAtlases = new List<string>();
			}
			if( writableAtlases == null ){
				writableAtlases = new List<string>();
			}
			paddedAtlases.Add( p_id );
			writableAtlases.Add( p_id );
		}
		public static void keepAtlasWritable( string p_id )
		{
			if( writableAtlases == null ){
				writableAtlases = new List<string>();
			}
			writableAtlases.Add( p_id );
		}

		/// <summary>
		/// Runs only for the four listed uncompressed formats, and works row by row on each packed
		/// region. The region's last column is copied outward across padding columns, starting at
		/// that column. The first column's colour fills the padding columns to its left; for a
		/// region at x 0 it goes to the atlas's far right columns instead. With uv.x 0.25 on a
		/// 512-wide atlas, ptx is 128, and padding 2 fills x 126 and 127. Apply runs for every
		/// format.
		/// </summary>
		public static void padAtlas( Texture2D p_atlas, Rect[] p_atlasUVs, int padding = 2 )
		{
			if( p_atlas.format == TextureFormat.Alpha8
				|| p_atlas.format == TextureFormat.ARGB32
				|| p_atlas.format == TextureFormat.RGB24
				|| p_atlas.format == TextureFormat.RGBA32 )
			{
				int nbUVs = p_atlasUVs.Length;
				Rect uv;
				int ptx, pty, pw, ph;
				Color[] colors;
				Color lastPixel = Color.white, firstPixel = Color.white;

				for( int i = 0; i < nbUVs; i ++){
					uv = p_atlasUVs[ i ];
					ptx = (int)Mathf.Round( uv.x * p_atlas.width );
					pty = (int)Mathf.Round( uv.y * p_atlas.height );
					pw = (int)Mathf.Round( uv.width * p_atlas.width );
					ph = (int)Mathf.Round( uv.height * p_atlas.height );
	
					lastPixel = Color.white;
					firstPixel = Color.white;
					
					for( int k = 0; k < ph; k++ ){

						colors = new Color[ padding ];
						lastPixel = p_atlas.GetPixel( ptx + pw - 1, pty + k );
						firstPixel = p_atlas.GetPixel( ptx, pty + k );

						for( int p = 0; p < padding; p++ ){
							colors[ p ] = lastPixel;
						}
							// The right-side copy is skipped when it would reach the atlas's right
							// edge, or on the atlas's top row.
							if( ptx + pw + padding < p_atlas.width && pty + k + 1 < p_atlas.height )
								p_atlas.SetPixels( ptx + pw - 1, pty + k, padding, 1, colors );

						if( ptx == 0 ){
							colors = new Color[ padding ];
							for( int p = 0; p < padding; p++ ){
								colors[ p ] = firstPixel;
							}
							p_atlas.SetPixels( p_atlas.width - padding, pty + k, padding, 1, colors );
						}else{
							colors = new Color[ padding ];
							for( int p = 0; p < padding; p++ ){
								colors[ p ] = firstPixel;
							}
							p_atlas.SetPixels( ptx - padding, pty + k, padding, 1, colors );
						}
					}
				}
			}
			p_atlas.Apply();
		}

		public static void buildAtlas( string p_atlasId, bool makeFiles = false )
		{
			List<MCPrototype> protoInAtlas = protoByAtlas[ p_atlasId ] as List<MCPrototype>;

			// A Hashtable gives null for a missing key, so an atlas that no prototype names only
			// logs a message.
			if( protoInAtlas == null ){
				Debug.Log( "Atlas " + p_atlasId + " isn't referenced");
				return;
			}

			Texture2D existingAtlasRes = Resources.Load( "Atlas/" + p_atlasId ) as Texture2D;

			// If the atlas is a pre-existing one,
			// loading the UVs tab if not already created
			if( existingAtlasRes ){
				if( _atlasUVs == null ){
					_atlasUVs = new Dictionary<string,Dictionary<string,Rect>>();
				}
				// The UV XML is parsed once per atlas. Each <uv> carries path, x, y, width and
				// height in the invariant number format; a repeated path throws on Add.
				if( !_atlasUVs.ContainsKey( p_atlasId ) ){
					Dictionary<string, Rect> uvsInAtlas = new Dictionary<string, Rect>();
					_atlasUVs.Add( p_atlasId, uvsInAtlas );

					XmlDocument xmlDoc = new XmlDocument();
					// With no resolver, external entities and DTDs named in the document are not
					// fetched.
					xmlDoc.XmlResolver = null;
					xmlDoc.LoadXml( Resources.Load( "Atlas/" + p_atlasId + "_uvs" ).ToString() );

					XmlNodeList uvs_list = xmlDoc.GetElementsByTagName( "uv" );
					Rect  uv;
					foreach( XmlNode uv_node in uvs_list )
					{
						uv = new Rect(
							float.Parse( uv_node.Attributes[ "x" ].Value, CultureInfo.InvariantCulture ),
							float.Parse( uv_node.Attributes[ "y" ].Value, CultureInfo.InvariantCulture ),
							float.Parse( uv_node.Attributes[ "width" ].Value, CultureInfo.InvariantCulture ),
							float.Parse( uv_node.Attributes[ "height" ].Value, CultureInfo.InvariantCulture ) );
						uvsInAtlas.Add( uv_node.Attributes[ "path" ].Value, uv );
					}
				}
			}

			// If the Atlas is to be built from scratch
			Shader shader = null;
			int nbPacked;
			int i;
			int ind;
			MCAnim p_anim;
			Texture2D p_tex;

			List<Texture2D> texArr = new List<Texture2D >();
			List<string> texPathArr = new List<string >();
			// Gathers each distinct frame texture across all prototypes. texPathArr runs parallel
			// to texArr only when makeFiles is set. A shader mismatch is only logged, and the last
			// prototype's shader is kept.
			foreach( MCPrototype mcProto in protoInAtlas )
			{
				if( shader != null ){
					if( shader != mcProto.shader ){
						Debug.LogError( "Each prototype on atlas [" + p_atlasId + "] must have the same shader" );
					}
				}
				foreach( KeyValuePair<string,MCAnim> animEntry in mcProto.animations )
				{
					p_anim = animEntry.Value;
					nbPacked = p_anim.tex.Length;
					for( i = 0; i < nbPacked; i ++ )
					{
						p_tex = p_anim.tex[ i ];
						if( !texArr.Contains( p_tex ) ){
							texArr.Add( p_tex );
							if( makeFiles ){
								texPathArr.Add( p_anim.path[ i ] ); 
							}
						}
					}
				}

				shader = mcProto.shader;
			}

			Material newMaterial = new Material( shader );
			Texture2D[] textArray = texArr.ToArray();
				if( textArray.Length > 0 )
				{
					Rect[] uvs = new Rect[ textArray.Length ];
					// Starts at 256x256; PackTextures resizes it, up to 4096 a side.
					Texture2D atlasedTex = new Texture2D( 256, 256, TextureFormat.ARGB32, false);
					
					if( existingAtlasRes )
					{
						atlasedTex = existingAtlasRes;
					}else{
						// A writable atlas is packed with 10 pixels between textures and is never
						// written to disk. Removing its id sends a later build of the same id down
						// the default path.
						if( writableAtlases != null && writableAtlases.Contains( p_atlasId ) ){
							uvs = atlasedTex.PackTextures( textArray, 10, 4096, false );
							writableAtlases.Remove( p_atlasId );
							if( paddedAtlases != null && paddedAtlases.Contains( p_atlasId ) ){
								padAtlas( atlasedTex, uvs, 2 );
								paddedAtlases.Remove( p_atlasId );
							}
						}else{
							uvs = atlasedTex.PackTextures( textArray, 4, 4096, false );

							// Writes the PNG and its UV XML under Resources/Atlas, so a later run
							// finds it as a prebuilt atlas.
							if( makeFiles ){
								Debug.Log( "Writing : " + p_atlasId + ".png" );
								byte[] bytes = atlasedTex.EncodeToPNG();
								File.WriteAllBytes ( "Assets/Resources/Atlas/" + p_atlasId + ".png", bytes );
								makeUVsXML( p_atlasId, texPathArr, uvs );
							}
						}
					}

					if( newMaterial.HasProperty( "_MainTex" ) ){
						newMaterial.mainTexture = atlasedTex;
					}else{
						newMaterial.SetTexture( "_BumpMap", atlasedTex );
					}
					materialLib.Add( p_atlasId, newMaterial );
					
					for( i = 0; i < textArray.Length; i ++ ){
						textArray[ i ] = null;
					}

					// Each animation gets its own list of distinct UVs, and each frame stores its
					// index into that list, so repeated images share one entry. Frames A, B, A
					// give indices 0, 1, 0 and atlasUVs [A, B].
					foreach( MCPrototype mcProto in protoInAtlas )
					{
						foreach( KeyValuePair<string,MCAnim> animEntry in mcProto.animations )
						{
							MCAnim anim = animEntry.Value;
							int nbTexInProto = 0;
							List<Rect> jsonRemove = new List<Rect>();

							if( existingAtlasRes ){
								for( int ik = 0; ik < anim.path.Length; ik ++ )
								{
									// Prebuilt atlases look UVs up by frame path; a path missing
									// from the XML throws KeyNotFoundException.
									ind = jsonRemove.IndexOf( _atlasUVs[ p_atlasId ][ anim.path[ ik ] ] );
									if( ind > -1 ){
										anim.frameIndexInAtlas[ ik ] = ind;
									}else{
										jsonRemove.Add( _atlasUVs[ p_atlasId ][ anim.path[ ik ] ] );
										anim.frameIndexInAtlas[ ik ] = nbTexInProto;
										nbTexInProto ++;
									}
								}
							}else{
								for( int ik = 0; ik < anim.path.Length; ik ++ )
								{
									// PackTextures returns rects in input order, so a texture's
									// index in texArr is also its index in uvs.
									ind = texArr.IndexOf( anim.tex[ ik ] );
									int indInProto = jsonRemove.IndexOf( uvs[ ind ] );
									if( indInProto > -1 ){
										anim.frameIndexInAtlas[ ik ] = indInProto;
									}else{
										jsonRemove.Add( uvs[ ind ] );
										anim.frameIndexInAtlas[ ik ] = nbTexInProto;
										nbTexInProto ++;
									}
								}
							}

							anim.atlasUVs = jsonRemove.ToArray();
						}

						mcProto.atlas = atlasedTex;
						mcProto.material = newMaterial;
					}

					atlasLib.Add ( p_atlasId, atlasedTex );
				}

				// Drops the references to the source textures, both in this list and in every
				// animation, once packing is done.
				texArr.Clear();
				foreach( MCPrototype mcProto in protoInAtlas )
				{
					foreach( KeyValuePair<string,MCAnim> animEntry in mcProto.animations )
					{
						MCAnim p_anim2 = animEntry.Value;
						nbPacked = p_anim2.tex.Length;
						for( int k = 0; k < nbPacked; k ++ ){
							p_anim2.tex[ k ] = null;
						}
					}
				}
		} //Fonction ends
////////////////////////////
		static public void load( XmlDocument xml )
		{
			// Each <clip> holds animation nodes, and each animation holds frame nodes. repeatCount
			// expands one frame node into consecutive ids with the same size, pivot and bmp_path:
			// id 3 with repeatCount 3 gives frames 3, 4 and 5.
			if( protoHash == null ){
				protoHash = new Hashtable();
			}
			XmlNodeList clips = xml.GetElementsByTagName( "clip" );
			foreach( XmlNode clip in clips )
			{ 
				XmlNodeList anims = clip.ChildNodes;
				List<DataAnim> animations = new List<DataAnim>();
				foreach( XmlNode anim in anims )
				{
					XmlNodeList frames = anim.ChildNodes;
					List<DataFrame> dataFrames = new List<DataFrame>();
					foreach( XmlNode frame in frames )
					{
						int repeatCount = int.Parse( frame.Attributes[ "repeatCount" ].Value );
						for( int k = 0; k < repeatCount; k ++ )
						{
							int numFrame = int.Parse( frame.Attributes[ "id" ].Value ) + k;
							dataFrames.Add( new DataFrame(
								numFrame,
								float.Parse( frame.Attributes[ "width" ].Value ),
								float.Parse( frame.Attributes[ "height" ].Value ),
								float.Parse( frame.Attributes[ "pivotX" ].Value ),
								float.Parse( frame.Attributes[ "pivotY" ].Value ),
								frame.Attributes[ "bmp_path" ].Value ) );
						}
					}
					
					// totalFrames comes from the frames attribute and is not checked against the
					// number of parsed frames.
					animations.Add( new DataAnim( anim.Attributes[ "name" ].Value, int.Parse( anim.Attributes[ "frames" ].Value ), dataFrames ) );

				}
				
				// A repeated clip name throws on Hashtable.Add.
				protoHash.Add( clip.Attributes["name"].Value,
							  new DataClip( clip.Attributes["name"].Value,
							  				animations,
							  				int.Parse( clip.Attributes[ "FPS" ].Value ),
							  				clip.Attributes[ "defaultAnim" ].Value ) );
			}
		}
////////////////////////////

		public struct DataFrame
		{
			public int num;
			public float width;
			public float height;
			public float pivotX;
			public float pivotY;
			public string path;
			
			/// <summary>
			/// Width and height are cut to whole numbers, so 12.7 is stored as 12.
			/// </summary>
			public DataFrame( int p_num, float p_width, float p_height, float p_pivotX, float p_pivotY, string p_path)
			{
				num = p_num;
				pivotX = p_pivotX;
				pivotY = p_pivotY;
				path = p_path;
				width = (int)p_width;
				height = (int)p_height;
			}
		}
		public struct DataAnim
		{
			public string name;
			public int totalFrames;
			public List<DataFrame> frames;
			
			public DataAnim( string p_name, int p_totalFrames, List<DataFrame> p_frames)
			{
				name = p_name;
				totalFrames = p_totalFrames;
				frames = p_frames;
			}
		}
		public class DataClip
		{
			public string name;
			public int FPS;
			public string defaultAnim;
			public List<DataAnim> animations;
			
			public DataClip( string p_name, List<DataAnim> p_animations, int p_FPS, string p_defaultAnim)
			{
				name = p_name;
				FPS = p_FPS;
				defaultAnim = p_defaultAnim;
				animations = p_animations;
			}
		}
		/// <summary>
		/// Writes one &lt;uv&gt; per path, pairing p_texPath[i] with p_uvs[i], into the same
		/// _uvs.xml layout that buildAtlas reads back for prebuilt atlases.
		/// </summary>
		public static void makeUVsXML( string p_name, List<string> p_texPath, Rect[] p_uvs ){
			XmlDocument xmlDoc = new XmlDocument();
			
			bool existingAtlasRes = ( Resources.Load( "Atlas/" + p_name + "_uvs" ) != null );

			XmlElement uvs = xmlDoc.CreateElement( "uvs" );
			xmlDoc.AppendChild( uvs );

			XmlNodeList uvList = xmlDoc.GetElementsByTagName( "uvs" );
			XmlNode uvsNode = uvList[ 0 ];

			XmlElement uvNode = null;
			
			for( int i = 0, l = p_texPath.Count; i < l; i ++ )
			{
				Rect uv = p_uvs[ i ];

				uvNode = xmlDoc.CreateElement( "uv" );
				uvsNode.AppendChild( uvNode );

				XmlAttribute attr = xmlDoc.CreateAttribute( "path" );
				attr.Value = p_texPath[ i ];
				uvNode.SetAttributeNode( attr );
				
				attr = xmlDoc.CreateAttribute( "x" );
				// Values are written with the invariant culture's number format, and buildAtlas
				// reads them back with float.Parse under the same rule.
				attr.Value = uv.x.ToString( CultureInfo.InvariantCulture );
				uvNode.SetAttributeNode( attr );

				attr = xmlDoc.CreateAttribute( "y" );
				attr.Value = uv.y.ToString( CultureInfo.InvariantCulture );
				uvNode.SetAttributeNode( attr );

				attr = xmlDoc.CreateAttribute( "width" );
				attr.Value = uv.width.ToString( CultureInfo.InvariantCulture );
				uvNode.SetAttributeNode( attr );

				attr = xmlDoc.CreateAttribute( "height" );
				attr.Value = uv.height.ToString( CultureInfo.InvariantCulture );
				uvNode.SetAttributeNode( attr );
			}

			XmlTextWriter xmlWriter = new XmlTextWriter( Application.dataPath + "/Resources/Atlas/" + p_name + "_uvs.xml" , null );
			xmlWriter.Formatting = Formatting.Indented;
			xmlDoc.Save( xmlWriter );
			xmlWriter.Close();
		}
	}
}
