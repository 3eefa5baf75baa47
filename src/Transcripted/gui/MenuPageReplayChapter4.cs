/*
 * Chapter 4 replay page: sets its number and title key before the base init runs.
 */
using UnityEngine;
using ZentaLix.Display;

namespace Transcripted.gui{
	public class MenuPageReplayChapter4 : MenuPageReplay
	{
		public override void init()
		{
			_chapterNum = 4;
			_chapterTitle = "MENU_PAGE_REPLAY_TITLE_CHAP_4";
			base.init();
		}
	}
}
