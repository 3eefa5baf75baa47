/*
 * Lets the player choose a separate easy, medium or hard level for the shooter and puzzle parts of
 * the game. init reads the stored levels from Main.ROOT.currentAvatarConfSet into two pending
 * fields. It builds two description text fields and finds the six radio items among the page's
 * interactive items by name and order. It then checks the stored level, dims options that cannot
 * be picked and hooks hover listeners. Hover and focus preview a level's localized description,
 * while roll-out and the set methods show the pending level's text again. The pending levels reach
 * the config only through startNewGame or applyChanges, and clear removes what init added.
 */
using System.Collections.Generic;
using ZentaLix.Display.GUI;
using Transcripted.config;
using Transcripted.save;
using UnityEngine;

namespace Transcripted.gui
{
	class MenuPageDifficulty : MenuPage
	{
		/// <summary>
		/// The six radio items are found in init by item name and order; until init has run they
		/// are null, and every handler and clear uses them.
		/// </summary>
		private MenuItemRadio _mi_shooterRadio_easy;
		private MenuItemRadio _mi_shooterRadio_medium;
		private MenuItemRadio _mi_shooterRadio_hard;
		private MenuItemRadio _mi_puzzleRadio_easy;
		private MenuItemRadio _mi_puzzleRadio_medium;
		private MenuItemRadio _mi_puzzleRadio_hard;
		
		/// <summary>
		/// Pending choices, seeded from the stored config in init and changed by the set methods;
		/// the config is not touched until startNewGame or applyChanges copies them back.
		/// </summary>
		private DifficultySetting _currentShooterDifficulty;
		private DifficultySetting _currentPuzzleDifficulty;
		
		private TextField _difficultyPuzzleDescriptionTF;
		private TextField _difficultyShooterDescriptionTF;
		
		/// <summary>
		/// Maps each level to a key in LocalizationManager.instance.menuTexts; every level used as
		/// an index must have an entry, because the Dictionary indexer throws KeyNotFoundException
		/// for a missing key.
		/// </summary>
		private static Dictionary<DifficultySetting, string> _difficultyPuzzleDescriptionList = new Dictionary<DifficultySetting, string>
		{
			{DifficultySetting.EASY, "MENU_PAGE_DIFFICULTY_PUZZLE_EASY_DESC"},
			{DifficultySetting.MEDIUM, "MENU_PAGE_DIFFICULTY_PUZZLE_MEDIUM_DESC"},
			{DifficultySetting.HARD, "MENU_PAGE_DIFFICULTY_PUZZLE_HARD_DESC"}
		};
		
		/// <summary>
		/// Same scheme as the puzzle table, with separate keys for the shooter descriptions.
		/// </summary>
		private static Dictionary<DifficultySetting, string> _difficultyShooterDescriptionList = new Dictionary<DifficultySetting, string>
		{
			{DifficultySetting.EASY, "MENU_PAGE_DIFFICULTY_SHOOTER_EASY_DESC"},
			{DifficultySetting.MEDIUM, "MENU_PAGE_DIFFICULTY_SHOOTER_MEDIUM_DESC"},
			{DifficultySetting.HARD, "MENU_PAGE_DIFFICULTY_SHOOTER_HARD_DESC"}
		};

		/// <summary>
		/// Focus moves mirror mouse hover: a focused radio runs its roll-over handler, passing null
		/// because no handler reads its event argument.
		/// </summary>
		internal override void onMenuItemGetFocus()
		{
			base.onMenuItemGetFocus();
			
			if (focusedMenuItem == this._mi_puzzleRadio_easy)
				this.onPuzzleEasyRollOver(null);
			else if (focusedMenuItem == this._mi_puzzleRadio_medium)
				this.onPuzzleMediumRollOver(null);
			else if (focusedMenuItem == this._mi_puzzleRadio_hard)
				this.onPuzzleHardRollOver(null);
			else if (focusedMenuItem == this._mi_shooterRadio_easy)
				this.onShooterEasyRollOver(null);
			else if (focusedMenuItem == this._mi_shooterRadio_medium)
				this.onShooterMediumRollOver(null);
			else if (focusedMenuItem == this._mi_shooterRadio_hard)
				this.onShooterHardRollOver(null);
			else
			{
				// Focus is on something other than a radio, so both descriptions return to their
				// pending level in grey.
				this.onPuzzleButtonRollOut(null);
				this.onShooterButtonRollOut(null);
			}
		}
		
		public override void init()
		{
			base.init();
			
			// Read after base.init so that the text fields and radio checks below start from the
			// stored levels.
			this._currentShooterDifficulty = Main.ROOT.currentAvatarConfSet.shootDifficulty;
			this._currentPuzzleDifficulty = Main.ROOT.currentAvatarConfSet.puzzleDifficulty;
			
			//puzzle description textfield
			this._difficultyPuzzleDescriptionTF = new TextField();
			// Both fields are 500 by 80 and are filled right away with the text for the current
			// level, so the page opens with a description already showing.
			this._difficultyPuzzleDescriptionTF.init("DifficultyPuzzleDescription", 500, 80, Vector2.zero);
			this._difficultyPuzzleDescriptionTF.align = Align.TOP_LEFT;
			this._difficultyPuzzleDescriptionTF.setFont(AssetManager.instance.orathorFont);
			this._difficultyPuzzleDescriptionTF.text = LocalizationManager.instance.menuTexts[_difficultyPuzzleDescriptionList[this._currentPuzzleDifficulty]];
			UIDisplayList.addChild(this._difficultyPuzzleDescriptionTF);
			// For an appWidthClampedForLowResolution of 1280, the puzzle field lands at x 730 and
			// the shooter field below at x 80; both sit at y equal to minus half the clamped
			// height plus 90.
			this._difficultyPuzzleDescriptionTF.setPosition(Main.ROOT.appWidthClampedForLowResolution / 2 + 90, -Main.ROOT.appHeightClampedForLowResolution / 2 + 90);
			
			//shooter description textfield
			this._difficultyShooterDescriptionTF = new TextField();
			this._difficultyShooterDescriptionTF.init("DifficultyShooterDescription", 500, 80, Vector2.zero);
			this._difficultyShooterDescriptionTF.align = Align.TOP_RIGHT;
			this._difficultyShooterDescriptionTF.setFont(AssetManager.instance.orathorFont);
			this._difficultyShooterDescriptionTF.text = LocalizationManager.instance.menuTexts[_difficultyShooterDescriptionList[this._currentShooterDifficulty]];
			UIDisplayList.addChild(this._difficultyShooterDescriptionTF);
			this._difficultyShooterDescriptionTF.setPosition(Main.ROOT.appWidthClampedForLowResolution / 2 - 560, -Main.ROOT.appHeightClampedForLowResolution / 2 + 90);
			
			// Only interactive items are considered; the name picks the group, and order 0 means
			// easy, 1 means medium and any other order is treated as hard.
			foreach (MenuItem mi in this.items)
			{
				if (mi.isInteractive == true)
				{
					switch(mi.name)
					{
						case "SHOOTER":
							if (mi.order == 0)
							{
								this._mi_shooterRadio_easy = mi as MenuItemRadio;
								if (this._currentShooterDifficulty == DifficultySetting.EASY)
									this._mi_shooterRadio_easy.check(true);
							}
							else if (mi.order == 1)
							{
								this._mi_shooterRadio_medium = mi as MenuItemRadio;
								// Medium is dimmed to alpha 0.3 when a difficulty has already been
								// fixed at easy. This matches the refusal in
								// setShooterDifficultyToMedium, since the dimming itself does not
								// block a click.
								if (Main.ROOT.currentAvatarConfSet.isDifficultySetted == true && this._currentShooterDifficulty == DifficultySetting.EASY)
									mi.mc.alpha = 0.3f;
								if (this._currentShooterDifficulty == DifficultySetting.MEDIUM)
									this._mi_shooterRadio_medium.check(true);
							}
							else
							{
								// Hard is dimmed once a difficulty is fixed below hard, matching
								// the guard in setShooterDifficultyToHard.
								if (Main.ROOT.currentAvatarConfSet.isDifficultySetted == true)
								{
									if (this._currentShooterDifficulty == DifficultySetting.EASY || this._currentShooterDifficulty == DifficultySetting.MEDIUM)
										mi.mc.alpha = 0.3f;
								}
								this._mi_shooterRadio_hard = mi as MenuItemRadio;
								if (this._currentShooterDifficulty == DifficultySetting.HARD)
									this._mi_shooterRadio_hard.check(true);
							}
							break;
						case "PUZZLE":
							if (mi.order == 0)
							{
								this._mi_puzzleRadio_easy = mi as MenuItemRadio;
								if (this._currentPuzzleDifficulty == DifficultySetting.EASY)
									this._mi_puzzleRadio_easy.check(true);
							}
							else if (mi.order == 1)
							{
								// Puzzle radios follow the same dimming rules as the shooter
								// radios, using the puzzle level.
								if (Main.ROOT.currentAvatarConfSet.isDifficultySetted == true && this._currentPuzzleDifficulty == DifficultySetting.EASY)
									mi.mc.alpha = 0.3f;
								this._mi_puzzleRadio_medium = mi as MenuItemRadio;
								if (this._currentPuzzleDifficulty == DifficultySetting.MEDIUM)
									this._mi_puzzleRadio_medium.check(true);
							}
							else
							{
								if (Main.ROOT.currentAvatarConfSet.isDifficultySetted == true)
								{
									if (this._currentPuzzleDifficulty == DifficultySetting.EASY || this._currentPuzzleDifficulty == DifficultySetting.MEDIUM)
										mi.mc.alpha = 0.3f;
								}
								this._mi_puzzleRadio_hard = mi as MenuItemRadio;
								if (this._currentPuzzleDifficulty == DifficultySetting.HARD)
									this._mi_puzzleRadio_hard.check(true);
							}
							break;
					}
				}
			}
			
			// Needs all six radios to have been found in the loop above; clear removes these same
			// twelve listener pairs, so any change here must be mirrored there.
			this._mi_puzzleRadio_easy.uic.addEventListener(GUIMouseEvent.ROLL_OVER, onPuzzleEasyRollOver);
			this._mi_puzzleRadio_easy.uic.addEventListener(GUIMouseEvent.ROLL_OUT, onPuzzleButtonRollOut);
			
			this._mi_puzzleRadio_medium.uic.addEventListener(GUIMouseEvent.ROLL_OVER, onPuzzleMediumRollOver);
			this._mi_puzzleRadio_medium.uic.addEventListener(GUIMouseEvent.ROLL_OUT, onPuzzleButtonRollOut);
			
			this._mi_puzzleRadio_hard.uic.addEventListener(GUIMouseEvent.ROLL_OVER, onPuzzleHardRollOver);
			this._mi_puzzleRadio_hard.uic.addEventListener(GUIMouseEvent.ROLL_OUT, onPuzzleButtonRollOut);
			
			this._mi_shooterRadio_easy.uic.addEventListener(GUIMouseEvent.ROLL_OVER, onShooterEasyRollOver);
			this._mi_shooterRadio_easy.uic.addEventListener(GUIMouseEvent.ROLL_OUT, onShooterButtonRollOut);
			
			this._mi_shooterRadio_medium.uic.addEventListener(GUIMouseEvent.ROLL_OVER, onShooterMediumRollOver);
			this._mi_shooterRadio_medium.uic.addEventListener(GUIMouseEvent.ROLL_OUT, onShooterButtonRollOut);
			
			this._mi_shooterRadio_hard.uic.addEventListener(GUIMouseEvent.ROLL_OVER, onShooterHardRollOver);
			this._mi_shooterRadio_hard.uic.addEventListener(GUIMouseEvent.ROLL_OUT, onShooterButtonRollOut);
		}
		
		/// <summary>
		/// Shows the easy text whatever is pending. The orange-brown tint marks a preview of a
		/// level other than the pending one. When easy is pending the colour is left unchanged, so
		/// for pending MEDIUM, hovering easy shows tinted text while hovering medium keeps the
		/// current colour.
		/// </summary>
		private void onPuzzleEasyRollOver(GUIEvent e)
		{
			this._difficultyPuzzleDescriptionTF.text = LocalizationManager.instance.menuTexts[_difficultyPuzzleDescriptionList[DifficultySetting.EASY]];
			if (this._currentPuzzleDifficulty != DifficultySetting.EASY)
				this._difficultyPuzzleDescriptionTF.color = new Color(0.5f, 0.35f, 0f);
		}
		
		/// <summary>
		/// Same pattern as onPuzzleEasyRollOver, for the medium text.
		/// </summary>
		private void onPuzzleMediumRollOver(GUIEvent e)
		{
			this._difficultyPuzzleDescriptionTF.text = LocalizationManager.instance.menuTexts[_difficultyPuzzleDescriptionList[DifficultySetting.MEDIUM]];
			if (this._currentPuzzleDifficulty != DifficultySetting.MEDIUM)
				this._difficultyPuzzleDescriptionTF.color = new Color(0.5f, 0.35f, 0f);
		}
		
		/// <summary>
		/// Same pattern, for the hard text.
		/// </summary>
		private void onPuzzleHardRollOver(GUIEvent e)
		{
			this._difficultyPuzzleDescriptionTF.text = LocalizationManager.instance.menuTexts[_difficultyPuzzleDescriptionList[DifficultySetting.HARD]];
			if (this._currentPuzzleDifficulty != DifficultySetting.HARD)
				this._difficultyPuzzleDescriptionTF.color = new Color(0.5f, 0.35f, 0f);
		}
		
		/// <summary>
		/// The shooter hover handlers repeat the puzzle pattern on the shooter field, comparing
		/// against the pending shooter level.
		/// </summary>
		private void onShooterEasyRollOver(GUIEvent e)
		{
			this._difficultyShooterDescriptionTF.text = LocalizationManager.instance.menuTexts[_difficultyShooterDescriptionList[DifficultySetting.EASY]];
			if (this._currentShooterDifficulty != DifficultySetting.EASY)
				this._difficultyShooterDescriptionTF.color = new Color(0.5f, 0.35f, 0f);
		}
		
		private void onShooterMediumRollOver(GUIEvent e)
		{
			this._difficultyShooterDescriptionTF.text = LocalizationManager.instance.menuTexts[_difficultyShooterDescriptionList[DifficultySetting.MEDIUM]];
			if (this._currentShooterDifficulty != DifficultySetting.MEDIUM)
				this._difficultyShooterDescriptionTF.color = new Color(0.5f, 0.35f, 0f);
		}
		
		private void onShooterHardRollOver(GUIEvent e)
		{
			this._difficultyShooterDescriptionTF.text = LocalizationManager.instance.menuTexts[_difficultyShooterDescriptionList[DifficultySetting.HARD]];
			if (this._currentShooterDifficulty != DifficultySetting.HARD)
				this._difficultyShooterDescriptionTF.color = new Color(0.5f, 0.35f, 0f);
		}
		
		/// <summary>
		/// Restores the pending level's description and resets the colour to grey (0.5, 0.5, 0.5),
		/// undoing any tint left by a roll-over handler.
		/// </summary>
		private void onPuzzleButtonRollOut(GUIEvent e)
		{
			this._difficultyPuzzleDescriptionTF.text = LocalizationManager.instance.menuTexts[_difficultyPuzzleDescriptionList[this._currentPuzzleDifficulty]];
			this._difficultyPuzzleDescriptionTF.color = new Color(0.5f, 0.5f, 0.5f);
		}
		
		/// <summary>
		/// Same as onPuzzleButtonRollOut for the shooter field and pending shooter level.
		/// </summary>
		private void onShooterButtonRollOut(GUIEvent e)
		{
			this._difficultyShooterDescriptionTF.text = LocalizationManager.instance.menuTexts[_difficultyShooterDescriptionList[this._currentShooterDifficulty]];
			this._difficultyShooterDescriptionTF.color = new Color(0.5f, 0.5f, 0.5f);
		}
		
		/// <summary>
		/// Easy has no guard, so it can always be chosen. The other two radios are unchecked so
		/// only one stays checked in the group.
		/// </summary>
		public void setShooterDifficultyToEasy(GUIEvent e)
		{
			this._currentShooterDifficulty = DifficultySetting.EASY;
			
			this._mi_shooterRadio_easy.check(false);
			this._mi_shooterRadio_medium.uncheck();
			this._mi_shooterRadio_hard.uncheck();
			
			this._difficultyShooterDescriptionTF.text = LocalizationManager.instance.menuTexts[_difficultyShooterDescriptionList[this._currentShooterDifficulty]];
			this._difficultyShooterDescriptionTF.color = new Color(0.5f, 0.5f, 0.5f);
		}
		
		public void setShooterDifficultyToMedium(GUIEvent e)
		{
			// The guard reads the stored config rather than the pending field. With
			// isDifficultySetted true and a stored level of EASY, a click on medium returns with
			// nothing changed; before the first setup any level is accepted.
			if (Main.ROOT.currentAvatarConfSet.isDifficultySetted == true && Main.ROOT.currentAvatarConfSet.shootDifficulty == DifficultySetting.EASY)
				return;
			
			this._currentShooterDifficulty = DifficultySetting.MEDIUM;
			
			this._mi_shooterRadio_easy.uncheck();
			this._mi_shooterRadio_medium.check(false);
			this._mi_shooterRadio_hard.uncheck();
			
			this._difficultyShooterDescriptionTF.text = LocalizationManager.instance.menuTexts[_difficultyShooterDescriptionList[this._currentShooterDifficulty]];
			this._difficultyShooterDescriptionTF.color = new Color(0.5f, 0.5f, 0.5f);
		}
		
		public void setShooterDifficultyToHard(GUIEvent e)
		{
			// Hard is accepted only when no difficulty has been fixed yet or the stored shooter
			// level is already HARD.
			if (Main.ROOT.currentAvatarConfSet.isDifficultySetted == true && (Main.ROOT.currentAvatarConfSet.shootDifficulty == DifficultySetting.EASY || Main.ROOT.currentAvatarConfSet.shootDifficulty == DifficultySetting.MEDIUM))
				return;
			
			this._currentShooterDifficulty = DifficultySetting.HARD;
			
			this._mi_shooterRadio_easy.uncheck();
			this._mi_shooterRadio_medium.uncheck();
			this._mi_shooterRadio_hard.check(false);
			
			this._difficultyShooterDescriptionTF.text = LocalizationManager.instance.menuTexts[_difficultyShooterDescriptionList[this._currentShooterDifficulty]];
			this._difficultyShooterDescriptionTF.color = new Color(0.5f, 0.5f, 0.5f);
		}
		
		/// <summary>
		/// Puzzle easy follows the same unguarded pattern as setShooterDifficultyToEasy.
		/// </summary>
		public void setPuzzleDifficultyToEasy(GUIEvent e)
		{
			this._currentPuzzleDifficulty = DifficultySetting.EASY;
			
			this._mi_puzzleRadio_easy.check(false);
			this._mi_puzzleRadio_medium.uncheck();
			this._mi_puzzleRadio_hard.uncheck();
			
			this._difficultyPuzzleDescriptionTF.text = LocalizationManager.instance.menuTexts[_difficultyPuzzleDescriptionList[this._currentPuzzleDifficulty]];
			this._difficultyPuzzleDescriptionTF.color = new Color(0.5f, 0.5f, 0.5f);
		}
		
		public void setPuzzleDifficultyToMedium(GUIEvent e)
		{
			// Same rule as the shooter medium guard, checked against the stored puzzle level.
			if (Main.ROOT.currentAvatarConfSet.isDifficultySetted == true && Main.ROOT.currentAvatarConfSet.puzzleDifficulty == DifficultySetting.EASY)
				return;
			
			this._currentPuzzleDifficulty = DifficultySetting.MEDIUM;
			
			this._mi_puzzleRadio_easy.uncheck();
			this._mi_puzzleRadio_medium.check(false);
			this._mi_puzzleRadio_hard.uncheck();
			
			this._difficultyPuzzleDescriptionTF.text = LocalizationManager.instance.menuTexts[_difficultyPuzzleDescriptionList[this._currentPuzzleDifficulty]];
			this._difficultyPuzzleDescriptionTF.color = new Color(0.5f, 0.5f, 0.5f);
		}
		
		public void setPuzzleDifficultyToHard(GUIEvent e)
		{
			// Same rule as the shooter hard guard, checked against the stored puzzle level.
			if (Main.ROOT.currentAvatarConfSet.isDifficultySetted == true && (Main.ROOT.currentAvatarConfSet.puzzleDifficulty == DifficultySetting.EASY || Main.ROOT.currentAvatarConfSet.puzzleDifficulty == DifficultySetting.MEDIUM))
				return;
			
			this._currentPuzzleDifficulty = DifficultySetting.HARD;
			
			this._mi_puzzleRadio_easy.uncheck();
			this._mi_puzzleRadio_medium.uncheck();
			this._mi_puzzleRadio_hard.check(false);
			
			this._difficultyPuzzleDescriptionTF.text = LocalizationManager.instance.menuTexts[_difficultyPuzzleDescriptionList[this._currentPuzzleDifficulty]];
			this._difficultyPuzzleDescriptionTF.color = new Color(0.5f, 0.5f, 0.5f);
		}
		
		/// <summary>
		/// The pending levels are always written to the config, but saving and the fade happen only
		/// on first setup. When isDifficultySetted is already true, the config changes in memory
		/// and nothing else happens here.
		/// </summary>
		public void startNewGame(GUIEvent e)
		{
			Main.ROOT.currentAvatarConfSet.shootDifficulty = this._currentShooterDifficulty;
			Main.ROOT.currentAvatarConfSet.puzzleDifficulty = this._currentPuzzleDifficulty;
			
			if (Main.ROOT.currentAvatarConfSet.isDifficultySetted == false)
			{
				// Once this flag is true, the dimming in init and the guards in the medium and
				// hard set methods apply on later visits to this page.
				Main.ROOT.currentAvatarConfSet.isDifficultySetted = true;
				
				SaveManager.instance.saveCampain();
				
				// Fades to black over 0.5 and hands Main.ROOT.playCutsceneIntro to FadeManager as
				// the callback.
				FadeManager.StartFade(Color.black, 0.5f, FadeManager.TARGET_MENU, new SimpleDelegate(Main.ROOT.playCutsceneIntro));
			}
		}
		
		/// <summary>
		/// Unlike startNewGame, this saves on every call regardless of isDifficultySetted, then
		/// switches to the game-over menu.
		/// </summary>
		public void applyChanges(GUIEvent e)
		{
			Main.ROOT.currentAvatarConfSet.shootDifficulty = this._currentShooterDifficulty;
			Main.ROOT.currentAvatarConfSet.puzzleDifficulty = this._currentPuzzleDifficulty;
			
			SaveManager.instance.saveCampain();
			
			Main.ROOT.menu.startGameOverMenu();
		}
		
		/// <summary>
		/// A non-null puzzle field shows that init ran, so the radio fields are set and the
		/// listeners exist; without this check, calling clear before init would dereference null
		/// radios.
		/// </summary>
		public override void clear()
		{
			base.clear();
			
			if (this._difficultyPuzzleDescriptionTF != null)
			{
				this._mi_puzzleRadio_easy.uic.removeEventListener(GUIMouseEvent.ROLL_OVER, onPuzzleEasyRollOver);
				this._mi_puzzleRadio_easy.uic.removeEventListener(GUIMouseEvent.ROLL_OUT, onPuzzleButtonRollOut);
				
				this._mi_puzzleRadio_medium.uic.removeEventListener(GUIMouseEvent.ROLL_OVER, onPuzzleMediumRollOver);
				this._mi_puzzleRadio_medium.uic.removeEventListener(GUIMouseEvent.ROLL_OUT, onPuzzleButtonRollOut);
				
				this._mi_puzzleRadio_hard.uic.removeEventListener(GUIMouseEvent.ROLL_OVER, onPuzzleHardRollOver);
				this._mi_puzzleRadio_hard.uic.removeEventListener(GUIMouseEvent.ROLL_OUT, onPuzzleButtonRollOut);
				
				this._mi_shooterRadio_easy.uic.removeEventListener(GUIMouseEvent.ROLL_OVER, onShooterEasyRollOver);
				this._mi_shooterRadio_easy.uic.removeEventListener(GUIMouseEvent.ROLL_OUT, onShooterButtonRollOut);
				
				this._mi_shooterRadio_medium.uic.removeEventListener(GUIMouseEvent.ROLL_OVER, onShooterMediumRollOver);
				this._mi_shooterRadio_medium.uic.removeEventListener(GUIMouseEvent.ROLL_OUT, onShooterButtonRollOut);
				
				this._mi_shooterRadio_hard.uic.removeEventListener(GUIMouseEvent.ROLL_OVER, onShooterHardRollOver);
				this._mi_shooterRadio_hard.uic.removeEventListener(GUIMouseEvent.ROLL_OUT, onShooterButtonRollOut);
				
				// The text fields are destroyed after their listeners are gone, but the references
				// are kept, so a second clear would pass the null check again.
				this._difficultyPuzzleDescriptionTF.destroy();
				this._difficultyShooterDescriptionTF.destroy();
			}
		}
	}
}
