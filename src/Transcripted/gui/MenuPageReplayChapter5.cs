/*
 * Sets chapter 5's number and title key before the shared replay page setup runs.
 */
using UnityEngine;

using ZentaLix.Display.GUI;
using ZentaLix.Display;

namespace Transcripted.gui
{
    public class MenuPageReplayChapter5 : MenuPageReplay
    {

        public override void init()
        {
            _chapterNum = 5;
            _chapterTitle = "MENU_PAGE_REPLAY_TITLE_CHAP_5";

            base.init();
        }

    }
}
