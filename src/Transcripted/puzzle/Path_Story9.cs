using UnityEngine;

// Step 9) An inverted Path turning downwards. Eggs fall DOWN into Nydus.
namespace Transcripted.puzzle
{
    public partial class Path_Story9 : Path
    {
        /// <summary>
        /// Position, rotation and scale of the tube above the puzzle; the bottom tube mirrors it at
        /// the same X.
        /// </summary>
        private float nydusTopX;
        private float nydusTopY;
        private float nydusTopR;
        private float nydusTopS;
        private float nydusBottomX;
        private float nydusBottomY;
        private float nydusBottomR;
        private float nydusBottomS;

        public Path_Story9()
        {
            /* Whether the eggs fall up or down, all puzzles have 2 Nydus.
               Nydus with zRot=-90 => Egg gets added to Queue at BOTTOM of the Nydus + egg falls DOWN
               Nydus with zRot=90 => Egg gets added to the Queue at TOP of the Nydus + egg falls UP */

            this.nydusTopX = 1065;
            this.nydusTopY = -20;
            // At -90 the egg is queued at this tube's bottom and falls down.
            this.nydusTopR = -90;
            this.nydusTopS = 1.25f;

            this.nydusBottomX = 1065;
            this.nydusBottomY = 1620;
            this.nydusBottomR = 90;
            this.nydusBottomS = 1.25f;

            // Distance between neighbouring points on the track; with tubes at Y -20 and 1620, the
            // 1640-unit drop holds about 14 gaps of 115.
            this.spaceBetween = 115; // space between points on the path
            this.invertStudyFlare = true;

            // Runs last, after every layout field above is assigned.
            init();
        }
    }
}
