/*
 * Defines a Path subclass whose constructor sets spaceBetween to 80 and turns on invertStudyFlare
 * before calling init(), and which holds fixed nydus in and out values.
 */
namespace Transcripted.puzzle
{
	public partial class Path_Story14 : Path
	{
		private float nydusInX = 950f;
		private float nydusInY = 850f;
		private float nydusInR = 45f;
		private float nydusInS = 1.25f;
		private float nydusOutX = 1830f;
		private float nydusOutY = 900f;
		private float nydusOutR = 180f;
		private float nydusOutS = 1.25f;
		public Path_Story14()
		{
			spaceBetween = 80;
			invertStudyFlare = true;
			init();
		}
	}
}
