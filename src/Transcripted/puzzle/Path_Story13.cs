/*
 * Holds fixed top and bottom effect values, then its constructor sets spacing and calls init.
 */
namespace Transcripted.puzzle
{
    public partial class Path_Story13 : Path
    {
        //Nydus network effects
        float nydusTopX = 1815;
        float nydusTopY = 670;
        float nydusTopR = 180;
        float nydusTopS = 1.25f;

        /// <summary>
        /// Bottom shares the top's S of 1.25 but differs in X, Y and R.
        /// </summary>
        float nydusBottomX = 970;
        float nydusBottomY = 1830;
        float nydusBottomR = 90;
        float nydusBottomS = 1.25f;

        public Path_Story13() : base()
        {
            // Assigned before init() runs, so init sees 140.
            spaceBetween = 140;
            init();
        }
    }
}
