namespace Transcripted.gui
{

    using ZentaLix.Display;
    using ZentaLix.Display.GUI;
    using ZentaLix.Tween;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Transcripted.config;
    using UnityEngine;


    public class HintManager
    {
        public bool isHintActive;
        public UIComponent alertButton;
        private float cnt;
        private Texture currentTex;

        internal int unreadHints
        {
            get { return _unreadHints; }
        }


        private int readHints
        {
            get { return _readHints; }
        }


        public int currentIndex
        {
            get { return _currentIndex; }
        }


        public int hintQueueNum
        {
            get { return _hintQueue.Count; }
        }


        public void alertNext(GUIEvent e)
        {
            // Stops on the last entry. The paging does not wrap around.
            if (_currentIndex >= _hintQueue.Count - 1)
            {
                return;
            }
            _currentIndex++;
            _currentHint = _hintQueue[_currentIndex];
            // Paging onto an unread hint marks it read, so both counters and the button badge
            // change before the "new" tag is drawn.
            if (_currentHint.state == HintStateEnum.UNREAD)
            {
                _currentHint.state = HintStateEnum.READ;
                _unreadHints--;
                _readHints++;
                GUIManager.instance.hint_button.showUnreadHintNum(_unreadHints);
                // The page label is 1-based. Index 0 of a 5-hint queue reads "1/5".
                _newHintTF.text = _currentIndex + 1 + "/" + _hintQueue.Count + " " + "[" +
                                  LocalizationManager.instance.hintTexts["HINT_GLOBAL_NEW"] + "]";
            }
            else
            {
                // This branch ends with a trailing space, while alertPrev and pop leave it off.
                _newHintTF.text = _currentIndex + 1 + "/" + _hintQueue.Count + " ";
            }
            if (_unreadHints > 0)
            {
                _unreadHintTF.isVisible = true;
                _unreadHintTF.text = "[ " + _unreadHints + " " +
                                     LocalizationManager.instance.hintTexts["HINT_GLOBAL_HINTS_UNREAD"] + " ]";
            }
            else
            {
                _unreadHintTF.isVisible = false;
            }
            _hintTF.text = LocalizationManager.instance.hintTexts["HINT_" + _currentHint.name];
            // The text is centred on its own height around a point 30 pixels above the screen
            // centre, so y has to be computed after the new text is set.
            _hintTF.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2 - _hintTF.textHeight / 2 -
                        30;
            displayMovie();
        }


        public void alertPrev(GUIEvent e)
        {
            if (_currentIndex == 0)
            {
                return;
            }
            _currentIndex--;
            _currentHint = _hintQueue[_currentIndex];
            if (_currentHint.state == HintStateEnum.UNREAD)
            {
                _currentHint.state = HintStateEnum.READ;
                _unreadHints--;
                _readHints++;
                GUIManager.instance.hint_button.showUnreadHintNum(_unreadHints);
                _newHintTF.text = _currentIndex + 1 + "/" + _hintQueue.Count + " " + "[" +
                                  LocalizationManager.instance.hintTexts["HINT_GLOBAL_NEW"] + "]";
            }
            else
            {
                _newHintTF.text = _currentIndex + 1 + "/" + _hintQueue.Count;
            }
            if (_unreadHints > 0)
            {
                _unreadHintTF.isVisible = true;
                _unreadHintTF.text = "[ " + _unreadHints + " " +
                                     LocalizationManager.instance.hintTexts["HINT_GLOBAL_HINTS_UNREAD"] + " ]";
            }
            else
            {
                _unreadHintTF.isVisible = false;
            }
            _hintTF.text = LocalizationManager.instance.hintTexts["HINT_" + _currentHint.name];
            _hintTF.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2 - _hintTF.textHeight / 2 -
                        30;
            displayMovie();
        }


        /// <summary>
        /// Tries up to 30 random keys and stops at the first one that unlocks. If none do, because
        /// all are found or testHint keeps refusing, nothing changes.
        /// </summary>
        internal void fakeHintTest()
        {
            int hintLength = hintHash.Count;
            int k = 0;

            while (k < 30)
            {
                // The upper bound is exclusive for ints, so every index from 0 to Count-1 can be
                // picked.
                if (testHint(hintHash.ElementAt(UnityEngine.Random.RandomRange(0, hintLength)).Key))
                {
                    break;
                }

                k++;
            }
        }


        internal void saveHintStates(AvatarConfSet p_confSet)
        {
            AvatarConfSet confSet = p_confSet;
            // Clears the saved set first so the profile holds exactly one entry for each
            // registered hint.
            confSet.hintStates.Clear();
            foreach (KeyValuePair<HintNameEnum, Hint> pair in hintHash)
            {
                confSet.hintStates.Add(pair.Key, pair.Value.state);
            }
        }


        internal void loadHintStates(AvatarConfSet p_confSet = null)
        {
            // With no set passed in, the current avatar's profile is used.
            AvatarConfSet confSet = (p_confSet == null) ? Main.ROOT.currentAvatarConfSet : p_confSet;
            foreach (KeyValuePair<HintNameEnum, Hint> pair in hintHash)
            {
                if (confSet.hintStates.ContainsKey(pair.Key))
                {
                    hintHash[pair.Key].state = confSet.hintStates[pair.Key];
                }
                else
                {
                    // A hint missing from the save is reset to UNDISCOVERED, so a profile saved
                    // before a hint was added does not keep the previous profile's state.
                    hintHash[pair.Key].state = HintStateEnum.UNDISCOVERED;
                }
            }
            // The queue and counters are rebuilt from the loaded states. Without this step they
            // would keep the previous profile's values.
            initHintQueue();
        }


        public HintManager()
        {
            _hintTF = new TextField();
            _hintTF.align = Align.CENTER;
            _hintTF.init("hintTF", 420, 400, Vector2.zero);
            // This adds _hintTF to the display list a second time, right after _newHintTF is
            // created.
            UIDisplayList.addChild(_hintTF);
            _hintTF.setFont(AssetManager.instance.orathorFont);
            _newHintTF = new TextField();
            _newHintTF.align = Align.LEFT;
            _newHintTF.init("newHintTF", 200, 50, Vector2.zero);
            UIDisplayList.addChild(_hintTF);
            _newHintTF.setFont(AssetManager.instance.orathorFont);
            _newHintTF.color = new Color(0.5f, 0.35f, 0f);
            _newHintTF.text = "[ NEW ]";
            UIDisplayList.addChild(_newHintTF);
            _newHintTF.isVisible = false;
            _unreadHintTF = new TextField();
            _unreadHintTF.align = Align.LEFT;
            _unreadHintTF.init("unreadHintTF", 300, 50, Vector2.zero);
            UIDisplayList.addChild(_unreadHintTF);
            _unreadHintTF.setFont(AssetManager.instance.orathorFont);
            _unreadHintTF.color = _newHintTF.color;
            _unreadHintTF.isVisible = false;
            _movieHolder = new Object2D();
            _movieHolder.init("hintMovie", 256, 256, Vector2.zero);
            _movieHolder.material = AssetManager.instance.hintVideoMat;
            UIDisplayList.root.addChild(_movieHolder);
            // The movie stays hidden until displayMovie turns it on for a hint.
            _movieHolder.go.active = false;
            alertButton = GUIManager.instance.hint_button;
            _hintQueue = new List<Hint>();
            _unreadHints = 0;
            _readHints = 0;
            _currentIndex = 0;
            _hintVideoMat = AssetManager.instance.hintVideoMat;
            // Dictionary enumeration follows insertion order only while nothing is removed.
            // initHintQueue builds the queue in that order, so it matches the listing below.
            hintHash = new Dictionary<HintNameEnum, Hint>();
            hintHash.Add(HintNameEnum.CONTROLS_MOVE_PAD, new Hint(HintNameEnum.CONTROLS_MOVE_PAD,
            Main.VIDEO_DIR + "/Hints/Hint_Move_Pad"));
            hintHash.Add(HintNameEnum.CONTROLS_MOVE_MOUSE, new Hint(HintNameEnum.CONTROLS_MOVE_MOUSE,
            Main.VIDEO_DIR + "/Hints/Hint_Move_Mouse"));
            hintHash.Add(HintNameEnum.AIM_AND_SHOOT_PAD, new Hint(HintNameEnum.AIM_AND_SHOOT_PAD,
            Main.VIDEO_DIR + "/Hints/Hint_Aim_Pad"));
            hintHash.Add(HintNameEnum.AIM_AND_SHOOT_MOUSE, new Hint(HintNameEnum.AIM_AND_SHOOT_MOUSE,
            Main.VIDEO_DIR + "/Hints/Hint_Aim_Mouse"));
            hintHash.Add(HintNameEnum.ENERGY_LOW_SHOOT, new Hint(HintNameEnum.ENERGY_LOW_SHOOT,
            Main.VIDEO_DIR + "/Hints/Hint_Energy_Low_Shoot"));
            hintHash.Add(HintNameEnum.ENERGY_LOW_CUBE, new Hint(HintNameEnum.ENERGY_LOW_CUBE,
            Main.VIDEO_DIR + "/Hints/Hint_Energy_Low_Cube"));
            hintHash.Add(HintNameEnum.SHIELD_BASICS, new Hint(HintNameEnum.SHIELD_BASICS,
            Main.VIDEO_DIR + "/Hints/Hint_Shield_Basics"));
            hintHash.Add(HintNameEnum.SHIELD_LOST, new Hint(HintNameEnum.SHIELD_LOST,
            Main.VIDEO_DIR + "/Hints/Hint_Shield_Lost"));
            hintHash.Add(HintNameEnum.BONUS_XP, new Hint(HintNameEnum.BONUS_XP,
            Main.VIDEO_DIR + "/Hints/Hint_Bonus_XP"));
            hintHash.Add(HintNameEnum.BONUS_WEAPON, new Hint(HintNameEnum.BONUS_WEAPON,
            Main.VIDEO_DIR + "/Hints/Hint_Bonus_Weapon"));
            hintHash.Add(HintNameEnum.BONUS_ENERGY, new Hint(HintNameEnum.BONUS_ENERGY,
            Main.VIDEO_DIR + "/Hints/Hint_Bonus_Energy"));
            hintHash.Add(HintNameEnum.HACK_BASICS, new Hint(HintNameEnum.HACK_BASICS,
            Main.VIDEO_DIR + "/Hints/Hint_Hack_Basics"));
            hintHash.Add(HintNameEnum.CUBE_BASICS, new Hint(HintNameEnum.CUBE_BASICS,
            Main.VIDEO_DIR + "/Hints/Hint_Cube_Basics"));
            hintHash.Add(HintNameEnum.CUBE_ADVANCED, new Hint(HintNameEnum.CUBE_ADVANCED,
            Main.VIDEO_DIR + "/Hints/Hint_Cube_Advanced"));
            hintHash.Add(HintNameEnum.CUBE_ADVANCED2, new Hint(HintNameEnum.CUBE_ADVANCED2,
            Main.VIDEO_DIR + "/Hints/Hint_Cube_Advanced2"));
            // Pad and mouse variants can share one video and differ only in their localised text
            // key.
            hintHash.Add(HintNameEnum.SHOOT_CUBE_PAD, new Hint(HintNameEnum.SHOOT_CUBE_PAD,
            Main.VIDEO_DIR + "/Hints/Hint_Shoot_Cube"));
            hintHash.Add(HintNameEnum.SHOOT_CUBE_MOUSE, new Hint(HintNameEnum.SHOOT_CUBE_MOUSE,
            Main.VIDEO_DIR + "/Hints/Hint_Shoot_Cube"));
            hintHash.Add(HintNameEnum.SWITCH, new Hint(HintNameEnum.SWITCH,
            Main.VIDEO_DIR + "/Hints/Hint_Switch"));
            hintHash.Add(HintNameEnum.GAMEPLAY_BASICS, new Hint(HintNameEnum.GAMEPLAY_BASICS,
            Main.VIDEO_DIR + "/Hints/Hint_Gameplay_Basics"));
            hintHash.Add(HintNameEnum.PROGRESS_BAR, new Hint(HintNameEnum.PROGRESS_BAR,
            Main.VIDEO_DIR + "/Hints/Hint_ProgressBar"));
            hintHash.Add(HintNameEnum.CHAIN_REACTION, new Hint(HintNameEnum.CHAIN_REACTION,
            Main.VIDEO_DIR + "/Hints/Hint_Chain_Reaction"));
            hintHash.Add(HintNameEnum.MACROSHOT, new Hint(HintNameEnum.MACROSHOT,
            Main.VIDEO_DIR + "/Hints/Hint_MacroShot"));
            hintHash.Add(HintNameEnum.CHANGE_WEAPON_PAD, new Hint(HintNameEnum.CHANGE_WEAPON_PAD,
            Main.VIDEO_DIR + "/Hints/Hint_Change_Weapon"));
            hintHash.Add(HintNameEnum.CHANGE_WEAPON_MOUSE, new Hint(HintNameEnum.CHANGE_WEAPON_MOUSE,
            Main.VIDEO_DIR + "/Hints/Hint_Change_Weapon"));
            hintHash.Add(HintNameEnum.SATELLITE, new Hint(HintNameEnum.SATELLITE,
            Main.VIDEO_DIR + "/Hints/Hint_Satellite"));
            hintHash.Add(HintNameEnum.LASER_TURRET, new Hint(HintNameEnum.LASER_TURRET,
            Main.VIDEO_DIR + "/Hints/Hint_Laser_Turret"));
            hintHash.Add(HintNameEnum.TOXINS, new Hint(HintNameEnum.TOXINS,
            Main.VIDEO_DIR + "/Hints/Hint_Toxins"));
            hintHash.Add(HintNameEnum.TOXINS_ADVANCED, new Hint(HintNameEnum.TOXINS_ADVANCED,
            Main.VIDEO_DIR + "/Hints/Hint_Toxins_Advanced"));
            hintHash.Add(HintNameEnum.TOXIC_CUBES, new Hint(HintNameEnum.TOXIC_CUBES,
            Main.VIDEO_DIR + "/Hints/Hint_Toxic_Cubes"));
            hintHash.Add(HintNameEnum.EMP_MOUSE, new Hint(HintNameEnum.EMP_MOUSE,
            Main.VIDEO_DIR + "/Hints/Hint_EMP"));
            hintHash.Add(HintNameEnum.EMP_PAD, new Hint(HintNameEnum.EMP_PAD,
            Main.VIDEO_DIR + "/Hints/Hint_EMP"));
            hintHash.Add(HintNameEnum.CUBE_RECYCLER_MOUSE, new Hint(HintNameEnum.CUBE_RECYCLER_MOUSE,
            Main.VIDEO_DIR + "/Hints/Hint_Cube_Recycler"));
            hintHash.Add(HintNameEnum.CUBE_RECYCLER_PAD, new Hint(HintNameEnum.CUBE_RECYCLER_PAD,
            Main.VIDEO_DIR + "/Hints/Hint_Cube_Recycler"));
            hintHash.Add(HintNameEnum.CRITICAL_CUBE, new Hint(HintNameEnum.CRITICAL_CUBE,
            Main.VIDEO_DIR + "/Hints/Hint_Critical_Cube"));
            hintHash.Add(HintNameEnum.ENZYME, new Hint(HintNameEnum.ENZYME,
            Main.VIDEO_DIR + "/Hints/Hint_Enzyme"));
            hintHash.Add(HintNameEnum.CHALLENGE1, new Hint(HintNameEnum.CHALLENGE1,
            Main.VIDEO_DIR + "/Hints/Hint_Challenge1"));
            hintHash.Add(HintNameEnum.CHALLENGE2, new Hint(HintNameEnum.CHALLENGE2,
            Main.VIDEO_DIR + "/Hints/Hint_Challenge2"));
            hintHash.Add(HintNameEnum.CHALLENGE_ALIEN, new Hint(HintNameEnum.CHALLENGE_ALIEN,
            Main.VIDEO_DIR + "/Hints/Hint_Alien"));
            // Every hint is still UNDISCOVERED at this point, so the queue starts empty.
            // loadHintStates rebuilds it later from the profile.
            initHintQueue();
            cnt = 0;

        }


        public void initHintQueue()
        {
            _hintQueue.Clear();
            _currentIndex = 0;
            _readHints = 0;
            _unreadHints = 0;
            foreach (KeyValuePair<HintNameEnum, Hint> pair in hintHash)
            {
                Hint h = pair.Value;
                // Relies on the enum order: any state ranked above UNDISCOVERED counts as unlocked
                // and joins the queue, and anything not READ is counted as unread.
                if (h.state > HintStateEnum.UNDISCOVERED)
                {
                    _hintQueue.Add(h);
                    if (h.state != HintStateEnum.READ)
                    {
                        _unreadHints++;
                    }
                    else
                    {
                        _readHints++;
                    }
                }
            }
            if (_unreadHints > 0)
            {
                // Sets the index one past the read count, which only points at the first unread
                // hint while read hints sit before unread ones in the queue. Example: 3 read and 2
                // unread gives index 3, the fourth entry.
                _currentIndex = _readHints;
            }
            else
            {
                // With nothing unread this points at the last read hint. On an empty queue it
                // becomes -1, and the next-page guard (-1 >= -1) still stops paging forward.
                _currentIndex = _readHints - 1;
            }
            GUIManager.instance.hint_button.showUnreadHintNum(_unreadHints);
        }


        public bool testHint(HintNameEnum p_hintKey)
        {
            // No hint is unlocked while one is on screen, or when the avatar is dead or the level
            // is ending. The caller gets false and may try again later.
            if (Main.ROOT.isHintActive)
            {
                return false;
            }
            if (Main.ROOT.levelManager != null)
            {
                if (Main.ROOT.avatar.HP == 0 || Main.ROOT.levelManager.isEnding)
                {
                    return false;
                }
            }

            // The dictionary indexer throws KeyNotFoundException for a key that the constructor
            // did not register.
            Hint hint = hintHash[p_hintKey];
            if (hint.state == HintStateEnum.UNDISCOVERED)
            {
                // Only an UNDISCOVERED hint is unlocked, so a hint is never added to the queue
                // twice. Repeated calls for the same key return false.
                hintHash[p_hintKey].state = HintStateEnum.UNREAD;
                _unreadHints++;
                // This uses the read count, not the new hint's position. With 2 read, 1 older
                // unread and this one appended, the index is 2, the older unread hint.
                _currentIndex = _readHints;
                _hintQueue.Add(hint);
                GUIManager.instance.hint_button.pop();
                return true;
            }
            return false;
        }


        /// <summary>
        /// Picks the first unread hint in queue order. When none are unread it falls back to the
        /// last entry, which fails on an empty queue.
        /// </summary>
        private void setOlderUnreadHintAsCurrent()
        {
            int i;
            int queueLength = _hintQueue.Count;
            if (unreadHints > 0)
            {
                for (i = 0; i < queueLength; i++)
                {
                    if (_hintQueue[i].state == HintStateEnum.UNREAD)
                    {
                        _currentIndex = i;
                        break;
                    }
                }
            }
            else
            {
                _currentIndex = queueLength - 1;
            }
            _currentHint = _hintQueue[_currentIndex];
        }


        /// <summary>
        /// Picks the unread hint nearest the end of the queue, otherwise the last entry. pop
        /// returns early on an empty queue before calling this.
        /// </summary>
        private void setLastUnreadHintAsCurrent()
        {
            int i;
            int queueLength = _hintQueue.Count;
            if (unreadHints > 0)
            {
                for (i = queueLength - 1; i > -1; i--)
                {
                    if (_hintQueue[i].state == HintStateEnum.UNREAD)
                    {
                        _currentIndex = i;
                        break;
                    }
                }
            }
            else
            {
                _currentIndex = queueLength - 1;
            }
            _currentHint = _hintQueue[_currentIndex];
        }


        public void pop(Hint p_hint = null)
        {
            Main.ROOT.soundManager.playClickUI();

            // A hint passed in is shown as it is and _currentIndex is left unchanged, so the page
            // label may not match it.
            _currentHint = null;
            if (p_hint != null)
            {
                _currentHint = p_hint;
            }


            // With no unlocked hints nothing is shown and isHintActive stays false, though the
            // click sound has already played.
            if (_hintQueue.Count == 0)
            {
                return;
            }
            if (_currentHint == null)
            {
                setLastUnreadHintAsCurrent();
            }

            if (_currentHint != null)
            {
                _newHintTF.isVisible = true;
                if (_currentHint.state == HintStateEnum.UNREAD)
                {
                    _currentHint.state = HintStateEnum.READ;
                    _unreadHints--;
                    _readHints++;
                    GUIManager.instance.hint_button.showUnreadHintNum(_unreadHints);
                    _newHintTF.text = _currentIndex + 1 + "/" + _hintQueue.Count + "  " + "[" +
                                      LocalizationManager.instance.hintTexts["HINT_GLOBAL_NEW"] + "]";
                }
                else
                {
                    _newHintTF.text = _currentIndex + 1 + "/" + _hintQueue.Count;
                }
                _hintTF.text = LocalizationManager.instance.hintTexts["HINT_" + _currentHint.name];
                _hintTF.isVisible = true;

                _hintTF.x = Main.ROOT.appMarginH - 50 + Main.ROOT.appWidthClampedForLowResolution / 2;
                _hintTF.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2 - _hintTF.textHeight /
                            2 - 30;
                _newHintTF.x = Main.ROOT.appMarginH + 130 + Main.ROOT.appWidthClampedForLowResolution / 2;
                _newHintTF.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2 - 215;
                if (_unreadHints <= 0)
                {
                    _unreadHintTF.isVisible = false;
                }
                else
                {
                    _unreadHintTF.isVisible = true;
                    _unreadHintTF.text = "[ " + _unreadHints + " " +
                                         LocalizationManager.instance.hintTexts["HINT_GLOBAL_HINTS_UNREAD"] + " ]";
                    _unreadHintTF.x = Main.ROOT.appMarginH - 470 + Main.ROOT.appWidthClampedForLowResolution / 2;
                    _unreadHintTF.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2 + 115;
                }
            }

            // Sets the flag on Main.ROOT, which testHint checks.
            Main.ROOT.isHintActive = true;
            displayMovie();
        }


        private void displayMovie()
        {
            _movieHolder.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2 - 374;
            _movieHolder.y = Main.ROOT.appMarginV - Main.ROOT.appHeightClampedForLowResolution / 2 + 142;
            _movieHolder.z = Main.guiDepthFront;
            _movieHolder.go.active = true;
            _movieHolder.go.layer = UIDisplayList.GUI_LAYER;

            // The old movie is stopped before it is swapped out, so two clips never play at once.
            MovieTexture oldMov = (currentTex as MovieTexture);
            if (oldMov != null)
            {
                oldMov.Stop();
            }

            // Resources.Load returns null for a path it cannot find. The material then gets no
            // texture and the MovieTexture casts are skipped.
            currentTex = Resources.Load(_currentHint.texPath) as Texture;
            _movieHolder.material.mainTexture = currentTex;

            MovieTexture tex = (currentTex as MovieTexture);
            if (tex != null)
            {
                    tex.loop = true;
                    tex.Play();
            }

            // The alpha counter starts below zero, so update keeps the movie hidden for about 8
            // frames (0.5 / 0.07), then fades it in over about 15 more frames.
            _movieHolder.alpha = 0;
            _movieAlphaStart = -0.5f;
        }


        public void hide()
        {
            // Clears the global flag even when nothing is shown. The early return below only skips
            // the teardown.
            _movieAlphaStart = -1;
            Main.ROOT.isHintActive = false;
            if (!_hintTF.isVisible)
            {
                return;
            }
            _unreadHintTF.isVisible = false;
            _newHintTF.isVisible = false;
            _hintTF.isVisible = false;

            _movieHolder.go.active = false;

            // The material's reference to the texture is dropped first so UnloadUnusedAssets can
            // release the clip.
            _movieHolder.material.mainTexture = null;
            Resources.UnloadUnusedAssets();

            MovieTexture tex = (currentTex as MovieTexture);
            if (tex != null)
            {
                tex.Stop();
            }

            currentTex = null;
        }


        public void update()
        {
            // This is advanced once per call, so the fade speed depends on frame rate.
            if (_movieHolder.alpha < 1)
            {
                _movieAlphaStart += 0.07f;
                if (_movieAlphaStart > 1)
                {
                    _movieHolder.alpha = 1;
                }
                else if (_movieAlphaStart > 0)
                {
                    _movieHolder.alpha = _movieAlphaStart;
                }
            }

            // The label colour pulses by ±0.1 around its base over about 63 calls (2π×10).
            float a = (float)Math.Cos(cnt / 10f) * 0.1f;

            if (_newHintTF.isVisible)
            {
                _newHintTF.color = new Color(0.5f + a, 0.35f + a, 0f);
            }
            if (_unreadHintTF.isVisible)
            {
                _unreadHintTF.color = new Color(0.5f + a, 0.35f + a, 0f);
            }

            cnt++;
        }


        private List<Hint> _hintQueue;
        private int _unreadHints;
        private int _readHints;
        private int _currentIndex;
        private TextField _hintTF;
        private TextField _newHintTF;
        private TextField _unreadHintTF;
        private Hint _currentHint;
        private Object2D _movieHolder;
        private float _movieAlphaStart;
        private List<Tweener> _tweenList;
        private Material _hintVideoMat;
        private MovieTexture _hintVideoMovieTex;
        private string[] _text;
        private int _currentTextIndex;
        private string _currentText;
        private Dictionary<HintNameEnum, Hint> hintHash;
        private MovieTexture _currentMovieTex;
    }
}
