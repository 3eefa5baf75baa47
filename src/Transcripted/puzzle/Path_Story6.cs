/*
 * Sets up one puzzle path by fixing a top group and a bottom group of four values each, plus the
 * spacing, then calling init.
 */
using UnityEngine;
using ZentaLix;

namespace Transcripted.puzzle
{
    public partial class Path_Story6 : Path
	{
        /// <summary>
        /// Both groups share a scale of 1.25, while the rotation flips sign, from -90 at the top to
        /// 90 at the bottom.
        /// </summary>
        float nydus_top_x;
        float nydus_top_y;
        float nydus_top_s;
        float nydus_top_r;
        float nydus_bottom_x;
        float nydus_bottom_y;
        float nydus_bottom_s;
        float nydus_bottom_r;
        
        public Path_Story6()
		{
            nydus_top_x = 820;
            nydus_top_y = -35;
            nydus_top_s = 1.25f;
            nydus_top_r = -90;
            nydus_bottom_x = 810;
            nydus_bottom_y = 1635;
            nydus_bottom_s = 1.25f;
            nydus_bottom_r = 90;

            spaceBetween = 120;

            // Called last, so every field above already holds its value when init runs.
            init();
		}
	}
}
