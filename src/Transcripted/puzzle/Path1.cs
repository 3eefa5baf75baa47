
/*
 * Gives this Path a fixed left and right coordinate pair and a spacing of 180, then calls init.
 */
using UnityEngine;
using Transcripted.save;
using System.Timers;
namespace Transcripted.puzzle
{
    public partial class Path1 : Path
    {
        private float nydusLeftX;
        private float nydusLeftY;
        private float nydusRightX;
        private float nydusRightY;

        public Path1()
        {
            this.nydusLeftX = -5f; this.nydusLeftY = 113; this.nydusRightX = 1285f; this.nydusRightY = 515f;
            this.spaceBetween = 180;
            // Called last, so the coordinate fields and spaceBetween are already set when init
            // runs.
            this.init();
        }
    }
}
