/*
 * Chapter 2 replay page: sets the chapter number and the title text key before the shared replay
 * setup in base.init runs.
 */
using UnityEngine;
using ZentaLix.DataS;
using ZentaLix.Display;
using ZentaLix.Display.GUI;

namespace Transcripted.gui
{
    public class MenuPageReplayChapter2 : MenuPageReplay
    {
        override public void init()
        {
            _chapterNum = 2;
            _chapterTitle = "MENU_PAGE_REPLAY_TITLE_CHAP_2";
            
            base.init();
        }
    }
}
