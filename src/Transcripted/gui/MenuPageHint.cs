/*
 * Fades the page's previous and next hint items to 0.3 opacity when the hint manager has no
 * earlier or later hint in its queue. Before the base page clears, it puts them back to full
 * opacity.
 */
using UnityEngine;

using ZentaLix.Display;
using ZentaLix.Display.GUI;

namespace Transcripted.gui
{
    class MenuPageHint : MenuPage
    {

        MenuItem _prev_item;
        MenuItem _next_item;

        public override void init()
        {
            base.init();

            foreach (MenuItem item in items)
            {
                if (item.name == "HINT_PREV")
                    _prev_item = item;
                else if(item.name == "HINT_NEXT")
                    _next_item = item;
            }
        }

        public override void update()
        {
            base.update();

            // update() assumes init() found both the HINT_PREV and HINT_NEXT items, since it
            // dereferences them without a null check.
            if (Main.ROOT.hintManager.currentIndex > 0)
                _prev_item.mc.alpha = 1;
            else
                _prev_item.mc.alpha = 0.3f;

            // For example, with 3 queued hints, index 2 is the last one: 2 < 2 is false, so the
            // next item is dimmed.
            if (Main.ROOT.hintManager.currentIndex < Main.ROOT.hintManager.hintQueueNum - 1)
                _next_item.mc.alpha = 1;
            else
                _next_item.mc.alpha = 0.3f;
        }

        public override void clear()
        {
            // Only an item still at the dimmed 0.3 value is reset. The null checks let clear() run
            // even if init() never found the items.
            if (_prev_item != null && _prev_item.mc.alpha == 0.3f)
                _prev_item.mc.alpha = 1;

            if (_next_item != null && _next_item.mc.alpha == 0.3f)
                _next_item.mc.alpha = 1;

            base.clear();
        }

    }
}
