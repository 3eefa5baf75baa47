/*
 * Sets chapter 1 and its title key before the base replay page initialises.
 */
namespace Transcripted.gui
{
	public class MenuPageReplayChapter1 : MenuPageReplay
	{
		public override void init()
		{
			_chapterNum = 1;
			_chapterTitle = "MENU_PAGE_REPLAY_TITLE_CHAP_1";
			base.init();
		}
	}
}
