/*
 * Tracks and unlocks the game's achievements by polling one predicate per achievement key.
 * initAchievementList builds the key-to-Achievement dictionary that is stored in the global save,
 * and the private constructor maps the same keys to trigger methods. Each update call borrows that
 * saved dictionary and evaluates the trigger of every achievement not yet earned. A trigger that
 * passes marks the achievement earned and forwards the key to Steam when the Steam helper exists.
 * Triggers read either campaign progress from the current campaign save, global challenge scores,
 * or live counters on the level currently being played.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Transcripted.save {
public class AchievementManager {

    /// <summary>
    /// The same dictionary object as SaveManager.instance.globalSave.achievementList once update
    /// has adopted it, so setting isEarned here changes the saved data directly. It is null until
    /// that adoption happens.
    /// </summary>
    private Dictionary<String, Achievement> achievementList;
    
    /// <summary>
    /// Maps each achievement key to the predicate that decides whether it is earned. Its keys must
    /// match those created in initAchievementList; an earned-state key with no entry here is
    /// reported by update as an error instead of being evaluated.
    /// </summary>
    private Dictionary<String, AchievementTrigger> triggerList;
    
    /// <summary>
    /// Returns the single instance created by the static initializer below, so no caller can build
    /// a second manager with its own trigger table.
    /// </summary>
    public static AchievementManager instance {
        get {
            return _instance;
        }
    }
    
    private AchievementManager() {
        // Each entry binds a bound instance method, so every trigger runs against this one
        // manager. Dictionary.Add throws on a repeated key, so each key may appear only once in
        // this list.
        triggerList = new Dictionary<String, AchievementTrigger>();
        triggerList.Add("ACH_END_CHAP_1", new AchievementTrigger(this.isChapter1Ended));
        triggerList.Add("ACH_END_CHAP_2", new AchievementTrigger(this.isChapter2Ended));
        triggerList.Add("ACH_END_CHAP_3", new AchievementTrigger(this.isChapter3Ended));
        triggerList.Add("ACH_END_CHAP_4", new AchievementTrigger(this.isChapter4Ended));
        triggerList.Add("ACH_END_GAME", new AchievementTrigger(this.isGameEnd));
        triggerList.Add("ACH_PUZZLE_HARD_END", new AchievementTrigger(this.isPuzzleHardEnd));
        triggerList.Add("ACH_SHOOTER_HARD_END", new AchievementTrigger(this.isShooterHardEnd));
        triggerList.Add("ACH_BOTH_HARD_END", new AchievementTrigger(this.isBothHardEnd));
        triggerList.Add("ACH_NOSK_HP_END", new AchievementTrigger(this.noHPUpgradeEnd));
        triggerList.Add("ACH_NOSK_DNASPEED_END", new AchievementTrigger(this.noDNASpeedUpgradeEnd));
        triggerList.Add("ACH_NOSK_SHIELDRAD_END", new AchievementTrigger(this.noShieldRadiusUpgradeEnd));
        triggerList.Add("ACH_ALL_SKILLS_1", new AchievementTrigger(this.allSkillsAtOne));
        triggerList.Add("ACH_ALL_SKILLS_MAX", new AchievementTrigger(this.allSkillsAtMax));
        triggerList.Add("ACH_ALL_GOLD_STORY", new AchievementTrigger(this.allStoryGold));
        triggerList.Add("ACH_ALL_DIAMS_STORY", new AchievementTrigger(this.allStoryDiamond));
        triggerList.Add("ACH_ALL_COMBO_GOLD_STORY", new AchievementTrigger(this.allStoryComboGold));
        triggerList.Add("ACH_ALL_COMBO_DIAMS_STORY", new AchievementTrigger(this.allStoryComboDiamond));
        triggerList.Add("ACH_ALL_TIME_GOLD_STORY", new AchievementTrigger(this.allStoryTimeGold));
        triggerList.Add("ACH_ALL_TIME_DIAMS_STORY", new AchievementTrigger(this.allStoryTimeDiamond));
        triggerList.Add("ACH_ALL_LIFE_GOLD_STORY", new AchievementTrigger(this.allStoryHPGold));
        triggerList.Add("ACH_ALL_LIFE_DIAMS_STORY", new AchievementTrigger(this.allStoryHPDiamond));
        triggerList.Add("ACH_ALL_GOLD_CHALLENGE", new AchievementTrigger(this.allChallengeGold));
        triggerList.Add("ACH_ALL_DIAMS_CHALLENGE", new AchievementTrigger(this.allChallengeDiamond));
        triggerList.Add("ACH_ALL_DEFENSE_DIAMS_STORY", new AchievementTrigger(this.allStoryDefenseDiamond));
        triggerList.Add("ACH_MACRO_20", new AchievementTrigger(this.macro20));
        triggerList.Add("ACH_LS14_NOSLOWDOWN", new AchievementTrigger(this.lvls14_noSlowDown));
        triggerList.Add("ACH_LS17_NOPOISON", new AchievementTrigger(this.lvls17_noPoison));
        triggerList.Add("ACH_LS8_NOSACKKILL", new AchievementTrigger(this.lvls8_noSackBlobKill));
        triggerList.Add("ACH_LS25_NOEMPSHOT", new AchievementTrigger(this.lvls25_noEMPShot));
        triggerList.Add("ACH_LS12_NOWEBCROSS", new AchievementTrigger(this.lvls12_noWebCross));
        triggerList.Add("ACH_LS21_NODARTCOLLISION", new AchievementTrigger(this.lvls21_noDartCollision));
        triggerList.Add("ACH_COMBO4_CHAP4_5", new AchievementTrigger(this.combo4_chapter4or5));
        triggerList.Add("ACH_SUICIDE_KILL", new AchievementTrigger(this.suicide_kill));
        triggerList.Add("ACH_CHALLENGE_WAVE10", new AchievementTrigger(this.challenge_wave10));
        triggerList.Add("ACH_DNA_CRIT_6", new AchievementTrigger(this.dna_critic_pop_6));
    }
    
    /// <summary>
    /// Meant to be called repeatedly: conditions that depend on the running level, such as the
    /// no-hit or counter achievements, can only be seen while that level is loaded, so they must be
    /// polled during play.
    /// </summary>
    public void update() {
        // Check if the savefile is loaded and the achievement dic has been deserialized
        if ((((this.achievementList == null) 
                    && (SaveManager.instance.globalSave != null)) 
                    && (SaveManager.instance.globalSave.achievementList != null))) {
            this.achievementList = SaveManager.instance.globalSave.achievementList;
        }
        String achList = "";
        foreach (KeyValuePair<String, Achievement> ach in this.achievementList) {
            // Earned achievements are skipped entirely, so a trigger is never re-run and Steam is
            // asked to unlock each key at most once per earned transition.
            if (!ach.Value.isEarned) {
                if (!this.triggerList.ContainsKey(ach.Key)) {
                    // Because the achievement stays unearned, this error is logged again on every
                    // update call for as long as the key has no trigger.
                    UnityEngine.Debug.LogError(("No Trigger function for achievement : " + ach.Key));
                }
                else {
                    if (this.triggerList[ach.Key]()) {
                        // Marked earned before and independently of the Steam call, so when the
                        // Steam helper is absent the unlock is recorded in the save but never sent
                        // to Steam later.
                        ach.Value.isEarned = true;
                        // Substring(4) drops the leading four characters, e.g. "ACH_END_GAME"
                        // becomes "END_GAME" followed by " /".
                        achList = (achList + (ach.Key.Substring(4) + " /"));
                        if ((steam.SteamStatsAchievements.instance != null)) {
                            steam.SteamStatsAchievements.instance.unlockAchievement(ach.Key);
                        }
                        UnityEngine.Debug.LogWarning(("Ach: " 
                                        + (ach.Key + " UNLOCKED!")));
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Builds a new dictionary holding one Achievement per key, in the same order as the trigger
    /// table. Any key added here also needs a trigger in the constructor, or update will log it as
    /// missing on every call.
    /// </summary>
    internal static Dictionary<String, Achievement> initAchievementList() {
        Dictionary<String, Achievement> dic = new Dictionary<String, Achievement>();
        AchievementManager.addAchievementToDic(dic, "ACH_END_CHAP_1");
        AchievementManager.addAchievementToDic(dic, "ACH_END_CHAP_2");
        AchievementManager.addAchievementToDic(dic, "ACH_END_CHAP_3");
        AchievementManager.addAchievementToDic(dic, "ACH_END_CHAP_4");
        AchievementManager.addAchievementToDic(dic, "ACH_END_GAME");
        AchievementManager.addAchievementToDic(dic, "ACH_PUZZLE_HARD_END");
        AchievementManager.addAchievementToDic(dic, "ACH_SHOOTER_HARD_END");
        AchievementManager.addAchievementToDic(dic, "ACH_BOTH_HARD_END");
        AchievementManager.addAchievementToDic(dic, "ACH_NOSK_HP_END");
        AchievementManager.addAchievementToDic(dic, "ACH_NOSK_DNASPEED_END");
        AchievementManager.addAchievementToDic(dic, "ACH_NOSK_SHIELDRAD_END");
        AchievementManager.addAchievementToDic(dic, "ACH_ALL_SKILLS_1");
        AchievementManager.addAchievementToDic(dic, "ACH_ALL_SKILLS_MAX");
        AchievementManager.addAchievementToDic(dic, "ACH_ALL_GOLD_STORY");
        AchievementManager.addAchievementToDic(dic, "ACH_ALL_DIAMS_STORY");
        AchievementManager.addAchievementToDic(dic, "ACH_ALL_COMBO_GOLD_STORY");
        AchievementManager.addAchievementToDic(dic, "ACH_ALL_COMBO_DIAMS_STORY");
        AchievementManager.addAchievementToDic(dic, "ACH_ALL_TIME_GOLD_STORY");
        AchievementManager.addAchievementToDic(dic, "ACH_ALL_TIME_DIAMS_STORY");
        AchievementManager.addAchievementToDic(dic, "ACH_ALL_LIFE_GOLD_STORY");
        AchievementManager.addAchievementToDic(dic, "ACH_ALL_LIFE_DIAMS_STORY");
        AchievementManager.addAchievementToDic(dic, "ACH_ALL_GOLD_CHALLENGE");
        AchievementManager.addAchievementToDic(dic, "ACH_ALL_DIAMS_CHALLENGE");
        AchievementManager.addAchievementToDic(dic, "ACH_ALL_DEFENSE_DIAMS_STORY");
        AchievementManager.addAchievementToDic(dic, "ACH_MACRO_20");
        AchievementManager.addAchievementToDic(dic, "ACH_LS14_NOSLOWDOWN");
        AchievementManager.addAchievementToDic(dic, "ACH_LS17_NOPOISON");
        AchievementManager.addAchievementToDic(dic, "ACH_LS8_NOSACKKILL");
        AchievementManager.addAchievementToDic(dic, "ACH_LS25_NOEMPSHOT");
        AchievementManager.addAchievementToDic(dic, "ACH_LS12_NOWEBCROSS");
        AchievementManager.addAchievementToDic(dic, "ACH_LS21_NODARTCOLLISION");
        AchievementManager.addAchievementToDic(dic, "ACH_COMBO4_CHAP4_5");
        AchievementManager.addAchievementToDic(dic, "ACH_SUICIDE_KILL");
        AchievementManager.addAchievementToDic(dic, "ACH_CHALLENGE_WAVE10");
        AchievementManager.addAchievementToDic(dic, "ACH_DNA_CRIT_6");
        return dic;
    }
    
    /// <summary>
    /// Derives the localization identifiers from the key by suffixing it, e.g. "ACH_MACRO_20" gives
    /// nameID "ACH_MACRO_20_NAME" and descriptionID "ACH_MACRO_20_DESC". Adding a duplicate key
    /// throws from Dictionary.Add.
    /// </summary>
    private static Achievement addAchievementToDic(Dictionary<String, Achievement> p_dic, String p_key) {
        Achievement ach = new Achievement();
        ach.key = p_key;
        ach.nameID = (p_key + "_NAME");
        ach.descriptionID = (p_key + "_DESC");
        p_dic.Add(p_key, ach);
        return ach;
    }
    
    /// <summary>
    /// Chapter milestones are thresholds on the completed story level count of the current
    /// campaign: 5, 10, 15 and 20 for chapters one to four, and 25 for the whole game.
    /// </summary>
    private bool isChapter1Ended() {
        return (save.SaveManager.instance.currentCampainSave.storyLevelCompleted >= 5);
    }
    
    private bool isChapter2Ended() {
        return (save.SaveManager.instance.currentCampainSave.storyLevelCompleted >= 10);
    }
    
    private bool isChapter3Ended() {
        return (save.SaveManager.instance.currentCampainSave.storyLevelCompleted >= 15);
    }
    
    private bool isChapter4Ended() {
        return (save.SaveManager.instance.currentCampainSave.storyLevelCompleted >= 20);
    }
    
    /// <summary>
    /// Used as the end-of-game gate by most campaign-wide achievements below.
    /// </summary>
    private bool isGameEnd() {
        return (save.SaveManager.instance.currentCampainSave.storyLevelCompleted >= 25);
    }
    
    /// <summary>
    /// Requires the campaign's puzzle difficulty to be HARD together with the story being finished
    /// at 25 completed levels.
    /// </summary>
    private bool isPuzzleHardEnd() {
        return ((save.SaveManager.instance.currentCampainSave.puzzleDifficulty == config.DifficultySetting.HARD) 
                    && this.isGameEnd());
    }
    
    private bool isShooterHardEnd() {
        return ((save.SaveManager.instance.currentCampainSave.shootDifficulty == config.DifficultySetting.HARD) 
                    && this.isGameEnd());
    }
    
    /// <summary>
    /// True only when both the puzzle and the shooter difficulty are HARD and the game is finished;
    /// isGameEnd ends up evaluated twice.
    /// </summary>
    private bool isBothHardEnd() {
        return (this.isPuzzleHardEnd() 
                    && this.isShooterHardEnd());
    }
    
    /// <summary>
    /// These three checks require the named skill to still be at level 0 when the story is
    /// finished.
    /// </summary>
    private bool noHPUpgradeEnd() {
        return ((save.SaveManager.instance.currentCampainSave.skillLevels[Transcripted.gui.SkillEnum.LIFE_MAX] == 0) 
                    && this.isGameEnd());
    }
    
    private bool noShieldRadiusUpgradeEnd() {
        return ((save.SaveManager.instance.currentCampainSave.skillLevels[Transcripted.gui.SkillEnum.SHIELD_RADIUS] == 0) 
                    && this.isGameEnd());
    }
    
    private bool noDNASpeedUpgradeEnd() {
        return ((save.SaveManager.instance.currentCampainSave.skillLevels[Transcripted.gui.SkillEnum.DNA_SHOOT_SPEED] == 0) 
                    && this.isGameEnd());
    }
    
    /// <summary>
    /// Fails on the first skill below level 1. An empty skill table yields true.
    /// </summary>
    private bool allSkillsAtOne() {
        foreach (KeyValuePair<gui.SkillEnum, int> skill in save.SaveManager.instance.currentCampainSave.skillLevels) {
            if ((skill.Value < 1)) {
                return false;
            }
        }
        return true;
    }
    
    /// <summary>
    /// Each skill's level is compared to its own cap in SkillManager.skillMaxLevel, so skills with
    /// different maximums are handled individually.
    /// </summary>
    private bool allSkillsAtMax() {
        foreach (KeyValuePair<gui.SkillEnum, int> skill in save.SaveManager.instance.currentCampainSave.skillLevels) {
            if ((skill.Value < gui.SkillManager.skillMaxLevel[skill.Key])) {
                return false;
            }
        }
        return true;
    }
    
    /// <summary>
    /// Counts challenge levels whose best score reaches scoreThreshold[2], skipping "Challenge100"
    /// and any level that has no configuration. At least 5 such levels are needed, e.g. six
    /// qualifying entries of which one is "Challenge100" count as 5 and pass. The diamond variant
    /// below is identical except that it uses scoreThreshold[4].
    /// </summary>
    private bool allChallengeGold() {
        int count = 0;
        config.ChallengeLevelConf conf;
        foreach (KeyValuePair<String, config.LevelChallengeState> lvlchs in save.SaveManager.instance.globalSave.levelChallengeStates) {
            conf = config.ChallengeLevelConf.getConfForLevel(lvlchs.Key);
            if ((((lvlchs.Key != "Challenge100") 
                        && (conf != null)) 
                        && (lvlchs.Value.bestScore >= conf.scoreThreshold[2]))) {
                count++;
            }
        }
        return (count >= 5);
    }
    
    private bool allChallengeDiamond() {
        int count = 0;
        config.ChallengeLevelConf conf;
        foreach (KeyValuePair<String, config.LevelChallengeState> lvlchs in save.SaveManager.instance.globalSave.levelChallengeStates) {
            conf = config.ChallengeLevelConf.getConfForLevel(lvlchs.Key);
            if ((((lvlchs.Key != "Challenge100") 
                        && (conf != null)) 
                        && (lvlchs.Value.bestScore >= conf.scoreThreshold[4]))) {
                count++;
            }
        }
        return (count >= 5);
    }
    
    /// <summary>
    /// After the game is finished, every medal value of every story level must be at least 3. An
    /// empty medal table or level table passes.
    /// </summary>
    private bool allStoryGold() {
        if (!this.isGameEnd()) {
            return false;
        }
        foreach (KeyValuePair<String, config.LevelStoryState> lvlsts in save.SaveManager.instance.currentCampainSave.levelStoryStates) {
            foreach (KeyValuePair<levels.MedalsEnum, int> score in lvlsts.Value.bestScores) {
                if ((score.Value < 3)) {
                    return false;
                }
            }
        }
        return true;
    }
    
    /// <summary>
    /// Same walk as allStoryGold, with 5 as the required value for every medal.
    /// </summary>
    private bool allStoryDiamond() {
        if (!this.isGameEnd()) {
            return false;
        }
        foreach (KeyValuePair<String, config.LevelStoryState> lvlsts in save.SaveManager.instance.currentCampainSave.levelStoryStates) {
            foreach (KeyValuePair<levels.MedalsEnum, int> score in lvlsts.Value.bestScores) {
                if ((score.Value < 5)) {
                    return false;
                }
            }
        }
        return true;
    }
    
    /// <summary>
    /// A level that has no entry for the requested medal type counts as satisfied, so levels
    /// without that medal cannot block the campaign-wide checks. Otherwise the stored value must
    /// reach medalLevel.
    /// </summary>
    private bool isBestScoreUpToLevel(Dictionary<levels.MedalsEnum, int> score, levels.MedalsEnum medalType, int medalLevel) {
        if (!score.ContainsKey(medalType)) {
            return true;
        }
        return (score[medalType] >= medalLevel);
    }
    
    /// <summary>
    /// Gold variants require value 3 and diamond variants require value 5 for a single medal type
    /// (COMBO, TIME or DAMAGES_TAKEN) across all story levels, and only once the game is finished.
    /// </summary>
    private bool allStoryComboGold() {
        if (!this.isGameEnd()) {
            return false;
        }
        foreach (KeyValuePair<String, config.LevelStoryState> lvlsts in save.SaveManager.instance.currentCampainSave.levelStoryStates) {
            if (!this.isBestScoreUpToLevel(lvlsts.Value.bestScores, levels.MedalsEnum.COMBO, 3)) {
                return false;
            }
        }
        return true;
    }
    
    private bool allStoryComboDiamond() {
        if (!this.isGameEnd()) {
            return false;
        }
        foreach (KeyValuePair<String, config.LevelStoryState> lvlsts in save.SaveManager.instance.currentCampainSave.levelStoryStates) {
            if (!this.isBestScoreUpToLevel(lvlsts.Value.bestScores, levels.MedalsEnum.COMBO, 5)) {
                return false;
            }
        }
        return true;
    }
    
    private bool allStoryTimeGold() {
        if (!this.isGameEnd()) {
            return false;
        }
        foreach (KeyValuePair<String, config.LevelStoryState> lvlsts in save.SaveManager.instance.currentCampainSave.levelStoryStates) {
            if (!this.isBestScoreUpToLevel(lvlsts.Value.bestScores, levels.MedalsEnum.TIME, 3)) {
                return false;
            }
        }
        return true;
    }
    
    private bool allStoryTimeDiamond() {
        if (!this.isGameEnd()) {
            return false;
        }
        foreach (KeyValuePair<String, config.LevelStoryState> lvlsts in save.SaveManager.instance.currentCampainSave.levelStoryStates) {
            if (!this.isBestScoreUpToLevel(lvlsts.Value.bestScores, levels.MedalsEnum.TIME, 5)) {
                return false;
            }
        }
        return true;
    }
    
    private bool allStoryHPGold() {
        if (!this.isGameEnd()) {
            return false;
        }
        foreach (KeyValuePair<String, config.LevelStoryState> lvlsts in save.SaveManager.instance.currentCampainSave.levelStoryStates) {
            if (!this.isBestScoreUpToLevel(lvlsts.Value.bestScores, levels.MedalsEnum.DAMAGES_TAKEN, 3)) {
                return false;
            }
        }
        return true;
    }
    
    private bool allStoryHPDiamond() {
        if (!this.isGameEnd()) {
            return false;
        }
        foreach (KeyValuePair<String, config.LevelStoryState> lvlsts in save.SaveManager.instance.currentCampainSave.levelStoryStates) {
            if (!this.isBestScoreUpToLevel(lvlsts.Value.bestScores, levels.MedalsEnum.DAMAGES_TAKEN, 5)) {
                return false;
            }
        }
        return true;
    }
    
    /// <summary>
    /// Gated on 13 completed story levels rather than on the game's end, then requires DEFENSE 5 on
    /// every level that has a DEFENSE medal.
    /// </summary>
    private bool allStoryDefenseDiamond() {
        if ((save.SaveManager.instance.currentCampainSave.storyLevelCompleted < 13)) {
            return false;
        }
        foreach (KeyValuePair<String, config.LevelStoryState> lvlsts in save.SaveManager.instance.currentCampainSave.levelStoryStates) {
            if (!this.isBestScoreUpToLevel(lvlsts.Value.bestScores, levels.MedalsEnum.DEFENSE, 5)) {
                // The direct DEFENSE lookup is reached only when that key exists, because a
                // missing key already returned true from isBestScoreUpToLevel. The frame count
                // lets repeated log lines from successive update calls be told apart.
                UnityEngine.Debug.Log(((Time.frameCount + (" level name : " 
                                    + (lvlsts.Key + (" // " 
                                    + (lvlsts.Value.bestScores[levels.MedalsEnum.DEFENSE] + " >= 5")))))));
                return false;
            }
        }
        return true;
    }
    
    /// <summary>
    /// Reads the live level manager, so it is only true while a level whose macroShotTotal has
    /// reached at least 20 is loaded.
    /// </summary>
    private bool macro20() {
        return ((Main.ROOT.levelManager != null) 
                    && !(Main.ROOT.levelManager.macroShotTotal < 20));
    }
    
    /// <summary>
    /// The "as" cast yields null whenever the current level is not Story14, so this trigger and the
    /// five like it below can only pass while their own level is loaded, won, and its tracked flag
    /// never set.
    /// </summary>
    private bool lvls14_noSlowDown() {
        levels.Story14 lvl14 = (Main.ROOT.levelManager as levels.Story14);
        return (((lvl14 != null) 
                    && lvl14.isWon) 
                    && !lvl14.hasSlowDown);
    }
    
    private bool lvls17_noPoison() {
        levels.Story17 lvl17 = (Main.ROOT.levelManager as levels.Story17);
        return (((lvl17 != null) 
                    && lvl17.isWon) 
                    && !lvl17.hasBeenPoisoned);
    }
    
    private bool lvls8_noSackBlobKill() {
        levels.Story8 lvl8 = (Main.ROOT.levelManager as levels.Story8);
        return (((lvl8 != null) 
                    && lvl8.isWon) 
                    && !lvl8.sackBlobKilled);
    }
    
    private bool lvls25_noEMPShot() {
        levels.Story25 lvl25 = (Main.ROOT.levelManager as levels.Story25);
        return (((lvl25 != null) 
                    && lvl25.isWon) 
                    && !lvl25.avatarFireEMP);
    }
    
    private bool lvls12_noWebCross() {
        levels.Story12 lvl12 = (Main.ROOT.levelManager as levels.Story12);
        return (((lvl12 != null) 
                    && lvl12.isWon) 
                    && !lvl12.hasWebCrossed);
    }
    
    private bool lvls21_noDartCollision() {
        levels.Story21 lvl21 = (Main.ROOT.levelManager as levels.Story21);
        return (((lvl21 != null) 
                    && lvl21.isWon) 
                    && !lvl21.isDartCollision);
    }
    
    /// <summary>
    /// Story level numbers come from parsing lvlName after its first five characters, e.g. a name
    /// such as "Story16" gives 16, which passes the greater-than-15 test. Int32.Parse throws if
    /// those characters are not a number, so story level names must follow that shape. Also needs
    /// at least one combo of four or more in the level.
    /// </summary>
    private bool combo4_chapter4or5() {
        return (((Main.ROOT.levelManager != null) 
                    && (Main.ROOT.levelManager.type == levels.LevelType.STORY)) 
                    && ((Int32.Parse(Main.ROOT.levelManager.lvlName.Substring(5)) > 15) 
                    && !(Main.ROOT.levelManager.combo4AndOverTotal <= 0)));
    }
    
    /// <summary>
    /// Passes as soon as the current level reports isSuicideKilled.
    /// </summary>
    private bool suicide_kill() {
        return ((Main.ROOT.levelManager != null) 
                    && Main.ROOT.levelManager.isSuicideKilled);
    }
    
    /// <summary>
    /// Only in challenge levels, and only once the threat manager's current threat level is above
    /// 9.
    /// </summary>
    private bool challenge_wave10() {
        return (((Main.ROOT.levelManager != null) 
                    && (Main.ROOT.levelManager.type == levels.LevelType.CHALLENGE)) 
                    && (Main.ROOT.levelManager.threatManager.currentThreatLevel > 9));
    }
    
    /// <summary>
    /// Uses the same level number parsing as combo4_chapter4or5. It requires a story level numbered
    /// above 8 and a dna_critic_pop_num of at least 6, e.g. level 9 with 6 pops passes.
    /// </summary>
    private bool dna_critic_pop_6() {
        return (((Main.ROOT.levelManager != null) 
                    && (Main.ROOT.levelManager.type == levels.LevelType.STORY)) 
                    && ((Int32.Parse(Main.ROOT.levelManager.lvlName.Substring(5)) > 8) 
                    && !(Main.ROOT.levelManager.dna_critic_pop_num < 6)));
    }
    
    /// <summary>
    /// Singleton instance 
    /// </summary>
    private static readonly AchievementManager _instance = new AchievementManager();
}
}
