/*
 * Drives a skill-tree screen: static tables give each skill its level cap, stage number, per-level
 * costs, localization keys, animation and video names and prerequisite skills, while an instance
 * keeps current levels and one button per skill. loadSkillTreeFromAvatarConf copies saved levels
 * from the current avatar configuration, builds and positions the buttons, links each to its
 * directional neighbours and picks the first focused button. saveSkillTreeToAvatarConf writes the
 * buttons' levels back, empties the button set and saves the campaign. Between the two,
 * popSkillTooltip lays out one shared tooltip (texts, cost strip and a looping video) beside a
 * point, hideSkillTooltip clears it, and toggleSkillTooltip switches between them for the focused
 * button.
 */
using UnityEngine;
using System.Collections.Generic;

using ZentaLix.Display;
using ZentaLix.Display.GUI;

using Transcripted.save;

namespace Transcripted.gui
{
    /// <summary>
    /// The static tables are shared by all instances; only levels, buttons, tooltip widgets and the
    /// flags belong to an instance, and the constructor puts the tooltip widgets on the UI display
    /// list as soon as an instance is made.
    /// </summary>
    public class SkillManager
    {
        /// <summary>
        /// Button whose tooltip toggleSkillTooltip opens; each load sets it to the TOXIN_MAX
        /// button, and it is null before the first load.
        /// </summary>
        public SkillButton focusedButton;
        /// <summary>
        /// Cleared on each load of the tree.
        /// </summary>
        public bool hasFocus;
        /// <summary>
        /// Gate for popSkillTooltip: while false, that method returns before touching any widget.
        /// Each load sets it true only for the mouse controller, and toggleSkillTooltip turns it on
        /// and off otherwise.
        /// </summary>
        public bool isTooltipActive;
        /// <summary>
        /// Cleared both by cancelAll and by each load; this class never sets it to true.
        /// </summary>
        public bool isSkillChange;
        /// <summary>
        /// Per-instance level of each skill, zero for all 23 entries until
        /// loadSkillTreeFromAvatarConf overwrites them with saved values. saveSkillTreeToAvatarConf
        /// takes levels from the buttons, not from this table.
        /// </summary>
        internal Dictionary<SkillEnum, int> skillCurrentLevels = new Dictionary<SkillEnum, int>() {
            { SkillEnum.AVATAR_SPEED, 0 },
            { SkillEnum.GHOST_SPEED, 0 },
            { SkillEnum.RESIST_SNARE, 0 },
            { SkillEnum.DNA_SHOOT_SPEED, 0 },
            { SkillEnum.DNA_SHOOT_DAMAGES, 0 },
            { SkillEnum.LIFE_MAX, 0 },
            { SkillEnum.RESIST_TOXINS, 0 },
            { SkillEnum.SHIELD_MAX, 0 },
            { SkillEnum.SHIELD_RADIUS, 0 },
            { SkillEnum.SHIELD_REGEN, 0 },
            { SkillEnum.SHIELD_DNA_ABSORB, 0 },
            { SkillEnum.SHIELD_COOLDOWN, 0 },
            { SkillEnum.ENERGY_MAX, 0 },
            { SkillEnum.ENERGY_BOOST_FROM_DNA, 0 },
            { SkillEnum.ENERGY_CONSUMPTION_FROM_DNA, 0 },
            { SkillEnum.RP_LOOT_FROM_MOBS, 0 },
            { SkillEnum.PLASMA_MAX, 0 },
            { SkillEnum.MISSILE_MAX, 0 },
            { SkillEnum.LASER_MAX, 0 },
            { SkillEnum.TOXIN_MAX, 0 },
            { SkillEnum.EMP_MAX, 0 },
            { SkillEnum.HACKING_SPEED, 0 },
            { SkillEnum.SATELLITE_MAX, 0 }
        };
        
        /// <summary>
        /// Highest level per skill. Each cap equals the length of that skill's skillCost array
        /// (SHIELD_DNA_ABSORB has a cap of 1 and a single cost, the weapons 6 and six costs), so
        /// changing a cap needs the cost array changed with it.
        /// </summary>
        internal static Dictionary<SkillEnum, int> skillMaxLevel = new Dictionary<SkillEnum, int>() {
            { SkillEnum.AVATAR_SPEED, 5 },
            { SkillEnum.GHOST_SPEED, 5 },
            { SkillEnum.RESIST_SNARE, 5 },
            { SkillEnum.DNA_SHOOT_SPEED, 3 },
            { SkillEnum.DNA_SHOOT_DAMAGES, 3 },
            { SkillEnum.LIFE_MAX, 5 },
            { SkillEnum.RESIST_TOXINS, 3 },
            { SkillEnum.SHIELD_MAX, 5 },
            { SkillEnum.SHIELD_RADIUS, 3 },
            { SkillEnum.SHIELD_REGEN, 3 },
            { SkillEnum.SHIELD_DNA_ABSORB, 1 },
            { SkillEnum.SHIELD_COOLDOWN, 3 },
            { SkillEnum.ENERGY_MAX, 5 },
            { SkillEnum.ENERGY_BOOST_FROM_DNA, 3 },
            { SkillEnum.ENERGY_CONSUMPTION_FROM_DNA, 3 },
            { SkillEnum.RP_LOOT_FROM_MOBS, 3 },
            { SkillEnum.PLASMA_MAX, 6 },
            { SkillEnum.MISSILE_MAX, 6 },
            { SkillEnum.LASER_MAX, 6 },
            { SkillEnum.TOXIN_MAX, 6 },
            { SkillEnum.EMP_MAX, 3 },
            { SkillEnum.HACKING_SPEED, 3 },
            { SkillEnum.SATELLITE_MAX, 3 }
        };

        /// <summary>
        /// Stage number per skill. Entries are not sorted by stage (HACKING_SPEED at 10 comes
        /// last), so lookups must go by key, not by position.
        /// </summary>
        internal static Dictionary<SkillEnum, int> skillUnlockStage = new Dictionary<SkillEnum, int>() {
            { SkillEnum.PLASMA_MAX, 2 }, // Plasma
            { SkillEnum.LIFE_MAX, 2 },
            { SkillEnum.SHIELD_MAX, 2 },
            { SkillEnum.ENERGY_MAX, 3 },
            { SkillEnum.AVATAR_SPEED, 3 },
            { SkillEnum.GHOST_SPEED, 4 },
            { SkillEnum.RP_LOOT_FROM_MOBS, 4 },
            { SkillEnum.LASER_MAX, 5 },
            { SkillEnum.SATELLITE_MAX, 5 },
            { SkillEnum.SHIELD_REGEN, 6 },
            { SkillEnum.DNA_SHOOT_SPEED, 7 },
            { SkillEnum.SHIELD_RADIUS, 8 },
            { SkillEnum.ENERGY_BOOST_FROM_DNA, 9 },
            { SkillEnum.EMP_MAX, 10 },
            { SkillEnum.SHIELD_COOLDOWN, 11 },
            { SkillEnum.RESIST_SNARE, 12 },
            { SkillEnum.ENERGY_CONSUMPTION_FROM_DNA, 13 },
            { SkillEnum.DNA_SHOOT_DAMAGES, 13 },
            { SkillEnum.SHIELD_DNA_ABSORB, 14 },
            { SkillEnum.MISSILE_MAX, 15 },
            { SkillEnum.TOXIN_MAX, 15 },
            { SkillEnum.RESIST_TOXINS, 16 },
            { SkillEnum.HACKING_SPEED, 10 }
        };

        /// <summary>
        /// Per-level prices, one entry per level up to skillMaxLevel, in level order. PLASMA_MAX
        /// has 0 for its first three entries and 10000 for the fourth.
        /// </summary>
        internal static Dictionary<SkillEnum, int[]> skillCost = new Dictionary<SkillEnum, int[]>() {
            { SkillEnum.AVATAR_SPEED, new int[] { 2500, 5000, 10000, 25000, 40000 }},
            { SkillEnum.GHOST_SPEED, new int[] { 5000, 10000, 25000, 40000, 60000 }},
            { SkillEnum.RESIST_SNARE, new int[] { 10000, 20000, 30000, 40000, 50000 }},
            { SkillEnum.DNA_SHOOT_SPEED, new int[] { 10000, 25000, 50000 }},
            { SkillEnum.DNA_SHOOT_DAMAGES, new int[] { 20000, 30000, 50000 }},
            { SkillEnum.LIFE_MAX, new int[] { 5000, 10000, 25000, 40000, 60000 }},
            { SkillEnum.RESIST_TOXINS, new int[] { 25000, 50000, 75000 }},
            { SkillEnum.SHIELD_MAX, new int[] { 3000, 6000, 15000, 20000, 40000 }},
            { SkillEnum.SHIELD_RADIUS, new int[] { 25000, 50000, 75000 }},
            { SkillEnum.SHIELD_REGEN, new int[] { 10000, 25000, 50000 }},
            { SkillEnum.SHIELD_DNA_ABSORB, new int[] { 75000 }},
            { SkillEnum.SHIELD_COOLDOWN, new int[] { 20000, 30000, 50000 }},
            { SkillEnum.ENERGY_MAX, new int[] { 5000, 7500, 15000, 20000, 40000 }},
            { SkillEnum.ENERGY_BOOST_FROM_DNA, new int[] { 7500, 15000, 30000 }},
            { SkillEnum.ENERGY_CONSUMPTION_FROM_DNA, new int[] { 10000, 25000, 50000 }},
            { SkillEnum.RP_LOOT_FROM_MOBS, new int[] { 10000, 20000, 30000 }},
            { SkillEnum.PLASMA_MAX, new int[] { 0, 0, 0, 10000, 30000, 50000 }},  
            { SkillEnum.MISSILE_MAX, new int[] { 10000, 20000, 30000, 40000, 55000, 75000 }},
            { SkillEnum.LASER_MAX, new int[] { 2500, 7500, 15000, 30000, 50000, 70000 }},
            { SkillEnum.TOXIN_MAX, new int[] { 10000, 20000, 30000, 40000, 55000, 75000 }},
            { SkillEnum.EMP_MAX, new int[] { 25000, 50000, 75000 }},
            { SkillEnum.HACKING_SPEED, new int[] { 20000, 40000, 60000 }},
            { SkillEnum.SATELLITE_MAX, new int[] { 20000, 40000, 80000 }}
        };

        /// <summary>
        /// Localization keys for skill names, each built as SKILL_TITLE_ followed by the enum name.
        /// </summary>
        internal static Dictionary<SkillEnum, string> skillTitles = new Dictionary<SkillEnum, string>() {
            { SkillEnum.AVATAR_SPEED, "SKILL_TITLE_AVATAR_SPEED" },
            { SkillEnum.GHOST_SPEED, "SKILL_TITLE_GHOST_SPEED" },
            { SkillEnum.RESIST_SNARE, "SKILL_TITLE_RESIST_SNARE" },
            { SkillEnum.DNA_SHOOT_SPEED, "SKILL_TITLE_DNA_SHOOT_SPEED" },
            { SkillEnum.DNA_SHOOT_DAMAGES, "SKILL_TITLE_DNA_SHOOT_DAMAGES" },
            { SkillEnum.LIFE_MAX, "SKILL_TITLE_LIFE_MAX" },
            { SkillEnum.RESIST_TOXINS, "SKILL_TITLE_RESIST_TOXINS" },
            { SkillEnum.SHIELD_MAX, "SKILL_TITLE_SHIELD_MAX" },
            { SkillEnum.SHIELD_RADIUS, "SKILL_TITLE_SHIELD_RADIUS" },
            { SkillEnum.SHIELD_REGEN, "SKILL_TITLE_SHIELD_REGEN" },
            { SkillEnum.SHIELD_DNA_ABSORB, "SKILL_TITLE_SHIELD_DNA_ABSORB" },
            { SkillEnum.SHIELD_COOLDOWN, "SKILL_TITLE_SHIELD_COOLDOWN" },
            { SkillEnum.ENERGY_MAX, "SKILL_TITLE_ENERGY_MAX" },
            { SkillEnum.ENERGY_BOOST_FROM_DNA, "SKILL_TITLE_ENERGY_BOOST_FROM_DNA" },
            { SkillEnum.ENERGY_CONSUMPTION_FROM_DNA, "SKILL_TITLE_ENERGY_CONSUMPTION_FROM_DNA" },
            { SkillEnum.RP_LOOT_FROM_MOBS, "SKILL_TITLE_RP_LOOT_FROM_MOBS" },
            { SkillEnum.PLASMA_MAX, "SKILL_TITLE_PLASMA_MAX" },
            { SkillEnum.MISSILE_MAX, "SKILL_TITLE_MISSILE_MAX" },
            { SkillEnum.LASER_MAX, "SKILL_TITLE_LASER_MAX" },
            { SkillEnum.TOXIN_MAX, "SKILL_TITLE_TOXIN_MAX" },
            { SkillEnum.EMP_MAX, "SKILL_TITLE_EMP_MAX" },
            { SkillEnum.HACKING_SPEED, "SKILL_TITLE_HACKING_SPEED" },
            { SkillEnum.SATELLITE_MAX, "SKILL_TITLE_SATELLITE_MAX" }
        };

        /// <summary>
        /// Animation names per skill; they do not follow the enum names (TOXIN_MAX maps to
        /// Skill_FrostNova), so they can only be found through this table.
        /// </summary>
        internal static Dictionary<SkillEnum, string> skillAnim = new Dictionary<SkillEnum, string>() {
            { SkillEnum.AVATAR_SPEED, "Skill_Speed" },
            { SkillEnum.GHOST_SPEED, "Skill_SpeedwCube" },
            { SkillEnum.RESIST_SNARE, "Skill_SlowResist" },
            { SkillEnum.DNA_SHOOT_SPEED, "Skill_CubeSpeed" },
            { SkillEnum.DNA_SHOOT_DAMAGES, "Skill_CubeExplosion" },
            { SkillEnum.LIFE_MAX, "Skill_MaxHealth" },
            { SkillEnum.RESIST_TOXINS, "Skill_ToxinResist" },
            { SkillEnum.SHIELD_MAX, "Skill_MaxShield" },
            { SkillEnum.SHIELD_RADIUS, "Skill_ShieldSize" },
            { SkillEnum.SHIELD_REGEN, "Skill_ShieldRegen" },
            { SkillEnum.SHIELD_DNA_ABSORB, "Skill_CubeToShield" },
            { SkillEnum.SHIELD_COOLDOWN, "Skill_ShieldCoolDown" },
            { SkillEnum.ENERGY_MAX, "Skill_MaxEnergy" },
            { SkillEnum.ENERGY_BOOST_FROM_DNA, "Skill_CubeToEnergy" },
            { SkillEnum.ENERGY_CONSUMPTION_FROM_DNA, "Skill_ConsoCube" },
            { SkillEnum.RP_LOOT_FROM_MOBS, "Skill_Research" },
            { SkillEnum.PLASMA_MAX, "Weapon_Plasma" },
            { SkillEnum.MISSILE_MAX, "Weapon_Missile" },
            { SkillEnum.LASER_MAX, "Weapon_Laser" },
            { SkillEnum.TOXIN_MAX, "Skill_FrostNova" },
            { SkillEnum.EMP_MAX, "Skill_EMP" },
            { SkillEnum.HACKING_SPEED, "Skill_Hacking" },
            { SkillEnum.SATELLITE_MAX, "Skill_Satellite" }
        };

        /// <summary>
        /// Video resource names per skill. Most are Tooltip_ plus the enum name, but several differ
        /// (RESIST_TOXINS gives Tooltip_RESIST_TOXIN, SHIELD_DNA_ABSORB gives
        /// Tooltip_CUBE_RECYCLER), so these names must be looked up, not built from the enum.
        /// </summary>
        internal static Dictionary<SkillEnum, string> skillVideos = new Dictionary<SkillEnum, string>() {
            { SkillEnum.AVATAR_SPEED, "Tooltip_AVATAR_SPEED" },
            { SkillEnum.GHOST_SPEED, "Tooltip_GHOST_SPEED" },
            { SkillEnum.RESIST_SNARE, "Tooltip_RESIST_SNARE" },
            { SkillEnum.DNA_SHOOT_SPEED, "Tooltip_DNA_SHOOT_SPEED" },
            { SkillEnum.DNA_SHOOT_DAMAGES, "Tooltip_DNA_SHOOT_DAMAGES" },
            { SkillEnum.LIFE_MAX, "Tooltip_LIFE_MAX" },
            { SkillEnum.RESIST_TOXINS, "Tooltip_RESIST_TOXIN" },
            { SkillEnum.SHIELD_MAX, "Tooltip_SHIELD_MAX" },
            { SkillEnum.SHIELD_RADIUS, "Tooltip_SHIELD_RADIUS" },
            { SkillEnum.SHIELD_REGEN, "Tooltip_SHIELD_REGEN" },
            { SkillEnum.SHIELD_DNA_ABSORB, "Tooltip_CUBE_RECYCLER" },
            { SkillEnum.SHIELD_COOLDOWN, "Tooltip_SHIELD_COOLDOWN" },
            { SkillEnum.ENERGY_MAX, "Tooltip_ENERGY_MAX" },
            { SkillEnum.ENERGY_BOOST_FROM_DNA, "Tooltip_ENERGY_BOOST_FROM_DNA" },
            { SkillEnum.ENERGY_CONSUMPTION_FROM_DNA, "Tooltip_ENERGY_CONSUMPTION" },
            { SkillEnum.RP_LOOT_FROM_MOBS, "Tooltip_XP_BONUS" },
            { SkillEnum.PLASMA_MAX, "Tooltip_WEAPON_PLASMA" },
            { SkillEnum.MISSILE_MAX, "Tooltip_WEAPON_MISSILE" },
            { SkillEnum.LASER_MAX, "Tooltip_WEAPON_LASER" },
            { SkillEnum.TOXIN_MAX, "Tooltip_WEAPON_SPRAY" },
            { SkillEnum.EMP_MAX, "Tooltip_WEAPON_EMP" },
            { SkillEnum.HACKING_SPEED, "Tooltip_HACKING_SPEED" },
            { SkillEnum.SATELLITE_MAX, "Tooltip_SATELLITE" }
        };

        /// <summary>
        /// Description keys with a {0} composite-format slot; formatting AVATAR_SPEED's key with
        /// level 2 yields SKILL_DESC_LVL2_AVATAR_SPEED.
        /// </summary>
        internal static Dictionary<SkillEnum, string> skillDescription = new Dictionary<SkillEnum, string>() {
            { SkillEnum.AVATAR_SPEED, "SKILL_DESC_LVL{0}_AVATAR_SPEED" },
            { SkillEnum.GHOST_SPEED, "SKILL_DESC_LVL{0}_GHOST_SPEED" },
            { SkillEnum.RESIST_SNARE, "SKILL_DESC_LVL{0}_RESIST_SNARE" },
            { SkillEnum.DNA_SHOOT_SPEED, "SKILL_DESC_LVL{0}_DNA_SHOOT_SPEED" },
            { SkillEnum.DNA_SHOOT_DAMAGES, "SKILL_DESC_LVL{0}_DNA_SHOOT_DAMAGES" },
            { SkillEnum.LIFE_MAX, "SKILL_DESC_LVL{0}_LIFE_MAX" },
            { SkillEnum.RESIST_TOXINS, "SKILL_DESC_LVL{0}_RESIST_TOXINS" },
            { SkillEnum.SHIELD_MAX, "SKILL_DESC_LVL{0}_SHIELD_MAX" },
            { SkillEnum.SHIELD_RADIUS, "SKILL_DESC_LVL{0}_SHIELD_RADIUS" },
            { SkillEnum.SHIELD_REGEN, "SKILL_DESC_LVL{0}_SHIELD_REGEN" },
            { SkillEnum.SHIELD_DNA_ABSORB, "SKILL_DESC_LVL{0}_SHIELD_DNA_ABSORB" },
            { SkillEnum.SHIELD_COOLDOWN, "SKILL_DESC_LVL{0}_SHIELD_COOLDOWN" },
            { SkillEnum.ENERGY_MAX, "SKILL_DESC_LVL{0}_ENERGY_MAX" },
            { SkillEnum.ENERGY_BOOST_FROM_DNA, "SKILL_DESC_LVL{0}_ENERGY_BOOST_FROM_DNA" },
            { SkillEnum.ENERGY_CONSUMPTION_FROM_DNA, "SKILL_DESC_LVL{0}_ENERGY_CONSUMPTION_FROM_DNA" },
            { SkillEnum.RP_LOOT_FROM_MOBS, "SKILL_DESC_LVL{0}_RP_LOOT_FROM_MOBS" },
            { SkillEnum.PLASMA_MAX, "SKILL_DESC_LVL{0}_PLASMA_MAX" },
            { SkillEnum.MISSILE_MAX, "SKILL_DESC_LVL{0}_MISSILE_MAX" },
            { SkillEnum.LASER_MAX, "SKILL_DESC_LVL{0}_LASER_MAX" },
            { SkillEnum.TOXIN_MAX, "SKILL_DESC_LVL{0}_TOXIN_MAX" },
            { SkillEnum.EMP_MAX, "SKILL_DESC_LVL{0}_EMP_MAX" },
            { SkillEnum.HACKING_SPEED, "SKILL_DESC_LVL{0}_HACKING_SPEED" },
            { SkillEnum.SATELLITE_MAX, "SKILL_DESC_LVL{0}_SATELLITE_MAX" }
        };

        /// <summary>
        /// Same pattern as skillDescription for the upgrade text: formatting LIFE_MAX's key with 3
        /// gives SKILL_UPGRADE_DESC_LVL3_LIFE_MAX.
        /// </summary>
        internal static Dictionary<SkillEnum, string> skillUpgradeDescription = new Dictionary<SkillEnum, string>() {
            { SkillEnum.AVATAR_SPEED, "SKILL_UPGRADE_DESC_LVL{0}_AVATAR_SPEED" },
            { SkillEnum.GHOST_SPEED, "SKILL_UPGRADE_DESC_LVL{0}_GHOST_SPEED" },
            { SkillEnum.RESIST_SNARE, "SKILL_UPGRADE_DESC_LVL{0}_RESIST_SNARE" },
            { SkillEnum.DNA_SHOOT_SPEED, "SKILL_UPGRADE_DESC_LVL{0}_DNA_SHOOT_SPEED" },
            { SkillEnum.DNA_SHOOT_DAMAGES, "SKILL_UPGRADE_DESC_LVL{0}_DNA_SHOOT_DAMAGES" },
            { SkillEnum.LIFE_MAX, "SKILL_UPGRADE_DESC_LVL{0}_LIFE_MAX" },
            { SkillEnum.RESIST_TOXINS, "SKILL_UPGRADE_DESC_LVL{0}_RESIST_TOXINS" },
            { SkillEnum.SHIELD_MAX, "SKILL_UPGRADE_DESC_LVL{0}_SHIELD_MAX" },
            { SkillEnum.SHIELD_RADIUS, "SKILL_UPGRADE_DESC_LVL{0}_SHIELD_RADIUS" },
            { SkillEnum.SHIELD_REGEN, "SKILL_UPGRADE_DESC_LVL{0}_SHIELD_REGEN" },
            { SkillEnum.SHIELD_DNA_ABSORB, "SKILL_UPGRADE_DESC_LVL{0}_SHIELD_DNA_ABSORB" },
            { SkillEnum.SHIELD_COOLDOWN, "SKILL_UPGRADE_DESC_LVL{0}_SHIELD_COOLDOWN" },
            { SkillEnum.ENERGY_MAX, "SKILL_UPGRADE_DESC_LVL{0}_ENERGY_MAX" },
            { SkillEnum.ENERGY_BOOST_FROM_DNA, "SKILL_UPGRADE_DESC_LVL{0}_ENERGY_BOOST_FROM_DNA" },
            { SkillEnum.ENERGY_CONSUMPTION_FROM_DNA, "SKILL_UPGRADE_DESC_LVL{0}_ENERGY_CONSUMPTION_FROM_DNA" },
            { SkillEnum.RP_LOOT_FROM_MOBS, "SKILL_UPGRADE_DESC_LVL{0}_RP_LOOT_FROM_MOBS" },
            { SkillEnum.PLASMA_MAX, "SKILL_UPGRADE_DESC_LVL{0}_PLASMA_MAX" },
            { SkillEnum.MISSILE_MAX, "SKILL_UPGRADE_DESC_LVL{0}_MISSILE_MAX" },
            { SkillEnum.LASER_MAX, "SKILL_UPGRADE_DESC_LVL{0}_LASER_MAX" },
            { SkillEnum.TOXIN_MAX, "SKILL_UPGRADE_DESC_LVL{0}_TOXIN_MAX" },
            { SkillEnum.EMP_MAX, "SKILL_UPGRADE_DESC_LVL{0}_EMP_MAX" },
            { SkillEnum.HACKING_SPEED, "SKILL_UPGRADE_DESC_LVL{0}_HACKING_SPEED" },
            { SkillEnum.SATELLITE_MAX, "SKILL_UPGRADE_DESC_LVL{0}_SATELLITE_MAX" }
        };

        /// <summary>
        /// Prerequisite skills for each skill; an empty array means none. SHIELD_DNA_ABSORB is the
        /// only skill with two, and following the links always ends at a skill with none, e.g.
        /// RESIST_SNARE to GHOST_SPEED to AVATAR_SPEED.
        /// </summary>
        internal static Dictionary<SkillEnum, SkillEnum[]> skillRequirements = new Dictionary<SkillEnum, SkillEnum[]>() {
            { SkillEnum.AVATAR_SPEED, new SkillEnum[] { } },
            { SkillEnum.GHOST_SPEED, new SkillEnum[] { SkillEnum.AVATAR_SPEED }},
            { SkillEnum.RESIST_SNARE, new SkillEnum[] { SkillEnum.GHOST_SPEED }},
            { SkillEnum.DNA_SHOOT_SPEED, new SkillEnum[] { }},
            { SkillEnum.DNA_SHOOT_DAMAGES, new SkillEnum[] { SkillEnum.DNA_SHOOT_SPEED }},
            { SkillEnum.LIFE_MAX, new SkillEnum[] { }},
            { SkillEnum.RESIST_TOXINS, new SkillEnum[] { SkillEnum.LIFE_MAX }},
            { SkillEnum.SHIELD_MAX, new SkillEnum[] { }},
            { SkillEnum.SHIELD_RADIUS, new SkillEnum[] { SkillEnum.SHIELD_MAX }},
            { SkillEnum.SHIELD_REGEN, new SkillEnum[] { SkillEnum.SHIELD_MAX }},
            { SkillEnum.SHIELD_DNA_ABSORB, new SkillEnum[] { SkillEnum.SHIELD_REGEN, SkillEnum.ENERGY_BOOST_FROM_DNA }},
            { SkillEnum.SHIELD_COOLDOWN, new SkillEnum[] { SkillEnum.SHIELD_REGEN }},
            { SkillEnum.ENERGY_MAX, new SkillEnum[] { }},
            { SkillEnum.ENERGY_BOOST_FROM_DNA, new SkillEnum[] { SkillEnum.ENERGY_MAX }},
            { SkillEnum.ENERGY_CONSUMPTION_FROM_DNA, new SkillEnum[] { SkillEnum.ENERGY_BOOST_FROM_DNA }},
            { SkillEnum.RP_LOOT_FROM_MOBS, new SkillEnum[] { }},
            { SkillEnum.PLASMA_MAX, new SkillEnum[] {  }},
            { SkillEnum.MISSILE_MAX, new SkillEnum[] {  }},
            { SkillEnum.LASER_MAX, new SkillEnum[] {  }},
            { SkillEnum.TOXIN_MAX, new SkillEnum[] {  }},
            { SkillEnum.EMP_MAX, new SkillEnum[] {  }},
            { SkillEnum.HACKING_SPEED, new SkillEnum[] { SkillEnum.RP_LOOT_FROM_MOBS }},
            { SkillEnum.SATELLITE_MAX, new SkillEnum[] { }}
        };

        /// <summary>
        /// Buttons keyed by skill: null until the first load, replaced by a new dictionary on every
        /// load, and emptied but not nulled by saveSkillTreeToAvatarConf. hideSkillTooltip and the
        /// save method return early while it is null; cancelAll and addButton expect it to exist.
        /// </summary>
        private Dictionary<SkillEnum, SkillButton> _skillButtonList = null;
        
        /// <summary>
        /// Tooltip widgets shared by every button: built once in the constructor and afterwards
        /// only refilled, moved, recoloured and shown or hidden.
        /// </summary>
        private TextField _tooltipTitleTF;
        private TextField _tooltipDescriptionTF;
        private TextField _tooltipUpgradeEffectTF;
        private ZentaLix.Display.GUI.UIComponent _tooltipUpgradeCostBG;
        private TextField _tooltipUpgradeCost1TF;
        private TextField _tooltipUpgradeCost2TF;
        private TextField _tooltipMissingReqTF;
        private TextField _tooltipMatchingReqTF;
        /// <summary>
        /// Video panel, parented directly under the UI root's transform instead of being added with
        /// addChild; popSkillTooltip calls init on it again on every opening.
        /// </summary>
        private ZentaLix.Display.Object2D _tooltipVideo;

        public SkillManager()
        {
            // Every text field gets the same font and a 256-wide box, except the second cost
            // field, which is 200 wide.
            _tooltipTitleTF = new TextField();
            _tooltipTitleTF.init("skillTooltipTitle", 256, 20, Vector2.zero);
            _tooltipTitleTF.setFont(AssetManager.instance.orathorFont_20);

            _tooltipDescriptionTF = new TextField();
            _tooltipDescriptionTF.init("skillTooltipDescription", 256, 60, Vector2.zero);
            _tooltipDescriptionTF.setFont(AssetManager.instance.orathorFont_20);

            _tooltipMissingReqTF = new TextField();
            _tooltipMissingReqTF.init("skillTooltipMissingReq", 256, 60, Vector2.zero);
            _tooltipMissingReqTF.setFont(AssetManager.instance.orathorFont_20);   
            // Missing requirements use the orange colour, matching requirements and upgrade text
            // the blue one; popSkillTooltip later recolours only the upgrade effect and the two
            // cost fields.
            _tooltipMissingReqTF.color = new Color(1f, 0.30588235294117646f, 0); //"#FF4E00";

            _tooltipMatchingReqTF = new TextField();
            _tooltipMatchingReqTF.init("skillTooltipMatchingReq", 256, 60, Vector2.zero);
            _tooltipMatchingReqTF.setFont(AssetManager.instance.orathorFont_20);
            _tooltipMatchingReqTF.color = new Color(0.27450980392156865f, 0.7450980392156863f, 0.8313725490196079f); //"#46BED4";

            _tooltipUpgradeEffectTF = new TextField();
            _tooltipUpgradeEffectTF.init("skillTooltipUpgradeEffect", 256, 60, Vector2.zero);
            _tooltipUpgradeEffectTF.setFont(AssetManager.instance.orathorFont_20);
            _tooltipUpgradeEffectTF.color = new Color(0.27450980392156865f, 0.7450980392156863f, 0.8313725490196079f); //"#46BED4";

            _tooltipUpgradeCostBG = new ZentaLix.Display.GUI.UIComponent();
            // Frame-based component; popSkillTooltip switches it between its @locked and @unlocked
            // frames.
            _tooltipUpgradeCostBG.init("MCE_skillCost");

            _tooltipUpgradeCost1TF = new TextField();
            _tooltipUpgradeCost1TF.init("skillTooltipUpgradeCost1", 256, 60, Vector2.zero);
            _tooltipUpgradeCost1TF.setFont(AssetManager.instance.orathorFont_20);
            _tooltipUpgradeCost1TF.color = new Color(0.27450980392156865f, 0.7450980392156863f, 0.8313725490196079f); //"#46BED4";

            _tooltipUpgradeCost2TF = new TextField();
            // Right alignment is set before init. popSkillTooltip places this 200-wide field at
            // xpos + 30, so its right edge lands at xpos + 230.
            _tooltipUpgradeCost2TF.align = Align.RIGHT;
            _tooltipUpgradeCost2TF.init("skillTooltipUpgradeCost2", 200, 60, Vector2.zero);
            _tooltipUpgradeCost2TF.setFont(AssetManager.instance.orathorFont_20);
            _tooltipUpgradeCost2TF.color = new Color(0.27450980392156865f, 0.7450980392156863f, 0.8313725490196079f); //"#46BED4";

            // The widgets join the UI display list once here; later code toggles isVisible instead
            // of adding or removing them.
            UIDisplayList.addChild(_tooltipTitleTF);
            UIDisplayList.addChild(_tooltipDescriptionTF);
            UIDisplayList.addChild(_tooltipUpgradeEffectTF);
            UIDisplayList.addChild(_tooltipUpgradeCost1TF);
            UIDisplayList.addChild(_tooltipUpgradeCost2TF);
            UIDisplayList.addChild(_tooltipMissingReqTF);
            UIDisplayList.addChild(_tooltipMatchingReqTF);
            UIDisplayList.addChild(_tooltipUpgradeCostBG);
            
            // Only the cost background is hidden here; the text fields get explicit visibility
            // only in popSkillTooltip and hideSkillTooltip.
            _tooltipUpgradeCostBG.isVisible = false;
            
            // All tooltip text shares z = -6.995 while the cost background sits 0.005 away at
            // -6.990, so the background and the cost text laid on it never share a depth.
            _tooltipTitleTF.z = -6.995f;
            _tooltipDescriptionTF.z = -6.995f;
            _tooltipUpgradeEffectTF.z = -6.995f;
            _tooltipUpgradeCost1TF.z = -6.995f;
            _tooltipUpgradeCost2TF.z = -6.995f;
            _tooltipMissingReqTF.z = -6.995f;
            _tooltipMatchingReqTF.z = -6.995f;
            _tooltipUpgradeCostBG.z = -6.990f;
            
            // Created without init; its size, layer and material are only set once popSkillTooltip
            // runs.
            _tooltipVideo = new ZentaLix.Display.Object2D();
            _tooltipVideo.go.transform.parent = UIDisplayList.root.go.transform;
        }

        /// <summary>
        /// Calls cancelBuySkill on each button, then clears isSkillChange. It needs a prior load
        /// because the button dictionary is null before one; after a save the dictionary is empty
        /// and the loop does nothing.
        /// </summary>
        public void cancelAll()
        {
            foreach(var buttonPair in _skillButtonList) {
                SkillButton button = buttonPair.Value;
                button.cancelBuySkill();
            }
            isSkillChange = false;
        }

        /// <summary>
        /// Fills and lays out the tooltip at (p_x, p_y), then sizes the surrounding frame to fit.
        /// Layout runs top-down with ypos growing by each row's text height, e.g. p_y = 100 and a
        /// 20-high title put the description at 100 + 10 + 20 + 135 + 8 = 273. A p_upgrade_cost2 of
        /// a single space hides the requirement line and stops the upgrade row adding height;
        /// p_matchScore picks blue or orange for the upgrade and cost texts.
        /// </summary>
        public void popSkillTooltip(float p_x, float p_y, string p_title, string p_description, string p_upgrade_effect, string p_upgrade_cost1, string p_upgrade_cost2, bool p_matchScore, string p_videoPath, string p_missingReq, string p_matchingReq, bool isLocked)
        {
            // When the tooltip is switched off the call returns at once, leaving every widget and
            // the video untouched.
            if (!isTooltipActive) {
                return;
            }

            // Texts are assigned before any positioning, and the layout below reads each field's
            // textHeight.
            _tooltipTitleTF.text = p_title;
            _tooltipDescriptionTF.text = p_description;
            _tooltipUpgradeEffectTF.text = p_upgrade_effect;
            _tooltipUpgradeCost1TF.text = p_upgrade_cost1;
            _tooltipUpgradeCost2TF.text = p_upgrade_cost2;
            
            // Lock state only chooses the background frame; the cost strings are set and shown
            // either way.
            if (isLocked) {
                _tooltipUpgradeCostBG.gotoAndStop("@locked");
            } else {
                _tooltipUpgradeCostBG.gotoAndStop("@unlocked");
            }
            
            // Missing requirements get their own orange line only when the string is not empty.
            if (p_missingReq != "") {
                _tooltipMissingReqTF.text = p_missingReq;
                _tooltipMissingReqTF.isVisible = true;
            } else {
                _tooltipMissingReqTF.isVisible = false;
            }

            // The no-requirements text appears only when both strings are empty. If only missing
            // requirements exist, the line shows the requirements label followed by an empty
            // matching part.
            if (p_missingReq == "" && p_matchingReq == "") {
                _tooltipMatchingReqTF.text = LocalizationManager.instance.skillTexts["SKILL_GENERAL_NO_REQUIREMENTS"];
            } else {
                _tooltipMatchingReqTF.text = LocalizationManager.instance.skillTexts["SKILL_GENERAL_REQUIREMENTS"] + ":~ " + p_matchingReq;
            }
            _tooltipMatchingReqTF.isVisible = true;
            
            _tooltipTitleTF.isVisible = true;
            _tooltipDescriptionTF.isVisible = true;
            _tooltipUpgradeEffectTF.isVisible = true;
            // Blue when p_matchScore is true and orange otherwise, applied alike to the upgrade
            // effect and both cost fields.
            _tooltipUpgradeEffectTF.color = p_matchScore ? new Color(0.27450980392156865f, 0.7450980392156863f, 0.8313725490196079f) : new Color(1f, 0.30588235294117646f, 0); //"#46BED4"  "#FF4E00"
            _tooltipUpgradeCostBG.isVisible = true;
            _tooltipUpgradeCost1TF.isVisible = true;
            _tooltipUpgradeCost1TF.color = p_matchScore ? new Color(0.27450980392156865f, 0.7450980392156863f, 0.8313725490196079f) : new Color(1f, 0.30588235294117646f, 0); //"#46BED4"  "#FF4E00"
            _tooltipUpgradeCost2TF.isVisible = true;
            _tooltipUpgradeCost2TF.color = p_matchScore ? new Color(0.27450980392156865f, 0.7450980392156863f, 0.8313725490196079f) : new Color(1f, 0.30588235294117646f, 0); //"#46BED4"  "#FF4E00"

            // Content is inset 10 from the given point on both axes; ypos is a running layout
            // coordinate that grows as rows are added below.
            float ypos = p_y + 10;
            float xpos = p_x + 10;

            _tooltipTitleTF.x = xpos;
            _tooltipTitleTF.y = ypos;

            // Stops any movie left on the panel from a previous opening before the panel is
            // re-initialised at 256 by 128, moved to the GUI layer and given the shared hint-video
            // material.
            if (_tooltipVideo.material != null && _tooltipVideo.material.mainTexture as MovieTexture != null) {
                (_tooltipVideo.material.mainTexture as MovieTexture).Stop();
            }
            _tooltipVideo.init("tooltipVideo", 256, 128, Vector2.zero);
            _tooltipVideo.go.layer = ZentaLix.Display.GUI.UIDisplayList.GUI_LAYER;
            _tooltipVideo.material = AssetManager.instance.hintVideoMat;
            
            // The clip is loaded from Resources under the video directory's ToolTips folder and
            // used without a null check, so p_videoPath must name an existing MovieTexture.
            MovieTexture mt = Resources.Load(Main.VIDEO_DIR + "/ToolTips/" + p_videoPath) as MovieTexture;
            mt.Play();
            mt.loop = true;
            _tooltipVideo.material.mainTexture = mt;

            // Unlike the other widgets, the video is placed from the title's transform y minus its
            // text height and 7, and its z is copied from the upgrade-effect field so it shares
            // the text depth.
            _tooltipVideo.setPosition(p_x + 10, _tooltipTitleTF.go.transform.position.y - _tooltipTitleTF.textHeight - 7);
            _tooltipVideo.z = _tooltipUpgradeEffectTF.z;
            // Skips past the title, a 135-unit band holding the 128-high video, and 8 more before
            // the description row.
            ypos += _tooltipTitleTF.textHeight + 135 + 8;

            _tooltipDescriptionTF.x = xpos;
            _tooltipDescriptionTF.y = ypos;
            ypos += _tooltipDescriptionTF.textHeight + 10;

            // A cost2 of exactly one space, not an empty string, drops the requirement line; any
            // other value, including empty, keeps it.
            if (p_upgrade_cost2 != " ") {
                _tooltipMatchingReqTF.x = xpos;
                _tooltipMatchingReqTF.y = ypos;
                ypos += _tooltipMatchingReqTF.textHeight;
            } else {
                _tooltipMatchingReqTF.isVisible = false;
            }

            if (p_missingReq != "") {
                // The missing-requirement line is pulled 15 up into the gap below the previous row
                // before it is placed.
                ypos -= 15;
                _tooltipMissingReqTF.x = xpos;
                _tooltipMissingReqTF.y = ypos;
                ypos += _tooltipMissingReqTF.textHeight;
            }

            _tooltipUpgradeEffectTF.x = xpos;
            _tooltipUpgradeEffectTF.y = ypos;
            // With cost2 of one space, ypos does not advance here, so the cost row below shares
            // the upgrade effect's y.
            if (p_upgrade_cost2 != " ") {
                ypos += _tooltipUpgradeEffectTF.textHeight + 10;
            }
            
            // The background sits 9.5 left of the text column and +0.5 from the cost row in ypos
            // terms, or -2.5 when Main.IS_CYRILLIC is set.
            _tooltipUpgradeCostBG.x = xpos - 9.5f;
            if (!Main.IS_CYRILLIC) {
                _tooltipUpgradeCostBG.y = ypos + 0.5f;
            } else {
                _tooltipUpgradeCostBG.y = ypos - 2.5f;
            }
            
            // Both cost fields share one row; the 10 added after it gives the frame a bottom
            // margin.
            _tooltipUpgradeCost1TF.x = xpos;
            _tooltipUpgradeCost1TF.y = ypos;

            _tooltipUpgradeCost2TF.x = xpos + 30;
            _tooltipUpgradeCost2TF.y = ypos;
            ypos += _tooltipUpgradeCost1TF.textHeight + 10;

            // The frame is 256 + 20 wide, the 256 text width plus the 10 inset on each side, and
            // as tall as the laid-out content, e.g. ypos 400 with p_y 100 gives 300; the int cast
            // truncates any fraction.
            Main.ROOT.menu.tooltip.pop(p_x, p_y, 256 + 20, (int)(ypos - p_y));
        }

        /// <summary>
        /// Stops and detaches the movie texture, hides every widget including the video panel, then
        /// hides the frame. It returns early only before the first load, while the button
        /// dictionary is null; after a save it still runs.
        /// </summary>
        public void hideSkillTooltip()
        {
            if (_skillButtonList == null) {
                return;
            }

            // Clearing mainTexture leaves the material without a clip until popSkillTooltip
            // assigns a new one.
            if (_tooltipVideo != null && _tooltipVideo.material != null) {
                if (_tooltipVideo.material.mainTexture as MovieTexture != null) {
                    (_tooltipVideo.material.mainTexture as MovieTexture).Stop();
                }
                _tooltipVideo.material.mainTexture = null;
            }

            _tooltipTitleTF.isVisible = false;
            _tooltipDescriptionTF.isVisible = false;
            _tooltipUpgradeEffectTF.isVisible = false;
            _tooltipUpgradeCostBG.isVisible = false;
            _tooltipUpgradeCost1TF.isVisible = false;
            _tooltipUpgradeCost2TF.isVisible = false;
            _tooltipVideo.isVisible = false;
            _tooltipMissingReqTF.isVisible = false;
            _tooltipMatchingReqTF.isVisible = false;

            Main.ROOT.menu.tooltip.hide();
        }

        /// <summary>
        /// Uses the title field's visibility as the current tooltip state. Opening needs a focused
        /// button that is not locked; otherwise isTooltipActive becomes false, which also blocks
        /// any later popSkillTooltip call until it is switched on again.
        /// </summary>
        public void toggleSkillTooltip(GUIEvent e)
        {
            if (_tooltipTitleTF.isVisible) {
                isTooltipActive = false;
                this.hideSkillTooltip();
            } else {
                isTooltipActive = focusedButton != null && !focusedButton.isLocked;
                if (focusedButton != null && isTooltipActive) {
                    focusedButton.popTooltip();
                }
            }
        }

        /// <summary>
        /// Turns offsets from the screen centre into absolute positions by adding the margin and
        /// half the clamped app size on each axis; with margin 0 and width 1280, x = -563 becomes
        /// 77. Dictionary.Add throws on a repeated key, so each skill can be added once per load.
        /// </summary>
        public SkillButton addButton(SkillEnum p_skill, float p_xFromCenter, float p_yFromCenter) {
            SkillButton button = new SkillButton(p_skill, p_xFromCenter + Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2f, p_yFromCenter + Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2f);
            _skillButtonList.Add(p_skill, button);
            return button;
        }

        /// <summary>
        /// Rebuilds the tree from the current avatar configuration and returns the new button
        /// dictionary. Flags reset first, then saved levels are copied, every skill gets a button,
        /// neighbours are linked and focus is set; linking must follow all addButton calls because
        /// the indexer throws for a missing key.
        /// </summary>
        public Dictionary<SkillEnum, SkillButton> loadSkillTreeFromAvatarConf()
        {
            this.isSkillChange = false;
            this.hasFocus = false;

            // Tooltips start enabled only for the mouse controller; other controllers start with
            // them off and must turn them on through toggleSkillTooltip.
            if (Controller.CURRENT_CONTROLLER == ControllerType.MOUSE) {
                this.isTooltipActive = true;
            } else {
                this.isTooltipActive = false;
            }

            // A fresh dictionary on each load, so buttons from an earlier load are no longer
            // tracked here.
            _skillButtonList = new Dictionary<SkillEnum, SkillButton>();

            // Indexer assignment adds or overwrites, so saved skills not yet in the table are
            // added and skills absent from the save keep their earlier level.
            foreach (var skillPair in Main.ROOT.currentAvatarConfSet.skillLevels) {
                skillCurrentLevels[skillPair.Key] = skillPair.Value;
            }

            // Horizontal pos. -563 -388 -246 -153 -33 88 206 442 560
            // Skills Left Line
            this.addButton(SkillEnum.LIFE_MAX, -563, -194);
            // The four rows use y offsets -194, -64, 60 and 186; LIFE_MAX and RESIST_TOXINS take
            // the top and bottom rows of the leftmost column.
            this.addButton(SkillEnum.RESIST_TOXINS, -563, 186);

            // Skills Shield Line
            this.addButton(SkillEnum.SHIELD_MAX, -388, -194);
            // SHIELD_RADIUS at -436 and SHIELD_REGEN at -340 straddle the -388 shield column, and
            // SHIELD_DNA_ABSORB drops to the bottom row in the -246 column.
            this.addButton(SkillEnum.SHIELD_RADIUS, -436, -64);
            this.addButton(SkillEnum.SHIELD_REGEN, -340, -64);
            this.addButton(SkillEnum.SHIELD_COOLDOWN, -340, 60);
            this.addButton(SkillEnum.SHIELD_DNA_ABSORB, -246, 186);

            // Skills Speed Line
            this.addButton(SkillEnum.ENERGY_MAX, -153, -194);
            this.addButton(SkillEnum.ENERGY_BOOST_FROM_DNA, -153, -64);
            this.addButton(SkillEnum.ENERGY_CONSUMPTION_FROM_DNA, -153, 60);
            // AVATAR_SPEED starts the -33 column; DNA_SHOOT_SPEED and DNA_SHOOT_DAMAGES fill only
            // the top two rows of the 88 column.
            this.addButton(SkillEnum.AVATAR_SPEED, -33, -194);
            this.addButton(SkillEnum.GHOST_SPEED, -33, -64);
            this.addButton(SkillEnum.RESIST_SNARE, -33, 60);
            this.addButton(SkillEnum.DNA_SHOOT_SPEED, 88, -194);
            this.addButton(SkillEnum.DNA_SHOOT_DAMAGES, 88, -64);

            // Skills XP Line
            this.addButton(SkillEnum.RP_LOOT_FROM_MOBS, 206, -194);
            this.addButton(SkillEnum.HACKING_SPEED, 206, -64);

            // Right Side Weapons
            this.addButton(SkillEnum.PLASMA_MAX, 442, -194);
            // With PLASMA_MAX above, the weapons fill all four rows of the 442 column.
            this.addButton(SkillEnum.LASER_MAX, 442, -64);
            this.addButton(SkillEnum.MISSILE_MAX, 442, 60);
            this.addButton(SkillEnum.TOXIN_MAX, 442, 186);

            // Rightmost Skills
            this.addButton(SkillEnum.SATELLITE_MAX, 560, -194);
            // EMP_MAX completes the 23 buttons, one for every skill in the tables, which the
            // neighbour wiring below indexes directly.
            this.addButton(SkillEnum.EMP_MAX, 560, -64);

            // Directional neighbours, mostly following the grid; a direction left unassigned keeps
            // whatever SkillButton starts with. Links are not all mutual: SHIELD_DNA_ABSORB goes
            // right to ENERGY_CONSUMPTION_FROM_DNA, but that button's left goes to
            // SHIELD_COOLDOWN.
            _skillButtonList[SkillEnum.LIFE_MAX].rightTarget     = _skillButtonList[SkillEnum.SHIELD_MAX];
            _skillButtonList[SkillEnum.LIFE_MAX].downTarget    = _skillButtonList[SkillEnum.RESIST_TOXINS];

            _skillButtonList[SkillEnum.RESIST_TOXINS].upTarget     = _skillButtonList[SkillEnum.LIFE_MAX];
            // Bottom-row links jump over empty cells, so RESIST_TOXINS goes right straight to
            // SHIELD_DNA_ABSORB in the -246 column.
            _skillButtonList[SkillEnum.RESIST_TOXINS].rightTarget     = _skillButtonList[SkillEnum.SHIELD_DNA_ABSORB];

            _skillButtonList[SkillEnum.SHIELD_MAX].rightTarget       = _skillButtonList[SkillEnum.ENERGY_MAX];
            _skillButtonList[SkillEnum.SHIELD_MAX].downTarget      = _skillButtonList[SkillEnum.SHIELD_RADIUS];
            _skillButtonList[SkillEnum.SHIELD_MAX].leftTarget        = _skillButtonList[SkillEnum.LIFE_MAX];

            _skillButtonList[SkillEnum.SHIELD_RADIUS].upTarget     = _skillButtonList[SkillEnum.SHIELD_MAX];
            _skillButtonList[SkillEnum.SHIELD_RADIUS].rightTarget     = _skillButtonList[SkillEnum.SHIELD_REGEN];
            // No button sits at SHIELD_RADIUS's row in the leftmost column, so its left link goes
            // up to LIFE_MAX.
            _skillButtonList[SkillEnum.SHIELD_RADIUS].leftTarget    = _skillButtonList[SkillEnum.LIFE_MAX];

            _skillButtonList[SkillEnum.SHIELD_REGEN].upTarget     = _skillButtonList[SkillEnum.SHIELD_MAX];
            _skillButtonList[SkillEnum.SHIELD_REGEN].rightTarget     = _skillButtonList[SkillEnum.ENERGY_BOOST_FROM_DNA];
            _skillButtonList[SkillEnum.SHIELD_REGEN].downTarget    = _skillButtonList[SkillEnum.SHIELD_COOLDOWN];
            _skillButtonList[SkillEnum.SHIELD_REGEN].leftTarget    = _skillButtonList[SkillEnum.SHIELD_RADIUS];

            _skillButtonList[SkillEnum.SHIELD_COOLDOWN].upTarget     = _skillButtonList[SkillEnum.SHIELD_REGEN];
            _skillButtonList[SkillEnum.SHIELD_COOLDOWN].rightTarget     = _skillButtonList[SkillEnum.ENERGY_CONSUMPTION_FROM_DNA];
            _skillButtonList[SkillEnum.SHIELD_COOLDOWN].downTarget    = _skillButtonList[SkillEnum.SHIELD_DNA_ABSORB];

            _skillButtonList[SkillEnum.SHIELD_DNA_ABSORB].upTarget     = _skillButtonList[SkillEnum.SHIELD_COOLDOWN];
            _skillButtonList[SkillEnum.SHIELD_DNA_ABSORB].rightTarget     = _skillButtonList[SkillEnum.ENERGY_CONSUMPTION_FROM_DNA];
            _skillButtonList[SkillEnum.SHIELD_DNA_ABSORB].leftTarget    = _skillButtonList[SkillEnum.RESIST_TOXINS];

            _skillButtonList[SkillEnum.ENERGY_MAX].rightTarget       = _skillButtonList[SkillEnum.AVATAR_SPEED];
            _skillButtonList[SkillEnum.ENERGY_MAX].downTarget      = _skillButtonList[SkillEnum.ENERGY_BOOST_FROM_DNA];
            _skillButtonList[SkillEnum.ENERGY_MAX].leftTarget        = _skillButtonList[SkillEnum.SHIELD_MAX];

            _skillButtonList[SkillEnum.ENERGY_BOOST_FROM_DNA].upTarget     = _skillButtonList[SkillEnum.ENERGY_MAX];
            _skillButtonList[SkillEnum.ENERGY_BOOST_FROM_DNA].rightTarget     = _skillButtonList[SkillEnum.GHOST_SPEED];
            _skillButtonList[SkillEnum.ENERGY_BOOST_FROM_DNA].downTarget    = _skillButtonList[SkillEnum.ENERGY_CONSUMPTION_FROM_DNA];
            _skillButtonList[SkillEnum.ENERGY_BOOST_FROM_DNA].leftTarget    = _skillButtonList[SkillEnum.SHIELD_REGEN];

            _skillButtonList[SkillEnum.ENERGY_CONSUMPTION_FROM_DNA].upTarget     = _skillButtonList[SkillEnum.ENERGY_BOOST_FROM_DNA];
            _skillButtonList[SkillEnum.ENERGY_CONSUMPTION_FROM_DNA].rightTarget     = _skillButtonList[SkillEnum.RESIST_SNARE];
            // Down leads to SHIELD_DNA_ABSORB, the nearest bottom-row button, which lies to the
            // left of this column.
            _skillButtonList[SkillEnum.ENERGY_CONSUMPTION_FROM_DNA].downTarget    = _skillButtonList[SkillEnum.SHIELD_DNA_ABSORB];
            _skillButtonList[SkillEnum.ENERGY_CONSUMPTION_FROM_DNA].leftTarget    = _skillButtonList[SkillEnum.SHIELD_COOLDOWN];

            _skillButtonList[SkillEnum.AVATAR_SPEED].rightTarget   = _skillButtonList[SkillEnum.DNA_SHOOT_SPEED];
            _skillButtonList[SkillEnum.AVATAR_SPEED].downTarget    = _skillButtonList[SkillEnum.GHOST_SPEED];
            _skillButtonList[SkillEnum.AVATAR_SPEED].leftTarget     = _skillButtonList[SkillEnum.ENERGY_MAX];

            _skillButtonList[SkillEnum.GHOST_SPEED].upTarget     = _skillButtonList[SkillEnum.AVATAR_SPEED];
            _skillButtonList[SkillEnum.GHOST_SPEED].rightTarget     = _skillButtonList[SkillEnum.DNA_SHOOT_DAMAGES];
            _skillButtonList[SkillEnum.GHOST_SPEED].downTarget    = _skillButtonList[SkillEnum.RESIST_SNARE];
            _skillButtonList[SkillEnum.GHOST_SPEED].leftTarget    = _skillButtonList[SkillEnum.ENERGY_BOOST_FROM_DNA];

            _skillButtonList[SkillEnum.RESIST_SNARE].upTarget     = _skillButtonList[SkillEnum.GHOST_SPEED];
            // RESIST_SNARE has no down link; right leads to MISSILE_MAX in the same row, past the
            // empty 88 and 206 cells.
            _skillButtonList[SkillEnum.RESIST_SNARE].rightTarget     = _skillButtonList[SkillEnum.MISSILE_MAX];
            _skillButtonList[SkillEnum.RESIST_SNARE].leftTarget    = _skillButtonList[SkillEnum.ENERGY_CONSUMPTION_FROM_DNA];

            _skillButtonList[SkillEnum.DNA_SHOOT_SPEED].rightTarget        = _skillButtonList[SkillEnum.RP_LOOT_FROM_MOBS];
            _skillButtonList[SkillEnum.DNA_SHOOT_SPEED].downTarget     = _skillButtonList[SkillEnum.DNA_SHOOT_DAMAGES];
            _skillButtonList[SkillEnum.DNA_SHOOT_SPEED].leftTarget         = _skillButtonList[SkillEnum.AVATAR_SPEED];

            _skillButtonList[SkillEnum.DNA_SHOOT_DAMAGES].upTarget       = _skillButtonList[SkillEnum.DNA_SHOOT_SPEED];
            _skillButtonList[SkillEnum.DNA_SHOOT_DAMAGES].rightTarget      = _skillButtonList[SkillEnum.HACKING_SPEED];
            _skillButtonList[SkillEnum.DNA_SHOOT_DAMAGES].leftTarget       = _skillButtonList[SkillEnum.GHOST_SPEED];

            _skillButtonList[SkillEnum.RP_LOOT_FROM_MOBS].rightTarget         = _skillButtonList[SkillEnum.PLASMA_MAX];
            _skillButtonList[SkillEnum.RP_LOOT_FROM_MOBS].downTarget      = _skillButtonList[SkillEnum.HACKING_SPEED];
            _skillButtonList[SkillEnum.RP_LOOT_FROM_MOBS].leftTarget          = _skillButtonList[SkillEnum.DNA_SHOOT_SPEED];

            _skillButtonList[SkillEnum.HACKING_SPEED].upTarget           = _skillButtonList[SkillEnum.RP_LOOT_FROM_MOBS];
            _skillButtonList[SkillEnum.HACKING_SPEED].rightTarget        = _skillButtonList[SkillEnum.LASER_MAX];
            _skillButtonList[SkillEnum.HACKING_SPEED].leftTarget         = _skillButtonList[SkillEnum.DNA_SHOOT_DAMAGES];

            // Only PLASMA_MAX and LASER_MAX link right into the two-skill column; MISSILE_MAX and
            // TOXIN_MAX get no right link.
            _skillButtonList[SkillEnum.PLASMA_MAX].rightTarget      = _skillButtonList[SkillEnum.SATELLITE_MAX];
            _skillButtonList[SkillEnum.PLASMA_MAX].downTarget     = _skillButtonList[SkillEnum.LASER_MAX];
            _skillButtonList[SkillEnum.PLASMA_MAX].leftTarget     = _skillButtonList[SkillEnum.RP_LOOT_FROM_MOBS];

            _skillButtonList[SkillEnum.LASER_MAX].upTarget       = _skillButtonList[SkillEnum.PLASMA_MAX];
            _skillButtonList[SkillEnum.LASER_MAX].rightTarget      = _skillButtonList[SkillEnum.EMP_MAX];
            _skillButtonList[SkillEnum.LASER_MAX].downTarget     = _skillButtonList[SkillEnum.MISSILE_MAX];
            _skillButtonList[SkillEnum.LASER_MAX].leftTarget     = _skillButtonList[SkillEnum.HACKING_SPEED];

            _skillButtonList[SkillEnum.MISSILE_MAX].upTarget       = _skillButtonList[SkillEnum.LASER_MAX];
            _skillButtonList[SkillEnum.MISSILE_MAX].downTarget       = _skillButtonList[SkillEnum.TOXIN_MAX];
            _skillButtonList[SkillEnum.MISSILE_MAX].leftTarget       = _skillButtonList[SkillEnum.RESIST_SNARE];

            _skillButtonList[SkillEnum.TOXIN_MAX].upTarget       = _skillButtonList[SkillEnum.MISSILE_MAX];
            // TOXIN_MAX has only up and left links; left crosses the bottom row back to
            // SHIELD_DNA_ABSORB.
            _skillButtonList[SkillEnum.TOXIN_MAX].leftTarget     = _skillButtonList[SkillEnum.SHIELD_DNA_ABSORB];

            _skillButtonList[SkillEnum.SATELLITE_MAX].downTarget      = _skillButtonList[SkillEnum.EMP_MAX];
            _skillButtonList[SkillEnum.SATELLITE_MAX].leftTarget       = _skillButtonList[SkillEnum.PLASMA_MAX];

            _skillButtonList[SkillEnum.EMP_MAX].upTarget        = _skillButtonList[SkillEnum.SATELLITE_MAX];
            _skillButtonList[SkillEnum.EMP_MAX].leftTarget      = _skillButtonList[SkillEnum.LASER_MAX];

            // Focus starts on TOXIN_MAX, the bottom of the weapons column, once every link is set.
            this.focusedButton = _skillButtonList[SkillEnum.TOXIN_MAX];

            return _skillButtonList;
        }

        /// <summary>
        /// Writes each button's own skillCurrentLevel into the avatar configuration under its
        /// skill, then empties the dictionary and saves the campaign. A second call before the next
        /// load finds an empty dictionary, writes nothing, but still saves.
        /// </summary>
        public void saveSkillTreeToAvatarConf()
        {
            if(_skillButtonList == null) {
                return;
            }

            foreach(var buttonPair in _skillButtonList) {
                SkillButton button = buttonPair.Value;
                Main.ROOT.currentAvatarConfSet.skillLevels[button.skill] = button.skillCurrentLevel;
            }
            // Clearing rather than nulling means hideSkillTooltip keeps running afterwards while
            // cancelAll finds no buttons.
            _skillButtonList.Clear();

            // The save runs after the loop, so the levels just written are already in the
            // configuration when it is called.
            SaveManager.instance.saveCampain();
        }
    }
}
