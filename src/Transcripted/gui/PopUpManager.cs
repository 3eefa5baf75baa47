/*
 * Shows one shared popup window, either a timed message or a yes/no confirmation, and animates it
 * open and closed frame by frame. The popMessage, popNoLocMessage and popConfirm entry points set
 * the text and call pop. pop positions the window, dims the menu, and then either jumps straight
 * to the opened look or resets the pieces for the opening animation. After that, update must be
 * called every frame; it steps through the POPUP_STATE stages, counting frames for messages or
 * waiting for a click on confirmations, then fires the callback and plays the closing stages.
 * While a confirmation is open, only its two buttons receive input.
 */
using System.Collections.Generic;
using UnityEngine;
using ZentaLix.Display;
using ZentaLix.Display.GUI;

namespace Transcripted.gui
{
    class PopUpManager
    {
        /// <summary>
        /// Created once by the static initializer, so the window built in the constructor exists
        /// before any popup call.
        /// </summary>
        private static readonly PopUpManager _instance = new PopUpManager();
        public static PopUpManager instance
        {
            get { return _instance; }
        }

        private UIComponent container;
        private TextField messageTF;
        private MovieClip bgClip;
        private MovieClip glowClip;
        private MovieClip glowYes;
        private MovieClip glowNo;

        private UIComponent btnYes;
        private UIComponent btnNo;

        private MovieClip leftBracketClip;
        private MovieClip rightBracketClip;
        private MovieClip flareClip;

        private MovieClip xBoxGUI_B;
        private MovieClip xBoxGUI_A;

        private UIComponent contentClip;

        /// <summary>
        /// Public flag raised when a confirmation takes exclusive input and lowered when its
        /// buttons are disabled.
        /// </summary>
        public bool overrideUserControls = false;

        /// <summary>
        /// Opening runs through four stages in order: the glow bar stretches, the window fades in,
        /// the brackets slide in, then the glow fades. CLOSING leads back to CLOSED.
        /// </summary>
        private enum POPUP_STATE
        {
            CLOSED, OPENED, CLOSING, OPENING_1, OPENING_2, OPENING_3, OPENING_4
        }

        private float _x;
        private float _y;
        /// <summary>
        /// Counts frames spent in OPENED for messages, and is reused as the frame counter of the
        /// closing animation.
        /// </summary>
        private int animCount;

        /// <summary>
        /// Frames a message stays open. For confirmations, a click sets animCount to this value to
        /// trigger the close.
        /// </summary>
        private int duration;
        /// <summary>
        /// When set, opening and closing skip their animation. Only popConfirm can turn it on; the
        /// message entry points clear it.
        /// </summary>
        private bool _insta;

        private POPUP_TYPE _type;
        private popupCallback _callback;

        private POPUP_STATE _state;

        /// <summary>
        /// Cleared by pop, so a click handler can tell whether its callback opened a new popup.
        /// </summary>
        private bool noSuccessivePopup;

        public void popMessage(string p_message, int p_duration, popupCallback p_callback = null)
        {
            _insta = false;
            // The message is a key into the localized popup texts, while popNoLocMessage shows its
            // text as given.
            messageTF.text = LocalizationManager.instance.popupTexts[p_message];
            pop(POPUP_TYPE.MESSAGE, p_duration, p_callback);
        }

        public void popNoLocMessage(string p_message, int p_duration, popupCallback p_callback = null)
        {
            _insta = false;
            messageTF.text = p_message;
            pop(POPUP_TYPE.MESSAGE, p_duration, p_callback);
        }

        public void popConfirm(string p_message, popupCallback p_callback, bool p_insta = false)
        {
            messageTF.text = LocalizationManager.instance.popupTexts[p_message];
            _insta = p_insta;
            // 60 is the animCount a click jumps to, because confirmations never count frames
            // themselves.
            pop(POPUP_TYPE.CONFIRM, 60, p_callback);
        }

        private void pop(POPUP_TYPE p_type, int p_duration = 60, popupCallback p_callback = null)
        {
            // Reset here so that a click handler running its callback sees that a new popup was
            // opened from inside it.
            noSuccessivePopup = false;
            // Dims the menu with 60% black only when a menu page is showing; updateOpened fades it
            // back to transparent.
            if (Main.ROOT.menu.currentPage != null)
            {
                FadeManager.StartFade(new Color(0, 0, 0, 0.6f), 0, FadeManager.TARGET_MENU, null);
            }
            _state = POPUP_STATE.OPENING_1;
            // Reactivates the hierarchy hidden by the constructor or by a previous close.
            container.go.SetActiveRecursively(true);


            duration = p_duration;
            _callback = p_callback;
            _type = p_type;

            // Confirmations always get a callback; the default one only logs the answer.
            if (_callback == null && p_type == POPUP_TYPE.CONFIRM)
                _callback = confirmDefaultCallback;

            // Horizontal center of the clamped app area; for example, margin 0 and width 1280 give
            // 640.
            _x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2f;


            // Confirmations and plain messages are centered vertically. Achievements sit at the
            // margin plus the full height minus 200 instead.
            if (p_type == POPUP_TYPE.CONFIRM)
            {
                // Exclusive input is taken before the animation starts, so clicks elsewhere are
                // blocked even though the buttons only get listeners once the glow finishes
                // stretching.
                disableOtherUserControls();
                _y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2f;
            }
            else if (p_type == POPUP_TYPE.ACHIEVEMENT)
            {
                _y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution - 200;
            }
            else
            {
                _y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2f;
            }

            container.setPosition(_x, _y);

            // Insta jumps straight to the opened look. Otherwise, reset sets the starting values
            // for the OPENING_1 animation.
            if (_insta)
            {
                instaPop();
            }
            else
            {
                reset();
            }
        }

        private void disableOtherUserControls()
        {
            overrideUserControls = true;
            // Only the yes and no buttons stay interactive until enableOtherUserControls clears
            // this list.
            List<UIComponent> p_components = new List<UIComponent>();
            p_components.Add(btnYes);
            p_components.Add(btnNo);
            UIDisplayList.setInteractiveExclusiveUIComponentsList(p_components);
        }

        private void enableOtherUserControls()
        {
            overrideUserControls = false;
            UIDisplayList.clearInteractiveExclusiveUIComponentsList();
        }


        /// <summary>
        /// Sets every piece to the value the four opening stages end with, all in one call, and
        /// enables the buttons at once.
        /// </summary>
        private void instaPop()
        {
            _state = POPUP_STATE.OPENED;
            Main.ROOT.soundManager.playNewHint();
            bgClip.alpha = 1;
            glowClip.alpha = 0;
            leftBracketClip.setPosition(-250, 0);
            leftBracketClip.alpha = 1;
            rightBracketClip.setPosition(250, 0);
            rightBracketClip.alpha = 1;
            flareClip.alpha = 0;
            foreach (Object2D ob in contentClip.children)
            {
                ob.alpha = 1;
            }
            glowYes.alpha = 0;
            glowNo.alpha = 0;

            if (_type == POPUP_TYPE.CONFIRM)
            {
                btnYes.alpha = 1;
                btnNo.alpha = 1;
                // The A and B glyphs are visible only when a gamepad is the current controller.
                if (Controller.CURRENT_CONTROLLER == ControllerType.PAD)
                {
                    xBoxGUI_A.alpha = 1;
                    xBoxGUI_B.alpha = 1;
                }
                else
                {
                    xBoxGUI_A.alpha = 0;
                    xBoxGUI_B.alpha = 0;
                }
            }
            // The 400-wide text field starts at -200 so it is centered horizontally; its vertical
            // offset is taken from the text height.
            messageTF.setPosition(-200, messageTF.textHeight / 2);

            enableButtonActions();

        }

        /// <summary>
        /// Hides the window and moves it away at once without the closing animation, and resets
        /// animCount and _insta so the next pop starts fresh.
        /// </summary>
        private void instaClose()
        {
            disableButtonActions();
            animCount = 0;
            _insta = false;
            _state = POPUP_STATE.CLOSED;
            container.go.SetActiveRecursively(false);
            container.setPosition(-1000, 0);
        }

        /// <summary>
        /// Starting values for the animated opening: the glow is a zero-width bar, the brackets sit
        /// far off to each side and are transparent, and everything else is hidden.
        /// </summary>
        private void reset()
        {
            bgClip.alpha = 0;
            glowClip.alpha = 1;
            glowClip.scaleX = 0;
            glowClip.scaleY = 2;
            leftBracketClip.setPosition(-1000, 0);
            leftBracketClip.alpha = 0;
            rightBracketClip.setPosition(1000, 0);
            rightBracketClip.alpha = 0;
            flareClip.scaleX = 12;
            flareClip.scaleY = 2;
            flareClip.alpha = 0;
            foreach (Object2D ob in contentClip.children)
            {
                ob.alpha = 0;
            }
            glowYes.scaleX = 0;
            glowYes.scaleY = 2;
            glowNo.scaleX = 0;
            glowNo.scaleY = 2;
            btnYes.alpha = 0;
            xBoxGUI_A.alpha = 0;
            btnNo.alpha = 0;
            xBoxGUI_B.alpha = 0;
            messageTF.setPosition(-200, messageTF.textHeight / 2);
        }

        /// <summary>
        /// Builds the whole window once, off screen and inactive; later popups only change text,
        /// alpha, scale and position.
        /// </summary>
        public PopUpManager()
        {
            _state = POPUP_STATE.CLOSED;
            animCount = 0;

            container = new UIComponent();
            container.go.name = "popup_container";
            UIDisplayList.addChild(container);

            bgClip = new MovieClip();
            bgClip.init("MCE_window_bg");
            container.addChild(bgClip);
            bgClip.go.layer = UIDisplayList.GUI_LAYER;

            glowClip = new MovieClip();
            glowClip.init("MCE_window_glow");
            container.addChild(glowClip);
            glowClip.go.layer = UIDisplayList.GUI_LAYER;
            // Small z offsets keep the glow, flare and content layered relative to the background
            // clip.
            glowClip.z = -0.001f;

            leftBracketClip = new MovieClip();
            leftBracketClip.init("MCE_window_bracket");
            container.addChild(leftBracketClip);
            leftBracketClip.go.layer = UIDisplayList.GUI_LAYER;
            rightBracketClip = new MovieClip();
            rightBracketClip.init("MCE_window_bracket");
            container.addChild(rightBracketClip);
            rightBracketClip.go.layer = UIDisplayList.GUI_LAYER;
            // A negative scale mirrors the same bracket art for the right side.
            rightBracketClip.scaleX = -1;


            flareClip = new MovieClip();
            flareClip.init("flares_lightBlue");
            container.addChild(flareClip);
            flareClip.go.layer = UIDisplayList.GUI_LAYER;
            flareClip.z = -0.002f;

            contentClip = new UIComponent();
            container.addChild(contentClip);
            contentClip.go.layer = UIDisplayList.GUI_LAYER;
            contentClip.z = -0.0005f;

            glowYes = new MovieClip();
            glowYes.init("MCE_button_yes_glow");
            container.addChild(glowYes);
            glowYes.go.layer = UIDisplayList.GUI_LAYER;
            glowYes.setPosition(-83, 80);
            glowYes.z = -0.001f;

            glowNo = new MovieClip();
            // The no glow reuses the yes glow art; updateOpening_1 stretches it toward a negative
            // scale, which mirrors it.
            glowNo.init("MCE_button_yes_glow");
            container.addChild(glowNo);
            glowNo.go.layer = UIDisplayList.GUI_LAYER;
            glowNo.setPosition(83, 80);
            glowNo.z = -0.001f;

            btnYes = new UIComponent();
            btnYes.init("MCE_button_yes");
            container.addChild(btnYes);
            btnYes.go.layer = UIDisplayList.GUI_LAYER;
            xBoxGUI_A = new MovieClip();
            xBoxGUI_A.init("MCE_xbox_A");
            // The controller glyphs are children of their buttons, so they take their position
            // from them.
            btnYes.addChild(xBoxGUI_A);
            xBoxGUI_A.z = -0.001f;
            xBoxGUI_A.go.layer = UIDisplayList.GUI_LAYER;
            xBoxGUI_A.setPosition(50, 0);
            btnYes.setPosition(-83, 80);

            btnNo = new UIComponent();
            btnNo.init("MCE_button_no");
            container.addChild(btnNo);
            btnNo.go.layer = UIDisplayList.GUI_LAYER;
            xBoxGUI_B = new MovieClip();
            xBoxGUI_B.init("MCE_xbox_B");
            btnNo.addChild(xBoxGUI_B);
            xBoxGUI_B.z = -0.001f;
            xBoxGUI_B.go.layer = UIDisplayList.GUI_LAYER;
            xBoxGUI_B.setPosition(-50, 0);
            btnNo.setPosition(83, 80);

            messageTF = new TextField();
            messageTF.init("popup_message", 400, 100, Vector2.zero);
            messageTF.setFont(AssetManager.instance.orathorFont_28);
            messageTF.align = Align.RIGHT;
            contentClip.addChild(messageTF);
            messageTF.setPosition(-200, -50);
            messageTF.text = "";
            // The message text does not track GUI events, so it takes no input itself.
            messageTF.isTrackingEvents = false;

            // Main.guiPopUp sets the depth of the whole popup, and -1000 keeps it off screen while
            // inactive.
            container.z = Main.guiPopUp;
            container.setPosition(-1000, 0);
            container.go.SetActiveRecursively(false);
        }

        private void nextContent()
        {

        }

        private void confirmDefaultCallback(bool p_valid)
        {
            Debug.Log(Time.frameCount + " // defaultConfirmCallback : " + p_valid);
        }

        /// <summary>
        /// Roll-over brightens a button to full white; roll-out and disableButtonActions return it
        /// to half gray.
        /// </summary>
        private void onRollOver(GUIEvent e)
        {
            e.target.color = new Color(1, 1, 1, 1);
        }

        private void onRollOut(GUIEvent e)
        {
            e.target.color = new Color(0.5f, 0.5f, 0.5f, 1);
        }

        /// <summary>
        /// Flags the click, disables the buttons and reports true. If the callback opens a new
        /// popup, pop clears the flag and the new callback and duration are kept. Otherwise the
        /// callback is dropped and animCount jumps to duration, so the next updateOpened closes the
        /// window.
        /// </summary>
        public void onYesClick(GUIEvent e)
        {
            noSuccessivePopup = true;
            disableButtonActions();
            if (_callback != null)
            {
                _callback(true);
            }
            if (noSuccessivePopup)
            {
                _callback = null;
                animCount = duration;
            }
            noSuccessivePopup = false;

        }

        /// <summary>
        /// Same flow as onYesClick, but it reports false.
        /// </summary>
        public void onNoClick(GUIEvent e)
        {
            noSuccessivePopup = true;
            disableButtonActions();
            if (_callback != null)
            {
                _callback(false);
            }
            if (noSuccessivePopup)
            {
                _callback = null;
                animCount = duration;
            }
            noSuccessivePopup = false;
        }

        /// <summary>
        /// Listeners are attached only for confirmations, since messages have no buttons to click.
        /// </summary>
        private void enableButtonActions()
        {
            if (_type == POPUP_TYPE.CONFIRM)
            {
                btnYes.addEventListener(GUIMouseEvent.CLICK, onYesClick);
                btnYes.addEventListener(GUIMouseEvent.ROLL_OVER, onRollOver);
                btnYes.addEventListener(GUIMouseEvent.ROLL_OUT, onRollOut);
                btnNo.addEventListener(GUIMouseEvent.CLICK, onNoClick);
                btnNo.addEventListener(GUIMouseEvent.ROLL_OVER, onRollOver);
                btnNo.addEventListener(GUIMouseEvent.ROLL_OUT, onRollOut);
            }
        }

        /// <summary>
        /// For confirmations, this also releases the exclusive input list and grays both buttons.
        /// </summary>
        private void disableButtonActions()
        {
            if (_type == POPUP_TYPE.CONFIRM)
            {
                enableOtherUserControls();
                btnYes.removeEventListener(GUIMouseEvent.CLICK, onYesClick);
                btnYes.removeEventListener(GUIMouseEvent.ROLL_OVER, onRollOver);
                btnYes.removeEventListener(GUIMouseEvent.ROLL_OUT, onRollOut);
                btnNo.removeEventListener(GUIMouseEvent.CLICK, onNoClick);
                btnNo.removeEventListener(GUIMouseEvent.ROLL_OVER, onRollOver);
                btnNo.removeEventListener(GUIMouseEvent.ROLL_OUT, onRollOut);
                btnYes.color = new Color(0.5f, 0.5f, 0.5f, 1);
                btnNo.color = new Color(0.5f, 0.5f, 0.5f, 1);
            }
        }

        /// <summary>
        /// Each frame the glow bar closes half its gap to scale 2: 0 becomes 1, 1.5, 1.75, 1.875,
        /// 1.9375, then 1.96875. That passes 1.95, so on the sixth update it snaps to 2 and the
        /// buttons are enabled.
        /// </summary>
        private void updateOpening_1()
        {

            glowClip.scaleX += (2 - glowClip.scaleX) * 0.5f;
            if (_type == POPUP_TYPE.CONFIRM)
            {
                glowYes.scaleX += (2 - glowYes.scaleX) * 0.5f;
                glowNo.scaleX += (-2 - glowNo.scaleX) * 0.5f;
            }
            if (glowClip.scaleX > 2 - 0.05f)
            {
                glowClip.scaleX = 2;
                enableButtonActions();
                _state = POPUP_STATE.OPENING_2;
            }
        }
        /// <summary>
        /// Content appears at once, while the glow fades out and the background, flare and buttons
        /// fade in by 0.1 a frame. This takes about ten frames, until the glow reaches zero.
        /// </summary>
        private void updateOpening_2()
        {
            foreach (Object2D b in contentClip.children)
            {
                b.alpha = 1;
            }
            glowClip.alpha -= 0.1f;
            bgClip.alpha += 0.1f;
            flareClip.alpha += 0.1f;

            if (_type == POPUP_TYPE.CONFIRM)
            {
                glowYes.alpha -= 0.1f;
                glowNo.alpha -= 0.1f;
                btnNo.alpha += 0.1f;
                btnYes.alpha += 0.1f;
                if (Controller.CURRENT_CONTROLLER == ControllerType.PAD)
                {
                    xBoxGUI_A.alpha = btnYes.alpha;
                    xBoxGUI_B.alpha = btnNo.alpha;
                }
            }

            if (glowClip.alpha <= 0)
            {
                _state = POPUP_STATE.OPENING_3;
            }
        }

        /// <summary>
        /// The brackets fade in and close half their distance to ±250 each frame. The right one
        /// starts 750 away, so after 11 updates the gap is about 0.37, under 0.5, and OPENING_4
        /// starts with a half-alpha glow.
        /// </summary>
        private void updateOpening_3()
        {
            if (leftBracketClip.alpha < 1)
            {
                leftBracketClip.alpha += 0.1f;
            }
            if (rightBracketClip.alpha < 1)
            {
                rightBracketClip.alpha += 0.1f;
            }
            leftBracketClip.x += (-250 - leftBracketClip.x) * 0.5f;
            rightBracketClip.x += (250 - rightBracketClip.x) * 0.5f;
            flareClip.alpha -= 0.05f;

            // Only the right bracket is tested, because both start equally far out and move by the
            // same rule.
            if ((rightBracketClip.x - 250) < 0.5f)
            {
                _state = POPUP_STATE.OPENING_4;
                glowClip.alpha = 0.5f;
            }
        }

        /// <summary>
        /// The glow drops from 0.5 by 0.05 a frame, about ten frames, and the flare is forced to
        /// zero at the end.
        /// </summary>
        private void updateOpening_4()
        {
            glowClip.alpha -= 0.05f;
            flareClip.alpha -= 0.05f;
            if (glowClip.alpha <= 0)
            {
                flareClip.alpha = 0;
                _state = POPUP_STATE.OPENED;
            }

        }

        /// <summary>
        /// Messages count frames up to duration, while confirmations wait here until a click sets
        /// animCount to duration. On this path the callback gets true and is then dropped, so it
        /// fires at most once here.
        /// </summary>
        private void updateOpened()
        {
            if (_type != POPUP_TYPE.CONFIRM)
            {
                animCount++;
            }
            if (animCount >= duration)
            {
                if (_callback != null)
                {
                    _callback(true);
                }
                _callback = null;
                // Insta popups vanish at once. The others reset the glow and hide the content to
                // play CLOSING.
                if (_insta)
                {
                    instaClose();
                }
                else
                {
                    glowClip.alpha = 1;
                    foreach (Object2D b in contentClip.children)
                    {
                        b.alpha = 0;
                    }
                    bgClip.alpha = 0;
                    // Reset because updateClosing reuses animCount as its frame counter for the
                    // bracket speed.
                    animCount = 0;
                    if (_type == POPUP_TYPE.CONFIRM)
                    {
                        glowYes.alpha = 1;
                        glowNo.alpha = 1;
                        btnNo.alpha = 0;
                        btnYes.alpha = 0;
                        if (Controller.CURRENT_CONTROLLER == ControllerType.PAD)
                        {
                            xBoxGUI_A.alpha = btnYes.alpha;
                            xBoxGUI_B.alpha = btnNo.alpha;
                        }
                    }
                    _state = POPUP_STATE.CLOSING;
                }
                // Undoes the dim from pop unless a menu fade is already running.
                if (!FadeManager.isMenuFading)
                {
                    FadeManager.StartFade(new Color(0, 0, 0, 0), 0, FadeManager.TARGET_MENU, null);
                }

            }

        }

        /// <summary>
        /// The brackets slide outward faster each frame, by 4, 8, 12 pixels and so on, while the
        /// glow collapses vertically and fades by 0.1. When the glow alpha reaches zero, the window
        /// is hidden and moved off screen.
        /// </summary>
        private void updateClosing()
        {
            animCount++;
            glowClip.scaleY += (0 - glowClip.scaleY) * 0.5f;
            glowClip.alpha -= 0.1f;
            leftBracketClip.alpha -= 0.1f;
            rightBracketClip.alpha -= 0.1f;
            leftBracketClip.x -= animCount * 4;
            rightBracketClip.x += animCount * 4;

            if (_type == POPUP_TYPE.CONFIRM)
            {
                glowYes.scaleY += (0 - glowYes.scaleY) * 0.5f;
                glowNo.scaleY += (0 - glowNo.scaleY) * 0.5f;
                glowYes.alpha -= 0.1f;
                glowNo.alpha -= 0.1f;
            }


            if (glowClip.alpha <= 0)
            {
                _state = POPUP_STATE.CLOSED;
                container.go.SetActiveRecursively(false);
                container.setPosition(-1000, 0);
            }

        }

        /// <summary>
        /// Must be called once per frame; in CLOSED it does nothing.
        /// </summary>
        public void update()
        {
            if (_state == POPUP_STATE.OPENING_1)
            {
                updateOpening_1();
            }
            else if (_state == POPUP_STATE.OPENING_2)
            {
                updateOpening_2();
            }
            else if (_state == POPUP_STATE.OPENING_3)
            {
                updateOpening_3();
            }
            else if (_state == POPUP_STATE.OPENING_4)
            {
                updateOpening_4();
            }
            else if (_state == POPUP_STATE.OPENED)
            {
                updateOpened();
            }
            else if (_state == POPUP_STATE.CLOSING)
            {
                updateClosing();
            }
        }

        /// <summary>
        /// Destroys the window's display objects listed below.
        /// </summary>
        public void clear()
        {
            bgClip.destroy();
            leftBracketClip.destroy();
            rightBracketClip.destroy();
            flareClip.destroy();
            contentClip.destroy();
            glowYes.destroy();
            glowNo.destroy();
            btnNo.destroy();
            btnYes.destroy();
        }
    }
}
