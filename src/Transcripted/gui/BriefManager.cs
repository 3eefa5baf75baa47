/*
 * Turns localization entries into a brief and plays that brief on screen as a timed series of
 * voiced sentences, with one visual per step. Brief scans for consecutive "_STEP_NN" keys, each
 * BriefStep scans for consecutive "_SENTENCE_NN" keys, and each BriefSentence reads its text,
 * duration and audio path from the same id. BriefManager creates its text fields and movie holder
 * once. pop binds a brief and resets the counters, update is called repeatedly to fade in the
 * visual and move to the next sentence or step, and hide tears the display down. pop must run
 * before update or displayCurrentSentence, because both index into _currentBrief.
 */
using ZentaLix.Display;
using UnityEngine;
using ZentaLix.Display.GUI;

namespace Transcripted.gui {

	public class BriefSentence {
		public string text;
		public float ts;
		public string soundPath;


		/// <summary>
		/// Reads three localization tables with the same sentence id, so the id needs an entry in
		/// briefTexts, briefAudioDurations and briefAudioPaths.
		/// </summary>
		public BriefSentence (string p_id) {
			text = LocalizationManager.instance.briefTexts [p_id];
			// Compared against BriefManager._timeCount, which rises by 0.03 on each update call.
			ts = LocalizationManager.instance.briefAudioDurations [p_id];
			soundPath = Main.VOICE_BRIEFS_DIR + "/" + LocalizationManager.instance.briefAudioPaths [p_id];
		}
	}

	public class BriefStep {
		public string texPath ;
		public BriefSentence[] sentences;


		public BriefStep (string p_id) {
			texPath = Main.VIDEO_BRIEFS_DIR + "/" + LocalizationManager.instance.briefVisualPaths [p_id];

			// Counts sentences by probing two-digit keys from 01 upward until one is missing. If
			// keys 01, 02 and 04 exist, n is 2 and 04 is never read.
			int i=1;
			int n=0;
			// Pads indices below 10 with a zero: 1 gives "_SENTENCE_01", 12 gives "_SENTENCE_12".
			string key = p_id + "_SENTENCE_" + (i < 10 ? "0" + i : "" + i);
			while (LocalizationManager.instance.briefTexts.ContainsKey (key)) {
				i++;
				n++;
				key = p_id + "_SENTENCE_" + (i < 10 ? "0" + i : "" + i);
			}

			sentences = new BriefSentence[n];

			for (i=1; i<=n; i++) {
				sentences [i - 1] = new BriefSentence (p_id + "_SENTENCE_" + (i < 10 ? "0" + i : "" + i));
			}
		}
		
	}

	/// <summary>
	/// Counts steps the same way as BriefStep counts sentences, but it probes briefVisualPaths, so
	/// a step exists only if it has a visual path.
	/// </summary>
	public class Brief {

		public BriefStep[] steps;

		public Brief (string p_id) {
			int i=1;
			int n=0;
			string key=p_id+"_STEP_"+(i<10?"0"+i:""+i);
			while (LocalizationManager.instance.briefVisualPaths.ContainsKey (key)) {
				n++;
				i++;
				key=p_id+"_STEP_"+(i<10?"0"+i:""+i);
			}

			steps=new BriefStep[n];

			for (i=1; i<=n; i++) {
				steps [i - 1] = new BriefStep (p_id + "_STEP_" + (i < 10 ? "0" + i : "" + i));
			}

		}
		
	}

	public class BriefManager {

		private TextField _levelTitleTF;
		private TextField _briefTF;
		private TextField _skipTF;
		private MovieClip _skipButton;
		private Object2D _movieHolder;
		/// <summary>
		/// Fade cursor for the step visual. It starts below zero so that the visual stays
		/// transparent for a few updates before it fades in.
		/// </summary>
		private float _movieAlphaStart;

		private Brief _currentBrief;
		private int _stepCount;
		private int _sentenceCount;
		private float _timeCount;

		public bool isOver;
		public bool forceNextBriefSentence;

		public BriefManager () {
			_levelTitleTF = new TextField ();
			_levelTitleTF.align = Align.RIGHT;
			_levelTitleTF.init ("levelTitleTF", 420, 50, Vector2.zero);
			UIDisplayList.addChild (_levelTitleTF);
			_levelTitleTF.setFont (AssetManager.instance.orathorFont_28);

			_briefTF = new TextField ();
			_briefTF.align = Align.RIGHT;
			_briefTF.init ("briefTF", 420, 400, Vector2.zero);
			UIDisplayList.addChild (_briefTF);
			_briefTF.setFont (AssetManager.instance.orathorFont);

			_skipTF = new TextField ();
			_skipTF.align = Align.RIGHT;
			_skipTF.init ("skipTF", 420, 50, Vector2.zero);
			UIDisplayList.addChild (_skipTF);
			_skipTF.setFont (AssetManager.instance.orathorFont);
			_skipTF.color = new Color (0.5f, 0.35f, 0);

			_movieHolder = new Object2D ();
			_movieHolder.init ("briefMovie", 256, 256, Vector2.zero);
			_movieHolder.material = AssetManager.instance.hintVideoMat;
			UIDisplayList.root.addChild (_movieHolder);
			_movieHolder.go.active = false;
		}

		/// <summary>
		/// Restarts the current brief from its first step and sentence.
		/// </summary>
		public void replay (GUIEvent e) {
			hide ();
			pop (_currentBrief);
		}

		public void pop (Brief p_brief) {
			isOver = false;

			// Each element is placed at a fixed pixel offset from the centre of the clamped app
			// area, shifted by the app margins.
			_movieHolder.x = Main.ROOT.appMarginH - 374 + Main.ROOT.appWidthClampedForLowResolution / 2;
			_movieHolder.y = Main.ROOT.appMarginV + 142 - Main.ROOT.appHeightClampedForLowResolution / 2;
			_levelTitleTF.x = Main.ROOT.appMarginH - 439 + Main.ROOT.appWidthClampedForLowResolution / 2;
			_levelTitleTF.y = Main.ROOT.appMarginV - 210 + Main.ROOT.appHeightClampedForLowResolution / 2;
			_briefTF.x = Main.ROOT.appMarginH - 50 + Main.ROOT.appWidthClampedForLowResolution / 2;
			_briefTF.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2 - _briefTF.textHeight / 2 - 30;
			_skipTF.x = Main.ROOT.appMarginH - 50 + Main.ROOT.appWidthClampedForLowResolution / 2;
			_skipTF.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2 + 150;
			_movieHolder.z = Main.guiDepthFront;

			_movieHolder.go.active = true;
			_movieHolder.go.layer = UIDisplayList.GUI_LAYER;

			_levelTitleTF.isVisible = true;
			_briefTF.isVisible = true;
			_skipTF.isVisible = true;

			// The title shows the next level number. Past level 25 it is left empty.
			int lev = Main.ROOT.currentAvatarConfSet.storyLevelCompleted + 1;
			if (lev > 25) _levelTitleTF.text = "";
			else 	_levelTitleTF.text = LocalizationManager.instance.menuTexts ["MENU_PAGE_PROFILE_SAMPLE"].ToUpper () + " " + lev;
			
			if (Controller.CURRENT_CONTROLLER == ControllerType.MOUSE) {
				_skipTF.text = LocalizationManager.instance.briefTexts ["BRIEF_GENERAL_SKIP_MOUSE"];
			}
			else {
				_skipTF.text = LocalizationManager.instance.briefTexts ["BRIEF_GENERAL_SKIP_GAMEPAD"];

				// The gamepad skip icon is created only the first time it is needed. hide destroys
				// it, so a later gamepad pop builds it again.
				if (_skipButton == null) {
					_skipButton = new MovieClip ();
					_skipButton.init ("MCE_xbox_X");
					UIDisplayList.root.addChild (_skipButton);
					_skipButton.go.layer = UIDisplayList.GUI_LAYER;
					_skipButton.x = Main.ROOT.appMarginH + 66 + Main.ROOT.appWidthClampedForLowResolution / 2;
					_skipButton.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2 + 160;
				}
				else {
					_skipButton.isVisible = true;
				}
			}

			_currentBrief = p_brief;
			_stepCount = 0;
			_sentenceCount = 0;
			_timeCount = 0;

			// The sentence must be shown before the visual is set, because displayCurrentSentence
			// may hide the skip prompt when the brief has only one sentence.
			displayCurrentSentence ();
			displayStepVisual ();

			Main.ROOT.soundManager.fadeDialogTo (.25f, .5f, null);
		}

		public void hide () {
			// Returns early if the brief is already hidden, so repeated calls do nothing.
			if (!_briefTF.isVisible) return;

			// Stops a playing movie before the texture reference is dropped. UnloadUnusedAssets
			// can then release the loaded video and audio.
			if (_movieHolder.material.mainTexture is MovieTexture) (_movieHolder.material.mainTexture as MovieTexture).Stop ();

			if (_skipButton != null) {
				_skipButton.destroy ();
				_skipButton = null;
			}

			_levelTitleTF.isVisible = false;
			_briefTF.isVisible = false;
			_skipTF.isVisible = false;

			_movieHolder.go.active=false;
			_movieHolder.material.mainTexture = null;

			Main.ROOT.soundManager.clearDialog ();

			Resources.UnloadUnusedAssets ();
		}

		public void displayCurrentSentence () {
			_briefTF.text = _currentBrief.steps [_stepCount].sentences [_sentenceCount].text;
			// Re-centres the text vertically, because its height changes with each sentence.
			_briefTF.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2 - _briefTF.textHeight / 2 - 30;

			AudioClip dialog = Resources.Load (_currentBrief.steps [_stepCount].sentences [_sentenceCount].soundPath) as AudioClip;
			if (dialog != null) Main.ROOT.soundManager.playDialog (dialog);

			// On the final sentence of the final step, the skip prompt is hidden. update relies on
			// that hidden prompt to stop advancing.
			if (_stepCount == _currentBrief.steps.Length - 1 && _sentenceCount == _currentBrief.steps [_stepCount].sentences.Length - 1) {
				_skipTF.isVisible = false;
				if (_skipButton != null) _skipButton.isVisible = false;
			}
		}

		public void displayStepVisual () {
			BriefStep stepCurrent=_currentBrief.steps [_stepCount];

			if (stepCurrent.texPath != null) {

				// Stops the previous step's movie before its texture is replaced.
				if (_movieHolder.material.mainTexture is MovieTexture) (_movieHolder.material.mainTexture as MovieTexture).Stop ();

				Texture tex = Resources.Load (stepCurrent.texPath) as Texture;
				_movieHolder.material.mainTexture = tex;

				MovieTexture smt = tex as MovieTexture;
				if (smt != null) {
					smt.loop = true;
					smt.Play ();
				}

				// Resets the fade for the new visual. Adding 0.07 per update, the alpha stays 0
				// for 7 updates, becomes 0.06 on the 8th and reaches 1 on the 22nd.
				_movieHolder.alpha = 0;
				_movieAlphaStart = -.5f;
			}
		}

		public void update () {
			// Time advances by a fixed 0.03 per call, not by frame time. A sentence with ts 3
			// needs just over 100 calls, and it also waits for its voice clip to finish.
			_timeCount += 0.03f;

			if (isOver) return;

			BriefSentence sent = _currentBrief.steps [_stepCount].sentences [_sentenceCount];

			//display material
			if (_movieHolder.alpha < 1) {
				_movieAlphaStart += 0.07f;

				if (_movieAlphaStart > 1) _movieHolder.alpha = 1;
				else if (_movieAlphaStart > 0) _movieHolder.alpha = _movieAlphaStart;
			}

			//go next
			if ((_timeCount > sent.ts && !Main.ROOT.soundManager.isDialogPlaying) || forceNextBriefSentence) {
				// A forced skip pauses any voice line that is still playing, so the next
				// sentence's audio does not overlap it.
				if (forceNextBriefSentence && Main.ROOT.soundManager.isDialogPlaying) Main.ROOT.soundManager.pauseDialog ();
				forceNextBriefSentence = false;

				// Once the last sentence is on screen the prompt is hidden, so this returns and
				// leaves the counters on that sentence.
				if (!_skipTF.isVisible) return;

				_timeCount=0;

				_sentenceCount++;
				if (_sentenceCount < _currentBrief.steps [_stepCount].sentences.Length) {
					displayCurrentSentence ();
					return;
				}

				// Past the last sentence of a step, the counters move to the first sentence of the
				// next step, and that step's visual is loaded.
				_sentenceCount=0;
				_stepCount++;
				if (_stepCount < _currentBrief.steps.Length) {
					displayCurrentSentence ();
					displayStepVisual ();
					return;
				}

				isOver = true;

			}
		}
	}
}
