/*
 * Sets the inherited spaceBetween to 180, then calls the inherited init().
 */
namespace Transcripted.puzzle
{
	public partial class Path1_760x500 : Path
	{
		public Path1_760x500()
		{
			spaceBetween = 180;
			
			init();
		}
	}
}
