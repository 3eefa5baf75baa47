namespace Transcripted.puzzle
{
	public partial class Path2_760x500 : Path
	{
		public Path2_760x500()
		{
			// Must be set before init(), which derives the point spacing from it.
			spaceBetween = 120;
			init();
		}
	}
}
