/*
 * Builds the skill lab menu page: an XP panel, the shared XP text from GUIManager placed over it,
 * and a cancel button that calls the skill manager's cancelAll. When the current controller is a
 * pad, it also adds three button glyphs with localized labels. update, the roll handlers and
 * onCancelAll recolour the cancel button according to skillManager.isSkillChange. clear tears down
 * what init created, then hands over to the base page.
 */
using ZentaLix.Display;
using ZentaLix.Display.GUI;
using UnityEngine;
using Transcripted;
using Transcripted.config;
using ZentaLix;
using Transcripted.pickUps;
using Transcripted.puzzle;
using Transcripted.levels;
using ManagedSteam;

namespace Transcripted.gui {
   internal class MenuPageLab : MenuPage {
      protected UIComponent _xp_panel_bg;
      protected UIComponent _cancelButton;
      protected TextField _cancelButton_text;
      protected MovieClip _xbox_A;
      protected MovieClip _xbox_B;
      protected MovieClip _xbox_Y;

      public override void init() {
         base.init();

         GUIManager.instance.displayLabUI(false);

         _xp_panel_bg = new UIComponent();
         _xp_panel_bg.init("MCE_Skill_Score");
         UIDisplayList.addChild(_xp_panel_bg);
         // For example, with zero margins and a 1280 by 720 clamped area, this places the panel at
         // (32, 31): 640 - 608 and 360 - 360 + 31.
         _xp_panel_bg.setPosition(Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2f - 608, Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2f - 360 + 31);
         _xp_panel_bg.z = Main.guiDepthBack;

         GUIManager.instance.xp_panel_text.isVisible = true;
         // Reads the panel's transform position, so it has to follow the panel's setPosition
         // above.
         GUIManager.instance.xp_panel_text.setPosition(Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2f - 608 + 85, _xp_panel_bg.go.transform.position.y - 25);
         GUIManager.instance.xp_panel_text.z = Main.guiDepthBack - 0.001f;

         _cancelButton = new UIComponent();
         _cancelButton.init("MCE_Skill_Cancel");
         UIDisplayList.addChild(_cancelButton);
         // The x works out to the panel's x plus its width minus 32, since the panel sits 608 and
         // the button 640 left of centre.
         _cancelButton.setPosition(Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2f - 640 + _xp_panel_bg.width, Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2f - 360 + 30);
         _cancelButton.z = Main.guiDepthBack;
         _cancelButton.addEventListener(GUIMouseEvent.CLICK, onCancelAll);
         _cancelButton.addEventListener(GUIMouseEvent.ROLL_OVER, onRollOver);
         _cancelButton.addEventListener(GUIMouseEvent.ROLL_OUT, onRollOut);
         // Starts dimmed; update compares against this exact 0.6f to decide when to grey the
         // button.
         _cancelButton.alpha = 0.6f;

         _cancelButton_text = new TextField();
         _cancelButton_text.init("MCE_Skill_Score_TF", 100, 30, Vector2.zero);
         _cancelButton_text.setFont(AssetManager.instance.orathorFont_28);
         _cancelButton_text.align = Align.CENTER;
         _cancelButton.addChild(_cancelButton_text);
         _cancelButton_text.setPosition(60, -23);
         _cancelButton_text.z = Main.guiDepthBack - 0.001f;
         _cancelButton_text.text = LocalizationManager.instance.menuTexts["MENU_PAGE_LAB_CANCEL"];
         _cancelButton_text.alpha = 0.3f;


         // buttons
         if (Controller.CURRENT_CONTROLLER == ControllerType.PAD) {
            _xbox_B = new MovieClip();
            _xbox_B.init("MCE_xbox_B");
            UIDisplayList.root.addChild(_xbox_B);
            _xbox_B.setPosition(_cancelButton.x + _cancelButton.width - 20, _cancelButton.y + 10);
            _xbox_B.z = Main.guiDepthBack - 0.001f;
            _xbox_B.go.layer = UIDisplayList.GUI_LAYER;

            _xbox_A = new MovieClip();
            _xbox_A.init("MCE_xbox_A");
            UIDisplayList.root.addChild(_xbox_A);
            _xbox_A.setPosition(_xbox_B.x + 70, _xbox_B.y);
            _xbox_A.z = Main.guiDepthBack - 0.001f;
            _xbox_A.go.layer = UIDisplayList.GUI_LAYER;

            TextField textBuy = new TextField();
            textBuy.init("MCE_xbox_A_tf", 300, 50, Vector2.zero);
            _xbox_A.addChild(textBuy);
            textBuy.setPosition(25, 14);
            textBuy.setFont(AssetManager.instance.orathorFont_28);
            textBuy.text = LocalizationManager.instance.menuTexts["MENU_PAGE_LAB_BUY"];
            textBuy.go.layer = UIDisplayList.GUI_LAYER;

            _xbox_Y = new MovieClip();
            _xbox_Y.init("MCE_xbox_Y");
            UIDisplayList.root.addChild(_xbox_Y);
            _xbox_Y.setPosition(_xbox_B.x + 35, _xbox_B.y + 50);
            _xbox_Y.z = UIDisplayList.GUI_DEPTH;
            _xbox_Y.go.layer = UIDisplayList.GUI_LAYER;

            TextField textInfos = new TextField();
            textInfos.init("MCE_xbox_Y_tf", 300, 50, Vector2.zero);
            _xbox_Y.addChild(textInfos);
            textInfos.setPosition(25, 14);
            textInfos.setFont(AssetManager.instance.orathorFont_28);
            textInfos.text = LocalizationManager.instance.menuTexts["MENU_PAGE_LAB_INFOS"];
            textInfos.go.layer = UIDisplayList.GUI_LAYER;
         }
      }

      public override void update() {
         base.update();

         // Greys the button only while a skill change is pending and its alpha still equals the
         // literal 0.6f assigned in init.
         if (Main.ROOT.skillManager.isSkillChange && _cancelButton.alpha == 0.6f) {
            _cancelButton.color = new Color(0.5f, 0.5f, 0.5f, 1);
            _cancelButton_text.color = new Color(0.5f, 0.5f, 0.5f, 1);
         }
      }

      private void onRollOver(GUIEvent e) {
         if (Main.ROOT.skillManager.isSkillChange) {
            _cancelButton.color = new Color(1, 1, 1, 1);
         }
      }

      /// <summary>
      /// While a skill change is pending, the button returns to opaque grey. Otherwise it is dimmed
      /// back to 0.6 colour alpha with its label at 0.3, the same look onCancelAll leaves.
      /// </summary>
      private void onRollOut(GUIEvent e) {
         if (Main.ROOT.skillManager.isSkillChange) {
            _cancelButton.color = new Color(0.5f, 0.5f, 0.5f, 1);
            return;
         }
         _cancelButton.color = new Color(0.5f, 0.5f, 0.5f, 0.6f);
         _cancelButton_text.alpha = 0.3f;
      }

      /// <summary>
      /// After cancelAll, the button is set to the dimmed look regardless of what the roll handlers
      /// last applied.
      /// </summary>
      public void onCancelAll(GUIEvent e) {
         Main.ROOT.skillManager.cancelAll();
         _cancelButton.color = new Color(0.5f, 0.5f, 0.5f, 0.6f);
         _cancelButton_text.alpha = 0.3f;
      }

      public override void clear() {
         // The panel reference doubles as the marker that init ran, so a second clear skips
         // destruction. The listeners are removed before the button is destroyed.
         if (_xp_panel_bg != null) {
            _xp_panel_bg.destroy();
            _xp_panel_bg = null;

            _cancelButton.removeEventListener(GUIMouseEvent.CLICK, onCancelAll);
            _cancelButton.removeEventListener(GUIMouseEvent.ROLL_OVER, onRollOver);
            _cancelButton.removeEventListener(GUIMouseEvent.ROLL_OUT, onRollOut);
            _cancelButton.destroy();
            _cancelButton = null;
            // The three glyphs are created together, so _xbox_A alone decides whether all three
            // are destroyed.
            if (_xbox_A != null) {
               _xbox_A.destroy();
               _xbox_A = null;
               _xbox_B.destroy();
               _xbox_B = null;
               _xbox_Y.destroy();
               _xbox_Y = null;
            }
         }
         // Runs even when nothing was built; base.clear then finishes the teardown.
         if (Main.ROOT.skillManager != null) {
            Main.ROOT.skillManager.hideSkillTooltip();
         }

         base.clear();
      }
   }
}
