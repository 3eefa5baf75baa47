/*
 * Animates an on-screen hint indicator that slides into place, fades in, flashes, stays for a
 * while, then slides away and fades out. pop starts the cycle when the hint manager reports unread
 * hints, hide cuts it short, and reset parks the button invisibly at its start position. update
 * advances the state machine held in _state by one step per call. The hint_queue child shows the
 * unread count, and the flare child glows during the flash.
 */
using ZentaLix;
using ZentaLix.Display;
using ZentaLix.Display.GUI;
using UnityEngine;
using Transcripted;
using Transcripted.config;
using Transcripted.puzzle;

namespace Transcripted.gui {
   internal class HintButton : UIComponent {
      private const float _hint_button_display_delay = 2;
      private float _hint_button_display_count = 0;

      /// <summary>
      /// The counters are advanced by 0.03 per update call and compared with these delays, so the
      /// flash lasts roughly 0.66 / 0.03 = 22 calls and the shown phase roughly 15 / 0.03 = 500
      /// calls.
      /// </summary>
      private const float _hint_button_flash_delay = 0.66f;
      private float _hint_button_flash_count = 0.66f;

      private const float _hint_button_hide_delay = 15;
      private float _hint_button_hide_count = 15;

      public UIComponent hint_queue;
      private UIComponent flare;

      private _HintButtonState _state;

      internal HintButton() {
         init("MCE_hint_button");
         UIDisplayList.addChild(this);

         hint_queue = new UIComponent();
         hint_queue.init("digitsGlowCenter_bebas");
         addChild(hint_queue);
         hint_queue.z = Main.guiDepthBack - 0.1f;

         flare = new UIComponent();
         flare.init("flares_orange");
         addChild(flare);
         flare.setPosition(-35, 40);
         flare.setScale(3);
         flare.z = Main.guiDepthBack - 0.11f;
      }
      internal void showUnreadHintNum(int p_num)
      {
         if (p_num < 10)
         {
            hint_queue.gotoAndStop("@" + p_num);
         } else {
            hint_queue.gotoAndStop("@9+");
         }

      }
      /// <summary>
      /// The new-hint sound plays on every call, but the show animation starts only when
      /// unreadHints is above zero; otherwise the state is left unchanged.
      /// </summary>
      internal void pop()
      {
         Main.ROOT.soundManager.playNewHint();

         if (Main.ROOT.hintManager.unreadHints > 0)
         {
            showUnreadHintNum(Main.ROOT.hintManager.unreadHints);
            _state = _HintButtonState.SHOWING;

            flare.isVisible = true;
         }
      }
      internal void hide() {
         _state = _HintButtonState.HIDING;
      }
      /// <summary>
      /// Puts the button at the right edge, 300 below mid-height, fully transparent, with the flare
      /// hidden and the state HIDDEN, so a later pop slides it in from there.
      /// </summary>
      internal void reset() {
         x = Main.ROOT.appWidthClampedForLowResolution - Main.ROOT.appMarginH;
         y = (int)(Main.ROOT.appHeightClampedForLowResolution * 0.5f) + 300;
         alpha = 0;

         hint_queue.x = -45;
         hint_queue.y = 40;
         hint_queue.alpha = 0;
         flare.alpha = 0;
         flare.isVisible = false;

         _state = _HintButtonState.HIDDEN;
      }

      internal void update() {
         switch (_state)
         {
            case _HintButtonState.HIDDEN:
            {
               break;
            }
            case _HintButtonState.SHOWN:
            {
               _hint_button_hide_count += 0.03f;
               if (_hint_button_hide_count >= _hint_button_hide_delay)
               {
                  _state = _HintButtonState.HIDING;
               }
               break;
            }
            case _HintButtonState.SHOWING:
            {
               float __targetY;

               if (Main.ROOT.lowResolution) {
                  __targetY = 260;
               } else {
                  __targetY = (int)(Main.ROOT.appHeight * 0.5f) - 100;
               }

               float __diffY = __targetY - y;
               // Moves 40% of the remaining distance per call and snaps onto the target once less
               // than 1 unit away, so the ease ends exactly on target.
               y += Mathf.Abs(__diffY) < 1 ? __diffY : __diffY * 0.4f;

               float __diffAlpha = 1 - alpha;
               // Alpha closes 20% of its gap to 1 on each call and snaps to 1 once the gap is
               // under 0.2. From 0 it goes 0.2, 0.36, 0.488 … 0.832, then 1 on the ninth call,
               // which lets the exact == 1 test below match.
               alpha += (__diffAlpha) < 0.2f ? __diffAlpha : __diffAlpha * 0.2f;
               hint_queue.alpha = alpha;
               flare.alpha = alpha;

               if (hint_queue.alpha == 1) {
                  _state = _HintButtonState.FLASHING;
                  flare.isVisible = true;

                  _hint_button_flash_count = 0;
               }

               break;
            }
            case _HintButtonState.HIDING:
            {
               float __targetY = Main.ROOT.appMarginV + 75;
               float __diffY = __targetY - y;
               y += Mathf.Abs(__diffY) < 1 ? __diffY : __diffY * 0.4f;

               // Alpha shrinks by a quarter on each call and is forced to 0 below 0.1, so it
               // reaches exactly 0 and the HIDDEN test can match. From 1 it goes 0.75, 0.5625 …
               // 0.075, then 0 on the ninth call.
               this.alpha *= 0.75f;
               if (this.alpha < 0.1)
               {
                  this.alpha = 0;
               }
               hint_queue.alpha = alpha;

               if (this.alpha == 0) {
                  _state = _HintButtonState.HIDDEN;
                  // Leaves the button 200 below the hide target, which is the height the next
                  // SHOWING phase eases from.
                  y = Main.ROOT.appMarginV + 275;
               }
               break;
            }
            case _HintButtonState.FLASHING:
            {
               _hint_button_flash_count += 0.03f;
               if (_hint_button_display_count > _hint_button_display_delay)
               {
                  _hint_button_display_count = _hint_button_display_delay;
               }

               // The button tints from white toward mid-grey as the flash count runs from 0 to the
               // flash delay, while the flare fades from 1 to 0.
               color = Color.Lerp(Color.white, new Color(0.5f, 0.5f, 0.5f, 1), _hint_button_flash_count / _hint_button_flash_delay);
               flare.alpha = 1 - _hint_button_flash_count / _hint_button_flash_delay;

               if (_hint_button_flash_count >= _hint_button_flash_delay)
               {
                  _hint_button_hide_count = 0;

                  flare.isVisible = false;
                  _state = _HintButtonState.SHOWN;
               }
               break;
            }
         }
      }

      /// <summary>
      /// Flow driven by update: pop enters SHOWING, full alpha leads to FLASHING, the end of the
      /// flash leads to SHOWN, and the hide countdown or hide() leads to HIDING. Zero alpha then
      /// returns the button to HIDDEN.
      /// </summary>
      private enum _HintButtonState {
         HIDDEN = 0,
         SHOWN = 1,
         FLASHING = 2,
         HIDING = 3,
         SHOWING = 4,
      }
   }
}
