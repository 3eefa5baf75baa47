/*
 * Configures a Path subclass whose constructor assigns two groups of x, y, s and r values and a
 * spacing of 110, then calls init() after all assignments.
 */
using UnityEngine;
using ZentaLix;
using Vectrosity;

namespace Transcripted.puzzle
{
    public partial class Path_Story24 : Path
    {
        /// <summary>
        /// Both groups share an s of 1.25 and differ in position and r.
        /// </summary>
        private float nydus3_x;
        private float nydus3_y;
        private float nydus3_s;
        private float nydus3_r;

        private float nydus4_x;
        private float nydus4_y;
        private float nydus4_s;
        private float nydus4_r;

        public Path_Story24()
        {
            nydus3_x = 1150f;
            nydus3_y = 750f;
            nydus3_s = 1.25f;
            nydus3_r = 50f;

            nydus4_x = 650f;
            nydus4_y = 1050f;
            nydus4_s = 1.25f;
            nydus4_r = 230f;

            spaceBetween = 110;

            init();
        }
    }
}
