/*
 * Holds fixed top and bottom placement numbers and a spacing of 140 for one path, then calls init.
 */
using UnityEngine;

namespace Transcripted.puzzle {
	public partial class Path_Story12 : Path {
		public Path_Story12() {
			this.nydusTopX = 1660f;
			this.nydusTopY = 350f;
			this.nydusTopR = -120f;
			this.nydusTopS = 1.25f;
			this.nydusBottomX = 1650f;
			this.nydusBottomY = 1450f;
			this.nydusBottomR = 140f;
			this.nydusBottomS = 1.25f;
			this.spaceBetween = 140;
			// init is called only after all eight fields and spaceBetween have been assigned.
			this.init();
		}

		private float nydusTopX;

		private float nydusTopY;

		private float nydusTopR;

		private float nydusTopS;

		private float nydusBottomX;

		private float nydusBottomY;

		private float nydusBottomR;

		private float nydusBottomS;
	}
}
