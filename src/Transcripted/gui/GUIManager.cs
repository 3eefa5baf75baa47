/*
 * Builds, lays out, shows and refreshes the heads-up display. It holds resource gauges, cooldown
 * and threat gauges, weapon icons, a score panel, a timer, a hint button and a debug text field.
 * buildGUI creates every element, sets its depth and then calls placeGUI. After that, callers
 * switch element groups on or off with displayInGameUI or displayLabUI and refresh them each frame
 * with updateInGameUI, updateLabGameUI, updateScore and updateTime. Visibility, materials and
 * animations are read from Main.ROOT state such as the avatar, the current config set, the level
 * manager and the menu. Every method dereferences fields that only buildGUI assigns, so buildGUI
 * must run first.
 */
namespace Transcripted.gui {
	using Transcripted;
	using Transcripted.config;
	using Transcripted.weapons;
	using ZentaLix;
	using ZentaLix.Display;
	using ZentaLix.Display.GUI;
	using UnityEngine;

	// GUIManager contains and places the In-Game User Interface.
	internal class GUIManager {

		/// <summary>
		/// Created when the class is first used and handed out through the static instance property
		/// below.
		/// </summary>
		static readonly GUIManager _instance = new GUIManager();
		public static GUIManager instance { get { return _instance; } }
		
		public TextField consoleLogTF;
		public TextField highScoreTitleTF;
		public TextField timeTF;

		public UIComponent bubble_state;
		public UIComponent threat_flare;
		public UIComponent threat_level;
		public UIComponent dna_state;
		public UIComponent bubble_primaryWeapon;
		public UIComponent bubble_secondaryWeapon;
		public UIComponent menu_label;

		public TextField xp_panel_text;
		public UIComponent xp_panel_bg;

		public RoundGauge shieldRoundGauge;
		public RoundGauge shieldCooldownRoundGauge;
		public RoundGaugeCooldown empCooldownRoundGauge;
		public UIComponent shieldReloadingState;
		public UIComponent poisonState;
		public RoundGauge lifeRoundGauge;
		public RoundGauge energyRoundGauge;
		public RectGauge completionRectGauge;
		public RoundGauge threatRoundGauge;
		public UIComponent weaponType;
		public UIComponent weaponLevel;
		 /// <summary>
		 /// Last primary weapon level shown; it starts at 0, so the level animation is first
		 /// triggered when the weapon level differs from 0.
		 /// </summary>
		 int _lastWeaponLevel;

		/// <summary>
		/// Score value currently drawn; updateScore moves it toward the real score in steps over
		/// successive calls instead of jumping straight to it.
		/// </summary>
		public int displayScore = 0;
		
		public HintButton hint_button;
		/// <summary>
		/// Raised by displayInGameUI when the HUD is shown while unread hints exist; this class
		/// only ever sets it to true.
		/// </summary>
		public bool requestHintButtonPop = false;

		// Updates the gauges' materials to reflect Avatar's gauge levels.
		public void setGaugeFromAvatarConfSet() {
			// Each max-skill level from 0 to 5 picks its own fill and background pair; a level
			// outside that range keeps the level-0 defaults assigned below, and the icon materials
			// never depend on the level.
			AvatarConfSet avatarConfSet = Main.ROOT.currentAvatarConfSet;

			Material gauge_fill_life = AssetManager.instance.gauge_life_fill0;
			Material gauge_bg_life = AssetManager.instance.gauge_life_bg0;
			Material icon_mat_life = AssetManager.instance.life_icon_mat;

			Material gauge_fill_shield = AssetManager.instance.gauge_shield_fill0;
			Material gauge_bg_shield = AssetManager.instance.gauge_shield_bg0;
			Material icon_mat_shield = AssetManager.instance.shield_icon_mat;

			Material gauge_fill_energy = AssetManager.instance.gauge_energy_fill0;
			Material gauge_bg_energy = AssetManager.instance.gauge_energy_bg0;
			Material icon_mat_energy = AssetManager.instance.energy_icon_mat;
			
			// LIFE
			switch (avatarConfSet.skillLevels[SkillEnum.LIFE_MAX]) {
				case 0:
					gauge_fill_life = AssetManager.instance.gauge_life_fill0;
					gauge_bg_life = AssetManager.instance.gauge_life_bg0;
					break;
				case 1:
					gauge_fill_life = AssetManager.instance.gauge_life_fill1;
					gauge_bg_life = AssetManager.instance.gauge_life_bg1;
					break;
				case 2:
					gauge_fill_life = AssetManager.instance.gauge_life_fill2;
					gauge_bg_life = AssetManager.instance.gauge_life_bg2;
					break;
				case 3:
					gauge_fill_life = AssetManager.instance.gauge_life_fill3;
					gauge_bg_life = AssetManager.instance.gauge_life_bg3;
					break;
				case 4:
					gauge_fill_life = AssetManager.instance.gauge_life_fill4;
					gauge_bg_life = AssetManager.instance.gauge_life_bg4;
					break;
				case 5:
					gauge_fill_life = AssetManager.instance.gauge_life_fill5;
					gauge_bg_life = AssetManager.instance.gauge_life_bg5;
					break;
			}
			
			// SHIELD
			switch (avatarConfSet.skillLevels[SkillEnum.SHIELD_MAX]) {
				case 0:
					gauge_fill_shield = AssetManager.instance.gauge_shield_fill0;
					gauge_bg_shield = AssetManager.instance.gauge_shield_bg0;
					break;
				case 1:
					gauge_fill_shield = AssetManager.instance.gauge_shield_fill1;
					gauge_bg_shield = AssetManager.instance.gauge_shield_bg1;
					break;
				case 2:
					gauge_fill_shield = AssetManager.instance.gauge_shield_fill2;
					gauge_bg_shield = AssetManager.instance.gauge_shield_bg2;
					break;
				case 3:
					gauge_fill_shield = AssetManager.instance.gauge_shield_fill3;
					gauge_bg_shield = AssetManager.instance.gauge_shield_bg3;
					break;
				case 4:
					gauge_fill_shield = AssetManager.instance.gauge_shield_fill4;
					gauge_bg_shield = AssetManager.instance.gauge_shield_bg4;
					break;
				case 5:
					gauge_fill_shield = AssetManager.instance.gauge_shield_fill5;
					gauge_bg_shield = AssetManager.instance.gauge_shield_bg5;
					break;
			}
			
			// ENERGY
			switch (avatarConfSet.skillLevels[SkillEnum.ENERGY_MAX]) {
				case 0:
					gauge_fill_energy = AssetManager.instance.gauge_energy_fill0;
					gauge_bg_energy = AssetManager.instance.gauge_energy_bg0;
					break;
				case 1:
					gauge_fill_energy = AssetManager.instance.gauge_energy_fill1;
					gauge_bg_energy = AssetManager.instance.gauge_energy_bg1;
					break;
				case 2:
					gauge_fill_energy = AssetManager.instance.gauge_energy_fill2;
					gauge_bg_energy = AssetManager.instance.gauge_energy_bg2;
					break;
				case 3:
					gauge_fill_energy = AssetManager.instance.gauge_energy_fill3;
					gauge_bg_energy = AssetManager.instance.gauge_energy_bg3;
					break;
				case 4:
					gauge_fill_energy = AssetManager.instance.gauge_energy_fill4;
					gauge_bg_energy = AssetManager.instance.gauge_energy_bg4;
					break;
				case 5:
					gauge_fill_energy = AssetManager.instance.gauge_energy_fill5;
					gauge_bg_energy = AssetManager.instance.gauge_energy_bg5;
					break;
			}
			
			// For example LIFE_MAX at level 3 gives the life gauge fill3 and bg3; alpha is set
			// back to fully opaque on all three gauges after the swap.
			lifeRoundGauge.setGaugeMaterials(gauge_fill_life, gauge_bg_life, icon_mat_life);
			lifeRoundGauge.alpha = 1f;
			shieldRoundGauge.setGaugeMaterials(gauge_fill_shield, gauge_bg_shield, icon_mat_shield);
			shieldRoundGauge.alpha = 1f;
			energyRoundGauge.setGaugeMaterials(gauge_fill_energy, gauge_bg_energy, icon_mat_energy);
			energyRoundGauge.alpha = 1f;
		}

		// Initializes the user interface. Should only be called once.
		public void buildGUI() {
			// Resetting here makes the score counter climb from 0 on the first updateScore call.
			displayScore = 0;

			UIDisplayList.root.stop();

			Material gauge_fill_life = AssetManager.instance.gauge_life_fill0;
			Material gauge_bg_life = AssetManager.instance.gauge_life_bg0;
			Material icon_mat_life = AssetManager.instance.life_icon_mat;

			Material gauge_fill_shield = AssetManager.instance.gauge_shield_fill0;
			Material gauge_bg_shield = AssetManager.instance.gauge_shield_bg0;
			Material icon_mat_shield = AssetManager.instance.shield_icon_mat;

			Material gauge_fill_energy = AssetManager.instance.gauge_energy_fill0;
			Material gauge_bg_energy = AssetManager.instance.gauge_energy_bg0;
			Material icon_mat_energy = AssetManager.instance.energy_icon_mat;

			// The life, shield and energy gauges start with the level-0 materials;
			// setGaugeFromAvatarConfSet replaces them according to the avatar's skill levels.
			lifeRoundGauge = new RoundGauge(gauge_fill_life, gauge_bg_life, 135f, 365f, new Vector2(24f, 3f), icon_mat_life, 1f);
			shieldRoundGauge = new RoundGauge(gauge_fill_shield, gauge_bg_shield, 135f, 365f, new Vector2(42f, 1f), icon_mat_shield, 1f);
			energyRoundGauge = new RoundGauge(gauge_fill_energy, gauge_bg_energy, 135f, 365f, new Vector2(68f, 1f), icon_mat_energy, 1f, true);
			// These gauges are built from a name prefix rather than from material objects, and the
			// cooldown, EMP and threat gauges share the same angle and offset arguments.
			shieldCooldownRoundGauge = new RoundGauge("shieldCooldown", 0f, 360f, new Vector2(75f, -5.5f), 1f, true);
			empCooldownRoundGauge = new RoundGaugeCooldown("emp_gauge_", 0f, 360f, new Vector2(75f, -5.5f), 1f, true);
			completionRectGauge = new RectGauge("levelGauge_Rect_");
			threatRoundGauge = new RoundGauge("threatGauge", 0f, 360f, new Vector2(75f, -5.5f), 1f, true);
			lifeRoundGauge.localZ = Main.guiDepthBack;
			shieldRoundGauge.localZ = Main.guiDepthBack;
			energyRoundGauge.localZ = Main.guiDepthBack;
			completionRectGauge.localZ = Main.guiDepthBack;
			threatRoundGauge.localZ = Main.guiDepthBack;
			empCooldownRoundGauge.localZ = Main.guiDepthBack;
			
			// Each element follows the same pattern: construct it, init it by name, add it to
			// UIDisplayList, then set its font, alignment or colour.
			xp_panel_text = new TextField();
			xp_panel_text.init("scoreDisplay", 100f, 30f);
			xp_panel_text.align = Align.LEFT;
			xp_panel_text.setFont(AssetManager.instance.bebasFont);
			UIDisplayList.addChild(xp_panel_text);
			xp_panel_text.color = new Color (0.4f, 0.4f, 0.4f);
			
			consoleLogTF = new TextField();
			consoleLogTF.init("debugLog", 1000f, 600f);
			consoleLogTF.setFont(AssetManager.instance.bebasFont);
			consoleLogTF.align = Align.LEFT;
			UIDisplayList.addChild(consoleLogTF);
			
			timeTF = new TextField();
			timeTF.init("timeDisplay", 100f, 30f);
			timeTF.setFont(AssetManager.instance.bebasFont);
			timeTF.align = Align.RIGHT;
			UIDisplayList.addChild(timeTF);
			timeTF.color = new Color (0.3f, 0.3f, 0.3f);

			threat_level = new UIComponent();
			threat_level.init("digitsGlowCenter_bebas");
			UIDisplayList.addChild(threat_level);

			bubble_state = new UIComponent();
			bubble_state.init("bubble_state");
			UIDisplayList.addChild(bubble_state);
			
			threat_flare = new UIComponent();
			threat_flare.init("MCE_ThreatFlare");
			UIDisplayList.addChild(threat_flare);

			dna_state = new UIComponent();
			dna_state.init("dna_base");
			UIDisplayList.addChild(dna_state);

			shieldReloadingState = new UIComponent();
			shieldReloadingState.init("FX_shieldReloading");
			UIDisplayList.addChild(shieldReloadingState);

			poisonState = new UIComponent();
			poisonState.init("FX_Poisoned_GUI");
			UIDisplayList.addChild(poisonState);
			
			bubble_primaryWeapon = new UIComponent();
			bubble_primaryWeapon.init("bubble_weapon");
			UIDisplayList.addChild(bubble_primaryWeapon);
			
			bubble_secondaryWeapon = new UIComponent();
			bubble_secondaryWeapon.init("guiWeapon_secondaryBG");
			UIDisplayList.addChild(bubble_secondaryWeapon);

			weaponType = new UIComponent();
			weaponType.init("guiWeapon_primaryType");
			UIDisplayList.addChild(weaponType);

			weaponLevel = new UIComponent();
			weaponLevel.init("guiWeapon_primaryLevel");
			UIDisplayList.addChild(weaponLevel);

			xp_panel_bg = new UIComponent();
			xp_panel_bg.init("xp_panel");
			UIDisplayList.addChild(xp_panel_bg);
			// The XP panel background starts hidden; displayLabUI shows it together with the score
			// text.
			xp_panel_bg.isVisible = false;

			menu_label = new UIComponent();
			menu_label.init("MCE_MenuLabel");
			UIDisplayList.addChild(menu_label);

			hint_button = new HintButton();
			
			// Depths are set relative to Main.guiDepthBack. The shield, poison and DNA overlays
			// sit 0.1 below bubble_state, the threat flare and level sit 0.1 below the threat
			// gauge, and the weapon bubbles sit 0.1 above the base depth.
			consoleLogTF.z = Main.guiDepthBack-1f;
			timeTF.z = Main.guiDepthBack;
			bubble_state.z = Main.guiDepthBack;
			// bubble_state.z has to be assigned on the line above before these overlays copy it,
			// and threatRoundGauge.localZ is already set further up.
			shieldCooldownRoundGauge.localZ = bubble_state.z - 0.1f;
			shieldReloadingState.z = bubble_state.z - 0.1f;
			poisonState.z = bubble_state.z - 0.1f;
			dna_state.z = bubble_state.z - 0.1f;
			threat_flare.z = threatRoundGauge.localZ - 0.1f;
			threat_level.z = threatRoundGauge.localZ - 0.1f;
			bubble_primaryWeapon.z = Main.guiDepthBack + 0.1f;
			bubble_secondaryWeapon.z = Main.guiDepthBack + 0.1f;
			xp_panel_bg.z = Main.guiDepthBack;
			weaponType.z = Main.guiDepthBack;
			weaponLevel.z = Main.guiDepthBack;
			hint_button.z = Main.guiDepthBack;
			menu_label.z = Main.guiDepthBack;

			// Layout is done last because placeGUI writes positions into every element created
			// above.
			placeGUI();
		}

		// Places the user interface's structure (called buildGUI).
		public void placeGUI() {
			// All positions come from the margins and the clamped app size. With appWidth 1280 and
			// appMarginH 20, the energy gauge lands at x = 1280 - 20 - 149 = 1111.
			int appMarginH = Main.ROOT.appMarginH;
			int appMarginV = Main.ROOT.appMarginV;
			int appWidth = Main.ROOT.appWidthClampedForLowResolution;
			int appHeight = Main.ROOT.appHeightClampedForLowResolution;

			consoleLogTF.x = appMarginH;
			consoleLogTF.y = appHeight-appMarginH-150;

			// Bubbles with gauges
			lifeRoundGauge.localX = appMarginH+30;
			lifeRoundGauge.localY = appHeight-120f;
			
			// (appMarginH - 18) + 30 equals appMarginH + 12, which places the shield gauge 18
			// units left of the life gauge.
			shieldRoundGauge.localX = (appMarginH-18)+30;
			shieldRoundGauge.localY = appHeight-140f;
			
			// The state bubble and its shield-reloading, poison and DNA overlays share one anchor
			// point, so they stack on top of each other.
			bubble_state.x = appMarginH+77;
			bubble_state.y = appHeight-73f;
			bubble_state.scaleX = bubble_state.scaleY = 0.8f;
			
			shieldReloadingState.x = appMarginH+77;
			shieldReloadingState.y = appHeight-73f;
			
			poisonState.x = appMarginH+77;
			poisonState.y = appHeight-73f;
			
			dna_state.x = appMarginH+77;
			dna_state.y = appHeight-73f;
			
			shieldCooldownRoundGauge.localX = appMarginH+45;
			shieldCooldownRoundGauge.localY = appHeight-105f;

			energyRoundGauge.localX = appWidth-appMarginH-149;
			energyRoundGauge.localY = appHeight-140f;
			
			bubble_primaryWeapon.x = (appWidth-appMarginH)-83;
			bubble_primaryWeapon.y = appHeight-72f;
			
			bubble_secondaryWeapon.x = (appWidth-appMarginH)-72;
			bubble_secondaryWeapon.y = appHeight-160f;
			
			// The EMP gauge and both weapon icons copy their coordinates from the bubbles, so the
			// bubbles must be placed before them.
			empCooldownRoundGauge.localX = bubble_secondaryWeapon.x;
			empCooldownRoundGauge.localY = bubble_secondaryWeapon.y;
			
			weaponType.x = bubble_primaryWeapon.x;
			weaponType.y = bubble_primaryWeapon.y;
			
			// Both weapon icons use controlled playback; updateInGameUI moves weaponLevel to the
			// label for the current level with gotoAndPlay.
			weaponType.playMode = PlayMode.CONTROLLED;

			weaponLevel.x = bubble_primaryWeapon.x;
			weaponLevel.y = bubble_primaryWeapon.y;
			
			weaponLevel.playMode = PlayMode.CONTROLLED;

			// The level completion gauge is offset from the horizontal centre, for example 20 +
			// 1280 / 2 - 335 = 325.
			completionRectGauge.localX = appMarginH+appWidth/2f-335f;
			completionRectGauge.localY = appMarginV;
			
			threatRoundGauge.localX = appWidth-appMarginH-149;
			threatRoundGauge.localY = appMarginV;

			threat_flare.x = appWidth-appMarginH-85;
			threat_flare.y = appMarginV+64;

			threat_level.x = appWidth-appMarginH-85;
			threat_level.y = appMarginV+64;
			
			// Bubbles
			xp_panel_text.x = appMarginH+45;
			xp_panel_text.y = appMarginV+18;
			
			xp_panel_bg.x = appMarginH;
			xp_panel_bg.y = appMarginV;
			// The background depth is derived from the text field's current depth, so it stays
			// 0.05 above whatever z xp_panel_text has.
			xp_panel_bg.z = xp_panel_text.z + 0.05f;
			xp_panel_bg.setScale(0.8f);
			
			menu_label.x = appMarginH;
			// Uses xp_panel_bg.height after setScale(0.8f), so the label sits directly under the
			// scaled panel only if the scale is applied first.
			menu_label.y = xp_panel_bg.y + xp_panel_bg.height;

			// The 100-wide time field starts 50 units left of the centre point, so it spans the
			// centre.
			timeTF.x = (appMarginH+appWidth/2f)-50;
			timeTF.y = appMarginV+68;

			hint_button.reset();
		}
		
		// GUI reset per play level
		public void displayInGameUI(bool p_value) {
			// The plain elements follow p_value alone. The conditional ones also need the avatar
			// or game state read at this moment; they are not re-evaluated when that state changes
			// later.
			lifeRoundGauge.isVisible = p_value;
			energyRoundGauge.isVisible = p_value;
			// The shield gauge stays hidden whenever the shield is not unlocked, whatever p_value
			// is.
			shieldRoundGauge.isVisible = Main.ROOT.avatar.isShieldUnlocked ? p_value : false;
			
			completionRectGauge.isVisible = p_value;
			threatRoundGauge.isVisible = p_value && Main.ROOT.levelManager.threatManager.isActive;
			
			timeTF.isVisible = p_value;
			
			bubble_state.isVisible = p_value;
			bubble_primaryWeapon.isVisible = p_value;
			bubble_secondaryWeapon.isVisible = p_value;
			// The EMP cooldown gauge shows only if the EMP skill level is above 0 and the current
			// secondary weapon is an EMPWeapon.
			empCooldownRoundGauge.isVisible = p_value && Main.ROOT.currentAvatarConfSet.skillLevels[SkillEnum.EMP_MAX] > 0 && Main.ROOT.avatar.currentSecondaryWeapon is EMPWeapon;
			
			weaponType.isVisible = p_value;
			weaponLevel.isVisible = p_value;
			
			shieldCooldownRoundGauge.isVisible = p_value && Main.ROOT.avatar.isShieldUnlocked && Main.ROOT.avatar.isShieldOnCooldown;
			shieldReloadingState.isVisible = p_value && Main.ROOT.avatar.isShieldUnlocked && Main.ROOT.avatar.isShieldReloading;
			poisonState.isVisible = p_value && Main.ROOT.avatar.isPoisoned;
			dna_state.isVisible = p_value && Main.ROOT.avatar.hasDNA;
			// Reads threatRoundGauge.isVisible as computed above, so the threat gauge line must
			// stay before these two.
			threat_flare.isVisible = p_value && threatRoundGauge.isVisible && Main.ROOT.levelManager.threatManager.isThreatFlareActive;
			threat_level.isVisible = p_value && threatRoundGauge.isVisible;
			menu_label.isVisible = p_value;

			hint_button.isVisible = p_value;

			// Any controller type other than MOUSE gets the gamepad frames on both the hint button
			// and the menu label.
			if (Controller.CURRENT_CONTROLLER == ControllerType.MOUSE) {
				hint_button.gotoAndStop("mouse");
				menu_label.gotoAndStop("mouse");
			} else {
				hint_button.gotoAndStop("gamepad");
				menu_label.gotoAndStop("gamepad");
			}
			hint_button.reset();

			// A pop is requested only when the HUD is being shown and unread hints remain.
			if (p_value && Main.ROOT.hintManager.unreadHints > 0) {
				requestHintButtonPop = true;
			}
			
			
			// The goal container is shown or hidden together with the rest of the in-game HUD.
			GoalManager.instance.displayGoalContainer(p_value);
		}

		// Refreshes the ingame user interface.
		public void updateInGameUI() {
			// Called each frame. The EMP gauge is refreshed only while an EMPWeapon is the current
			// secondary weapon.
			lifeRoundGauge.update();
			shieldRoundGauge.update();
			energyRoundGauge.update();
			
			completionRectGauge.update();
			threatRoundGauge.update();
			shieldCooldownRoundGauge.update();
			if (Main.ROOT.avatar.currentSecondaryWeapon is EMPWeapon) { empCooldownRoundGauge.update(); }

			hint_button.update();
			
			// Plays the level animation once per change; for example going from level 2 to 3 calls
			// gotoAndPlay("@level3") and records 3.
			if (_lastWeaponLevel != Main.ROOT.avatar.currentPrimaryWeapon.currentLevel) {
				weaponLevel.gotoAndPlay("@level"+Main.ROOT.avatar.currentPrimaryWeapon.currentLevel);
				_lastWeaponLevel = Main.ROOT.avatar.currentPrimaryWeapon.currentLevel;
			}
		}

		// Refresh the game user interface.
		public void displayLabUI(bool p_value) {
			// When the panel is about to appear, the counter is synced to the real score so it
			// does not count up from a stale value; an already visible panel keeps its running
			// count.
			if (p_value && !xp_panel_text.isVisible) {
				displayScore = Main.ROOT.score;
			}
			
			xp_panel_text.isVisible = p_value;
			
			xp_panel_bg.isVisible = p_value;
			
			// Each time the panel is shown, its text position is recomputed from the same margins
			// that placeGUI uses.
			if (p_value) {
				xp_panel_text.x = Main.ROOT.appMarginH+45;
				xp_panel_text.y = Main.ROOT.appMarginV+18;
			}
		}
		
		/// <summary>
		/// Lab-side refresh: it updates the resource, completion and threat gauges but not the
		/// cooldown gauges, the hint button or the weapon level.
		/// </summary>
		public void updateLabGameUI() {
			lifeRoundGauge.update();
			shieldRoundGauge.update();
			energyRoundGauge.update();
			
			completionRectGauge.update();
			threatRoundGauge.update();
		}

		// Updates the score counter display.
		public void updateScore(int p_value, bool p_forceFullUpdate = false) {
			// While the panel is hidden the displayed value is frozen; displayLabUI resyncs it on
			// the next show.
			if (!xp_panel_text.isVisible) { return; }
			
			// The step size shrinks as the gap closes, and the end-level screen uses finer steps.
			// There, 0 toward 1500 gives a gap of 1500, a step of 99 and a displayed value of 99;
			// elsewhere a gap of 12000 steps by 9999.
			int increment;
			int dif = Mathf.Abs(displayScore-p_value);
			
			if (displayScore < p_value) {
				if (Main.ROOT.menu.currentPage == Main.ROOT.menu.endLevelScreenPage) {
					if (dif > 5000) {
						increment = 999;		
					} else if (dif > 1000) {
						increment = 99;
					} else if (dif > 100) {
						increment = 9;
					} else  {
						increment = 1;
					}
				} else {
					if (dif > 10000) {
						increment = 9999;		
					} else if (dif > 5000) {
						increment = 999;
					} else {
						increment = 99;
					}
				}
				
				if (p_value-displayScore > increment) {
					displayScore += increment;
				} else {
					displayScore = p_value;
				}
			} else {
				if (dif > 20000) {
					increment = 19999;
				} else {
					increment = 1999;
				}
				if (displayScore-p_value > increment) {
					displayScore -= increment;
				} else {
					displayScore = p_value;
				}
			}
			
			// Left-pads with zeros to seven characters, so 1234 becomes "0001234"; values with
			// seven or more digits are shown unpadded.
			string score4digits = ""+displayScore;
			for (int i = 7-score4digits.Length; i > 0; i--) {
				score4digits = "0"+score4digits;	
			}
			
			xp_panel_text.text = ""+score4digits;
		}

		// Updates the timer display.
		public void updateTime(int p_time) {
			// p_time is in whole seconds and only the seconds are zero-padded, so 125 gives "2:05"
			// and 600 gives "10:00".
			int minutes = p_time/60;
			int seconds = p_time-minutes*60;
			string displayedSeconds = "";
			if (seconds < 10) {
				displayedSeconds = "0"+seconds;
			} else {
				displayedSeconds = ""+seconds;
			}
			
			timeTF.text = ""+minutes+":"+displayedSeconds;
		}

		// Toggles the logger's visibility.
		public void toggleConsoleLog() {
			// Flips the debug text field between shown and hidden on each call.
			consoleLogTF.isVisible = !consoleLogTF.isVisible;
		}
	}
}
