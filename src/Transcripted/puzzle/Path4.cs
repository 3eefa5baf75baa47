/*
 * A Path subclass whose constructor fixes three coordinate pairs and a spacing of 155, then calls
 * init().
 */
using UnityEngine;


namespace Transcripted.puzzle {

    public partial class Path4 : Path
    {
        private float nydusLeft1X;

        private float nydusLeft1Y;

        private float nydusLeft2X;

        private float nydusLeft2Y;

        private float nydusNodeX;

        private float nydusNodeY;

        public Path4()
        {
            nydusLeft1X = -5f;
            nydusLeft1Y = 60f;
            nydusLeft2X = -5f;
            nydusLeft2Y = 528f;
            nydusNodeX = 1034f;
            nydusNodeY = 300f;
            spaceBetween = 155;
            // Runs last, so anything init() reads from these fields sees the values above, not
            // defaults.
            init();
        }
    }
}
