/*
 * Configures a fixed path layout: sets left and right nydus position, rotation and scale plus
 * spacing, then runs the shared init.
 */
using UnityEngine;

namespace Transcripted.puzzle
{
    public partial class Path_Story7 : Path
    {
        private float nydusLeftX, nydusLeftY, nydusLeftR, nydusLeftS;
        private float nydusRightX, nydusRightY, nydusRightR, nydusRightS;

        public Path_Story7()
        {
            nydusLeftX = -15; nydusLeftY = 940; nydusLeftR = 0; nydusLeftS = 1.25f;
            nydusRightX = 1600; nydusRightY = 500; nydusRightR = 180; nydusRightS = 1.25f;
            spaceBetween = 115;

            // Called last, so init sees the values assigned above.
            init();
        }
    }
}
