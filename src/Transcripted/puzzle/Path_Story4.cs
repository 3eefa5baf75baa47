/*
 * Sets up a Path subclass whose constructor assigns spacing and a flare flag, then calls init();
 * it also keeps two groups of four float settings.
 */
using UnityEngine;

namespace Transcripted.puzzle
{
    public partial class Path_Story4 : Path
    {
        private float nydus3_x = 75f;
        private float nydus3_y = 365f;
        private float nydus3_s = 1.25f;
        private float nydus3_r = -20;

        private float nydus4_x = 85f;
        private float nydus4_y = 1220f;
        private float nydus4_s = 1.25f;
        private float nydus4_r = 20;

        public Path_Story4()
        {
            // These are assigned before init() runs, so that call sees these values rather than
            // the defaults.
            spaceBetween = 120;
            invertStudyFlare = true;
            init();
        }
    }
}
