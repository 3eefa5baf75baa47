/*
 * Sets the fixed starting values for one puzzle path: two groups of four floats plus a spacing,
 * all assigned in the constructor before init() runs.
 */
namespace Transcripted.puzzle
{
    public partial class Path_Story16 : Path
    {
        public Path_Story16() {
            nydus3_x = 20;
            nydus3_y = 580;
            nydus3_s = 1.25f;
            nydus3_r = 5;
            nydus4_x = 1795;
            nydus4_y = 1155;
            nydus4_s = 1.25f;
            nydus4_r = 170;
            spaceBetween = 150;
            // Called last, so anything init reads from these fields sees the values assigned above
            // rather than zero.
            init();
        }
        private float nydus3_x;
        private float nydus3_y;
        private float nydus3_s;
        private float nydus3_r;
        private float nydus4_x;
        private float nydus4_y;
        private float nydus4_s;
        private float nydus4_r;
    }
}
