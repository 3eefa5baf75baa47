/*
 * Keeps the game's achievements in step with the Steam stats service through the ManagedSteam
 * wrapper. Start hooks the stats callbacks, requests current stats and publishes the instance, but
 * only when Steam is present and the user is logged on. UserStatsReceived then fills
 * achievementStatus with each known achievement's earned flag. Names queued by unlockAchievement,
 * SyncWithGlobalSave or the debug buttons are sent one per Update, and each store callback re-arms
 * processing while the queue is not empty.
 */
using UnityEngine;

using ManagedSteam;
using CallbackStructures = ManagedSteam.CallbackStructures;
using SteamTypes = ManagedSteam.SteamTypes;

using System.Collections.Generic;
using Vectrosity;
using Transcripted.save;

namespace Transcripted.steam
{
	class SteamStatsAchievements : MonoBehaviour {
		/// <summary>
		/// Set only by Start after the logged-on Steam check; stays unset otherwise.
		/// </summary>
		public static SteamStatsAchievements instance;

		private int intData = 0;
		private float floatData = 0;
		private bool achievmentUpdateRequired;
		/// <summary>
		/// Queue of names waiting to be sent. It is created in Start, so it is null if Start
		/// returned early.
		/// </summary>
		private List<string> unlockedAchievementName;
		/// <summary>
		/// Earned flag per achievement name, filled once when stats first arrive; Update and the
		/// debug panel look names up here.
		/// </summary>
		private Dictionary<string,bool> achievementStatus;

		public void unlockAchievement(string p_name)
		{
			// Names already waiting are ignored, but a name that has already been processed can be
			// queued again.
			if(unlockedAchievementName.Contains(p_name))
			{
				return;
			}
			achievmentUpdateRequired = true;
			unlockedAchievementName.Add(p_name);
		}

		private void Start()
		{
			if(SteamManager.SteamInterface == null || !SteamManager.SteamInterface.User.IsLoggedOn())
			{
				return;
			}

			IStats stats = SteamManager.SteamInterface.Stats;

			// The handlers are attached before the request is made, so the reply reaches
			// UserStatsReceived.
			stats.UserStatsReceived += UserStatsReceived;
			stats.UserStatsStored += UserStatsStored;

			Debug.Log("stats.RequestCurrentStats();");
			stats.RequestCurrentStats();

			if(unlockedAchievementName == null)
			{
				unlockedAchievementName = new List<string>();
			}

			instance = this;
		}

		private void UserStatsReceived(CallbackStructures.UserStatsReceived value)
		{
			Debug.Log("UserStatsReceived!");
			// Callbacks for other app IDs are ignored, and a failed download leaves
			// achievementStatus unset.
			if (value.GameID == SteamManager.SteamInterface.AppID)
			{
				if (value.Result != SteamTypes.Result.OK)
				{
					Debug.LogError("Failed to download stats.");
					return;
				}

				IStats stats = SteamManager.SteamInterface.Stats;

				if(achievementStatus == null)
				{
					achievementStatus = initAchievementList();
				}

				// Storing here raises UserStatsStored, which starts processing any names queued
				// before the stats arrived.
				stats.StoreStats();
			}
		}

		private void UserStatsStored(CallbackStructures.UserStatsStored value)
		{
			if (value.GameID == SteamManager.SteamInterface.AppID)
			{
				if (value.Result == SteamTypes.Result.OK)
				{
					Debug.Log("Stats saved to the server successfully.");
				}
				else
				{
					Debug.LogWarning("Failed to save stats to the server.");
				}
				
				// Re-arms Update after each store, so a queue of several names drains one per
				// store round trip.
				if(unlockedAchievementName.Count > 0)
				{
					achievmentUpdateRequired = true;
				}
			}
		}

		void Update()
		{
			if( achievmentUpdateRequired)
			{
				achievmentUpdateRequired = false;

				if(unlockedAchievementName.Count == 0)
				{
					return;
				}

				IStats stats = SteamManager.SteamInterface.Stats;

				// The queued name must be a key of achievementStatus, that is one of the names in
				// initAchievementList, and stats must already have been received; otherwise this
				// lookup fails.
				if(achievementStatus[unlockedAchievementName[0]])
				{
					// An already earned achievement is cleared only when running in the editor, so
					// the debug buttons toggle it; in a build the entry is dropped and the next one
					// is sent.
					if(Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor)
					{
						unlockedAchievementName.RemoveAt(0);
						achievmentUpdateRequired = unlockedAchievementName.Count > 0;
						return;
					}

					if(stats.ClearAchievement(unlockedAchievementName[0]))
					{
						achievementStatus[unlockedAchievementName[0]] = false;
						stats.StoreStats();
					}
				}
				else
				{
					// On success the earned flag is read back from Steam rather than assumed, and
					// then stored; the store callback carries on with the queue.
					if(stats.SetAchievement(unlockedAchievementName[0]))
					{
						Debug.Log("Unlocked : " + unlockedAchievementName[0] + " Succeed!!");

						bool l_isEarned;
						stats.GetAchievement(unlockedAchievementName[0], out l_isEarned);
						achievementStatus[unlockedAchievementName[0]]  = l_isEarned;
						stats.StoreStats();
					}
					else
					{
						// On failure the name is still removed below and the flag is not re-armed,
						// so the remaining names wait for the next unlock or store callback.
						Debug.LogWarning("Failed to unlocked : " + unlockedAchievementName[0]);
					}
				}
				// The head is removed on every path that reaches here, whether or not the Steam
				// call succeeded.
				unlockedAchievementName.RemoveAt(0);
			}
		}

		void OnGUI()
		{
			// The panel shows in debug mode, and also whenever Main.ROOT is null.
			if(Main.ROOT != null && !Main.ROOT.debugMode)
			{
				return;
			}

			int i = 0;
			if(achievementStatus != null)
			{
				foreach(KeyValuePair<string,bool> p in achievementStatus)
				{
					// Twenty rows per column, with columns 400 pixels apart. Both coordinates use
					// the same i because i++ returns the old value. Example: the 24th entry, i =
					// 23, lands at x 450, y 170.
					displayAchievementStatus(p.Key, 50 + i/20 * 400, 80 + (i++%20) * 30);
				}
			}
		}

		private void addAchievementToDic(Dictionary<string,bool> p_dic, string p_key)
		{
			IStats stats = SteamManager.SteamInterface.Stats;
			bool l_isEarned = false;
			stats.GetAchievement(p_key, out l_isEarned);
			// Dictionary.Add throws on a repeated key, so each name may appear only once in
			// initAchievementList.
			p_dic.Add(p_key, l_isEarned);
		}

		private void displayAchievementStatus(string p_name, int p_x, int p_y)
		{
			if(GUI.Button(new Rect(p_x, p_y, 250, 30), p_name))
			{
				// unlockAchievement also sets the flag, and the name goes through the same queue
				// as a real unlock.
				achievmentUpdateRequired = true;
				unlockAchievement(p_name);
			}
			// Names missing from the dictionary show as locked.
			GUI.Label(new Rect(p_x + 300, p_y, 150, 30), achievementStatus.ContainsKey(p_name) && achievementStatus[p_name] ? "unlocked" : "locked");
		}

		/// <summary>
		/// Any missing piece is logged and ends the sync. Otherwise every achievement earned in the
		/// global save but not yet earned on Steam is queued. Save keys absent from
		/// achievementStatus are skipped.
		/// </summary>
		internal void SyncWithGlobalSave()
		{
			if(SaveManager.instance == null)
			{
				Debug.LogError("SaveManager.instance IS NULL");
				return;
			}

			if(SaveManager.instance.globalSave == null)
			{
				Debug.LogError("globalSave IS NULL");
				return;
			}

			if(SaveManager.instance.globalSave.achievementList == null)
			{
				Debug.LogError("achievementList IS NULL");
				return;
			}

			if(achievementStatus == null)
			{
				Debug.LogError("achievementStatus IS NULL");
				return;
			}

			foreach(KeyValuePair<string,Achievement> p in SaveManager.instance.globalSave.achievementList)
			{
				Achievement ach = p.Value;
				if(ach == null)
				{
					Debug.LogError("ach[" + p.Key + "] IS NULL");
					continue;
				}

				if(ach.isEarned && achievementStatus.ContainsKey(p.Key) && !achievementStatus[p.Key])
				{
					unlockAchievement(p.Key);
				}
			}
		}

		/// <summary>
		/// The fixed set of achievement API names that are tracked; queued names outside this set
		/// cannot be looked up by Update.
		/// </summary>
		private Dictionary<string, bool> initAchievementList()
		{
			Dictionary<string, bool> l_dic = new Dictionary<string, bool>();
			addAchievementToDic(l_dic, "ACH_END_CHAP_1");
			addAchievementToDic(l_dic, "ACH_END_CHAP_2");
			addAchievementToDic(l_dic, "ACH_END_CHAP_3");
			addAchievementToDic(l_dic, "ACH_END_CHAP_4");
			addAchievementToDic(l_dic, "ACH_END_GAME");

			addAchievementToDic(l_dic, "ACH_PUZZLE_HARD_END");
			addAchievementToDic(l_dic, "ACH_SHOOTER_HARD_END");
			addAchievementToDic(l_dic, "ACH_BOTH_HARD_END");

			addAchievementToDic(l_dic, "ACH_NOSK_HP_END");
			addAchievementToDic(l_dic, "ACH_NOSK_DNASPEED_END");
			addAchievementToDic(l_dic, "ACH_NOSK_SHIELDRAD_END");

			addAchievementToDic(l_dic, "ACH_ALL_SKILLS_1");
			addAchievementToDic(l_dic, "ACH_ALL_SKILLS_MAX");
			addAchievementToDic(l_dic, "ACH_ALL_GOLD_STORY");
			addAchievementToDic(l_dic, "ACH_ALL_DIAMS_STORY");
			addAchievementToDic(l_dic, "ACH_ALL_COMBO_GOLD_STORY");
			addAchievementToDic(l_dic, "ACH_ALL_COMBO_DIAMS_STORY");
			addAchievementToDic(l_dic, "ACH_ALL_TIME_GOLD_STORY");
			addAchievementToDic(l_dic, "ACH_ALL_TIME_DIAMS_STORY");
			addAchievementToDic(l_dic, "ACH_ALL_LIFE_GOLD_STORY");
			addAchievementToDic(l_dic, "ACH_ALL_LIFE_DIAMS_STORY");
			addAchievementToDic(l_dic, "ACH_ALL_GOLD_CHALLENGE");
			addAchievementToDic(l_dic, "ACH_ALL_DIAMS_CHALLENGE");
			addAchievementToDic(l_dic, "ACH_ALL_DEFENSE_DIAMS_STORY");

			addAchievementToDic(l_dic, "ACH_MACRO_20");

			addAchievementToDic(l_dic, "ACH_LS14_NOSLOWDOWN");
			addAchievementToDic(l_dic, "ACH_LS17_NOPOISON");
			addAchievementToDic(l_dic, "ACH_LS8_NOSACKKILL");
			addAchievementToDic(l_dic, "ACH_LS25_NOEMPSHOT");
			addAchievementToDic(l_dic, "ACH_LS12_NOWEBCROSS");
			addAchievementToDic(l_dic, "ACH_LS21_NODARTCOLLISION");

			addAchievementToDic(l_dic, "ACH_COMBO4_CHAP4_5");

			addAchievementToDic(l_dic, "ACH_SUICIDE_KILL");

			addAchievementToDic(l_dic, "ACH_CHALLENGE_WAVE10");

			addAchievementToDic(l_dic, "ACH_DNA_CRIT_6");

			return l_dic;
		}
	}
}
