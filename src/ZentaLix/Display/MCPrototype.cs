using System.Collections.Generic;
using UnityEngine;

namespace ZentaLix.Display
{
	/// <summary>
	/// A clip as MovieClip.init instantiates it: its animations on one atlas, drawn with one shader.
	/// Without a prebuilt atlas, the frame images are loaded from Resources to be packed.
	/// </summary>
	public class MCPrototype
	{
		public Shader shader;
		public Dictionary<string, MCAnim> animations;
		public string atlasId;
		public int defaultFPS;
		public string defaultAnim;

		// Set by MCManager.buildAtlas.
		public Texture2D atlas;
		public Material material;

		// Prototype of the same frames' normal maps, shown through the material's _BumpMap.
		public MCPrototype normalMaps;

		public MCPrototype( string p_clip, Shader p_shader, Dictionary<string, MCAnim> p_animations, string p_atlasId, bool p_atlasExists )
		{
			shader = p_shader;
			animations = p_animations;
			atlasId = p_atlasId;
			if ( p_atlasExists ) return;
			foreach ( MCAnim anim in animations.Values )
			{
				for ( int i = 0; i < anim.path.Length; i++ )
				{
					anim.tex[ i ] = Resources.Load( anim.path[ i ] ) as Texture2D;
				}
			}
		}
	}
}
