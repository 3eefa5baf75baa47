/*
 * Builds the results page shown at the end of a challenge level. It draws five threshold medals
 * with their scores, the current and best scores with the medal tier each one reached, and an info
 * line. init records a new best score in the global save and unlocks the next challenge once the
 * third threshold is met. It then submits the score to a Steam leaderboard and, if a key is set,
 * posts it in a form from a coroutine, and finally saves the campaign. init assumes that the level
 * manager implements IChallengeLevel and has a save entry under its level name. clear destroys
 * every widget that init created.
 */
using System.Collections.Generic;
using UnityEngine;

using ZentaLix.Display;
using ZentaLix.Display.GUI;
using Transcripted.levels;
using Transcripted.save;
using Transcripted.steam;
using Transcripted.dormefen;
using Transcripted.config;

namespace Transcripted.gui {
	internal class MenuPageChallengeEndLevel : MenuPage {

		/// <summary>
		/// Cast with as; init uses it without a null check, so the level manager must be a
		/// challenge level.
		/// </summary>
		private IChallengeLevel level;
		private Medal currentScoreMedal;
		private Medal bestScoreMedal;
		private TextField currentScoreTitleTF;
		private TextField currentScoreContentTF;
		private TextField bestScoreTitleTF;
		private TextField bestScoreContentTF;
		private TextField infosTF;
		/// <summary>
		/// Fixed at five entries; init reads scoreThreshold[0] to [4], so the level needs at least
		/// five thresholds.
		/// </summary>
		private Medal[] scoreThresholdMedals;
		private TextField[] scoreThresholdTFs;

		public MenuPageChallengeEndLevel() : base() {
			scoreThresholdMedals = new Medal[5];
			scoreThresholdTFs = new TextField[5];
		}

		public override void init() {
			base.init();

			level = Main.ROOT.levelManager as IChallengeLevel;
			for (int i = 0; i < scoreThresholdMedals.Length; i++) {
				scoreThresholdMedals[i] = new Medal();
				// Rows stack upward 40 apart from the bottom margin, and odd rows shift 22 to the
				// right: row 0 is at x margin+50, row 1 at margin+72.
				scoreThresholdMedals[i].setPosition(Main.ROOT.appMarginH + 50 + (i % 2) * 22, Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution - 50 - i * 40);
				scoreThresholdMedals[i].setScale(0.5f);
				// Row i shows tier i+1, so the bottom row is tier 1.
				scoreThresholdMedals[i].init(MedalsEnum.THREAT, i + 1, false);
				scoreThresholdTFs[i] = new TextField();
				scoreThresholdTFs[i].init("scoreThresholdTF_" + i, 300f, 70f, Vector2.zero);
				scoreThresholdTFs[i].setFont(AssetManager.instance.orathorFont_20);
				scoreThresholdTFs[i].align = Align.LEFT_TOP;
				scoreThresholdTFs[i].color = new Color(0.06f, 0.23f, 0.43f);
				UIDisplayList.addChild(scoreThresholdTFs[i]);
				scoreThresholdTFs[i].x = Main.ROOT.appMarginH + 84 + (i % 2) * 22;
				scoreThresholdTFs[i].y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution - 60 - i * 40;
				scoreThresholdTFs[i].text = "" + level.scoreThreshold[i];
			}

			int score = Main.ROOT.levelManager.score;
			// Read before any update, so the comparison below uses the previous best.
			int bestScore = SaveManager.instance.globalSave.levelChallengeStates[Main.ROOT.levelManager.lvlName].bestScore;
			// i2 ends as the number of leading thresholds met. With thresholds 100, 200, 300, 400,
			// 500, a score of 250 stops at index 2 and gives tier 2, 500 or more gives 5, and
			// below 100 gives 0.
			int i2 = 0;
			for (; i2 < level.scoreThreshold.Length; i2++) {
				if (score < level.scoreThreshold[i2]) {
					break;
				}
			}
			currentScoreMedal = new Medal();
			currentScoreMedal.setPosition(Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2 - 155, Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2 - 80);
			bestScoreMedal = new Medal();
			bestScoreMedal.setPosition(Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2 - 135, Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2 + 85);
			bestScoreMedal.setScale(0.5f);
			currentScoreTitleTF = new TextField();
			currentScoreTitleTF.init("currentScoreTitleTF", 300f, 70f, Vector2.zero);
			currentScoreTitleTF.setFont(AssetManager.instance.orathorFont_20);
			currentScoreTitleTF.align = Align.LEFT_TOP;
			currentScoreTitleTF.color = new Color(0.5f, 0.35f, 0f);
			UIDisplayList.addChild(currentScoreTitleTF);
			currentScoreTitleTF.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2 - 90;
			currentScoreTitleTF.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2 - 130;
			currentScoreTitleTF.text = LocalizationManager.instance.menuTexts["MENU_PAGE_CHALLENGE_SCORE"];
			currentScoreContentTF = new TextField();
			currentScoreContentTF.init("currentScoreContentTF", 300f, 70f, Vector2.zero);
			currentScoreContentTF.setFont(AssetManager.instance.bebasFont_52);
			currentScoreContentTF.align = Align.LEFT_TOP;
			UIDisplayList.addChild(currentScoreContentTF);
			currentScoreContentTF.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2 - 90;
			currentScoreContentTF.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2 - 100;
			currentScoreContentTF.text = "" + Main.ROOT.levelManager.score;
			bestScoreTitleTF = new TextField();
			bestScoreTitleTF.init("bestScoreTitleTF", 300f, 70f, Vector2.zero);
			bestScoreTitleTF.setFont(AssetManager.instance.orathorFont_20);
			bestScoreTitleTF.align = Align.LEFT_TOP;
			bestScoreTitleTF.color = new Color(0.5f, 0.35f, 0f);
			UIDisplayList.addChild(bestScoreTitleTF);
			bestScoreTitleTF.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2 - 90;
			bestScoreTitleTF.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2 + 50;
			bestScoreTitleTF.text = LocalizationManager.instance.menuTexts["MENU_PAGE_CHALLENGE_BEST_SCORE"];
			bestScoreContentTF = new TextField();
			bestScoreContentTF.init("bestScoreContentTF", 300f, 50f, Vector2.zero);
			bestScoreContentTF.setFont(AssetManager.instance.bebasFont);
			bestScoreContentTF.align = Align.LEFT_TOP;
			UIDisplayList.addChild(bestScoreContentTF);
			bestScoreContentTF.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2 - 90;
			bestScoreContentTF.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2 + 75;
			infosTF = new TextField();
			infosTF.init("infosTF", 300f, 50f, Vector2.zero);
			infosTF.setFont(AssetManager.instance.orathorFont_20);
			infosTF.align = Align.LEFT_TOP;
			infosTF.color = new Color(0.49f, 0.4f, 0f);
			UIDisplayList.addChild(infosTF);
			infosTF.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2 - 90;
			infosTF.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2 - 30;
			string infos = "";
			// Strictly greater, so a tie with the best score is not a new high score.
			if (score > bestScore) {
				SaveManager.instance.globalSave.levelChallengeStates[Main.ROOT.levelManager.lvlName].bestScore = score;
				bestScore = score;
				infos = LocalizationManager.instance.menuTexts["MENU_PAGE_CHALLENGE_NEW_HIGHSCORE"] + "~";
			}
			bestScoreContentTF.text = "" + bestScore;
			currentScoreMedal.init(MedalsEnum.THREAT, i2, false);
			// Recomputed for bestScore, which may just have been raised to the current score.
			i2 = 0;
			for (; i2 < level.scoreThreshold.Length; i2++) {
				if (bestScore < level.scoreThreshold[i2]) {
					break;
				}
			}
			bestScoreMedal.init(MedalsEnum.THREAT, i2, false);
			if (!Main.isAWDemo && isNextChallengeUnlocked(score)) {
				PopUpManager.instance.popMessage("POPUP_UNLOCKED_CHALLENGE_LEVEL", 60);
				// The save key is built from the next number: challengeNum 3 unlocks "Challenge4".
				SaveManager.instance.globalSave.levelChallengeStates["Challenge" + (level.challengeNum + 1)].isUnlocked = true;
				infos += LocalizationManager.instance.menuTexts["MENU_PAGE_CHALLENGE_UNLOCKED"];
			}
			infosTF.text = infos;
			// Submitted only when the Steam interface exists and the user is logged on; the board
			// name is "Challenge_" plus the number, with an underscore, unlike the save keys.
			if (SteamManager.SteamInterface != null && SteamManager.SteamInterface.User.IsLoggedOn()) {
				if (Main.isAWDemo) {
					SteamLeaderboard.instance.SendScore("Cyberel", score);
				} else {
					SteamLeaderboard.instance.SendScore("Challenge_" + level.challengeNum, score);
				}
			}
			// Runs only with a non-empty key, and the coroutine is started on Main.ROOT rather
			// than on this page.
			if (DormefenManager.key != null && DormefenManager.key.Length > 0) {
				Debug.Log("SENDING DORMEFEN SCORE");
				Main.ROOT.StartCoroutine(SendDormefenScore(score));
			}
			// Saved last, so the best score and the unlock flag are written in the same save.
			SaveManager.instance.saveCampain();
		}

		/// <summary>
		/// The score field is named "dc1" in the demo and "c" plus the challenge number otherwise.
		/// Yielding the request resumes the coroutine when it completes, and an error is only
		/// logged.
		/// </summary>
		private IEnumerator<WWW> SendDormefenScore(int p_score) {
			WWWForm form = new WWWForm();
			form.AddField("key", DormefenManager.key);
			form.AddField("ver", Main.isDemo ? 0 : 1);
			form.AddField("lan", DormefenLanguage.lang);
			form.AddField(Main.isDemo ? "dc1" : "c" + level.challengeNum, p_score);
			WWW download = new WWW("http://scores.example/leaderboard/leaderboard.php", form);
			yield return download;
			if (download.error != null) {
				Debug.Log("Error while sending scores: " + download.error);
			}
		}

		/// <summary>
		/// The third threshold (index 2) is the unlock bar. The next challenge must also have a
		/// config and still be locked, so the popup shows only the first time.
		/// </summary>
		private bool isNextChallengeUnlocked(int p_score) {
			if (Main.isAWDemo) {
				return false;
			}
			return (p_score >= level.scoreThreshold[2]) && (ChallengeLevelConf.getConfForLevel("Challenge" + (level.challengeNum + 1)) != null) && (!SaveManager.instance.globalSave.levelChallengeStates["Challenge" + (level.challengeNum + 1)].isUnlocked);
		}

		/// <summary>
		/// Destroyed in reverse order and nulled, so a repeated clear skips widgets that are
		/// already gone.
		/// </summary>
		public override void clear() {
			base.clear();
			for (int i = scoreThresholdMedals.Length - 1; i > -1; i--) {
				if (scoreThresholdMedals[i] != null) {
					scoreThresholdMedals[i].destroy();
					scoreThresholdMedals[i] = null;
				}
				if (scoreThresholdTFs[i] != null) {
					scoreThresholdTFs[i].destroy();
					scoreThresholdTFs[i] = null;
				}
			}
			if (currentScoreMedal != null) {
				currentScoreMedal.destroy();
				currentScoreMedal = null;
			}
			if (bestScoreMedal != null) {
				bestScoreMedal.destroy();
				bestScoreMedal = null;
			}
			if (currentScoreTitleTF != null) {
				currentScoreTitleTF.destroy();
				currentScoreTitleTF = null;
			}
			if (currentScoreContentTF != null) {
				currentScoreContentTF.destroy();
				currentScoreContentTF = null;
			}
			if (bestScoreTitleTF != null) {
				bestScoreTitleTF.destroy();
				bestScoreTitleTF = null;
			}
			if (bestScoreContentTF != null) {
				bestScoreContentTF.destroy();
				bestScoreContentTF = null;
			}
			if (infosTF != null) {
				infosTF.destroy();
				infosTF = null;
			}
		}
	}
}
