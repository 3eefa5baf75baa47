/*
 * A lab-menu button for one skill: it shows the skill's level, tooltip and lock state, and lets
 * the player buy levels with Main.ROOT.score. Every frame choice depends on an unlock test that
 * compares the avatar's completed story level with the skill's unlock stage. Mouse events and the
 * pad focus callbacks swap frames and show or hide the tooltip through skillManager. Buying raises
 * skillManager.skillCurrentLevels and sets isSkillChange. cancelBuySkill walks the level back down
 * to the saved currentAvatarConfSet.skillLevels, refunding each step, and getSkillCost scales
 * every price by the difficulty settings.
 */
using System;
using UnityEngine;
using ZentaLix.Display;
using ZentaLix.Display.GUI;

namespace Transcripted.gui{
	public class SkillButton
	{
		public menuAction action;
		
		public UIComponent uic;
		public NewLabel newMC;
		
		private UIComponent tf_bg;
		private TextField tf_skill_level;
		
		private SkillEnum _skill;
			public SkillEnum skill { get { return _skill; } }

		private int _description_height;
		private int _upgrade_description_height;
					
		/// <summary>
		/// This is the live level in skillManager, which can sit above
		/// currentAvatarConfSet.skillLevels until cancelBuySkill reverts it.
		/// </summary>
		public int skillCurrentLevel { get { return Main.ROOT.skillManager.skillCurrentLevels[_skill]; } }

		public SkillButton(SkillEnum p_skill, float p_x, float p_y)
		{
			uic = new UIComponent();
				uic.init("skill_button");
				uic.addEventListener(GUIMouseEvent.ROLL_OVER, onRollOver);
				uic.addEventListener(GUIMouseEvent.ROLL_OUT, onRollOut);
				uic.addEventListener(GUIMouseEvent.CLICK, onClick);
				UIDisplayList.addChild(uic);
				
				uic.x = p_x;
				uic.y = p_y;
				uic.z = -6f;
			
			tf_bg = new UIComponent();
				tf_bg.init("skill_text_level");
				uic.addChild(tf_bg);
				tf_bg.x = 26;
				tf_bg.y = 24;
				
				tf_skill_level = new TextField();
				tf_skill_level.init("skill_tf", 50f, 30f);
				tf_skill_level.color = new Color(4f/255f, 55f/255f, 77f/255f, 1);
				tf_skill_level.setFont(AssetManager.instance.bebasFont_16);
				tf_skill_level.charSpacing = 2;
				tf_skill_level.align = Align.LEFT;
				tf_bg.addChild(tf_skill_level);
				
				tf_skill_level.x = 7;
				tf_skill_level.y = 2;
				tf_skill_level.z = tf_bg.z-0.01f;

			_skill = p_skill;
			
			_description_height = 65;
			_upgrade_description_height = 20;
			
			if(Main.ROOT.currentAvatarConfSet.storyLevelCompleted >= SkillManager.skillUnlockStage[_skill])
			{
				// For an unlocked skill, the frame is skillAnim plus "_spent" once the current
				// level is above 0, otherwise "_unused". The badge reads level/max, such as "2/5".
				uic.gotoAndStop(SkillManager.skillAnim[_skill]+((Main.ROOT.skillManager.skillCurrentLevels[_skill]>0)?"_spent":"_unused"));
				
				tf_bg.isVisible = true;
				tf_skill_level.text = Main.ROOT.skillManager.skillCurrentLevels[_skill]+"/"+SkillManager.skillMaxLevel[_skill];
				
				// The "new" label is only created while this skill's flag is false, and the flag
				// is set right after, so the label appears only the first time an unlocked button
				// is built.
				if(!Main.ROOT.currentAvatarConfSet.newLabelSkillStates[_skill])
				{
					newMC = new NewLabel();
					uic.addChild(newMC);
					newMC.setPosition(30, -30);
					newMC.go.layer = UIDisplayList.GUI_LAYER;
					newMC.z = -0.001f;
					
					Main.ROOT.currentAvatarConfSet.newLabelSkillStates[_skill] = true;
				}
			}
			else
			{
				// A locked skill shows the locked frame and hides its level badge.
				uic.gotoAndStop("Skill_locked");
				tf_bg.isVisible = false;
			}
		}
		
		private void onRollOver(GUIEvent e)
		{
			// onRollOut reads this flag when deciding whether to restore a pad-focused button's
			// tooltip.
			Main.ROOT.skillManager.isTooltipActive = true;
			
			if(Main.ROOT.currentAvatarConfSet.storyLevelCompleted >= SkillManager.skillUnlockStage[_skill])
			{
				uic.gotoAndStop(SkillManager.skillAnim[_skill]+"_over");
				popTooltip();
			}
			else
			{
				popTooltip();
				uic.gotoAndStop("Skill_locked_over");
			}
		}
		
		private void onRollOut(GUIEvent e)
		{
			if(Main.ROOT.currentAvatarConfSet.storyLevelCompleted >= SkillManager.skillUnlockStage[_skill])
			{
				uic.gotoAndStop(SkillManager.skillAnim[_skill]+((Main.ROOT.skillManager.skillCurrentLevels[_skill]>0)?"_spent":"_unused"));
				
				// If a focused button exists, the tooltip is active and the controller is not the
				// mouse, that button's tooltip is shown again instead of being hidden. If there is
				// focus but that inner test fails, nothing changes here.
				if(Main.ROOT.skillManager.hasFocus && Main.ROOT.skillManager.focusedButton != null)
				{
					if(Main.ROOT.skillManager.isTooltipActive && Controller.CURRENT_CONTROLLER != ControllerType.MOUSE)
					{
						Main.ROOT.skillManager.focusedButton.popTooltip();
					}
				}
				else
				{
					Main.ROOT.skillManager.hideSkillTooltip();
				}
			}
			else
			{
				uic.gotoAndStop("Skill_locked");
				Main.ROOT.skillManager.hideSkillTooltip();
			}
		}
		
		public void onFocusValid()
		{
			// The pad focus callbacks do nothing for other controller types, which leaves mouse
			// input to the roll and click handlers.
			if(Controller.CURRENT_CONTROLLER != ControllerType.PAD)
				return;
				
			if(Main.ROOT.currentAvatarConfSet.storyLevelCompleted >= SkillManager.skillUnlockStage[_skill])
			{
				buySkill();
			}
		}
		
		public void onFocusCancel()
		{
			if(Controller.CURRENT_CONTROLLER != ControllerType.PAD)
				return;
			
			(Main.ROOT.menu.currentPage as MenuPageLab).onCancelAll(null);
		}
		
		public void onFocusGet()
		{
			if(Controller.CURRENT_CONTROLLER != ControllerType.PAD)
				return;
			
			if(Main.ROOT.currentAvatarConfSet.storyLevelCompleted >= SkillManager.skillUnlockStage[_skill])
			{
				uic.gotoAndStop(SkillManager.skillAnim[_skill]+"_over");
				popTooltip();
			}
			else
			{
				popTooltip();
				uic.gotoAndStop("Skill_locked_over");
			}
		}
		
		public void onFocusLoose()
		{
			if(Controller.CURRENT_CONTROLLER != ControllerType.PAD)
				return;
			
			if(Main.ROOT.currentAvatarConfSet.storyLevelCompleted >= SkillManager.skillUnlockStage[_skill])
			{
				// When an unlocked button loses focus it pops its tooltip again rather than hiding
				// it; only a locked button hides the tooltip.
				uic.gotoAndStop(SkillManager.skillAnim[_skill]+((Main.ROOT.skillManager.skillCurrentLevels[_skill]>0)?"_spent":"_unused"));
				
				popTooltip();
			}
			else
			{
				Main.ROOT.skillManager.hideSkillTooltip();
				uic.gotoAndStop("Skill_locked");
			}
		}
		
		private void onClick(GUIEvent e)
		{
			// Clicks whose target is any other component are ignored, so only this button's own
			// component can start a purchase.
			if(e.target != uic)
				return;
			
			if(Main.ROOT.currentAvatarConfSet.storyLevelCompleted >= SkillManager.skillUnlockStage[_skill])
			{
				buySkill();
			}
		}
		
		public bool isLocked { get { return Main.ROOT.currentAvatarConfSet.storyLevelCompleted < SkillManager.skillUnlockStage[_skill]; } }
		
		public void popTooltip()
		{
			// Sets the tooltip's x position per skill group; skills not listed keep 0.
			int xx = 0;
			switch(skill)
			{
				case SkillEnum.LIFE_MAX:
				case SkillEnum.RESIST_TOXINS:
					xx = 275;
					break;
				case SkillEnum.SHIELD_MAX:
				case SkillEnum.SHIELD_RADIUS:
					xx = 365;
					break;
				case SkillEnum.SHIELD_REGEN:
				case SkillEnum.SHIELD_DNA_ABSORB:
				case SkillEnum.SHIELD_COOLDOWN:
					xx = 555;
					break;
				case SkillEnum.ENERGY_MAX:
				case SkillEnum.ENERGY_BOOST_FROM_DNA:
				case SkillEnum.ENERGY_CONSUMPTION_FROM_DNA:
					xx = 675;
					break;
				case SkillEnum.AVATAR_SPEED:
				case SkillEnum.GHOST_SPEED:
				case SkillEnum.RESIST_SNARE:
					xx = 795;
					break;
				case SkillEnum.DNA_SHOOT_SPEED:
				case SkillEnum.DNA_SHOOT_DAMAGES:
					xx = (285);
					break;
				case SkillEnum.RP_LOOT_FROM_MOBS:
				case SkillEnum.HACKING_SPEED:
					xx = (405);
					break;
				case SkillEnum.PLASMA_MAX:
				case SkillEnum.MISSILE_MAX:
				case SkillEnum.LASER_MAX:
				case SkillEnum.TOXIN_MAX:
					xx = (640);
					break;
				case SkillEnum.EMP_MAX:
				case SkillEnum.SATELLITE_MAX:
					xx = (760);
					break;
			}
			
			int current_lvl = Main.ROOT.skillManager.skillCurrentLevels[_skill];
			
			string requirements_locked = "";
			string requirements_unlocked = "";
			// An unlock stage above 2 adds a stage entry showing stage+1. It goes in the unlocked
			// list once currentStoryLevel reaches the stage, and in the locked list otherwise.
			if(SkillManager.skillUnlockStage[_skill] > 2)
			{
				if(Main.ROOT.currentAvatarConfSet.currentStoryLevel >= SkillManager.skillUnlockStage[_skill])
				{
					requirements_unlocked += "  "+LocalizationManager.instance.menuTexts["MENU_PAGE_PROFILE_SAMPLE"].ToLower()+" "+(SkillManager.skillUnlockStage[_skill]+1)+"~";
				}
				else
				{
					requirements_locked += "  "+LocalizationManager.instance.menuTexts["MENU_PAGE_PROFILE_SAMPLE"].ToLower()+" "+(SkillManager.skillUnlockStage[_skill]+1)+"~";
				}
			}
			// Each required skill joins the unlocked list if it has at least one level, otherwise
			// the locked list. Entries start with two spaces and end with "~".
			if(SkillManager.skillRequirements[_skill].Length > 0)
			{
				foreach(SkillEnum skill in SkillManager.skillRequirements[_skill])
				{
					if(Main.ROOT.skillManager.skillCurrentLevels[skill] > 0)
					{
						requirements_unlocked += "  "+LocalizationManager.instance.skillTexts[SkillManager.skillTitles[skill]].ToLower()+"~";
					}
					else
					{
						requirements_locked += "  "+LocalizationManager.instance.skillTexts[SkillManager.skillTitles[skill]].ToLower()+"~";
					}
				}
			}
			
			bool isLocked = Main.ROOT.currentAvatarConfSet.storyLevelCompleted < SkillManager.skillUnlockStage[_skill];
			// The position offsets are zero at a clamped size of 1280 × 840; at a width of 1920, x
			// gains 960 - 640 = 320. The description key is formatted with the current level and
			// the upgrade key with the next level. The boolean argument is true when the skill is
			// at max or its cost is within score. The max test comes first, so getSkillCost is
			// never called at max level.
			Main.ROOT.skillManager.popSkillTooltip(
				xx+(Main.ROOT.appWidthClampedForLowResolution/2f-640)
				,220+(Main.ROOT.appHeightClampedForLowResolution/2f-420)
				,LocalizationManager.instance.skillTexts[SkillManager.skillTitles[_skill]]+" [ "+current_lvl+"/"+SkillManager.skillMaxLevel[_skill]+" ]"
				,LocalizationManager.instance.skillTexts[string.Format(SkillManager.skillDescription[_skill], current_lvl)]
				,(current_lvl < SkillManager.skillMaxLevel[_skill])?LocalizationManager.instance.skillTexts[string.Format(SkillManager.skillUpgradeDescription[_skill], current_lvl+1)]:" "
				,isLocked ? " " : (current_lvl < SkillManager.skillMaxLevel[_skill])?LocalizationManager.instance.skillTexts["SKILL_GENERAL_UPGRADE_COST"]:LocalizationManager.instance.skillTexts["SKILL_GENERAL_MAXIMUM_REACHED"]
				,isLocked ? " ~" : (current_lvl < SkillManager.skillMaxLevel[_skill])?getSkillCost(current_lvl).ToString():" "
				,(current_lvl == SkillManager.skillMaxLevel[_skill])||!(getSkillCost(current_lvl) > Main.ROOT.score)
				,SkillManager.skillVideos[_skill]
				,requirements_locked
				,requirements_unlocked
				,isLocked
				);
		}
		
		// getter
		public int getSkillCost(int p_level)
		{
			// The cost percent starts at 100, and each of puzzle and shoot difficulty takes off 10
			// for MEDIUM or 20 for EASY. For example, EASY puzzle plus MEDIUM shoot gives 70, so a
			// base cost of 155 becomes 155*70/100 = 108 after integer division.
			int mod = 100;
			switch(Main.ROOT.currentAvatarConfSet.puzzleDifficulty)
			{
				case Transcripted.config.DifficultySetting.MEDIUM: mod-=10; break;
				case Transcripted.config.DifficultySetting.EASY: mod-=20; break;
			}
			switch(Main.ROOT.currentAvatarConfSet.shootDifficulty)
			{
				case Transcripted.config.DifficultySetting.MEDIUM: mod-=10; break;
				case Transcripted.config.DifficultySetting.EASY: mod-=20; break;
			}
			// p_level is the level being left: buySkill charges getSkillCost(current level) before
			// incrementing it.
			return (SkillManager.skillCost[_skill][p_level] * mod)/100;
		}
		
		public void cancelBuySkill()
		{
			int lvl = Main.ROOT.currentAvatarConfSet.skillLevels[_skill];
			
			if(Main.ROOT.skillManager.skillCurrentLevels[_skill] > lvl)
			{
				int test = 0;
				// Steps down one level at a time and refunds the cost of the level reached, which
				// matches what buySkill charged from that level. For example, saved level 1 with
				// current level 3 refunds cost(2) and then cost(1). The test counter caps the loop
				// at 99 steps.
				while(Main.ROOT.skillManager.skillCurrentLevels[_skill] > lvl && ++test < 100)
				{
					Main.ROOT.skillManager.skillCurrentLevels[_skill]--;
					Main.ROOT.score += getSkillCost(Main.ROOT.skillManager.skillCurrentLevels[_skill]);
				}
				
				uic.gotoAndStop(SkillManager.skillAnim[_skill]+((Main.ROOT.skillManager.skillCurrentLevels[_skill]>0)?"_spent":"_unused"));
				tf_skill_level.text = Main.ROOT.skillManager.skillCurrentLevels[_skill]+"/"+SkillManager.skillMaxLevel[_skill];
				popTooltip();

				// Restores the normal badge colour that buySkill turned green.
				tf_skill_level.color = new Color(4f/255f, 55f/255f, 77f/255f, 1);
			}
		}
		
		private bool areRequirementsOk()
		{
			bool isRequirementsOk = true;
			// An empty requirement list leaves the result true; any required skill still at level
			// 0 makes it false.
			foreach(SkillEnum skill in SkillManager.skillRequirements[_skill])
			{
				if(Main.ROOT.skillManager.skillCurrentLevels[skill] == 0)
				{
					isRequirementsOk = false;
					break;
				}
			}
			
			return isRequirementsOk;
		}
		
		private void buySkill()
		{
			int lvl = Main.ROOT.skillManager.skillCurrentLevels[_skill];
			// A purchase needs the skill below max level, score at least equal to the cost, and
			// every required skill at level 1 or more.
			if(lvl < SkillManager.skillMaxLevel[_skill] && Main.ROOT.score >= getSkillCost(lvl) && areRequirementsOk())
			{
				Main.ROOT.score -= getSkillCost(lvl);
				Main.ROOT.skillManager.isSkillChange = true;
				Main.ROOT.skillManager.skillCurrentLevels[_skill]++;
				
				tf_skill_level.text = Main.ROOT.skillManager.skillCurrentLevels[_skill]+"/"+SkillManager.skillMaxLevel[_skill];
				// Green marks a level above the saved one; cancelBuySkill restores the normal
				// colour.
				tf_skill_level.color = Color.green;
				popTooltip();
			}
		}

		public void destroy()
		{
			uic.destroy();
			upTarget = null;
			rightTarget = null;
			downTarget = null;
			leftTarget = null;
			newMC = null;
		}
		
		/// <summary>
		/// These are the neighbouring buttons by direction; destroy sets them to null along with
		/// newMC.
		/// </summary>
		public SkillButton upTarget;
		public SkillButton rightTarget;
		public SkillButton downTarget;
		public SkillButton leftTarget;
	}
}
