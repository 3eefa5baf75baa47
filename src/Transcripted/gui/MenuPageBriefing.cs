/*
 * Menu page that, on init, builds the briefing for the next story level from the current avatar's
 * progress and hands it to the brief manager, then forwards every update to that manager.
 */
using ZentaLix;
using ZentaLix.Display;
using ZentaLix.Display.GUI;
using Transcripted.levels;
using UnityEngine;

namespace Transcripted.gui
{
    public class MenuPageBriefing : MenuPage 
    {

        public override void init()
        {
            base.init();

            Brief brief;
            if (Main.ROOT.currentAvatarConfSet.storyLevelCompleted < 25)
            {
                // Zero-pads the next level number to two digits: 0 levels completed gives
                // BRIEF_LEVEL_01 and 9 gives BRIEF_LEVEL_10; 25 or more uses BRIEF_DEFAULT.
                brief = new Brief("BRIEF_LEVEL_" + ((Main.ROOT.currentAvatarConfSet.storyLevelCompleted + 1) < 10 ? "0" : "") + (Main.ROOT.currentAvatarConfSet.storyLevelCompleted + 1));
            }
            else {
                brief = new Brief("BRIEF_DEFAULT");
            }

            Main.ROOT.briefManager.pop(brief);
        }

        public override void update()
        {
            base.update();

            Main.ROOT.briefManager.update();
        }
    }
}
