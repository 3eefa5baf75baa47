/*
 * Turns live level statistics into a medal level from 0 to 5 for each medal kind, by comparing
 * them with the five thresholds that StoryLevelConf gives for the level named at construction.
 * getScore dispatches on the medal to one getter. Each getter walks the thresholds from index 4
 * down to 0 and returns index + 1 for the first one the statistic meets, or 0 if it meets none.
 * The combo getter reads combo_score, which only builds up through addCombo calls. The other
 * getters read the level manager or the avatar through Main.ROOT at the moment they are called.
 */
using System.Collections.Generic;
using Transcripted.config;
using UnityEngine;

namespace Transcripted.levels
{
	public class ScoreManager
	{
		
		/// <summary>
		/// Count of combos recorded at each combo level 0 to 4, filled by addCombo.
		/// </summary>
		public int[] comboDetails;
		public Dictionary<MedalsEnum, int[]> score_threshold_list;
		
		/// <summary>
		/// Points that addCombo adds for combo levels 0 to 4; a level 0 combo is counted in
		/// comboDetails but scores nothing.
		/// </summary>
		static int[] combo_level_values = new int[] { 0, 1, 2, 4, 6 } ;
		public int combo_score = 0;
		
		
		
		
		public ScoreManager (string p_levelName)
		{
			this.comboDetails = new int[5];
			// Each medal's array is read at indexes 0 to 4, so it needs at least five entries; a
			// medal missing from the dictionary makes its getter throw KeyNotFoundException.
			this.score_threshold_list = StoryLevelConf.getConfForLevel(p_levelName).scoreThreshold;
		}
		
		public int getScore(MedalsEnum p_medal)
		{
			switch(p_medal)
			{
			case MedalsEnum.TIME:
				return getTimeScoreLevel();
			case MedalsEnum.COMBO:
				return getComboScoreLevel();
			case MedalsEnum.DAMAGES_TAKEN:
				return getDamagesTakenScoreLevel();
			case MedalsEnum.THREAT:
				return getThreatScoreLevel();
			case MedalsEnum.DEFENSE:
				return getDefenseScoreLevel();
			case MedalsEnum.UPGRADES:
				return getUpgradesScoreLevel();
			default:
				Debug.LogError("Pas de methode de calcul de score pour : "+p_medal);
				return 0;
			}
		}
		
		public int getTimeScoreLevel()
		{
			// Lower time is better here, so the test is <=. With thresholds {300, 240, 180, 120,
			// 90} and timeSpent 150, indexes 4 and 3 fail and index 2 passes, giving level 3.
			for(int i  = 4; i >= 0; i--)
			{
				if(Main.ROOT.levelManager.timeSpent <= this.score_threshold_list[MedalsEnum.TIME][i])
					return i + 1;
			}
			return 0;
		}
		
		
		
		public void addCombo(int p_comboLevel)
		{
			// p_comboLevel must be 0 to 4, or both arrays throw IndexOutOfRangeException. For
			// example, addCombo(3) counts one combo at level 3 and adds 4 points.
			this.comboDetails[p_comboLevel]++;
			this.combo_score += combo_level_values[p_comboLevel];
		}
		
		public int getComboScoreLevel()
		{
			for(int i = 4; i >= 0; i--)
			{
				if(this.combo_score >= this.score_threshold_list[MedalsEnum.COMBO][i])
					return i + 1;
			}
			return 0;
		}
		
		public int getThreatScoreLevel()
		{
			for(int i = 4; i >= 0; i--)
			{
				if(Main.ROOT.levelManager.threatManager.currentThreatLevel >= this.score_threshold_list[MedalsEnum.THREAT][i])
					return i + 1;
			}
			return 0;
		}
		
		public int getDamagesTakenScoreLevel()
		{
			// Share of HP left, from 0 to 100: 30 HP out of 120 gives 25.
			float percent = 100 * ((float)Main.ROOT.avatar.HP)/((float)Main.ROOT.avatar.maxHP);
			for(int i = 4; i >= 0; i--)
			{
				if(percent >= this.score_threshold_list[MedalsEnum.DAMAGES_TAKEN][i])
					return i + 1;
			}
			return 0;
		}
		
		public int getDefenseScoreLevel()
		{
			for(int i = 4; i >= 0; i--)
			{
				if(Main.ROOT.levelManager.completion <= this.score_threshold_list[MedalsEnum.DEFENSE][i])
					return i + 1;
			}
			return 0;
		}
		
		public int getUpgradesScoreLevel()
		{
			// Each satellite counts as three upgrade levels: 5 weapon levels plus 2 satellites
			// give 11.
			int upgs = Main.ROOT.avatar.weaponsTotalLevels + Main.ROOT.avatar.currentSatNum * 3;
			for(int i = 4; i >= 0; i--)
			{
				if(upgs >= this.score_threshold_list[MedalsEnum.UPGRADES][i])
					return i + 1;
			}
			
			return 0;
		}
	}
}
