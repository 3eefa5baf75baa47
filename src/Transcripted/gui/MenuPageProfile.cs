/*
 * Builds the profile menu page that shows four save slots side by side with their progress. init
 * creates the select and reset labels and a title, then calls createSlotBg once per slot; each
 * call adds a background and nine text fields and fills them from the per-slot arrays of
 * SaveManager's global save, using getProfileText to turn a slot's stored numbers into display
 * strings. Resetting runs in two steps: a confirmResetN handler records a 1-based slot number in
 * _slotToReset and opens a confirmation popup, and the popup's callback onConfirmReset resets that
 * slot only if the player confirms. clear destroys what init created.
 */
using UnityEngine;
using ZentaLix.Display.GUI;
using ZentaLix.Display;
using Transcripted.save;

namespace Transcripted.gui
{
	public class MenuPageProfile : MenuPage
	{
		/// <summary>
		/// Parallel arrays indexed by 0-based slot index; the constructor sizes each to four, and
		/// createSlotBg fills entry p_slotIndex of every one.
		/// </summary>
		private MovieClip[] slot_bgs;
		private TextField[] slot_chapterTitleTFs;
		private TextField[] slot_chapterContentTFs;
		private TextField[] slot_sampleTitleTFs;
		private TextField[] slot_sampleContentTFs;
		private TextField[] slot_puzzleDiffTitleTFs;
		private TextField[] slot_shooterDiffTitleTFs;
		private TextField[] slot_puzzleDiffContentTFs;
		private TextField[] slot_shooterDiffContentTFs;
		private TextField[] slot_storyCompletContentTFs;


		private TextField selectButtonTF;
		private TextField resetButtonTF;

		private TextField selectSlotTitleTF;

		/// <summary>
		/// 1-based number of the slot awaiting reset confirmation, or -1 when none is pending; it
		/// is kept as a field because the popup callback receives only a bool and must read the
		/// slot from here.
		/// </summary>
		private int _slotToReset;

		/// <summary>
		/// Array length 4 matches the four createSlotBg calls in init and bounds the loop in clear.
		/// </summary>
		public MenuPageProfile ()
		{
			slot_bgs = new MovieClip[4];
			slot_chapterTitleTFs = new TextField[4];
			slot_chapterContentTFs = new TextField[4];
			slot_sampleTitleTFs = new TextField[4];
			slot_sampleContentTFs = new TextField[4];
			slot_puzzleDiffTitleTFs = new TextField[4];
			slot_shooterDiffTitleTFs = new TextField[4];
			slot_puzzleDiffContentTFs = new TextField[4];
			slot_shooterDiffContentTFs = new TextField[4];
			slot_storyCompletContentTFs = new TextField[4];
		}
		public override void init ()
		{
			base.init ();
			// No reset is pending when the page opens.
			this._slotToReset = -1;


			this.selectButtonTF = new TextField ();
			this.selectButtonTF.init ("selectButtonTF", 200, 50, Vector2.zero);
			this.selectButtonTF.setFont (AssetManager.instance.orathorFont_28);
			this.selectButtonTF.align = Align.CENTER;
			UIDisplayList.addChild (this.selectButtonTF);
			// Positions are offsets from the centre of the clamped app area; with margins 0 and a
			// clamped width of 1280, x = 640 - 50 - 350 = 240, and the reset label sits at 640 -
			// 50 + 385 = 975.
			this.selectButtonTF.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2 - 50 - 350;
			this.selectButtonTF.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2 - 220;

			Debug.Log ("PROFILE DEBUG :  " + LocalizationManager.instance.menuTexts ["MENU_PAGE_PROFILE_SELECT"]);
			this.selectButtonTF.text = LocalizationManager.instance.menuTexts ["MENU_PAGE_PROFILE_SELECT"];

			this.resetButtonTF = new TextField ();
			this.resetButtonTF.init ("resetButtonTF", 200, 50, Vector2.zero);
			this.resetButtonTF.setFont (AssetManager.instance.orathorFont_28);
			this.resetButtonTF.align = Align.CENTER;
			UIDisplayList.addChild (this.resetButtonTF);
			this.resetButtonTF.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2 - 50 + 385;
			this.resetButtonTF.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2 - 220;
			this.resetButtonTF.text = LocalizationManager.instance.menuTexts ["MENU_PAGE_PROFILE_RESET"];


			this.selectSlotTitleTF = new TextField ();
			this.selectSlotTitleTF.init ("selectSlotTitleTF", 500, 50, Vector2.zero);
			this.selectSlotTitleTF.setFont (AssetManager.instance.orathorFont_20);
			this.selectSlotTitleTF.align = Align.CENTER;
			this.selectSlotTitleTF.color = new Color (0.06f, 0.23f, 0.43f);
			UIDisplayList.addChild (this.selectSlotTitleTF);
			this.selectSlotTitleTF.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2 - 200 + 10;
			this.selectSlotTitleTF.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2 - 220;

			this.selectSlotTitleTF.text = LocalizationManager.instance.menuTexts ["MENU_PAGE_PROFILE_TEXT"];



			// One call per slot, indices 0 to 3, which must stay within the length-4 arrays.
			createSlotBg (0);
			createSlotBg (1);
			createSlotBg (2);
			createSlotBg (3);
		}

		/// <summary>
		/// Creates and fills one slot row; p_slotIndex is 0-based while the global save's
		/// currentCampainSlot is 1-based.
		/// </summary>
		private void createSlotBg (int p_slotIndex)
		{
			this.slot_bgs [p_slotIndex] = new MovieClip ();
			this.slot_bgs [p_slotIndex].init ("MCE_SaveSlot_BG");
			// The active slot is fully opaque and the others are drawn at 0.4 alpha; for example
			// currentCampainSlot 2 highlights index 1.
			this.slot_bgs [p_slotIndex].alpha = (SaveManager.instance.globalSave.currentCampainSlot - 1) == p_slotIndex ? 1f : 0.4f;
			UIDisplayList.root.addChild (this.slot_bgs [p_slotIndex]);
			this.slot_bgs [p_slotIndex].go.layer = UIDisplayList.GUI_LAYER;
			this.slot_bgs [p_slotIndex].x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2 + 57;
			// Rows are 105 units apart: index 0 sits at centre - 136 and index 3 at centre - 136 +
			// 315 = centre + 179; every text field below uses the same 105 * p_slotIndex step so
			// it stays on its row.
			this.slot_bgs [p_slotIndex].y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2 - 136 + 105 * p_slotIndex;

			this.slot_storyCompletContentTFs[p_slotIndex] = new TextField();
			this.slot_storyCompletContentTFs [p_slotIndex].init ("slot" + p_slotIndex + "_complete", 150, 100, Vector2.zero);
			this.slot_storyCompletContentTFs [p_slotIndex].setFont (AssetManager.instance.orathorFont_20);
			this.slot_storyCompletContentTFs [p_slotIndex].align = Align.CENTER;
			UIDisplayList.addChild (this.slot_storyCompletContentTFs [p_slotIndex]);
			this.slot_storyCompletContentTFs[p_slotIndex].x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2 - 210;
			this.slot_storyCompletContentTFs[p_slotIndex].y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2 + 105 * p_slotIndex - 158;
			// Each text field takes a z 0.01 away from its row's background so the text and the
			// background never share a depth.
			this.slot_storyCompletContentTFs [p_slotIndex].z = this.slot_bgs[p_slotIndex].z - 0.01f;

			this.slot_chapterTitleTFs [p_slotIndex] = new TextField ();
			this.slot_chapterTitleTFs [p_slotIndex].init ("slot" + p_slotIndex + "_chapterTitleTFs", 120, 100, Vector2.zero);
			this.slot_chapterTitleTFs [p_slotIndex].setFont (AssetManager.instance.orathorFont_20);
			this.slot_chapterTitleTFs [p_slotIndex].align = Align.LEFT;
			this.slot_chapterTitleTFs [p_slotIndex].color = new Color (0.06f, 0.23f, 0.43f);
			UIDisplayList.addChild (this.slot_chapterTitleTFs [p_slotIndex]);
			this.slot_chapterTitleTFs[p_slotIndex].x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2 - 205;
			this.slot_chapterTitleTFs[p_slotIndex].y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2 + 105 * p_slotIndex - 160;
			this.slot_chapterTitleTFs [p_slotIndex].z = this.slot_bgs[p_slotIndex].z - 0.01f;

			this.slot_sampleTitleTFs [p_slotIndex] = new TextField ();
			this.slot_sampleTitleTFs [p_slotIndex].init ("slot" + p_slotIndex + "_sampleTitleTFs", 120, 100, Vector2.zero);
			this.slot_sampleTitleTFs [p_slotIndex].setFont (AssetManager.instance.orathorFont_20);
			this.slot_sampleTitleTFs [p_slotIndex].align = Align.LEFT;
			this.slot_sampleTitleTFs [p_slotIndex].color = new Color (0.06f, 0.23f, 0.43f);
			UIDisplayList.addChild (this.slot_sampleTitleTFs [p_slotIndex]);
			this.slot_sampleTitleTFs[p_slotIndex].x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2 - 205;
			this.slot_sampleTitleTFs[p_slotIndex].y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2 + 105 * p_slotIndex - 130;
			this.slot_sampleTitleTFs [p_slotIndex].z = this.slot_bgs[p_slotIndex].z - 0.01f;

			this.slot_chapterContentTFs [p_slotIndex] = new TextField ();
			this.slot_chapterContentTFs [p_slotIndex].init ("slot" + p_slotIndex + "_chapterContentTFs", 90, 100, Vector2.zero);
			this.slot_chapterContentTFs [p_slotIndex].setFont (AssetManager.instance.orathorFont_20);
			this.slot_chapterContentTFs [p_slotIndex].align = Align.RIGHT;
			UIDisplayList.addChild (this.slot_chapterContentTFs [p_slotIndex]);
			this.slot_chapterContentTFs[p_slotIndex].x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2 - 80;
			this.slot_chapterContentTFs[p_slotIndex].y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2 + 105 * p_slotIndex - 160;
			this.slot_chapterContentTFs [p_slotIndex].z = this.slot_bgs[p_slotIndex].z - 0.01f;

			this.slot_sampleContentTFs [p_slotIndex] = new TextField ();
			this.slot_sampleContentTFs [p_slotIndex].init ("slot" + p_slotIndex + "_slot_sampleTitleTFs", 90, 100, Vector2.zero);
			this.slot_sampleContentTFs [p_slotIndex].setFont (AssetManager.instance.orathorFont_20);
			this.slot_sampleContentTFs [p_slotIndex].align = Align.RIGHT;
			UIDisplayList.addChild (this.slot_sampleContentTFs [p_slotIndex]);
			this.slot_sampleContentTFs[p_slotIndex].x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2 - 80;
			this.slot_sampleContentTFs[p_slotIndex].y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2 + 105 * p_slotIndex - 130;
			this.slot_sampleContentTFs [p_slotIndex].z = this.slot_bgs[p_slotIndex].z - 0.01f;

			this.slot_puzzleDiffTitleTFs [p_slotIndex] = new TextField ();
			this.slot_puzzleDiffTitleTFs [p_slotIndex].align = Align.CENTER;
			this.slot_puzzleDiffTitleTFs [p_slotIndex].init ("slot" + p_slotIndex + "_puzzleDiffTitleTFs", 240, 100, Vector2.zero);
			this.slot_puzzleDiffTitleTFs [p_slotIndex].setFont (AssetManager.instance.orathorFont_20);
			this.slot_puzzleDiffTitleTFs [p_slotIndex].align = Align.CENTER;
			this.slot_puzzleDiffTitleTFs [p_slotIndex].color = new Color (0.06f, 0.23f, 0.43f);
			UIDisplayList.addChild (this.slot_puzzleDiffTitleTFs [p_slotIndex]);
			this.slot_puzzleDiffTitleTFs[p_slotIndex].x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2 - 30;
			this.slot_puzzleDiffTitleTFs[p_slotIndex].y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2 + 105 * p_slotIndex - 160;
			this.slot_puzzleDiffTitleTFs [p_slotIndex].z = this.slot_bgs[p_slotIndex].z - 0.01f;

			this.slot_shooterDiffTitleTFs [p_slotIndex] = new TextField ();
			this.slot_shooterDiffTitleTFs [p_slotIndex].init ("slot" + p_slotIndex + "_shooterDiffTitleTFs", 240, 100, Vector2.zero);
			this.slot_shooterDiffTitleTFs [p_slotIndex].setFont (AssetManager.instance.orathorFont_20);
			this.slot_shooterDiffTitleTFs [p_slotIndex].align = Align.CENTER;
			this.slot_shooterDiffTitleTFs [p_slotIndex].color = new Color (0.06f, 0.23f, 0.43f);
			UIDisplayList.addChild (this.slot_shooterDiffTitleTFs [p_slotIndex]);
			this.slot_shooterDiffTitleTFs[p_slotIndex].x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2 - 30;
			this.slot_shooterDiffTitleTFs[p_slotIndex].y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2 + 105 * p_slotIndex - 130;
			this.slot_shooterDiffTitleTFs [p_slotIndex].z = this.slot_bgs[p_slotIndex].z - 0.01f;

			this.slot_puzzleDiffContentTFs [p_slotIndex] = new TextField ();
			this.slot_puzzleDiffContentTFs [p_slotIndex].init ("slot" + p_slotIndex + "_puzzleDiffContentTFs", 90, 100, Vector2.zero);
			this.slot_puzzleDiffContentTFs [p_slotIndex].setFont (AssetManager.instance.orathorFont_20);
			this.slot_puzzleDiffContentTFs [p_slotIndex].align = Align.RIGHT;
			UIDisplayList.addChild (this.slot_puzzleDiffContentTFs [p_slotIndex]);
			this.slot_puzzleDiffContentTFs[p_slotIndex].x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2 + 80 + 110;
			this.slot_puzzleDiffContentTFs[p_slotIndex].y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2 + 105 * p_slotIndex - 160;
			this.slot_puzzleDiffContentTFs [p_slotIndex].z = this.slot_bgs[p_slotIndex].z - 0.01f;

			this.slot_shooterDiffContentTFs [p_slotIndex] = new TextField ();
			this.slot_shooterDiffContentTFs [p_slotIndex].init ("slot" + p_slotIndex + "_slot_shooterDiffTitleTFs", 90, 100, Vector2.zero);
			this.slot_shooterDiffContentTFs [p_slotIndex].setFont (AssetManager.instance.orathorFont_20);
			this.slot_shooterDiffContentTFs [p_slotIndex].align = Align.RIGHT;
			UIDisplayList.addChild (this.slot_shooterDiffContentTFs [p_slotIndex]);
			this.slot_shooterDiffContentTFs[p_slotIndex].x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2 + 80 + 110;
			this.slot_shooterDiffContentTFs[p_slotIndex].y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2 + 105 * p_slotIndex - 130;
			this.slot_shooterDiffContentTFs [p_slotIndex].z = this.slot_bgs[p_slotIndex].z - 0.01f;

			// The same p_slotIndex selects from four parallel arrays of the global save, so each
			// must have at least four entries.
			string[] texts = getProfileText (SaveManager.instance.globalSave.slot_storyLevelCompleted[p_slotIndex], SaveManager.instance.globalSave.slot_isDifficultySetted[p_slotIndex], SaveManager.instance.globalSave.slot_puzzleDifficulty[p_slotIndex], SaveManager.instance.globalSave.slot_shootDifficulty[p_slotIndex]);

			// A slot with 25 or more completed story levels shows only the completion message; its
			// chapter and sample fields are left without text, while the difficulty fields below
			// are filled either way.
			if (SaveManager.instance.globalSave.slot_storyLevelCompleted [p_slotIndex] >= 25) {
				this.slot_storyCompletContentTFs [p_slotIndex].text = LocalizationManager.instance.menuTexts ["MENU_PAGE_PROFILE_COMPLETE"];
			} else {
				this.slot_chapterTitleTFs [p_slotIndex].text = texts [0];
				this.slot_sampleTitleTFs [p_slotIndex].text = texts [1];
				this.slot_chapterContentTFs [p_slotIndex].text = texts [2];
				this.slot_sampleContentTFs [p_slotIndex].text = texts [3];
			}

			this.slot_puzzleDiffTitleTFs [p_slotIndex].text = texts [4];
			this.slot_shooterDiffTitleTFs [p_slotIndex].text = texts [5];
			this.slot_puzzleDiffContentTFs [p_slotIndex].text = texts [6];
			this.slot_shooterDiffContentTFs [p_slotIndex].text = texts [7];

		}

		/// <summary>
		/// Returns eight strings in a fixed order that createSlotBg relies on: 0 and 1 are the
		/// chapter and sample labels, 2 and 3 their numbers, 4 and 5 the puzzle and shooter
		/// difficulty labels, and 6 and 7 the difficulty values.
		/// </summary>
		private string[] getProfileText (int p_storyLevel, bool p_diffSetted, Transcripted.config.DifficultySetting p_puzzleDiff, Transcripted.config.DifficultySetting p_shooterDiff)
		{
			string[] texts = new string[8];

			texts [0] = LocalizationManager.instance.menuTexts ["MENU_PAGE_PROFILE_CHAPTER"] + " :";
			texts [1] = LocalizationManager.instance.menuTexts ["MENU_PAGE_PROFILE_SAMPLE"] + " :";
			// Five levels make a chapter and both numbers are shown 1-based: p_storyLevel 7 gives
			// 7 / 5 = 1.4, truncated to 1, so chapter 2, and sample 7 + 1 = 8; levels 0 to 4 all
			// show chapter 1.
			texts [2] = "" + ((int)(p_storyLevel / 5f) + 1);
			texts [3] = "" + (p_storyLevel + 1);

			texts [4] = LocalizationManager.instance.menuTexts ["MENU_PAGE_PROFILE_DIFFICULTY_PUZZLE"] + " :";
			texts [5] = LocalizationManager.instance.menuTexts ["MENU_PAGE_PROFILE_DIFFICULTY_SHOOTER"] + " :";
			// Until a difficulty has been chosen for the slot, both values show as a dash instead
			// of a label.
			if (p_diffSetted) {
				string text = "";
				switch (p_puzzleDiff) {
				case config.DifficultySetting.EASY:
					text = "MENU_LABEL_PUZZLE_0";
					break;
				case config.DifficultySetting.MEDIUM:
					text = "MENU_LABEL_PUZZLE_1";

					break;
				// The default branch covers HARD and any other value, so every setting maps to one
				// of three label keys.
				default:
					text = "MENU_LABEL_PUZZLE_2";
					break;
				}

				string shoot = "";
				switch (p_shooterDiff) {
				case config.DifficultySetting.EASY:
					shoot = "MENU_LABEL_SHOOTER_0";

					break;
				case config.DifficultySetting.MEDIUM:
					shoot = "MENU_LABEL_SHOOTER_1";

					break;
				default:
					shoot = "MENU_LABEL_SHOOTER_2";
					break;
				}
				// The switches pick localization keys, and only here are they turned into the
				// displayed text.
				texts [6] = LocalizationManager.instance.menuTexts [text];
				texts [7] = LocalizationManager.instance.menuTexts [shoot];
			} else {
				texts [6] = "-";
				texts [7] = "-";
			}

			return texts;

		}

		/// <summary>
		/// Each handler fixes a 1-based slot number, so slot 1 here is the row built with index 0.
		/// </summary>
		public void confirmReset1(GUIEvent e){
			_slotToReset = 1;
			confirmReset (_slotToReset);
		}
		public void confirmReset2(GUIEvent e){
			_slotToReset = 2;
			confirmReset (_slotToReset);
		}
		public void confirmReset3(GUIEvent e){
			_slotToReset = 3;
			confirmReset (_slotToReset);
		}

		public void confirmReset4(GUIEvent e){
			_slotToReset = 4;
			confirmReset (_slotToReset);
		}

		/// <summary>
		/// The popup's callback reads the slot from _slotToReset, so that field has to be set
		/// before this is called, as the four handlers do.
		/// </summary>
		public void confirmReset(int p_slot)
		{
			PopUpManager.instance.popConfirm("POPUP_CONFIRM_RESTET", new popupCallback(onConfirmReset), false);
		}

		private void onConfirmReset(bool p_valid)
		{
			// The > 0 check keeps the initial -1 from ever reaching resetSlot, so a confirmation
			// with no slot chosen does nothing.
			if(p_valid && _slotToReset > 0)
			{
				// Passes the 1-based slot number unchanged.
				SaveManager.instance.resetSlot(_slotToReset);
			}
		}


		/// <summary>
		/// Base cleanup runs first, then each display object created in init is destroyed; the null
		/// checks let clear run on fields that were never created.
		/// </summary>
		public override void clear ()
		{
			base.clear ();

			if (null != this.selectButtonTF) {
				this.selectButtonTF.destroy ();
				this.selectButtonTF = null;
			}

			if (null != this.resetButtonTF) {
				this.resetButtonTF.destroy ();
				this.resetButtonTF = null;
			}

			if (null != this.selectSlotTitleTF) {
				this.selectSlotTitleTF.destroy ();
				this.selectSlotTitleTF = null;
			}

			// Walks all four slot indices and destroys that slot's background and each of its nine
			// text fields wherever an entry exists.
			for (int i = 0; i < slot_bgs.Length; i++) {
				MovieClip mc = slot_bgs [i];
				if(null != mc)
				{
					mc.destroy();
					mc = null;
				}
				TextField tf = slot_chapterTitleTFs [i];
				if(null != tf)
				{
					tf.destroy();
					tf = null;
				}

				tf = slot_sampleTitleTFs [i];
				if(null != tf)
				{
					tf.destroy();
					tf = null;
				}

				tf = slot_chapterContentTFs [i];
				if(null != tf)
				{
					tf.destroy();
					tf = null;
				}

				tf = slot_sampleContentTFs [i];
				if(null != tf)
				{
					tf.destroy();
					tf = null;
				}

				tf = slot_puzzleDiffTitleTFs [i];
				if(null != tf)
				{
					tf.destroy();
					tf = null;
				}

				tf = slot_shooterDiffTitleTFs [i];
				if(null != tf)
				{
					tf.destroy();
					tf = null;
				}

				tf = slot_puzzleDiffContentTFs [i];
				if(null != tf)
				{
					tf.destroy();
					tf = null;
				}

				tf = slot_shooterDiffContentTFs [i];
				if(null != tf)
				{
					tf.destroy();
					tf = null;
				}

				tf = slot_storyCompletContentTFs[i];
				if(null != tf)
				{
					tf.destroy();
					tf = null;
				}
			}

		}
	}
}
