/*
 * Runs a menu page that shows numbered challenge levels one at a time: a preview texture or
 * looping movie that fades in, a title, skill icons, the best score with a medal, an unlock
 * requirement, and previous, next and start buttons. The constructor creates the movie holder once
 * and picks the starting number. init builds the text fields, then displayChallengeInfos loads
 * _currentChallenge, which displayMovie and initButtons both read. The previous and next handlers
 * change the number, clear the skill icons and repeat that sequence. clear destroys the text
 * fields and medals but only hides the movie holder, and update advances the fade each frame.
 */
using UnityEngine;
using System.Collections.Generic;

using Transcripted.levels;
using Transcripted.save;
using Transcripted.config;

using ZentaLix.Display.GUI;
using ZentaLix.Display;

namespace Transcripted.gui{
	internal class MenuPageChallengeSelection : MenuPage{

		/*####################################################################################################*/
		/** PROPERTIES 																					 
		/*####################################################################################################*/

		private Object2D _movieHolder;
		/// <summary>
		/// Fade counter kept apart from the real alpha; it starts below zero so the movie stays
		/// fully transparent for a few frames before it fades in.
		/// </summary>
		private float _movieAlphaStart;
		/// <summary>
		/// Challenge number used to build the "Challenge"+n keys for both the level config lookup
		/// and the save-state dictionary.
		/// </summary>
		private int _currentChallengeNum;
		
		/// <summary>
		/// Config for the shown challenge; displayMovie reads its texPath, so displayChallengeInfos
		/// must set it first.
		/// </summary>
		private ChallengeLevelConf _currentChallenge;
		
		private TextField _challengeTitleTF;
		private TextField _challengeSkillsTF;
		private TextField _challengeBestScoreTitleTF;
		private TextField _challengeBestScoreContentTF;
		private TextField _challengeRequirementTitleTF;
		private TextField _challengeRequirementContentTF;

		private Medal _bestScoreMedal;
		private Medal _requirementMedal;
		
		/// <summary>
		/// Icons created by addSkillLogo for the current challenge; clearSkillLogos destroys them
		/// before another challenge is shown.
		/// </summary>
		private List<MovieClip> skillLogoList;
		
		/// <summary>
		/// Set when a launch starts so that further clicks during the fade are ignored;
		/// fadeoutStartLevel resets it.
		/// </summary>
		private bool _isLaunching;

		/* CONST AND ACCESSORS																					 */

		public int currentChallengeNum {get{return _currentChallengeNum;}}

		/*####################################################################################################*/
		/** METHODES 																					 
		/*####################################################################################################*/

		/* CONSTRUCTOR / INIT / FIRST BUILD																		 */

		public MenuPageChallengeSelection() {
			
			_movieHolder = new Object2D();
			
			// The holder is a 256x256 quad created once here and reused for every challenge.
			_movieHolder.init("challengeMovie", 256, 256, Vector2.zero);
			_movieHolder.material = AssetManager.instance.hintVideoMat;
			UIDisplayList.root.addChild(_movieHolder);
			// Stays hidden until displayMovie activates it.
			_movieHolder.go.active = false;
			
			skillLogoList = new List<MovieClip>();

			// The AW demo starts at challenge 100; initButtons also locks the previous button in
			// that mode.
			if(Main.isAWDemo) {
				_currentChallengeNum = 100;
			} else {
				_currentChallengeNum = 1;
			}
		}

		/// <summary>
		/// Order matters: the text fields must exist before displayChallengeInfos writes to them,
		/// and displayMovie and initButtons depend on the _currentChallenge it loads.
		/// </summary>
		public override void init() {
			base.init();

			_isLaunching = false;
			buildTextfields();
			displayChallengeInfos(_currentChallengeNum);
			displayMovie();
			initButtons();
		}

		/// <summary>
		/// Matches items by substring of their name, testing CHALLENGE_PREV first, then
		/// CHALLENGE_NEXT, then START_CHALLENGE. Locked buttons are dimmed to 0.3 alpha and wired
		/// to the empty levelLocked handler, so they absorb clicks.
		/// </summary>
		private void initButtons(){
			
			int idx;
			
			foreach(MenuItem item in items){
				idx = item.name.IndexOf("CHALLENGE_PREV");
				if(idx >= 0){
					// Challenge 1 has no predecessor, so the previous button is locked there; this
					// is the only lower bound on onPrevChallengeClick.
					if(Main.isAWDemo || _currentChallengeNum == 1){
						item.mc.alpha = 0.3f;
						item.clickEvent = new GUIListenerCallback(levelLocked);
					} else {
						item.mc.alpha = 1f;
						item.clickEvent = new GUIListenerCallback(onPrevChallengeClick);
					}
				} else {
					idx = item.name.IndexOf("CHALLENGE_NEXT");
					if(idx >= 0){
						// Removes the "new" label left from the previous challenge so that any
						// label shown refers only to the next one.
						if(item.newMC != null) {
							item.mc.removeChild(item.newMC);
							item.newMC.trueDestroy();
							item.newMC = null;
						}
						// Locks next in any demo, or when no config exists for n+1. For example,
						// at challenge 5 it looks up "Challenge6". This is the only upper bound on
						// onNextChallengeClick.
						if(Main.isDemo || ChallengeLevelConf.getConfForLevel("Challenge"+(_currentChallengeNum+1)) == null) {
							item.mc.alpha = 0.3f;
							item.clickEvent = new GUIListenerCallback(levelLocked);
						} else {
							item.mc.alpha = 1f;
							item.clickEvent = new GUIListenerCallback(onNextChallengeClick);
							// The "new" label is offered only when the save marks the next
							// challenge as unlocked.
							if(SaveManager.instance.globalSave.levelChallengeStates["Challenge"+(_currentChallengeNum+1)].isUnlocked) {
								item.addNewStrLabelIfNotClickedYet("Challenge"+(_currentChallengeNum+1));
							}
						}
					} else {
						idx = item.name.IndexOf("START_CHALLENGE");
						if(idx >= 0){
							// In the AW demo the start button is always treated as unlocked;
							// otherwise the save state of the current challenge decides.
							if(!Main.isAWDemo && !SaveManager.instance.globalSave.levelChallengeStates["Challenge"+_currentChallengeNum].isUnlocked) {
								// Switches to the locked animation and keeps the clip playing or
								// stopped, matching its state before the switch.
								if(item.mc.isPlaying) {
									item.mc.gotoAndPlay("@locked", item.mc.currentFrame);
								} else {
									item.mc.gotoAndStop("@locked", item.mc.currentFrame);
								}
								item.animation = "@locked";
								
								item.clickEvent = new GUIListenerCallback(levelLocked);
							} else {
								// Only switches to the light animation if it is not already set,
								// which avoids restarting it on every refresh.
								if(item.animation != "@light") {
									if(item.mc.isPlaying) {
										item.mc.gotoAndPlay("@light", item.mc.currentFrame);
									} else {
										item.mc.gotoAndStop("@light", item.mc.currentFrame);
									}
									item.animation = "@light";
								}
								if(item.clickEvent != new GUIListenerCallback(onLaunchLevelClick)) {
									item.clickEvent = new GUIListenerCallback(onLaunchLevelClick);
								}
							}
						}
					}
				}
			}
		}
		
		/* INTERACT																								 */
		private void onLaunchLevelClick(GUIEvent e) {
			// Guards against a second launch while the 0.2 second fade to black is running.
			if(_isLaunching) return;
			_isLaunching = true;
			FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, fadeoutStartLevel);
		}
		
		
		
		private void fadeoutStartLevel() {
			_isLaunching = false;
			
			// Starts the current challenge as a CHALLENGE level type once the fade has finished.
			Main.ROOT.startGame(_currentChallengeNum, LevelType.CHALLENGE);
		}
		
		/// <summary>
		/// Decrements without a bounds check; initButtons only wires this handler when the number
		/// is above 1.
		/// </summary>
		private void onPrevChallengeClick(GUIEvent e) {
			_currentChallengeNum--;
			clearSkillLogos();
			displayChallengeInfos(_currentChallengeNum);
			displayMovie();
			initButtons();
		}
		
		/// <summary>
		/// Increments without a bounds check; initButtons only wires this handler when a config
		/// exists for the next number.
		/// </summary>
		private void onNextChallengeClick(GUIEvent e) {
			_currentChallengeNum++;
			clearSkillLogos();
			displayChallengeInfos(_currentChallengeNum);
			displayMovie();
			initButtons();
		}
		
		/// <summary>
		/// Empty on purpose so that locked buttons accept clicks and do nothing.
		/// </summary>
		private void levelLocked(GUIEvent e) {

		}

		public void SteamRequiredForLeaderboards(GUIEvent e) {
			PopUpManager.instance.popConfirm("POPUP_STEAM_REQUIRED_LEADERBOARD", null, true);
		}

		/* BUILD 																								 */
		
		public void buildTextfields() {
			
			// Every field is positioned from the screen center plus margins and starts hidden;
			// displayChallengeInfos makes the relevant ones visible.
			_challengeTitleTF = new TextField();
			_challengeTitleTF.align = Align.LEFT;
			_challengeTitleTF.init("_challengeTitleTF", 300, 50, Vector2.zero);
			_challengeTitleTF.setFont(AssetManager.instance.orathorFont_28);
			UIDisplayList.addChild(_challengeTitleTF);
			_challengeTitleTF.isVisible = false;
			_challengeTitleTF.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution/2 + 22;
			_challengeTitleTF.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution/2 - 134;
			
			_challengeSkillsTF = new TextField();
			_challengeSkillsTF.align = Align.LEFT;
			_challengeSkillsTF.init("_challengeSkillsTF", 300, 50, Vector2.zero);
			_challengeSkillsTF.setFont(AssetManager.instance.orathorFont_20);
			_challengeSkillsTF.color = new Color(0.5f, 0.35f, 0.0f);
			UIDisplayList.addChild(_challengeSkillsTF);
			_challengeSkillsTF.isVisible = false;
			_challengeSkillsTF.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution/2 + 22;
			_challengeSkillsTF.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution/2 - 98;
			
			_challengeBestScoreTitleTF = new TextField();
			_challengeBestScoreTitleTF.align = Align.LEFT;
			_challengeBestScoreTitleTF.init("_challengeBestScoreTF", 200, 50, Vector2.zero);
			_challengeBestScoreTitleTF.setFont(AssetManager.instance.orathorFont_20);
			_challengeBestScoreTitleTF.color = new Color(0.5f, 0.35f, 0.0f);
			UIDisplayList.addChild(_challengeBestScoreTitleTF);
			_challengeBestScoreTitleTF.isVisible = false;
			_challengeBestScoreTitleTF.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution/2 + 22;
			_challengeBestScoreTitleTF.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution/2 - 16;
			
			_challengeBestScoreContentTF = new TextField();
			_challengeBestScoreContentTF.align = Align.LEFT;
			_challengeBestScoreContentTF.init("_challengeBestScoreContentTF", 200, 50, Vector2.zero);
			_challengeBestScoreContentTF.setFont(AssetManager.instance.bebasFont);
			UIDisplayList.addChild(_challengeBestScoreContentTF);
			_challengeBestScoreContentTF.isVisible = false;
			_challengeBestScoreContentTF.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution/2 + 77;
			_challengeBestScoreContentTF.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution/2 + 17;
			
			_challengeRequirementTitleTF = new TextField();
			_challengeRequirementTitleTF.align = Align.LEFT;
			_challengeRequirementTitleTF.init("_challengeRequirementTitleTF", 200, 50, Vector2.zero);
			_challengeRequirementTitleTF.setFont(AssetManager.instance.orathorFont_20);
			_challengeRequirementTitleTF.color = new Color(0.5f, 0.35f, 0.0f);
			UIDisplayList.addChild(_challengeRequirementTitleTF);
			_challengeRequirementTitleTF.isVisible = false;
			_challengeRequirementTitleTF.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution/2 + 22;
			_challengeRequirementTitleTF.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution/2 + 75;
			
			_challengeRequirementContentTF = new TextField();
			_challengeRequirementContentTF.align = Align.LEFT;
			_challengeRequirementContentTF.init("_challengeRequirementContentTF", 300, 50, Vector2.zero);
			_challengeRequirementContentTF.setFont(AssetManager.instance.orathorFont_20);
			UIDisplayList.addChild(_challengeRequirementContentTF);
			_challengeRequirementContentTF.isVisible = false;
			_challengeRequirementContentTF.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution/2 + 76;
			_challengeRequirementContentTF.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution/2 + 111;
		}

		/// <summary>
		/// Emptying the list after destroying the icons lets the next display start again at slot
		/// 0.
		/// </summary>
		public void clearSkillLogos() {
			foreach(MovieClip mc in skillLogoList) {
				mc.destroy();
			}
			skillLogoList.Clear();
		}

		/* DESTROY																								 */

		public override void clear() {
			base.clear();
			
			if(_movieHolder != null) {
				
				//Stop and remove old movie
				if(_movieHolder.material.mainTexture as MovieTexture != null) {
					(_movieHolder.material.mainTexture as MovieTexture).Stop();
				}
				// The holder is only hidden and its texture detached, not destroyed, because only
				// the constructor creates it.
				_movieHolder.go.active = false;
				_movieHolder.material.mainTexture = null;
			}

			clearSkillLogos();
			
			if(_currentChallenge != null) {
				_currentChallenge = null;
			}
			
			if(_challengeTitleTF != null) {
				_challengeTitleTF.destroy();
				_challengeTitleTF = null;
			}
			if(_challengeSkillsTF != null) {
				_challengeSkillsTF.destroy();
				_challengeSkillsTF = null;
			}
			if(_challengeBestScoreTitleTF != null) {
				_challengeBestScoreTitleTF.destroy();
				_challengeBestScoreTitleTF = null;
			}
			if(_challengeBestScoreContentTF != null) {
				_challengeBestScoreContentTF.destroy();
				_challengeBestScoreContentTF = null;
			}
			if(_challengeRequirementTitleTF != null) {
				_challengeRequirementTitleTF.destroy();
				_challengeRequirementTitleTF = null;
			}
			if(_challengeRequirementContentTF != null) {
				_challengeRequirementContentTF.destroy();
				_challengeRequirementContentTF = null;
			}
			if(_bestScoreMedal != null) {
				_bestScoreMedal.destroy();
				_bestScoreMedal = null;
			}
			if(_requirementMedal != null) {
				_requirementMedal.destroy();
				_requirementMedal = null;
			}
		}
		
		/* UPDATE MENU INFOS																					 */
		
		private void displayChallengeInfos(int p_num) {
			
			// The following loop dereferences this config, so a missing config for p_num is not
			// handled here.
			_currentChallenge = ChallengeLevelConf.getConfForLevel("Challenge"+p_num);

			_challengeTitleTF.isVisible = true;
			_challengeSkillsTF.isVisible = true;
			_challengeBestScoreTitleTF.isVisible = true;
			_challengeBestScoreContentTF.isVisible = true;

			LevelChallengeState levelChallengeState = SaveManager.instance.globalSave.levelChallengeStates["Challenge"+p_num];

			int curSkillSlot = 0;
		
			// Only the listed skills with a level above 0 get an icon, placed in consecutive slots
			// in dictionary order. For example, if only LASER_MAX and EMP_MAX qualify, they take
			// slots 0 and 1.
			foreach(KeyValuePair<SkillEnum, int> pair in _currentChallenge.levelAvatarConfSet.skillLevels) {
				if(pair.Value > 0) {
					if(pair.Key == SkillEnum.PLASMA_MAX || pair.Key == SkillEnum.LASER_MAX
					   || pair.Key == SkillEnum.MISSILE_MAX || pair.Key == SkillEnum.TOXIN_MAX
					   || pair.Key == SkillEnum.SHIELD_DNA_ABSORB || pair.Key == SkillEnum.EMP_MAX
					   || pair.Key == SkillEnum.DNA_SHOOT_DAMAGES || pair.Key == SkillEnum.SATELLITE_MAX
					   ) {
						addSkillLogo(curSkillSlot, pair.Key);
						curSkillSlot++;
					}
				}
			}

			if(Main.isAWDemo) {
				_challengeTitleTF.text = LocalizationManager.instance.menuTexts["MENU_PAGE_CHALLENGE_ALIEN"];
			} else {
				// The title uses _currentChallengeNum rather than p_num; every caller passes the
				// same value.
				_challengeTitleTF.text = LocalizationManager.instance.menuTexts["MENU_PAGE_CHALLENGE_ID"]+" "+_currentChallengeNum;
			}
			_challengeSkillsTF.text = LocalizationManager.instance.menuTexts["MENU_PAGE_CHALLENGE_AVAILABLE"];
			_challengeBestScoreTitleTF.text = LocalizationManager.instance.menuTexts["MENU_PAGE_CHALLENGE_BEST_SCORE"];
			_challengeBestScoreContentTF.text = ""+levelChallengeState.bestScore;

			// The medal object is reused across challenges and only re-initialised.
			if(_bestScoreMedal == null) {
				_bestScoreMedal = new Medal();
			}
			_bestScoreMedal.setPosition(Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution/2 + 44,
			                            Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution/2 + 33);
			// i counts the leading thresholds that the best score meets or exceeds. With
			// thresholds [100,200,300] and a best score of 250, the loop breaks at i=2, giving
			// medal 2; a score of 300 or more runs to the end and gives 3.
			int i = 0;
			for(i = 0; i < _currentChallenge.scoreThreshold.Length; i++) {
				if(levelChallengeState.bestScore < _currentChallenge.scoreThreshold[i]) {
					break;
				}
			}
			_bestScoreMedal.init(MedalsEnum.THREAT, i, false);
			_bestScoreMedal.setScale(0.5f);
			
			// For a locked challenge, shows medal level 3 and a requirement text ending with the
			// previous challenge number. For example, locked challenge 4 shows 3.
			if(!Main.isAWDemo && !levelChallengeState.isUnlocked) {
				if(_requirementMedal == null) {
					_requirementMedal = new Medal();
				}
				_requirementMedal.setPosition(Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution/2 + 44,
				                              Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution/2 + 122);
				_requirementMedal.init(MedalsEnum.THREAT, 3, false);
				_requirementMedal.setScale(0.5f);

				_challengeRequirementTitleTF.isVisible = true;
				_challengeRequirementContentTF.isVisible = true;
				_challengeRequirementTitleTF.text = LocalizationManager.instance.menuTexts["MENU_PAGE_CHALLENGE_REQUIREMENT_TITLE"];
				_challengeRequirementContentTF.text = LocalizationManager.instance.menuTexts["MENU_PAGE_CHALLENGE_REQUIREMENT_TXT"]+" "+(p_num-1);
			} else {
				// For an unlocked challenge, the requirement medal is destroyed and the
				// requirement texts are hidden.
				if(_requirementMedal != null) {
					_requirementMedal.destroy();
					_requirementMedal = null;
				}
				_challengeRequirementTitleTF.isVisible = false;
				_challengeRequirementContentTF.isVisible = false;
			}
		}
		
		/* DISPLAY																								 */
		
		private void displayMovie() {
			
			//Display new movie
			_movieHolder.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution/2 - 374;
			_movieHolder.y = Main.ROOT.appMarginV - Main.ROOT.appHeightClampedForLowResolution/2 + 142;
			_movieHolder.z = Main.guiDepthFront;
			_movieHolder.go.active = true;
			_movieHolder.go.layer = UIDisplayList.GUI_LAYER;
			
			// Stops the old movie before its texture is replaced, so it does not keep playing
			// unseen.
			if(_movieHolder.material.mainTexture as MovieTexture != null) {
				(_movieHolder.material.mainTexture as MovieTexture).Stop();
			}
			
			// Resources.Load returns null for a missing path; in that case the holder gets no
			// texture and nothing is played.
			Texture tex = Resources.Load(_currentChallenge.texPath) as Texture;
			_movieHolder.material.mainTexture = tex;
			
			MovieTexture vidTex = tex as MovieTexture;
			if(vidTex != null) {
				vidTex.loop = true;
				vidTex.Play();
			}
			
			// Restarts the fade for each newly shown challenge.
			_movieHolder.alpha = 0;
			_movieAlphaStart = -0.5f;
		}

		/// <summary>
		/// p_col is a slot index multiplied by the scaled icon width, so slot 2 sits two icon
		/// widths to the right of slot 0. The frame shown is the skill's animation name with
		/// "_spent" appended.
		/// </summary>
		public MovieClip addSkillLogo(float p_col, SkillEnum p_skill) {

			MovieClip mc = new MovieClip();
			mc.init("skill_button");
			UIDisplayList.root.addChild(mc);
			mc.gotoAndStop(SkillManager.skillAnim[p_skill]+"_spent");
			mc.setScale(0.5f);
			mc.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution/2 + 44 + p_col*mc.width;
			mc.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution/2 - 45;
			mc.go.layer = UIDisplayList.GUI_LAYER;
			mc.z = Main.guiDepthBack;
			
			skillLogoList.Add(mc);

			return mc;
		}
		
		/* UPDATE																								 */
		
		public override void update() {
			// Each frame adds 0.07 to the counter until the alpha reaches 1. From -0.5, the
			// counter first turns positive after 8 updates (about 0.06), and after 22 updates it
			// passes 1 and the alpha is set to exactly 1.
			base.update();
			
			if(_movieHolder.alpha < 1) {
				_movieAlphaStart += 0.07f;
				if(_movieAlphaStart > 1) {
					_movieHolder.alpha = 1;
				} else {
					if(_movieAlphaStart > 0) {
						_movieHolder.alpha = _movieAlphaStart;
					}
				}
			}
		}
	}
}
