/*
 * Shows the replay panel for a story level: a localized mini-brief, best-score medals and a
 * looping movie texture that fades in. The constructor builds the text fields, the movie holder
 * and a dictionary of ReplayLevel entries keyed "default", "locked", two chapter keys and LEVEL1
 * to LEVEL30. pop shows a level only if it has been completed and otherwise shows the locked
 * entry; the other pop methods show a fixed entry without medals. Every variant first destroys the
 * previous medals and ends in displayMovie. update must run each frame to drive the fade, and hide
 * tears the panel down and unloads unused assets.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using ZentaLix;
using ZentaLix.Display;
using ZentaLix.Display.GUI;
using ZentaLix.DataS;

using Transcripted.config;
using Transcripted.levels;
using Transcripted.weapons;

namespace Transcripted.gui
{
    public class ReplayManager
    {
        public ReplayManager()
        {
            _medals = new List<Medal>();

            _miniBriefTF = new TextField();
            _miniBriefTF.align = Align.LEFT;
            _miniBriefTF.init("miniBriefTF", 420, 80, Vector2.zero);
            UIDisplayList.addChild(_miniBriefTF);
            _miniBriefTF.setFont(AssetManager.instance.orathorFont);

            _bestRatingTF = new TextField();
            _bestRatingTF.align = Align.LEFT;
            _bestRatingTF.init("bestRatingTF", 200, 50, UnityEngine.Vector2.zero);
            UIDisplayList.addChild(_bestRatingTF);
            _bestRatingTF.setFont(AssetManager.instance.orathorFont);
            _bestRatingTF.color = new Color(0.42f, 0.20f, 0);
            _bestRatingTF.text = LocalizationManager.instance.menuTexts["MENU_PAGE_END_LEVEL_BEST_RATING"];
            UIDisplayList.addChild(_bestRatingTF);
            _bestRatingTF.isVisible = false;

            _replayLevelList = new Dictionary<string, ReplayLevel>();
            // The four fixed entries and all level entries share Main.VIDEO_IA_HEXA_PATH as their
            // second argument.
            _replayLevelList.Add("default", new ReplayLevel("REPLAY_GLOBAL_DEFAULT", Main.VIDEO_IA_HEXA_PATH));
            _replayLevelList.Add("locked", new ReplayLevel("REPLAY_GLOBAL_LOCKED" , Main.VIDEO_IA_HEXA_PATH));
            _replayLevelList.Add("prevReplayChapter", new ReplayLevel("REPLAY_GLOBAL_PREV_CHAPTER" , Main.VIDEO_IA_HEXA_PATH));
            _replayLevelList.Add("nextReplayChapter", new ReplayLevel("REPLAY_GLOBAL_NEXT_CHAPTER" , Main.VIDEO_IA_HEXA_PATH));
            // Keys are "LEVEL" + i with no padding, for i from 1 to 30, each paired with text id
            // REPLAY_LEVEL_ + i.
            for(int i = 1; i < 31; i++)
            {
                _replayLevelList.Add(("LEVEL" + i), new ReplayLevel("REPLAY_LEVEL_"+i , Main.VIDEO_IA_HEXA_PATH));
            }

            _movieHolder = new Object2D();
            _movieHolder.init("replayMovie", 256, 256, Vector2.zero);
            _movieHolder.material = AssetManager.instance.hintVideoMat;
            UIDisplayList.root.addChild(_movieHolder);
            // Kept inactive until displayMovie turns it on.
            _movieHolder.go.active = false;
        }

        /// <summary>
        /// Expects a level key such as "LEVEL12". An unknown key is logged and the method returns
        /// after the old medals are already destroyed.
        /// </summary>
        public void pop(String p_levelName)
        {
            foreach (Medal medal in _medals)
            {
                medal.destroy();
            }
            _medals.Clear();

            if (!_replayLevelList.ContainsKey(p_levelName))
            {
                Debug.LogError(p_levelName + " n'est pas dans la liste des replayLevel !");
                return;
            }

            // Drops the five-letter "LEVEL" prefix, so "LEVEL12" gives 12. For any other key in
            // the dictionary, such as "default", the rest is not a number and int.Parse throws, so
            // only LEVEL keys can be passed here.
            int levelNumber = int.Parse (p_levelName.Substring(5));
            // Levels past the completed count show the locked entry: with 3 completed, LEVEL3 is
            // shown and LEVEL4 is locked.
            if (Main.ROOT.currentAvatarConfSet.storyLevelCompleted < levelNumber)
            {
                popLock();
                return;
            }

            _currentReplayLevel = _replayLevelList[p_levelName];

            // The key "Story" + n must exist in levelStoryStates, since it is indexed without a
            // check.
            LevelStoryState levelStoryState = Main.ROOT.currentAvatarConfSet.levelStoryStates["Story" + levelNumber];

            if (_currentReplayLevel != null)
            {
                _miniBriefTF.text = LocalizationManager.instance.replayTexts[_currentReplayLevel.textID];
                _miniBriefTF.isVisible = true;
                _bestRatingTF.isVisible = true;
                _miniBriefTF.x = Main.ROOT.appMarginH - 50 +(Main.ROOT.appWidthClampedForLowResolution / 2);
                _miniBriefTF.y = Main.ROOT.appMarginV + (Main.ROOT.appHeightClampedForLowResolution / 2) - 150;
                _bestRatingTF.x = _miniBriefTF.x;
                // The rating label sits 20 below the bottom of the brief text.
                _bestRatingTF.y = _miniBriefTF.y + _miniBriefTF.height + 20;

                int j = 0;
                Medal medal;
                foreach (KeyValuePair<MedalsEnum, int> kvp in levelStoryState.bestScores)
			    {
			        medal = new Medal();
                    medal.setScale(0.5f);
				    medal.init(kvp.Key,kvp.Value,false);
				    // Adds one half-size medal per best-score entry, spaced 50 apart from 25 right
				    // of the brief and placed 60 below the rating label.
				    medal.setPosition(_miniBriefTF.x + j * 50 + 25, _bestRatingTF.y + 60);
				   _medals.Add(medal);
                    j++;
			    }
            }

            displayMovie();
        }

        /// <summary>
        /// Same layout as pop but for the "locked" entry, with no medals and the rating label
        /// hidden.
        /// </summary>
        private void popLock()
        {
            foreach (Medal medal in _medals)
            {
                medal.destroy();
            }
            _medals.Clear();

            if (!_replayLevelList.ContainsKey("locked"))
            {
                Debug.LogError("locked n'est pas dans la liste des replayLevel !");
                return;
            }

            _currentReplayLevel = _replayLevelList["locked"];

            if (_currentReplayLevel != null)
            {
                _miniBriefTF.text = LocalizationManager.instance.replayTexts[_currentReplayLevel.textID];
                _miniBriefTF.isVisible = true;
                _miniBriefTF.x = Main.ROOT.appMarginH - 50 + (Main.ROOT.appWidthClampedForLowResolution  / 2);
                _miniBriefTF.y = Main.ROOT.appMarginV + (Main.ROOT.appHeightClampedForLowResolution / 2) - 150;
                _bestRatingTF.isVisible = false;
            }

            displayMovie();
        }

        /// <summary>
        /// Shows the "default" entry's text and movie with no medals and the rating label hidden.
        /// </summary>
        public void popDefault()
        {
            foreach (Medal medal in _medals)
            {
                medal.destroy();
            }
            _medals.Clear();

            if (!_replayLevelList.ContainsKey("default"))
            {
                Debug.LogError("default n'est pas dans la liste des replayLevel!");
                return;
            }

            _currentReplayLevel = _replayLevelList["default"];

            if (_currentReplayLevel != null)
            {
                _miniBriefTF.text = LocalizationManager.instance.replayTexts[_currentReplayLevel.textID];
                _miniBriefTF.isVisible = true;
                _miniBriefTF.x = Main.ROOT.appMarginH - 50 + (Main.ROOT.appWidthClampedForLowResolution  / 2);
                _miniBriefTF.y = Main.ROOT.appMarginV + (Main.ROOT.appHeightClampedForLowResolution / 2) - 150;
                _bestRatingTF.isVisible = false;
            }

            displayMovie();
        }

        /// <summary>
        /// Shows the previous-chapter entry with no medals and the rating label hidden.
        /// </summary>
        internal void popPrevReplayChapter()
        {
            foreach (Medal medal in _medals)
            {
                medal.destroy();
            }
            _medals.Clear();

            if (!_replayLevelList.ContainsKey("prevReplayChapter"))
            {
                Debug.LogError("prevReplayChapter n'est pas dans la liste des replayLevel !");
                return;
            }

            _currentReplayLevel = _replayLevelList["prevReplayChapter"];

            if (_currentReplayLevel != null)
            {
                _miniBriefTF.text = LocalizationManager.instance.replayTexts[_currentReplayLevel.textID];
                _miniBriefTF.isVisible = true;
                _miniBriefTF.x = Main.ROOT.appMarginH - 50 + (Main.ROOT.appWidthClampedForLowResolution / 2);
                _miniBriefTF.y = Main.ROOT.appMarginV + (Main.ROOT.appHeightClampedForLowResolution / 2) - 150;
                _bestRatingTF.isVisible = false;
            }

            displayMovie();
        }

        /// <summary>
        /// Shows the next-chapter entry with no medals and the rating label hidden.
        /// </summary>
        internal void popNextReplayChapter()
        {
            foreach (Medal medal in _medals)
            {
                medal.destroy();
            }
            _medals.Clear();

            if (!_replayLevelList.ContainsKey("nextReplayChapter"))
            {
                Debug.LogError("prevReplayChapter n'est pas dans la liste des replayLevel !");
                return;
            }

            _currentReplayLevel = _replayLevelList["nextReplayChapter"];

            if (_currentReplayLevel != null)
            {
                _miniBriefTF.text = LocalizationManager.instance.replayTexts[_currentReplayLevel.textID];
                _miniBriefTF.isVisible = true;
                _miniBriefTF.x = Main.ROOT.appMarginH - 50 + (Main.ROOT.appWidthClampedForLowResolution / 2);
                _miniBriefTF.y = Main.ROOT.appMarginV + (Main.ROOT.appHeightClampedForLowResolution / 2) - 150;
                _bestRatingTF.isVisible = false;
            }

            displayMovie();
        }

        /// <summary>
        /// Medals are destroyed and the fade counter is reset on every call; the rest runs only
        /// while the brief is showing.
        /// </summary>
        public void  hide()
        {
            foreach (Medal medal in _medals)
            {
                medal.destroy();
            }
            _medals.Clear();

            _movieAlphaStart = -1;

            if (!_miniBriefTF.isVisible) return;

            _bestRatingTF.isVisible = false;
            _miniBriefTF.isVisible = false;
            _movieHolder.go.active = false;

            // Stops a playing movie and detaches the texture before the unload, so it is no longer
            // referenced by the material.
            if (_movieHolder.material.mainTexture as MovieTexture != null) (_movieHolder.material.mainTexture as MovieTexture).Stop();
            _movieHolder.material.mainTexture = null;
            Resources.UnloadUnusedAssets();
        }

        private void displayMovie()
        {
            _movieHolder.x = (Main.ROOT.appMarginH + (Main.ROOT.appWidthClampedForLowResolution  / 2)) - 374;
            _movieHolder.y = (Main.ROOT.appMarginV - (Main.ROOT.appHeightClampedForLowResolution / 2)) + 200;
            _movieHolder.z = Main.guiDepthFront;
            _movieHolder.go.active = true;
            _movieHolder.go.layer = UIDisplayList.GUI_LAYER;
            // texPath is loaded from Resources; a texture that isn't a MovieTexture is shown as a
            // still image, with no looping or playback.
            Texture texture = Resources.Load(_currentReplayLevel.texPath) as Texture;
            _movieHolder.material.mainTexture = texture;
            MovieTexture movieTexture = texture as MovieTexture;
            if (movieTexture != null)
            {
                movieTexture.loop = true;
                movieTexture.Play();
            }
            _movieHolder.alpha = 0;
            // Starting below zero delays the fade. update adds 0.07 per call, so alpha stays 0 for
            // seven calls and follows the counter from the eighth (0.06). It is set to 1 on the
            // twenty-second call, when the counter passes 1.
            _movieAlphaStart = -0.5f;
        }

        /// <summary>
        /// Drives the fade; once alpha reaches 1 nothing changes until displayMovie sets alpha back
        /// to 0.
        /// </summary>
        public void update()
        {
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
        }

        #region Properties

        private Object2D _movieHolder;
        /// <summary>
        /// Fade counter; a negative value is a delay before the movie becomes visible.
        /// </summary>
        private float _movieAlphaStart;
        private TextField _miniBriefTF;
        private TextField _bestRatingTF;
        private ReplayLevel _currentReplayLevel = null;
        private int _currentIndex = 0;
        private Dictionary<String, ReplayLevel> _replayLevelList;
        /// <summary>
        /// Medals made by pop; each pop variant and hide destroy them before doing anything else.
        /// </summary>
        private List<Medal> _medals;

        #endregion

    }
}
