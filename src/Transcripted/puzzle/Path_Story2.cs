/*
 * Sets up this Path subclass by giving fixed values to two groups of four floats and the inherited
 * spaceBetween, then calling init().
 */
using UnityEngine;

namespace Transcripted.puzzle
{
    public partial class Path_Story2 : Path
    {
        private float nydus3_x;
        private float nydus3_y;
        private float nydus3_s;
        private float nydus3_r;

        private float nydus4_x;
        private float nydus4_y;
        private float nydus4_s;
        private float nydus4_r;

        public Path_Story2()
        {
            nydus3_x = 20f;
            nydus3_y = 965f;
            nydus3_s = 1.25f;
            nydus3_r = 5f;

            nydus4_x = 1390f;
            nydus4_y = 985f;
            nydus4_s = 1.25f;
            nydus4_r = 170f;

            spaceBetween = 125;

            // Called last, so init() runs only after every field above holds its value.
            init();
        }
    }
}
