/*
 * Sets up one fixed Path layout: the constructor runs the base constructor, assigns four groups of
 * nydus fields, sets spaceBetween and finally calls init.
 */
namespace Transcripted.puzzle
{
    public partial class Path_Story3 : Path
    {

        #region Content

        /// <summary>
        /// First of four field groups with the same x, y, s, r shape; only the constructor assigns
        /// them.
        /// </summary>
        private float nydus1_x;
        private float nydus1_y;
        private float nydus1_s;
        private float nydus1_r;

        private float nydus2_x;
        private float nydus2_y;
        private float nydus2_s;
        private float nydus2_r;

        private float nydus3_x;
        private float nydus3_y;
        private float nydus3_s;
        private float nydus3_r;

        private float nydus4_x;
        private float nydus4_y;
        private float nydus4_s;
        private float nydus4_r;

        #endregion

        #region Content Construction / Initialization

        public Path_Story3()
            : base()
        {
            // Groups 1 and 3 sit at x 50 and 60, groups 2 and 4 at x 1545 and 1565; every s is
            // 1.25.
            nydus1_x = 50f;
            nydus1_y = 365f;
            nydus1_s = 1.25f;
            nydus1_r = -4f;

            nydus2_x = 1545f;
            nydus2_y = 390f;
            nydus2_s = 1.25f;
            nydus2_r = 195f;

            nydus3_x = 60f;
            nydus3_y = 1200f;
            nydus3_s = 1.25f;
            nydus3_r = 12f;

            nydus4_x = 1565f;
            nydus4_y = 1180f;
            nydus4_s = 1.25f;
            // The integer literal 176 converts implicitly to float 176f.
            nydus4_r = 176;

            this.spaceBetween = 135;
            // init runs last, after every field above and spaceBetween have their values.
            this.init();
        }

        #endregion

    }
}
