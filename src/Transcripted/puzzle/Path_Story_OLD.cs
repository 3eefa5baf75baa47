/*
 * A Path variant that holds two groups of nydus float settings; its constructor sets the spacing,
 * then runs init.
 */
using UnityEngine;

namespace Transcripted.puzzle
{
	public partial class Path_Story_OLD : Path
	{
		private float nydus3_x = -30f;

		private float nydus3_y = 750f;

		private float nydus3_s = 1.25f;

		private float nydus3_r = 5f;

		private float nydus4_x = 1635f;

		private float nydus4_y = 780f;

		private float nydus4_s = 1.25f;

		private float nydus4_r = 180f;
	
		public Path_Story_OLD()
		{
			// Assigned before init() so the value is already in place when init runs.
			spaceBetween = 155;
			init();
		}
	}
}
