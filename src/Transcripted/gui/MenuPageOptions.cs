/*
 * Runs an options page in which each setting has a pair of arrow items flanking a centered text
 * label: resolution, visual quality, music volume, sound volume, controller and window mode.
 * init() picks the arrow items out by name and order, builds a label between each pair, and
 * snapshots the live settings into pending fields. Most arrow handlers change only those pending
 * fields and labels, but the volume handlers write the sound manager and PlayerPrefs at once.
 * confirmBack compares the pending fields with the live state and either asks for confirmation or
 * returns to the main menu. applyChanges pushes quality, controller and resolution out to the
 * engine and PlayerPrefs.
 */
using UnityEngine;

using ZentaLix.Display;
using ZentaLix.Display.GUI;

namespace Transcripted.gui
{
    class MenuPageOptions : MenuPage
    {
        /// <summary>
        /// Only prevResolution reads this, to stop stepping down to resolutions narrower than 1024.
        /// </summary>
        public const int MIN_RES_WIDTH = 1024;
        public const int MIN_RES_HEIGHT = 576;


        MenuItem _mi_resolution_left;
        MenuItem _mi_resolution_right;
        TextField _mi_resolution_text;

        MenuItem _mi_quality_left;
        MenuItem _mi_quality_right;
        TextField _mi_quality_text;

        MenuItem _mi_music_left;
        MenuItem _mi_music_right;
        TextField _mi_music_text;

        MenuItem _mi_sound_left;
        MenuItem _mi_sound_right;
        TextField _mi_sound_text;

        MenuItem _mi_controller_left;
        MenuItem _mi_controller_right;
        TextField _mi_controller_text;

        MenuItem _mi_windowmode_left;
        MenuItem _mi_windowmode_right;
        TextField _mi_windowmode_text;

        /// <summary>
        /// Pending window mode, where true means windowed. A change is detected when it equals
        /// Screen.fullScreen.
        /// </summary>
        bool _isWindowMode;

        /// <summary>
        /// Pending resolution. It starts at the screen's current resolution in fullscreen, or at
        /// the wished window size when windowed.
        /// </summary>
        int _currentResWidth;
        int _currentResHeight;

        /// <summary>
        /// Pending index into _qualityText, from 0 to 4. A negative value stands for a custom
        /// (advanced) quality level.
        /// </summary>
        int _currentQuality;
        string[] _qualityText;

        /// <summary>
        /// Set in init() when any joystick name contains "XBOX" or "Xbox". Without it,
        /// toggleController does nothing.
        /// </summary>
        bool isGamepadConnected;
        ControllerType _currentController;

        public override void init()
        {
            base.init();

            foreach (MenuItem menu_item in items)
            {
                // Each setting is expected to have a LEFT-ordered arrow and one other interactive
                // item with the same name. Any order other than LEFT lands in the right slot, so a
                // later same-named item would overwrite it.
                if (!menu_item.isInteractive)
                    continue;

                switch (menu_item.name)
                {
                    case "RESOLUTION":

                        if (menu_item.order == MenuItem.LEFT)
                            _mi_resolution_left = menu_item;
                        else
                            _mi_resolution_right = menu_item;

                        break;

                    case "VISUAL_QUALITY":

                        if (menu_item.order == MenuItem.LEFT)
                            _mi_quality_left = menu_item;
                        else
                            _mi_quality_right = menu_item;

                        break;

                    case "MUSIC_VOLUME":

                        if (menu_item.order == MenuItem.LEFT)
                            _mi_music_left = menu_item;
                        else
                            _mi_music_right = menu_item;

                        break;

                    case "SOUND_VOLUME":

                        if (menu_item.order == MenuItem.LEFT)
                            _mi_sound_left = menu_item;
                        else
                            _mi_sound_right = menu_item;

                        break;

                    case "CONTROLLER":

                        if (menu_item.order == MenuItem.LEFT)
                            _mi_controller_left = menu_item;
                        else
                            _mi_controller_right = menu_item;

                        break;

                    case "WINDOW_MODE":

                        if (menu_item.order == MenuItem.LEFT)
                            _mi_windowmode_left = menu_item;
                        else
                            _mi_windowmode_right = menu_item;

                        break;

                }
            }

            // RESOLUTION
            _qualityText = new string[5] { "MENU_PAGE_OPTIONS_VERY_LOW", "MENU_PAGE_OPTIONS_LOW", "MENU_PAGE_OPTIONS_GOOD", "MENU_PAGE_OPTIONS_HIGH", "MENU_PAGE_OPTIONS_ULTRA" };

            _mi_resolution_text = new TextField();
            // Every label spans the gap from the left arrow's x to the right arrow's x and starts
            // at the left arrow. Centered alignment then puts the text between the arrows. All
            // twelve arrow items must have been found, or these lines throw.
            _mi_resolution_text.init("resolution_tf", _mi_resolution_right.uic.x - _mi_resolution_left.uic.x, 40f);
            _mi_resolution_text.setFont(AssetManager.instance.orathorFont);
            holder_uic.addChild(_mi_resolution_text);
            _mi_resolution_text.setPosition(_mi_resolution_left.uic.x, -_mi_resolution_right.uic.y + 10);
            _mi_resolution_text.align = Align.CENTER;


            // The resolution label shows the screen resolution in fullscreen and the wished window
            // size otherwise, matching the pending values set further down.
            if (Screen.fullScreen)
                _mi_resolution_text.text = Screen.currentResolution.width + "x" + Screen.currentResolution.height;
            else
                _mi_resolution_text.text = Main.ROOT.wishedWindowWidth + "x" + Main.ROOT.wishedWindowHeight;

            // QUALITY
            _mi_quality_text = new TextField();
            _mi_quality_text.init("quality_tf", _mi_quality_right.uic.x - _mi_quality_left.uic.x, 40);
            _mi_quality_text.setFont(AssetManager.instance.orathorFont);
            holder_uic.addChild(_mi_quality_text);
            _mi_quality_text.setPosition(_mi_quality_left.uic.x, -_mi_quality_right.uic.y + 10);
            _mi_quality_text.align = Align.CENTER;

            // quality
            _currentQuality = (QualityManager.instance.advanced_quality_settings != null ? QualityManager.instance.advanced_quality_settings.level : QualityManager.instance.quality_settings.level);

            // A negative level shows the custom label. Otherwise the label key is looked up by the
            // base quality settings' level.
            if (_currentQuality < 0)
                _mi_quality_text.text = LocalizationManager.instance.menuTexts["MENU_PAGE_OPTIONS_CUSTOM"];
            else
                _mi_quality_text.text = LocalizationManager.instance.menuTexts[_qualityText[QualityManager.instance.quality_settings.level]];

            // MUSIC
            _mi_music_text = new TextField();
            _mi_music_text.init("music_tf", _mi_music_right.uic.x - _mi_music_left.uic.x, 40);
            _mi_music_text.setFont(AssetManager.instance.orathorFont);
            holder_uic.addChild(_mi_music_text);
            _mi_music_text.setPosition(_mi_music_left.uic.x, -_mi_music_right.uic.y + 10);
            _mi_music_text.align = Align.CENTER;
            // Volumes are shown as plain integer levels, which the arrow handlers keep between 0
            // and 10.
            _mi_music_text.text = "" + Main.ROOT.soundManager.music_volume_level;

            // SOUND
            _mi_sound_text = new TextField();
            _mi_sound_text.init("sound_tf", _mi_sound_right.uic.x - _mi_sound_left.uic.x, 40);
            _mi_sound_text.setFont(AssetManager.instance.orathorFont);
            holder_uic.addChild(_mi_sound_text);
            _mi_sound_text.setPosition(_mi_sound_left.uic.x, -_mi_sound_right.uic.y + 10);
            _mi_sound_text.align = Align.CENTER;
            _mi_sound_text.text = "" + Main.ROOT.soundManager.sound_volume_level;

            // CONTROLLER
            _mi_controller_text = new TextField();
            _mi_controller_text.init("controller_tf", _mi_controller_right.uic.x - _mi_controller_left.uic.x, 40);
            _mi_controller_text.setFont(AssetManager.instance.orathorFont);
            holder_uic.addChild(_mi_controller_text);
            _mi_controller_text.setPosition(_mi_controller_left.uic.x, -_mi_controller_right.uic.y + 10);
            _mi_controller_text.align = Align.CENTER;

            // The label reflects the live controller. The pending _currentController is copied
            // from the same source further down, so both agree at start.
            _mi_controller_text.text = (Controller.CURRENT_CONTROLLER == (int)ControllerType.MOUSE) ? LocalizationManager.instance.menuTexts["MENU_PAGE_OPTIONS_MOUSE"] : LocalizationManager.instance.menuTexts["MENU_PAGE_OPTIONS_GAMEPAD"];

            // CHECK WINDOW MODE AND RESOLUTION
            if (Screen.fullScreen)
            {
                _currentResWidth = Screen.currentResolution.width;
                _currentResHeight = Screen.currentResolution.height;
                _isWindowMode = false;
            }
            else
            {
                _currentResWidth = Main.ROOT.wishedWindowWidth;
                _currentResHeight = Main.ROOT.wishedWindowHeight;
                _isWindowMode = true;
            }

            // WINDOW MODE
            _mi_windowmode_text = new TextField();
            _mi_windowmode_text.init("windowmode_tf", _mi_windowmode_right.uic.x - _mi_windowmode_left.uic.x, 40);
            _mi_windowmode_text.setFont(AssetManager.instance.orathorFont);
            holder_uic.addChild(_mi_windowmode_text);
            _mi_windowmode_text.setPosition(_mi_windowmode_left.uic.x, -_mi_windowmode_right.uic.y + 10);
            _mi_windowmode_text.align = Align.CENTER;
            _mi_windowmode_text.text = (_isWindowMode) ? LocalizationManager.instance.menuTexts["MENU_PAGE_DISPLAY_ADVANCED_ON"] : LocalizationManager.instance.menuTexts["MENU_PAGE_DISPLAY_ADVANCED_OFF"];

            // GAMEPAD
            _currentController = Controller.CURRENT_CONTROLLER;

            isGamepadConnected = false;

            string[] controllers = Input.GetJoystickNames();

            // Detection relies on joystick name substrings only. A pad whose name lacks either
            // spelling leaves isGamepadConnected false.
            foreach (string c in controllers)
            {
                if (c.IndexOf("XBOX") >= 0 || c.IndexOf("Xbox") >= 0)
                    isGamepadConnected = true;
            }
        }

        public void confirmBack(GUIEvent e)
        {
            // Any pending difference triggers the popup. For example, in fullscreen at 1920x1080
            // with a pending 1280x720, the width test is true. The last term catches a window-mode
            // change, because _isWindowMode equal to Screen.fullScreen means the pending mode
            // differs from the live one. The volume levels are not compared, since they were
            // already applied.
            if ((_currentQuality != QualityManager.instance.quality_settings.level) ||
                _currentController != Controller.CURRENT_CONTROLLER ||
                ((Screen.fullScreen && _currentResWidth != Screen.currentResolution.width) ||
                (Screen.fullScreen && _currentResHeight != Screen.currentResolution.height)) ||
                ((!Screen.fullScreen && _currentResWidth != Main.ROOT.wishedWindowWidth) ||
                (!Screen.fullScreen && _currentResHeight != Main.ROOT.wishedWindowHeight)) ||
                Screen.fullScreen == _isWindowMode)
            {
                // onConfirmApplyChanges is passed as the callback for the user's answer.
                PopUpManager.instance.popConfirm("POPUP_CONFIRM_APPLY_OPTIONS_INCITEMENT", onConfirmApplyChanges, true);
            }
            else
            {
                Main.ROOT.menu.onMainMenuClick(null);
            }
        }

        /// <summary>
        /// Accepting goes through applyChanges. Declining drops any advanced quality settings and
        /// returns to the main menu without writing the other pending fields.
        /// </summary>
        void onConfirmApplyChanges(bool p_valid)
        {
            if (p_valid)
            {
                applyChanges();
                return;
            }

            QualityManager.instance.advanced_quality_settings = null;
            Main.ROOT.menu.onMainMenuClick(null);
        }

        // WINDOW MODE
        public void toggleWindowMode(GUIEvent e)
        {
            // Only the pending flag and its label change here. applyChanges performs the actual
            // switch.
            _isWindowMode = !_isWindowMode;
            _mi_windowmode_text.text = (_isWindowMode) ? LocalizationManager.instance.menuTexts["MENU_PAGE_DISPLAY_ADVANCED_ON"] : LocalizationManager.instance.menuTexts["MENU_PAGE_DISPLAY_ADVANCED_OFF"];
        }

        // RESOLUTION
        public void nextResolution(GUIEvent e)
        {
            // Finds the pending size in Screen.resolutions and moves to the entry after it. With
            // [1280x720, 1920x1080] and a pending 1280x720, it becomes 1920x1080. At the last
            // entry, the index check returns before matching, so the size stays put. A pending
            // size that is not in the list is never matched and stays unchanged.
            int resCount = Screen.resolutions.Length;

            for (int i = 0; i < resCount; i++)
            {
                Resolution res = Screen.resolutions[i];

                if (i >= resCount - 1)
                    return;

                if (res.width == _currentResWidth && res.height == _currentResHeight)
                {
                    _currentResWidth = Screen.resolutions[i + 1].width;
                    _currentResHeight = Screen.resolutions[i + 1].height;

                    if (Debug.isDebugBuild)
                        Debug.Log("new res = " + _currentResWidth + "x" + _currentResHeight);

                    _mi_resolution_text.text = _currentResWidth + "x" + _currentResHeight;
                    break;
                }
            }
        }
        public void prevResolution(GUIEvent e)
        {
            int resCount = Screen.resolutions.Length;

            // Scans from the end toward the start and moves to the entry before the match. With
            // [800x600, 1024x768, 1280x720] and a pending 1024x768, i=2 does not match. At i=1,
            // the predecessor's width of 800 is below MIN_RES_WIDTH, so the method returns, and
            // 1024 is the lowest reachable width.
            for (int i = resCount - 1; i > -1; i--)
            {
                if (i <= 0)
                    return;

                Resolution res = Screen.resolutions[i];

                if (res.width < MIN_RES_WIDTH || Screen.resolutions[i - 1].width < MIN_RES_WIDTH)
                    return;

                if (res.width == _currentResWidth && res.height == _currentResHeight)
                {
                    _currentResWidth = Screen.resolutions[i - 1].width;
                    _currentResHeight = Screen.resolutions[i - 1].height;
                    _mi_resolution_text.text = _currentResWidth + "x" + _currentResHeight;
                    break;
                }
            }
        }

        // QUALITY
        public void prevQuality(GUIEvent e)
        {
            int arrayLength = _qualityText.Length;

            // Leaving a custom level from either arrow jumps to index 2, the "GOOD" key. It also
            // drops the advanced settings so applyChanges uses the stepped level.
            if (_currentQuality < 0)
            {
                _currentQuality = 2;
                _mi_quality_text.text = LocalizationManager.instance.menuTexts[_qualityText[_currentQuality]];
                QualityManager.instance.advanced_quality_settings = null;
                return;
            }

            // The loop lowers the level by one only when it lies in 1..4. At 0, it returns at i=0
            // before any match, which clamps the lower end.
            for (int i = arrayLength - 1; i > -1; i--)
            {
                if (i <= 0)
                    return;

                if (i == _currentQuality)
                {
                    _currentQuality--;
                    _mi_quality_text.text = LocalizationManager.instance.menuTexts[_qualityText[_currentQuality]];
                    QualityManager.instance.advanced_quality_settings = null;
                    break;
                }
            }
        }
        public void nextQuality(GUIEvent e)
        {
            int arrayLength = _qualityText.Length;

            if (_currentQuality < 0)
            {
                _currentQuality = 2;
                _mi_quality_text.text = LocalizationManager.instance.menuTexts[_qualityText[_currentQuality]];
                QualityManager.instance.advanced_quality_settings = null;
                return;
            }

            // Mirrors prevQuality: the level rises only from 0..3. At 4, i reaches arrayLength - 1
            // and returns, which clamps at the top.
            for (int i = 0; i < arrayLength; i++)
            {
                if (i >= arrayLength - 1)
                    return;

                if (i == _currentQuality)
                {
                    _currentQuality++;
                    _mi_quality_text.text = LocalizationManager.instance.menuTexts[_qualityText[_currentQuality]];
                    QualityManager.instance.advanced_quality_settings = null;
                    break;
                }
            }
        }

        // MUSIC
        public void prevMusicLevel(GUIEvent e)
        {
            // Lowers the music level by one only when it is in 1..10. The value 0, or one outside
            // the range, never matches and stays unchanged. The new level goes to the sound
            // manager and PlayerPrefs right away, not through applyChanges.
            for (int i = 10; i > -1; i--)
            {
                if (i <= 0)
                    return;

                if (i == Main.ROOT.soundManager.music_volume_level)
                {
                    _mi_music_text.text = "" + (--Main.ROOT.soundManager.music_volume_level);
                    PlayerPrefs.SetInt("music_volume_level", Main.ROOT.soundManager.music_volume_level);
                    break;
                }
            }
        }
        public void nextMusicLevel(GUIEvent e)
        {
            // Raises the music level only from 0..9. At 10, i reaches 10 and returns, which caps
            // the level.
            for (int i = 0; i < 11; i++)
            {
                if (i >= 10)
                    return;

                if (i == Main.ROOT.soundManager.music_volume_level)
                {
                    _mi_music_text.text = "" + (++Main.ROOT.soundManager.music_volume_level);
                    PlayerPrefs.SetInt("music_volume_level", Main.ROOT.soundManager.music_volume_level);
                    break;
                }
            }
        }

        // SOUND
        public void prevSoundLevel(GUIEvent e)
        {
            // Same clamping as the music handlers, applied to sound_volume_level and its
            // PlayerPrefs key.
            for (int i = 10; i > -1; i--)
            {
                if (i <= 0)
                    return;

                if (i == Main.ROOT.soundManager.sound_volume_level)
                {
                    _mi_sound_text.text = "" + (--Main.ROOT.soundManager.sound_volume_level);
                    PlayerPrefs.SetInt("sound_volume_level", Main.ROOT.soundManager.sound_volume_level);
                    break;
                }
            }
        }
        public void nextSoundLevel(GUIEvent e)
        {
            // Caps the sound level at 10, as nextMusicLevel does for music.
            for (int i = 0; i < 11; i++)
            {
                if (i >= 10)
                    return;

                if (i == Main.ROOT.soundManager.sound_volume_level)
                {
                    _mi_sound_text.text = "" + (++Main.ROOT.soundManager.sound_volume_level);
                    PlayerPrefs.SetInt("sound_volume_level", Main.ROOT.soundManager.sound_volume_level);
                    break;
                }
            }
        }

        // CONTROLLER
        public void toggleController(GUIEvent e)
        {
            // Without a detected gamepad, the pending controller cannot leave its starting value.
            if (!isGamepadConnected)
                return;

            // Any value other than MOUSE switches to MOUSE, so the toggle only cycles between
            // MOUSE and PAD.
            if (_currentController == ControllerType.MOUSE)
            {
                _currentController = ControllerType.PAD;
            }
            else
            {
                _currentController = ControllerType.MOUSE;
            }

            _mi_controller_text.text = (_currentController == (int)ControllerType.MOUSE) ? LocalizationManager.instance.menuTexts["MENU_PAGE_OPTIONS_MOUSE"] : LocalizationManager.instance.menuTexts["MENU_PAGE_OPTIONS_GAMEPAD"];
        }

        // APPLY OPTIONS
        public void applyChanges(GUIEvent e = null)
        {
            // QUALITY
            if (QualityManager.instance.advanced_quality_settings != null)
            {
                // Advanced settings take priority over the stepped level. A stepped level is
                // switched only when it is non-negative and differs from the live level. Advanced
                // settings are cleared in both cases.
                QualityManager.instance.setQuality(QualityManager.instance.advanced_quality_settings);
            }
            else
            {
                if (_currentQuality >= 0 && _currentQuality != QualityManager.instance.quality_settings.level)
                    QualityManager.instance.switchQualityTo(_currentQuality);
            }

            QualityManager.instance.advanced_quality_settings = null;

            // CONTROLLER
            if (_currentController == ControllerType.PAD)
            {
                // The controller is switched and saved on every apply, even when it has not
                // changed.
                Controller.switchControllerToPad(null);
                PlayerPrefs.SetString("Controller", ControllerType.PAD.ToString());
            }
            else
            {
                Controller.switchControllerToMouse(null);
                PlayerPrefs.SetString("Controller", ControllerType.MOUSE.ToString());
            }

            // RESOLUTION
            // We apply changes
            if ((Screen.fullScreen && _currentResWidth != Screen.currentResolution.width ||
                Screen.fullScreen && _currentResHeight != Screen.currentResolution.height) ||
                (!Screen.fullScreen && _currentResWidth != Main.ROOT.wishedWindowWidth ||
                !Screen.fullScreen && _currentResHeight != Main.ROOT.wishedWindowHeight) ||
                _isWindowMode == Screen.fullScreen)
            {
                // The third argument is fullscreen, so windowed mode passes false.
                Screen.SetResolution(_currentResWidth, _currentResHeight, !_isWindowMode);

                Main.ROOT.changeResolution = true;

                _mi_resolution_text.text = _currentResWidth + "x" + _currentResHeight;
                // Updating the wished size keeps later comparisons in confirmBack and applyChanges
                // consistent with what was just applied.
                Main.ROOT.wishedWindowWidth = _currentResWidth;
                Main.ROOT.wishedWindowHeight = _currentResHeight;

                PlayerPrefs.SetInt("resWidth", _currentResWidth);
                PlayerPrefs.SetInt("resHeight", _currentResHeight);
                // Stored as 1 for fullscreen and 0 for windowed, the inverse of _isWindowMode.
                PlayerPrefs.SetInt("isFullScreen", (_isWindowMode) ? 0 : 1);
            }
            else
            {
                // The main menu is started only when resolution and window mode are unchanged. The
                // branch that sets a resolution does not call startMainMenu itself.
                Main.ROOT.menu.startMainMenu();
            }
        }

        public override void clear()
        {
            // Destroys the labels that init() created and drops every arrow and label reference.
            // The null checks let clear() run when init() did not finish.
            base.clear();

            if (_mi_resolution_text != null)
                _mi_resolution_text.destroy();
            if (_mi_quality_text != null)
                _mi_quality_text.destroy();
            if (_mi_sound_text != null)
                _mi_sound_text.destroy();
            if (_mi_music_text != null)
                _mi_music_text.destroy();
            if (_mi_controller_text != null)
                _mi_controller_text.destroy();
            if (_mi_windowmode_text != null)
                _mi_windowmode_text.destroy();

            _mi_resolution_left = _mi_resolution_right = null;
            _mi_resolution_text = null;
            _mi_quality_left = _mi_quality_right = null;
            _mi_quality_text = null;
            _mi_sound_left = _mi_sound_right = null;
            _mi_sound_text = null;
            _mi_music_left = _mi_music_right = null;
            _mi_music_text = null;
            _mi_controller_left = _mi_controller_right = null;
            _mi_controller_text = null;
            _mi_windowmode_left = _mi_windowmode_right = null;
            _mi_windowmode_text = null;
        }

    }
}
