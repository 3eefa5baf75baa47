/*
 * Sets up a Path subclass with fixed nydus3 and nydus4 values and a spaceBetween of 155, then
 * calls the base init.
 */
namespace Transcripted.puzzle
{
    public partial class Path_Story19 : Path
    {
        private float nydus3_x;
        private float nydus3_y;
        private float nydus3_s;
        private float nydus3_r;
        private float nydus4_x;
        private float nydus4_y;
        private float nydus4_s;
        private float nydus4_r;

        public Path_Story19()
        {
            this.nydus3_x = -30f;
            this.nydus3_y = 815f;
            this.nydus3_s = 1.25f;
            this.nydus3_r = 5f;
            this.nydus4_x = 1840f;
            this.nydus4_y = 925f;
            this.nydus4_s = 1.25f;
            this.nydus4_r = 180f;
            base.spaceBetween = 155;
            // Every field and spaceBetween is assigned before this call, so init sees these values
            // rather than the zero defaults.
            base.init();
        }
    }
}
