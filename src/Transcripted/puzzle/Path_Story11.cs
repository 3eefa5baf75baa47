/*
 * Holds two fixed sets of four float values, one for top and one for bottom, and sets spacing
 * before calling init().
 */
namespace Transcripted.puzzle
{
	public partial class Path_Story11 : Path
	{
		private float nydusTopX = 370f;

		private float nydusTopY = 395f;

		private float nydusTopR = -55f;

		private float nydusTopS = 1.25f;

		private float nydusBottomX = 365f;

		private float nydusBottomY = 1405f;

		private float nydusBottomR = 70f;

		private float nydusBottomS = 1.25f;

		public Path_Story11()
		{
			// Assigned before init() runs, so any use of spaceBetween inside init sees 140.
			this.spaceBetween = 140;
			this.init();
		}
	}
}
