/*
 * Sets up a Path with four fixed coordinate pairs and a spacing of 120 in its constructor, then
 * calls init once all of them are assigned.
 */
namespace Transcripted.puzzle
{
	using UnityEngine;

	public partial class Path2 : Path
	{
		// Nodes
		private float nydusRightX;
		private float nydusRightY;
		private float nydusTopX;
		private float nydusTopY;
		private float nydusNode1X;
		private float nydusNode1Y;
		private float nydusNode2X;
		private float nydusNode2Y;

		public Path2() : base()
		{
			this.nydusRightX = 1285f;
			this.nydusRightY = 515f;
			this.nydusTopX = 570f;
			this.nydusTopY = -5f;
			this.nydusNode1X = 289f;
			this.nydusNode1Y = 524f;
			this.nydusNode2X = 923f;
			this.nydusNode2Y = 320f;

			this.spaceBetween = 120;

			// init comes last so that, if it reads these fields or spaceBetween, it gets the
			// values assigned above rather than zero defaults.
			this.init();
		}

	}

}
