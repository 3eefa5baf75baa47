/*
 * Keeps the game's save files on disk and mirrors them to Steam Cloud, with one shared instance
 * created when the type is first used. init must run before the other members, because it sets the
 * Steam user id, picks the Saves/SetN folder, fills every path and loads globalSave and then
 * currentCampainSave. The global save and the campaign slots are each written to a local file and,
 * when Steam Cloud is enabled, to a fixed cloud name. If both a local and a cloud global save
 * exist, the one with the higher saveNum wins, and a newer cloud copy pulls the slots down over
 * the local ones. A serialization binder at the end limits which types a save may deserialize
 * into.
 */
#region Using Directives

using UnityEngine;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

using Debug=UnityEngine.Debug;

using Transcripted.config;
using Transcripted.steam;

using Object = UnityEngine.Object;

#endregion

namespace Transcripted.save
{
    #region SaveManager

    internal class SaveManager
    {
        /// <summary>
        /// Set by init to the Steam ID as decimal text, or to an empty string when Steam is missing
        /// or not logged on; getSaveSetIndex compares it with the id stored in each set's global
        /// save.
        /// </summary>
        public string steam_user_id;

        /// <summary>
        /// Flat legacy folder; updateOldSaves moves matching files out of it into DefaultSaveDir,
        /// the Set0 folder.
        /// </summary>
        public string OldSaveDir;
        public string DefaultSaveDir;
        public string SaveDir;
        public string SaveBackupDir;

        /// <summary>
        /// CampainSavePath and SteamCampainSavePath are format templates whose {0} is the one-based
        /// slot number; the two Steam paths are names inside Steam Cloud storage, not disk paths.
        /// </summary>
        public string GlobalSavePath;
        public string CampainSavePath;
        public string SteamGlobalSavePath;
        public string SteamCampainSavePath;

		/// <summary>
		/// Latch that limits SteamSyncIfNeeded to one achievement sync per run.
		/// </summary>
		public bool isSteamSynchronized = false;

        private static readonly SaveManager _instance = new SaveManager();

        /// <summary>
        /// The N of the Saves/SetN folder chosen by init.
        /// </summary>
        public int Save_Set_Index;

        public GlobalSave globalSave;
        public AvatarConfSet currentCampainSave;

        public static SaveManager instance
        {
			get
			{
				return _instance;
			}
        }

        private void SteamSync()
		{
            if (SteamManager.SteamInterface == null) { return; }

			SteamManager.SteamInterface.User.IsLoggedOn();
		}

        /// <summary>
        /// On Windows the base is LocalApplicationData; elsewhere it is the user profile plus
        /// "/Application Support" with any "/Documents" changed to "/Library", so a profile of
        /// "/home/u" gives "/home/u/Application Support/Transcripted".
        /// </summary>
        private string platformDependentSaveFolderPath
        {
            get
            {
                string path = "";

                if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
                {
                    path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                } else {
                    path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile) + "/Application Support";

                    // replace the "Documents" in the path with "Library"
                    path = path.Replace(@"/Documents", @"/Library");
                }

                path += "/Transcripted";

                return path;
            }
        }

        /// <summary>
        /// Only the two legacy folders are set here; the remaining paths depend on the set index,
        /// which init computes later.
        /// </summary>
        private SaveManager()
        {
            OldSaveDir = platformDependentSaveFolderPath + "/Saves";
            DefaultSaveDir = platformDependentSaveFolderPath + "/Saves/Set0";
        }

        /// <summary>
        /// Moves each file directly inside OldSaveDir whose path contains the OS user name followed
        /// by "_" into Set0, keeping the name from that point on. An existing file of that name is
        /// deleted first so the move cannot fail on it. Returns true if at least one file moved.
        /// Example: ".../Saves/u_Save.cjc" becomes ".../Saves/Set0/u_Save.cjc".
        /// </summary>
        public bool updateOldSaves()
        {
            bool hasBeenUpdated = false;

            if (!Directory.Exists(OldSaveDir))
            {
                Directory.CreateDirectory(OldSaveDir);
            }
            
            string[] files = Directory.GetFiles(OldSaveDir);
            if(files.Length == 0)
            {
                return hasBeenUpdated;
            }
            
            int userNameIndex;
            string filename;
            string newOldSavePath;
            
            foreach (string path in files)
            {
                userNameIndex = path.IndexOf(System.Environment.UserName + "_");
                if (userNameIndex >= 0)
                {
                    if (!Directory.Exists(DefaultSaveDir))
                    {
                        Directory.CreateDirectory(DefaultSaveDir);
                    }
                    
                    filename = path.Substring(userNameIndex);
                    newOldSavePath = DefaultSaveDir + "/" + filename;
                    if (File.Exists(newOldSavePath))
                    {
                        File.Delete(newOldSavePath);
                    }
                    
                    Debug.Log("MOVE : "+path+" TO : "+newOldSavePath);
                    File.Move(path, newOldSavePath);

                    hasBeenUpdated = true;
                }
            }
            return hasBeenUpdated;
        }
        
        /// <summary>
        /// Without a logged-on Steam user this returns set 0. Otherwise it walks Set0, Set1 and so
        /// on while a global save exists there, and returns the first set whose stored id equals
        /// steam_user_id. A save with no stored id is first claimed for the current user, written
        /// locally and to the cloud, and so matches at once. If no set matches, the loop stops at
        /// the first index with no global save, which is a fresh set. Example: Set0 belongs to
        /// another id and Set1 is absent, giving 1.
        /// </summary>
        public int getSaveSetIndex()
        {
            int currentSaveIndex = 0;

            if (SteamManager.SteamInterface == null || !SteamManager.SteamInterface.User.IsLoggedOn())
            {
                Debug.Log("CANT INIT STEAM PLUGIN!");
                return currentSaveIndex;
            }

            string currentSaveDir = platformDependentSaveFolderPath + "/Saves/Set" + currentSaveIndex;
            string globalsavepath = currentSaveDir + "/" + System.Environment.UserName + "_Save.cjc";
            while (File.Exists(globalsavepath))
            {
                GlobalSave testSave = GlobalSave.Load(globalsavepath);
                if(testSave.steam_user_id == null || testSave.steam_user_id.Length == 0)
                {
                    testSave.steam_user_id = steam_user_id;
                    testSave.Save(globalsavepath);
                    SteamManager.SteamInterface.Cloud.Write(this.SteamGlobalSavePath, testSave.ToByteArray());
                }

                if (testSave.steam_user_id != steam_user_id)
                {
                    Debug.Log(testSave.steam_user_id + " !=  " + steam_user_id);
                }
                else
                {
                    Debug.Log("testSave.steam_user_id MATCH steam_user_id " + testSave.steam_user_id + " ==  " + steam_user_id);
                    return currentSaveIndex;                                        
                }                    
                //Save found but steam id is not the same....
                ++currentSaveIndex;
                currentSaveDir = platformDependentSaveFolderPath + "/Saves/Set" + currentSaveIndex;
                globalsavepath = currentSaveDir + "/" + System.Environment.UserName + "_Save.cjc";
            }
            return currentSaveIndex;
        }

        /// <summary>
        /// The order matters: the user id must exist before getSaveSetIndex compares it, legacy
        /// files are moved first so they count as Set0, and the paths can only be built once the
        /// index is known.
        /// </summary>
        public void init()
        {
            if (SteamManager.SteamInterface == null || !SteamManager.SteamInterface.User.IsLoggedOn())
            {
                steam_user_id = "";
            } else {
                steam_user_id = SteamManager.SteamInterface.User.GetSteamID().AsUInt64.ToString();
            }            
            updateOldSaves();
            // Must be set before getSaveSetIndex, which may write a claimed global save to the
            // cloud under this name.
            SteamGlobalSavePath = "/Saves/Save.cjc";
            Save_Set_Index = getSaveSetIndex();
            Debug.LogWarning("LOADING SAVE SET : "+Save_Set_Index);
            
            SaveDir = platformDependentSaveFolderPath + "/Saves/Set"+Save_Set_Index;
            SaveBackupDir = SaveDir + "/Backup";
            GlobalSavePath = SaveDir + "/" + System.Environment.UserName + "_Save.cjc";
            CampainSavePath = SaveDir + "/" + System.Environment.UserName + "_Slot{0}.cjc";
            SteamCampainSavePath = "/Saves/Slot{0}.cjc";
            
            if (!Directory.Exists(SaveDir))
            {
                Directory.CreateDirectory(SaveDir);
            }
            
            // The global save is loaded first because the campaign file path is built from its
            // currentCampainSlot.
            globalSave = getGlobalSaveFromFile();
            currentCampainSave = getCurrentCampainConfSetFromFile();
        }

        /// <summary>
        /// Requires globalSave to be loaded; with slot 2 this gives ".../Saves/SetN/u_Slot2.cjc".
        /// </summary>
        public string currentCampainFilePath
        {
            get
            {
                return string.Format(CampainSavePath, globalSave.currentCampainSlot);
            }
        }

        public string currentSteamCampainFilePath
        {
            get
            {
                return string.Format(SteamCampainSavePath, globalSave.currentCampainSlot);
            }
        }

        /// <summary>
        /// Moves every user-prefixed file in SaveDir into Backup, replacing older backups, so the
        /// local copies are set aside. It then reads each cloud slot from 1 to 4 that exists,
        /// passes it to the hint manager and writes it to the matching local slot path. A slot that
        /// is missing from the cloud survives only in Backup.
        /// </summary>
        public void copyAllSteamSavesToLocal()
        {
            string[] files = Directory.GetFiles(SaveDir);
            
            if (!Directory.Exists(SaveBackupDir))
            {
                Directory.CreateDirectory(SaveBackupDir);
            }
            
            int userNameIndex;
            string filename;
            string newOldSavePath;
            
            foreach (string path in files)
            {
                userNameIndex = path.IndexOf(System.Environment.UserName + "_");
                if (userNameIndex >= 0)
                {
                    filename = path.Substring(userNameIndex);
                    newOldSavePath = SaveBackupDir + "/" + filename;
                    if (File.Exists(newOldSavePath))
                    {
                        File.Delete(newOldSavePath);
                    }
                    
                    Debug.Log("MOVE : "+path+" TO : "+newOldSavePath);
                    File.Move(path, newOldSavePath);
                }
            }
            
            byte[] buffer;

            // Slot numbers are one-based here, matching the currentCampainSlot - 1 indexing in
            // saveCampain.
            for (int i = 1; i <= 4; i++)
            {
                string filePath = string.Format(SteamCampainSavePath, i);
                if (SteamManager.SteamInterface.Cloud.Exists(filePath))
                {
                    // The buffer is sized from the cloud file's reported size so that Read fills
                    // it with the whole file.
                    buffer = new byte[SteamManager.SteamInterface.Cloud.GetSize(filePath)];
                    SteamManager.SteamInterface.Cloud.Read(filePath, buffer);

                    AvatarConfSet avatarConf = AvatarConfSet.LoadFromByteArray(buffer);
                    if (Debug.isDebugBuild)
                    {
                        Debug.Log("SLOT : "+i + " // LEVELS : " + avatarConf.currentStoryLevel);
                    }

                    #region LOAD HINT STATE
                    Main.ROOT.hintManager.loadHintStates(avatarConf);
                    #endregion

                    avatarConf.Save(string.Format(CampainSavePath, i));
                }
            }
        }

        /// <summary>
        /// Makes sure the returned global save has a "Challenge100" entry, whether it was loaded or
        /// newly created. The added entry is in memory only until the next saveGlobal.
        /// </summary>
        public GlobalSave getGlobalSaveFromFile()
        {
            GlobalSave p_ret = _getGlobalSaveFromFile();
            if (!p_ret.levelChallengeStates.ContainsKey("Challenge100"))
                p_ret.addLevelState("Challenge100");
            return p_ret;
        }

        /// <summary>
        /// When both saves exist, cloud wins only if its saveNum is strictly higher; for example,
        /// cloud 7 against local 5 pulls the slots down and overwrites the local global file, while
        /// a tie keeps the local one. With only a cloud save, it pulls the slots, stamps the
        /// current user id if the save has none, and writes the save back locally and to the cloud.
        /// With neither, it creates a new save on slot 1.
        /// </summary>
        private GlobalSave _getGlobalSaveFromFile()
        {
            GlobalSave localSave = null;
            GlobalSave steamSave = getSteamGlobalSave();
            if (File.Exists(GlobalSavePath))
            {
                localSave = GlobalSave.Load(GlobalSavePath);
            }

            if (localSave != null && steamSave != null)
            {
                Debug.Log("CLOUD VERIF// steamSave.saveNum : " + steamSave.saveNum + " // localSave.saveNum: " + localSave.saveNum);
                if (steamSave.saveNum > localSave.saveNum)
                {
                    copyAllSteamSavesToLocal();
                    steamSave.Save(GlobalSavePath);
                    SteamManager.SteamInterface.Cloud.Write(this.SteamGlobalSavePath, steamSave.ToByteArray());
                    return steamSave;
                }
                return localSave;
            }
            else if (localSave != null)
            {
                return localSave;
            }
            else
            {
                if (steamSave != null)
                {
                    copyAllSteamSavesToLocal();
                    if (string.IsNullOrEmpty(steamSave.steam_user_id))
                    {
                        Debug.Log("Steam Save has no steam_user_id, NOW it's: " + this.steam_user_id);
                        steamSave.steam_user_id = steam_user_id;
                    }
                    Debug.Log("SAVING STEAM CLOUD GLOBAL SAVE TO : " + GlobalSavePath);
                    steamSave.Save(GlobalSavePath);
                    SteamManager.SteamInterface.Cloud.Write(this.SteamGlobalSavePath, steamSave.ToByteArray());
                    return steamSave;
                }
                // Create new one
                GlobalSave localSave2 = new GlobalSave();
                localSave2.currentCampainSlot = 1;
                localSave2.Save(GlobalSavePath);
                // The same guard appears before every cloud write: Steam present, user logged on,
                // and cloud enabled for both the account and the application.
                if (SteamManager.SteamInterface != null && SteamManager.SteamInterface.User.IsLoggedOn()
                    && SteamManager.SteamInterface.Cloud.IsEnabledForAccount() && SteamManager.SteamInterface.Cloud.IsEnabledForApplication())
                {
                    SteamManager.SteamInterface.Cloud.Write(this.SteamGlobalSavePath, localSave2.ToByteArray());
                }
                return localSave2;
            }
        }

            /// <summary>
            /// Always writes the local file; the cloud copy is written only when the Steam guard
            /// passes.
            /// </summary>
            public void saveGlobal()
            {
                globalSave.Save(GlobalSavePath);
                if (SteamManager.SteamInterface != null && SteamManager.SteamInterface.User.IsLoggedOn()
                    && SteamManager.SteamInterface.Cloud.IsEnabledForAccount() && SteamManager.SteamInterface.Cloud.IsEnabledForApplication())
                {
                    SteamManager.SteamInterface.Cloud.Write(this.SteamGlobalSavePath, globalSave.ToByteArray());
                }
                return;
            }
            
            /// <summary>
            /// Writes the current slot, then copies its difficulty flag, completed-level count and
            /// both difficulties into the global save's per-slot arrays at index slot - 1 (slot 1
            /// is index 0), then saves the global file so the slot summary stays in step with the
            /// slot file. currentCampainSlot must be at least 1.
            /// </summary>
            public void saveCampain()
            {
                // save the current campain information
                currentCampainSave.Save(currentCampainFilePath);
                if (SteamManager.SteamInterface != null && SteamManager.SteamInterface.User.IsLoggedOn()
                    && SteamManager.SteamInterface.Cloud.IsEnabledForAccount() && SteamManager.SteamInterface.Cloud.IsEnabledForApplication())
                {
                    SteamManager.SteamInterface.Cloud.Write(this.currentSteamCampainFilePath, currentCampainSave.ToByteArray());
                }
                globalSave.slot_isDifficultySetted[globalSave.currentCampainSlot - 1] = currentCampainSave.isDifficultySetted;
                globalSave.slot_storyLevelCompleted[globalSave.currentCampainSlot - 1] = currentCampainSave.storyLevelCompleted;
                globalSave.slot_puzzleDifficulty[globalSave.currentCampainSlot - 1] = currentCampainSave.puzzleDifficulty;
                globalSave.slot_shootDifficulty[globalSave.currentCampainSlot - 1] = currentCampainSave.shootDifficulty;

                // save the global informations
                saveGlobal();

                return;
            }

            /// <summary>
            /// Replaces slot p_slot with a new AvatarConfSet, locally and in the cloud. In the
            /// global summary it clears only the difficulty flag and the completed count, leaving
            /// both difficulty values as they were. The new set becomes current only when p_slot is
            /// the slot in use. The method then saves the global file, tears down any running level
            /// and opens the profile menu.
            /// </summary>
            public void resetSlot(int p_slot)
            {
                // reset the save Slot
                AvatarConfSet save = new AvatarConfSet();
                string savePath = string.Format(CampainSavePath, p_slot);

                #region LOAD HINT STATE
                Main.ROOT.hintManager.loadHintStates(save);
                #endregion

                save.Save(savePath);
                if (SteamManager.SteamInterface != null && SteamManager.SteamInterface.User.IsLoggedOn()
                    && SteamManager.SteamInterface.Cloud.IsEnabledForAccount() && SteamManager.SteamInterface.Cloud.IsEnabledForApplication())
                {
                    SteamManager.SteamInterface.Cloud.Write(string.Format(this.SteamCampainSavePath, p_slot), save.ToByteArray());
                }
                globalSave.slot_isDifficultySetted[p_slot - 1] = false;

                globalSave.slot_storyLevelCompleted[p_slot - 1] = 0;

                if (p_slot == globalSave.currentCampainSlot)
                {
                    currentCampainSave = save;
                }

                // reset the global information
                Main.ROOT.currentAvatarConfSet = currentCampainSave;
                // instance is this same object, so this saves the globalSave just updated.
                SaveManager.instance.saveGlobal();

                // before going back, clear the socket of all informations

                if (Main.ROOT.levelManager != null)
                {
                    Main.ROOT.levelManager.clear();
                    Main.ROOT.levelManager.clearArmageddonSurvivors();
                    // Cleared and then dropped, so later code sees no level in progress.
                    Main.ROOT.levelManager = null;
                }

                // ... then go back to the menu
                Main.ROOT.menu.startProfileMenu(null);

                return;
            }

            /// <summary>
            /// The slot number is switched first because currentCampainFilePath is derived from it;
            /// the slot is then loaded, or created if it has no file. saveCampain at the end
            /// persists both the new current slot in the global save and that slot's summary.
            /// </summary>
            internal AvatarConfSet loadCampainSlot(int p_slot)
            {
                globalSave.currentCampainSlot = p_slot;
                currentCampainSave = getCurrentCampainConfSetFromFile();

                #region LOAD HINT STATE
                Main.ROOT.currentAvatarConfSet = currentCampainSave;

                // clear the socket of all informations
                if (Main.ROOT.levelManager != null)
                {
                    Main.ROOT.levelManager.clear();
                    Main.ROOT.levelManager.clearArmageddonSurvivors();
                    Main.ROOT.levelManager = null;
                }

                // Called with null once the new set has been published on Main.ROOT.
                Main.ROOT.hintManager.loadHintStates(null);
                #endregion

                saveCampain();

                return currentCampainSave;
            }

            /// <summary>
            /// Returns null when Steam is missing, the user is not logged on, the cloud is disabled
            /// for the account or the application, or no global save exists there; otherwise it
            /// deserializes the whole cloud file.
            /// </summary>
            internal GlobalSave getSteamGlobalSave()
            {
                if (SteamManager.SteamInterface == null || !SteamManager.SteamInterface.User.IsLoggedOn()) { return null; }

                if (SteamManager.SteamInterface.Cloud.IsEnabledForAccount() && SteamManager.SteamInterface.Cloud.IsEnabledForApplication())
                {
                    if (SteamManager.SteamInterface.Cloud.Exists(this.SteamGlobalSavePath))
                    {
                        byte[] buffer = new byte[SteamManager.SteamInterface.Cloud.GetSize(this.SteamGlobalSavePath)];
                        SteamManager.SteamInterface.Cloud.Read(this.SteamGlobalSavePath, buffer);

                        GlobalSave steamSave = GlobalSave.LoadFromByteArray(buffer);
                        return steamSave;
                    }
                }
                return null;
            }

            /// <summary>
            /// Loads globalSave lazily if it is still null, since the file path needs its current
            /// slot. A missing slot file produces a new set stamped with the slot number, written
            /// locally and, when the Steam guard passes, to the cloud.
            /// </summary>
            internal AvatarConfSet getCurrentCampainConfSetFromFile()
            {
                if (globalSave == null)
                {
                    globalSave = getGlobalSaveFromFile();
                }

                if (File.Exists(currentCampainFilePath))
                {
                    return AvatarConfSet.Load(currentCampainFilePath);
                }

                AvatarConfSet avatarConfSet = new AvatarConfSet();
                avatarConfSet.slot = globalSave.currentCampainSlot;
                avatarConfSet.Save(currentCampainFilePath);
                if (SteamManager.SteamInterface != null && SteamManager.SteamInterface.User.IsLoggedOn()
                    && SteamManager.SteamInterface.Cloud.IsEnabledForAccount() && SteamManager.SteamInterface.Cloud.IsEnabledForApplication())
                {
                    SteamManager.SteamInterface.Cloud.Write(this.currentSteamCampainFilePath, avatarConfSet.ToByteArray());
                }

                return avatarConfSet;
            }

            /// <summary>
            /// A call made before the Steam user is logged on does nothing and leaves the flag
            /// false, so a later call can still perform the one sync.
            /// </summary>
            internal void SteamSyncIfNeeded()
            {
                if (SteamManager.SteamInterface != null && SteamManager.SteamInterface.User.IsLoggedOn() && !isSteamSynchronized)
                {
                    SteamStatsAchievements.instance.SyncWithGlobalSave();
                    isSteamSynchronized = true;
                }
            }
        }

	#endregion

	#region VersionDeserializationBinder
	
	// sublass of deserializationBinder to allow version changes between serialization (save) and deserialization (load)
	public sealed class VersionDeserializationBinder : SerializationBinder
	{
        /// <summary>
        /// Returns null when either name is empty. It first resolves the type name against the
        /// running assembly, so types saved under another assembly name still map to the current
        /// ones. It then falls back to the saved assembly name, which core library types need. Any
        /// resolved type that fails isSaveType, including one that does not resolve at all, raises
        /// a SerializationException.
        /// </summary>
        public override Type BindToType( string assemblyName, string typeName )
		{
			if (!String.IsNullOrEmpty(assemblyName) && !String.IsNullOrEmpty(typeName))
			{
				Type typeToDeserialize = null;

				string savedAssemblyName = assemblyName;
				// For each assemblyName/typeName that you want to deserialize to
				// a different type, set typeToDeserialize to the desired type.
				assemblyName = System.Reflection.Assembly.GetExecutingAssembly().FullName;
				// The following line of code returns the type; the collections come from the assembly the file names.
				typeToDeserialize = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName)) ?? Type.GetType(String.Format("{0}, {1}", typeName, savedAssemblyName));

				// A save is made of the game's own types and the core library's generic collections of them; no other type is built.
				if (!isSaveType(typeToDeserialize))
				{
					throw new SerializationException("Not a save type: " + typeName);
				}
				return typeToDeserialize;
			}

			return null;
		}

		/// <summary>
		/// Recursive check: arrays are judged by their element type, and primitives, string and any
		/// type from this assembly pass. A generic type passes only if it comes from
		/// System.Collections.Generic in the core library and all of its type arguments pass. For
		/// example, List&lt;string[]&gt; is accepted, while List&lt;object&gt; is rejected because
		/// object fails every test.
		/// </summary>
		private static bool isSaveType( Type p_type )
		{
			if (p_type == null) return false;
			if (p_type.IsArray) return isSaveType(p_type.GetElementType());
			if (p_type.IsPrimitive || p_type == typeof(string) || p_type.Assembly == typeof(VersionDeserializationBinder).Assembly) return true;
			return p_type.IsGenericType && p_type.Namespace == "System.Collections.Generic" && p_type.Assembly == typeof(System.Collections.Generic.List<>).Assembly && Array.TrueForAll(p_type.GetGenericArguments(), isSaveType);
		}
	}
	#endregion
}
