/*
 * Builds the settings for a named challenge level: the avatar's skill levels, puzzle and shoot
 * difficulty, five score thresholds and a texture path. getConfForLevel makes a blank instance
 * through the private constructor, picks one of the static setters by exact, case-sensitive name,
 * and that setter fills the instance in place before it is returned. Each call makes a new
 * instance with its own AvatarConfSet and threshold array, so a caller that edits its result does
 * not change what later calls return. An unrecognised name logs a message and returns null, so
 * callers must check for null before use.
 */
using Transcripted.gui;
using UnityEngine;

namespace Transcripted.config
{
    /// <summary>
    /// Holds no state of its own between calls; every instance is assembled by one of the setters
    /// below.
    /// </summary>
    class ChallengeLevelConf
    {



        /// <summary>
        /// Replaced by a new AvatarConfSet in every setter, so only the skills a setter assigns
        /// differ from what a fresh AvatarConfSet starts with.
        /// </summary>
        public AvatarConfSet levelAvatarConfSet;
        /// <summary>
        /// Five ascending scores per level. Challenge1 uses 5000, 10000, 25000, 50000, 100000;
        /// every other level shown uses 10000, 20000, 40000, 80000, 100000, so only the first four
        /// entries differ.
        /// </summary>
        public int[] scoreThreshold;
        /// <summary>
        /// Every setter shown assigns the same Main.VIDEO_IA_HEXA_PATH, so the level name does not
        /// change this value.
        /// </summary>
        public string texPath;

        /// <summary>
        /// Private, so the only way to get an instance is getConfForLevel, which always runs a
        /// setter before returning it.
        /// </summary>
        private ChallengeLevelConf()
        {
        }

        /// <summary>
        /// A C# switch on a null string matches no case and falls to default, so a null name logs a
        /// message and returns null rather than throwing.
        /// </summary>
        public static ChallengeLevelConf getConfForLevel(string p_name)
        {
            ChallengeLevelConf conf = new ChallengeLevelConf();
            switch (p_name)
            {
                case "Challenge1":
                    setChallenge1Conf(conf);
                    break;
                case "Challenge2":
                    setChallenge2Conf(conf);
                    break;
                case "Challenge3":
                    setChallenge3Conf(conf);
                    break;
                case "Challenge4":
                    setChallenge4Conf(conf);
                    break;
                case "Challenge5":
                    setChallenge5Conf(conf);
                    break;
                    
                // Shares setChallenge1Conf, so "Challenge100" always gets the same values as
                // "Challenge1", and any edit to that setter changes both.
                case "Challenge100": // AKA DEBUG LEVEL
                    setChallenge1Conf(conf);
                    break;
                default:
                    Debug.Log("THE CHALLENGE : " + p_name + " doesn't have conf set in Transcripted.config.ChallengeLevelConf");
                    // The blank instance is dropped here, so an unknown name never returns a
                    // half-filled object.
                    conf = null;
                    break;
            }
            return conf;
        }


        /// <summary>
        /// Sets only four skills (plasma, speed, shield regen and cooldown). Any skill not assigned
        /// here keeps the value the fresh AvatarConfSet starts with.
        /// </summary>
        private static void setChallenge1Conf(ChallengeLevelConf res)
        {
            res.levelAvatarConfSet = new AvatarConfSet();
            res.levelAvatarConfSet.skillLevels[SkillEnum.PLASMA_MAX] = 5;
            res.levelAvatarConfSet.skillLevels[SkillEnum.AVATAR_SPEED] = 3; //dog speed
            res.levelAvatarConfSet.skillLevels[SkillEnum.SHIELD_REGEN] = 3; //dog stink
            res.levelAvatarConfSet.skillLevels[SkillEnum.SHIELD_COOLDOWN] = 2; //dog tail


            // All five levels set both difficulties to MEDIUM, so only skill levels and thresholds
            // vary from level to level.
            res.levelAvatarConfSet.puzzleDifficulty = DifficultySetting.MEDIUM;
            res.levelAvatarConfSet.shootDifficulty = DifficultySetting.MEDIUM;

            // The only level with lower early thresholds; e.g. its second entry is 10000, while
            // Challenge2 needs 20000 at that position.
            res.scoreThreshold = new int[] { 5000, 10000, 25000, 50000, 100000 };

            res.texPath = Main.VIDEO_IA_HEXA_PATH;
        }

        /// <summary>
        /// Sets thirteen skills. Each later level sets every skill of the level before at an equal
        /// or higher value; e.g. AVATAR_SPEED goes 3, 4, 5, 5, 5 from Challenge1 to Challenge5.
        /// </summary>
        private static void setChallenge2Conf(ChallengeLevelConf res)
        {
            res.levelAvatarConfSet = new AvatarConfSet();

            res.levelAvatarConfSet.skillLevels[SkillEnum.AVATAR_SPEED] = 4;
            res.levelAvatarConfSet.skillLevels[SkillEnum.GHOST_SPEED] = 2;
            res.levelAvatarConfSet.skillLevels[SkillEnum.DNA_SHOOT_SPEED] = 1;
            res.levelAvatarConfSet.skillLevels[SkillEnum.PLASMA_MAX] = 5;
            res.levelAvatarConfSet.skillLevels[SkillEnum.LASER_MAX] = 4;
            res.levelAvatarConfSet.skillLevels[SkillEnum.LIFE_MAX] = 2;
            res.levelAvatarConfSet.skillLevels[SkillEnum.SHIELD_MAX] = 2;
            res.levelAvatarConfSet.skillLevels[SkillEnum.SHIELD_RADIUS] = 1;
            res.levelAvatarConfSet.skillLevels[SkillEnum.SHIELD_REGEN] = 3;
            res.levelAvatarConfSet.skillLevels[SkillEnum.SHIELD_COOLDOWN] = 2;
            res.levelAvatarConfSet.skillLevels[SkillEnum.ENERGY_MAX] = 2;
            res.levelAvatarConfSet.skillLevels[SkillEnum.ENERGY_BOOST_FROM_DNA] = 1;
            res.levelAvatarConfSet.skillLevels[SkillEnum.SATELLITE_MAX] = 1;

            //why not for puzzle level (ie maze and such) does not change anything
            res.levelAvatarConfSet.puzzleDifficulty = DifficultySetting.MEDIUM;
            //why not for shoot level : alternate auto aim make it easier, especially with tweaked '0.' setting, but more boring too.
            res.levelAvatarConfSet.shootDifficulty = DifficultySetting.MEDIUM;

            res.scoreThreshold = new int[] { 10000, 20000, 40000, 80000, 100000 };

            res.texPath = Main.VIDEO_IA_HEXA_PATH;
        }
        /// <summary>
        /// Adds EMP_MAX to the Challenge2 set, for fourteen skills; e.g. LIFE_MAX and SHIELD_MAX
        /// rise from 2 to 4.
        /// </summary>
        private static void setChallenge3Conf(ChallengeLevelConf res)
        {
            res.levelAvatarConfSet = new AvatarConfSet();

            res.levelAvatarConfSet.skillLevels[SkillEnum.AVATAR_SPEED] = 5;
            res.levelAvatarConfSet.skillLevels[SkillEnum.GHOST_SPEED] = 3;
            res.levelAvatarConfSet.skillLevels[SkillEnum.DNA_SHOOT_SPEED] = 2;
            res.levelAvatarConfSet.skillLevels[SkillEnum.PLASMA_MAX] = 6;
            res.levelAvatarConfSet.skillLevels[SkillEnum.LASER_MAX] = 5;
            res.levelAvatarConfSet.skillLevels[SkillEnum.EMP_MAX] = 1;
            res.levelAvatarConfSet.skillLevels[SkillEnum.LIFE_MAX] = 4;
            res.levelAvatarConfSet.skillLevels[SkillEnum.SHIELD_MAX] = 4;
            res.levelAvatarConfSet.skillLevels[SkillEnum.SHIELD_RADIUS] = 1;
            res.levelAvatarConfSet.skillLevels[SkillEnum.SHIELD_REGEN] = 3;
            res.levelAvatarConfSet.skillLevels[SkillEnum.SHIELD_COOLDOWN] = 3;
            res.levelAvatarConfSet.skillLevels[SkillEnum.ENERGY_MAX] = 3;
            res.levelAvatarConfSet.skillLevels[SkillEnum.ENERGY_BOOST_FROM_DNA] = 1;
            res.levelAvatarConfSet.skillLevels[SkillEnum.SATELLITE_MAX] = 2;

            // Here the thresholds are set before the difficulties; the order has no effect because
            // each line writes a different field.
            res.scoreThreshold = new int[] { 10000, 20000, 40000, 80000, 100000 };

            //why not for puzzle level (ie maze and such) does not change anything
            res.levelAvatarConfSet.puzzleDifficulty = DifficultySetting.MEDIUM;
            //why not for shoot level : alternate auto aim make it easier, especially with tweaked '0.' setting, but more boring too.
            res.levelAvatarConfSet.shootDifficulty = DifficultySetting.MEDIUM;

            res.texPath = Main.VIDEO_IA_HEXA_PATH;
        }
        /// <summary>
        /// Adds DNA_SHOOT_DAMAGES, MISSILE_MAX and SHIELD_DNA_ABSORB to the Challenge3 set, for
        /// seventeen skills.
        /// </summary>
        private static void setChallenge4Conf(ChallengeLevelConf res)
        {
            res.levelAvatarConfSet = new AvatarConfSet();

            res.levelAvatarConfSet.skillLevels[SkillEnum.AVATAR_SPEED] = 5;
            res.levelAvatarConfSet.skillLevels[SkillEnum.GHOST_SPEED] = 4;
            res.levelAvatarConfSet.skillLevels[SkillEnum.DNA_SHOOT_SPEED] = 3;
            res.levelAvatarConfSet.skillLevels[SkillEnum.DNA_SHOOT_DAMAGES] = 2;
            res.levelAvatarConfSet.skillLevels[SkillEnum.PLASMA_MAX] = 6;
            res.levelAvatarConfSet.skillLevels[SkillEnum.LASER_MAX] = 6;
            res.levelAvatarConfSet.skillLevels[SkillEnum.MISSILE_MAX] = 4;
            res.levelAvatarConfSet.skillLevels[SkillEnum.EMP_MAX] = 2;
            res.levelAvatarConfSet.skillLevels[SkillEnum.LIFE_MAX] = 4;
            res.levelAvatarConfSet.skillLevels[SkillEnum.SHIELD_MAX] = 4;
            res.levelAvatarConfSet.skillLevels[SkillEnum.SHIELD_RADIUS] = 2;
            res.levelAvatarConfSet.skillLevels[SkillEnum.SHIELD_REGEN] = 3;
            res.levelAvatarConfSet.skillLevels[SkillEnum.SHIELD_COOLDOWN] = 3;
            res.levelAvatarConfSet.skillLevels[SkillEnum.SHIELD_DNA_ABSORB] = 1;
            res.levelAvatarConfSet.skillLevels[SkillEnum.ENERGY_MAX] = 4;
            res.levelAvatarConfSet.skillLevels[SkillEnum.ENERGY_BOOST_FROM_DNA] = 2;
            res.levelAvatarConfSet.skillLevels[SkillEnum.SATELLITE_MAX] = 2;

            res.levelAvatarConfSet.puzzleDifficulty = DifficultySetting.MEDIUM;
            res.levelAvatarConfSet.shootDifficulty = DifficultySetting.MEDIUM;

            res.scoreThreshold = new int[] { 10000, 20000, 40000, 80000, 100000 };

            res.texPath = Main.VIDEO_IA_HEXA_PATH;
        }
        /// <summary>
        /// Adds TOXIN_MAX to the Challenge4 set, for eighteen skills, and raises MISSILE_MAX from 4
        /// to 6, the largest single step between any two levels.
        /// </summary>
        private static void setChallenge5Conf(ChallengeLevelConf res)
        {
            res.levelAvatarConfSet = new AvatarConfSet();

            res.levelAvatarConfSet.skillLevels[SkillEnum.AVATAR_SPEED] = 5;
            res.levelAvatarConfSet.skillLevels[SkillEnum.GHOST_SPEED] = 5;
            res.levelAvatarConfSet.skillLevels[SkillEnum.DNA_SHOOT_SPEED] = 3;
            res.levelAvatarConfSet.skillLevels[SkillEnum.DNA_SHOOT_DAMAGES] = 3;
            res.levelAvatarConfSet.skillLevels[SkillEnum.PLASMA_MAX] = 6;
            res.levelAvatarConfSet.skillLevels[SkillEnum.LASER_MAX] = 6;
            res.levelAvatarConfSet.skillLevels[SkillEnum.MISSILE_MAX] = 6;
            res.levelAvatarConfSet.skillLevels[SkillEnum.TOXIN_MAX] = 6;
            res.levelAvatarConfSet.skillLevels[SkillEnum.EMP_MAX] = 3;
            res.levelAvatarConfSet.skillLevels[SkillEnum.LIFE_MAX] = 5;
            res.levelAvatarConfSet.skillLevels[SkillEnum.SHIELD_MAX] = 5;
            res.levelAvatarConfSet.skillLevels[SkillEnum.SHIELD_RADIUS] = 3;
            res.levelAvatarConfSet.skillLevels[SkillEnum.SHIELD_REGEN] = 3;
            res.levelAvatarConfSet.skillLevels[SkillEnum.SHIELD_COOLDOWN] = 3;
            res.levelAvatarConfSet.skillLevels[SkillEnum.SHIELD_DNA_ABSORB] = 1;
            res.levelAvatarConfSet.skillLevels[SkillEnum.ENERGY_MAX] = 5;
            res.levelAvatarConfSet.skillLevels[SkillEnum.ENERGY_BOOST_FROM_DNA] = 3;
            res.levelAvatarConfSet.skillLevels[SkillEnum.SATELLITE_MAX] = 3;

            res.scoreThreshold = new int[] { 10000, 20000, 40000, 80000, 100000 };

            //why not for puzzle level (ie maze and such) does not change anything
            res.levelAvatarConfSet.puzzleDifficulty = DifficultySetting.MEDIUM;
            //why not for shoot level : alternate auto aim make it easier, especially with tweaked '0.' setting, but more boring too.
            res.levelAvatarConfSet.shootDifficulty = DifficultySetting.MEDIUM;

            res.texPath = Main.VIDEO_IA_HEXA_PATH;
        }
    }
}
