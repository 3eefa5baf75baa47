/*
 * Replay menu page for chapter three. It sets the chapter number and title key, then runs the
 * shared initialization.
 */
using UnityEngine;
using ZentaLix.Display;
using ZentaLix.Display.GUI;

namespace Transcripted.gui
{
    public class MenuPageReplayChapter3 : MenuPageReplay
    {
        public override void init()
        {
            _chapterNum = 3;
            _chapterTitle = "MENU_PAGE_REPLAY_TITLE_CHAP_3";
            base.init();
        }
    }
}
