using UnityEngine;

namespace ZentaLix.Display
{
	/// <summary>
	/// One animation of a clip prototype: its frames' image paths, sizes and pivots, and once the
	/// atlas is built, each frame's rect in it. tex holds the frame images until they are packed.
	/// </summary>
	public class MCAnim
	{
		public string name;
		public string[] path;
		public Texture2D[] tex;
		public int totalFrames;
		public float[] baseWidth;
		public float[] baseHeight;
		public Vector2[] pivotOffset;

		// Filled by MCManager.buildAtlas: index of each frame's rect in atlasUVs.
		public int[] frameIndexInAtlas;
		public Rect[] atlasUVs;

		public MCAnim( string p_name, string[] p_path, int[] p_frames, Vector2[] p_pivotOffset, float[] p_width, float[] p_height )
		{
			name = p_name;
			path = p_path;
			tex = new Texture2D[ p_path.Length ];
			totalFrames = p_path.Length;
			pivotOffset = p_pivotOffset;
			baseWidth = p_width;
			baseHeight = p_height;
			frameIndexInAtlas = new int[ p_path.Length ];
		}
	}
}
