/*
 * Holds two sets of fixed float values and, in the constructor, sets Path's spacing before calling
 * init() and a flare flag after it.
 */
using UnityEngine;

namespace Transcripted.puzzle
{
    public partial class Path_Story22 : Path
    {
        private float nydus3_x = 900;
        private float nydus3_y = 140;
        private float nydus3_s = 1.25f;
        private float nydus3_r = -35;

        private float nydus4_x = 725;
        private float nydus4_y = 140;
        private float nydus4_s = 1.25f;
        /// <summary>
        /// Evaluates to 225.
        /// </summary>
        private float nydus4_r = 45 * 5;

        public Path_Story22() : base()
        {
            // Set before init() so that call runs with a spacing of 150.
            spaceBetween = 150;
            init();
            // Set after init(), so any read of this flag inside init() sees its earlier value.
            invertStudyFlare = true;
        }
    }
}
