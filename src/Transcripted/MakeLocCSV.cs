/*
 * Exports the localization tables held by LocalizationManager.instance into CSV files under the
 * Localisation folder of Application.dataPath. On Awake, buildCSV runs eight export methods in a
 * fixed order. Each export builds a list of FileHelpers records, starting with a header record
 * whose fields hold column titles, then adds one record per dictionary entry with only the id and
 * the English text filled, and writes the list in one WriteFile call. The brief and com exports
 * also join audio duration, audio path and portrait data by key. The read methods load a written
 * file back and log each row, and the make*CSV methods build similar files by string concatenation
 * using escape.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using System.Globalization;

using FileHelpers;

namespace Transcripted
{
    /// <summary>
    /// LocalizationManager.instance and the dictionaries it exposes must already be filled when
    /// this component wakes, because every export dereferences them directly.
    /// </summary>
    class MakeLocCSV:MonoBehaviour
    {
		/// <summary>
		/// Appended to Application.dataPath for every FileHelpers export and read. The directory is
		/// not created here, so it must already exist.
		/// </summary>
		const string localizationPath = "/Localisation/";
		
		// Use this for initialization
		void Awake() {
			// Awake runs once per component instance as Unity loads it, so each load of this
			// object rewrites all eight files.
			buildCSV();		
		}
		
		/// <summary>
		/// Each export overwrites its own file. An exception in one, such as a missing key in the
		/// brief or com tables, stops every call after it.
		/// </summary>
		void buildCSV()
		{
			fhMakeSkillCSV();
			fhMakeBriefCSV();
			fhMakeComCSV();
			fhMakeHintCSV();
			fhMakeMenuCSV();
			fhMakeReplayCSV();
			fhMakePopupCSV();
			fhMakeGoalCSV();
		}
        void fhMakeSkillCSV()
        {
            Dictionary<string, string> dico = LocalizationManager.instance.skillTexts;
			List<SkillExcelCSV> list = new List<SkillExcelCSV>();
			
			// The first record is a header whose fields carry column titles, so the first CSV line
			// reads as ID, EN, FR, IT, GE, SP in the order the record type declares its fields.
			// Readers must skip it, as fhReadBriefCSV does.
			SkillExcelCSV c = new SkillExcelCSV();
			c.id = "ID";
			c.text_en = "EN";
			c.text_fr = "FR";
			c.text_it = "IT";
			c.text_ge = "GE";
			c.text_sp = "SP";
			list.Add(c);
			
            // One row per key, in dictionary enumeration order. Only id and text_en are set, so
            // the other language columns stay unset for translators to fill.
            foreach (KeyValuePair<string, string> kvp in dico)
            {
				c = new SkillExcelCSV();
				c.id = kvp.Key;
				// Only this export replaces an empty English text with a run of underscores, so an
				// empty skill text shows up as a non-empty cell. A null value is not equal to ""
				// and passes through unchanged.
				c.text_en = (kvp.Value == "")? "__________": kvp.Value;
				list.Add(c);
            }	
			
			var engine = new FileHelperEngine<SkillExcelCSV>();			
			engine.WriteFile(Application.dataPath + localizationPath+ "skills.csv", list);			
        }
		
		/// <summary>
		/// Reads skills.csv back and logs "id =&gt; English text" for each record. The header
		/// record is not skipped, so the first log line is ID =&gt; EN.
		/// </summary>
		void fhReadSkillCSV()
		{
			var engine = new FileHelperEngine<SkillExcelCSV>();
			var result = engine.ReadFile(Application.dataPath + localizationPath + "skills.csv");
			foreach(SkillExcelCSV c in result)
			{
				UnityEngine.Debug.Log(c.id + " => " + c.text_en);
			}
		}	
		
		/// <summary>
		/// Same shape as the skill export, but empty English texts are written as they are. The
		/// target path is also written by makeHintsCSV, so whichever method runs later leaves its
		/// version.
		/// </summary>
		void fhMakeHintCSV()
        {
            var dico = LocalizationManager.instance.hintTexts;
			List<HintExcelCSV> list = new List<HintExcelCSV>();
			
			HintExcelCSV c = new HintExcelCSV();
			c.id = "ID";
			c.text_en = "EN";
			c.text_fr = "FR";
			c.text_it = "IT";
			c.text_ge = "GE";
			c.text_sp = "SP";
			list.Add(c);
			
            foreach (KeyValuePair<string, string> kvp in dico)
            {
				c = new HintExcelCSV();
				c.id = kvp.Key;
				c.text_en = kvp.Value;
				list.Add(c);
            }	
			
			var engine = new FileHelperEngine<HintExcelCSV>();			
			engine.WriteFile(Application.dataPath + localizationPath+ "hints.csv", list);			
        }
		
		
		/// <summary>
		/// Same pattern, writing menus.csv, which is also the target of makeMenuCSV.
		/// </summary>
		void fhMakeMenuCSV()
        {
            Dictionary<string, string> dico = LocalizationManager.instance.menuTexts;
			List<MenuExcelCSV> list = new List<MenuExcelCSV>();
			
			MenuExcelCSV c = new MenuExcelCSV();
			c.id = "ID";
			c.text_en = "EN";
			c.text_fr = "FR";
			c.text_it = "IT";
			c.text_ge = "GE";
			c.text_sp = "SP";
			list.Add(c);
			
            foreach (KeyValuePair<string, string> kvp in dico)
            {
				c = new MenuExcelCSV();
				c.id = kvp.Key;
				c.text_en = kvp.Value;
				list.Add(c);
            }	
			
			var engine = new FileHelperEngine<MenuExcelCSV>();			
			engine.WriteFile(Application.dataPath + localizationPath+ "menus.csv", list);	
        }
		
		void fhMakeReplayCSV()
        {
            Dictionary<string, string> dico = LocalizationManager.instance.replayTexts;
			List<ReplayExcelCSV> list = new List<ReplayExcelCSV>();
			
			ReplayExcelCSV c = new ReplayExcelCSV();
			c.id = "ID";
			c.text_en = "EN";
			c.text_fr = "FR";
			c.text_it = "IT";
			c.text_ge = "GE";
			c.text_sp = "SP";
			list.Add(c);
			
            foreach (KeyValuePair<string, string> kvp in dico)
            {
				c = new ReplayExcelCSV();
				c.id = kvp.Key;
				c.text_en = kvp.Value;
				list.Add(c);
            }	
			
			var engine = new FileHelperEngine<ReplayExcelCSV>();			
			engine.WriteFile(Application.dataPath + localizationPath+ "replays.csv", list);	
        }
		
		void fhMakePopupCSV()
        {
            Dictionary<string, string> dico = LocalizationManager.instance.popupTexts;
			List<PopupExcelCSV> list = new List<PopupExcelCSV>();
			
			PopupExcelCSV c = new PopupExcelCSV();
			c.id = "ID";
			c.text_en = "EN";
			c.text_fr = "FR";
			c.text_it = "IT";
			c.text_ge = "GE";
			c.text_sp = "SP";
			list.Add(c);
			
            foreach (KeyValuePair<string, string> kvp in dico)
            {
				c = new PopupExcelCSV();
				c.id = kvp.Key;
				c.text_en = kvp.Value;
				list.Add(c);
            }	
			
			var engine = new FileHelperEngine<PopupExcelCSV>();			
			engine.WriteFile(Application.dataPath + localizationPath+ "popups.csv", list);			
        }
		
		void fhMakeGoalCSV()
        {
            Dictionary<string, string> dico = LocalizationManager.instance.goalTexts;
			List<GoalExcelCSV> list = new List<GoalExcelCSV>();
			
			GoalExcelCSV c = new GoalExcelCSV();
			c.id = "ID";
			c.text_en = "EN";
			c.text_fr = "FR";
			c.text_it = "IT";
			c.text_ge = "GE";
			c.text_sp = "SP";
			list.Add(c);
			
            foreach (KeyValuePair<string, string> kvp in dico)
            {
				c = new GoalExcelCSV();
				c.id = kvp.Key;
				c.text_en = kvp.Value;
				list.Add(c);
            }	
			
			var engine = new FileHelperEngine<GoalExcelCSV>();			
			engine.WriteFile(Application.dataPath + localizationPath+ "goals.csv", list);			
        }
		
		/// <summary>
		/// Logs each record of menus.csv, including the header record.
		/// </summary>
		void fhReadMenuCSV()
		{
			var engine = new FileHelperEngine<MenuExcelCSV>();
			var result = engine.ReadFile(Application.dataPath + localizationPath + "menus.csv");
			foreach(MenuExcelCSV c in result)
			{
				UnityEngine.Debug.Log(c.id + " => " + c.text_en);
			}
		}
		
		void fhReadHintCSV()
		{
			var engine = new FileHelperEngine<HintExcelCSV>();
			var result = engine.ReadFile(Application.dataPath + localizationPath + "hints.csv");
			foreach(HintExcelCSV c in result)
			{
				UnityEngine.Debug.Log(c.id + " => " + c.text_en);
			}
		}
				
		/// <summary>
		/// Joins four dictionaries. The text, duration and audio path are keyed by sentence id, and
		/// the portrait is keyed by the brief id prefix. The header record adds the DURATION, AUDIO
		/// PATH and PORTRAIT titles.
		/// </summary>
		void fhMakeBriefCSV()
        {
            Dictionary<string, string> dico = LocalizationManager.instance.briefTexts;
            Dictionary<string, float> dicoDurations = LocalizationManager.instance.briefAudioDurations;
            Dictionary<string, string> dicoAudio = LocalizationManager.instance.briefAudioPaths;
            Dictionary<string, string> dicoPortrait = LocalizationManager.instance.briefVisualPaths;
			List<BriefExcelCSV> list = new List<BriefExcelCSV>();
			
			BriefExcelCSV c = new BriefExcelCSV();
			c.id = "ID";
			c.text_en = "EN";
			c.text_fr = "FR";
			c.text_it = "IT";
			c.text_ge = "GE";
			c.text_sp = "SP";
			c.duration = "DURATION";
			c.audioPath = "AUDIO PATH";
			c.portrait = "PORTRAIT";
			list.Add(c);
			
			string id;
			string briefId;
			
            foreach (KeyValuePair<string, string> kvp in dico)
            {
				id = kvp.Key;
				c = new BriefExcelCSV();
				
				c.id = kvp.Key;
				c.text_en = kvp.Value;
				
				// A duration entry marks a voiced sentence. For such an id, dicoAudio must hold
				// the same key and the id must contain _SENTENCE; otherwise the lookup or
				// Substring throws and the export stops. Ids without a duration leave the three
				// extra columns unset.
				if (dicoDurations.ContainsKey(id))
				{
					// The portrait belongs to the whole brief, so the key is cut just before
					// _SENTENCE. For example, BRIEF1_SENTENCE3 gives BRIEF1, which is then looked
					// up in dicoPortrait.
					briefId = id.Substring(0, id.IndexOf("_SENTENCE"));
					// The number is written with the invariant culture, as LocalizationManager reads
					// it back.
					c.duration = dicoDurations[id].ToString(CultureInfo.InvariantCulture);
					c.audioPath = dicoAudio[id];
					c.portrait = dicoPortrait[briefId];
				}
				list.Add(c);
            }	
			
			var engine = new FileHelperEngine<BriefExcelCSV>();			
			engine.WriteFile(Application.dataPath + localizationPath+ "briefs.csv", list);			
        }
		/// <summary>
		/// Skips the first record, the header written by fhMakeBriefCSV. An empty duration logs NO
		/// DURATION; any other duration is parsed with the invariant culture to match how it was
		/// written.
		/// </summary>
		void fhReadBriefCSV()
		{
			var engine = new FileHelperEngine<BriefExcelCSV>();
			var result = engine.ReadFile(Application.dataPath + localizationPath + "briefs.csv");
			
			var firstLine = true;
			foreach(BriefExcelCSV c in result)
			{
				if (firstLine)
				{
					firstLine = false;
					continue;
				}
				if (c.duration.Length > 0) UnityEngine.Debug.Log(c.id + " => " + c.text_en + " // duration : " + float.Parse(c.duration, CultureInfo.InvariantCulture));
				else UnityEngine.Debug.Log(c.id + " => " + c.text_en + " // NO DURATION" );
			}
		}	
        /// <summary>
        /// Like fhMakeBriefCSV, except that the portrait is looked up in comClipPortrait by the
        /// full sentence id rather than by a prefix. Any id with a duration needs entries in both
        /// comAudioPaths and comClipPortrait.
        /// </summary>
        void fhMakeComCSV()
        {
            Dictionary<string, string> dico = LocalizationManager.instance.comTexts;
            Dictionary<string, float> dicoDurations = LocalizationManager.instance.comAudioDurations;
            Dictionary<string, string> dicoAudio = LocalizationManager.instance.comAudioPaths;
            Dictionary<string, string> dicoPortrait = LocalizationManager.instance.comClipPortrait;
			List<ComExcelCSV> list = new List<ComExcelCSV>();
			
			ComExcelCSV c = new ComExcelCSV();
			c.id = "ID";
			c.text_en = "EN";
			c.text_fr = "FR";
			c.text_it = "IT";
			c.text_ge = "GE";
			c.text_sp = "SP";
			c.duration = "DURATION";
			c.audioPath = "AUDIO PATH";
			c.portrait = "PORTRAIT";
			list.Add(c);
			
			string id;
            foreach (KeyValuePair<string, string> kvp in dico)
            {
				id = kvp.Key;
				c = new ComExcelCSV();
				c.id = kvp.Key;
				c.text_en = kvp.Value;
				
				if (dicoDurations.ContainsKey(id))
				{
					c.duration = dicoDurations[id].ToString(CultureInfo.InvariantCulture);
					c.audioPath = dicoAudio[id];
					c.portrait = dicoPortrait[id];
				}
				
				list.Add(c);
            }	
			
			var engine = new FileHelperEngine<ComExcelCSV>();			
			engine.WriteFile(Application.dataPath + localizationPath+ "coms.csv", list);			
        }
		/// <summary>
		/// Same as fhReadBriefCSV, for coms.csv.
		/// </summary>
		void fhReadComCSV()
		{
			var engine = new FileHelperEngine<ComExcelCSV>();
			var result = engine.ReadFile(Application.dataPath + localizationPath + "coms.csv");
			
			var firstLine = true;
			foreach(ComExcelCSV c in result)
			{
				if (firstLine)
				{
					firstLine = false;
					continue;
				}
				if (c.duration.Length > 0) UnityEngine.Debug.Log(c.id + " => " + c.text_en + " // duration : " + float.Parse(c.duration, CultureInfo.InvariantCulture));
				else UnityEngine.Debug.Log(c.id + " => " + c.text_en + " // NO DURATION" );
			}
		}    
        /// <summary>
        /// Builds the com table by hand as one string and writes it to com_dialogs.csv. Every field
        /// is quoted, the four non-English columns are left empty, and the header orders the
        /// languages EN, FR, SP, IT, GE.
        /// </summary>
        void makeComCSV()
        {
            Dictionary<string, string> dico = LocalizationManager.instance.comTexts;
            Dictionary<string, float> dicoDurations = LocalizationManager.instance.comAudioDurations;
            Dictionary<string, string> dicoAudio = LocalizationManager.instance.comAudioPaths;
            Dictionary<string, string> dicoPortrait = LocalizationManager.instance.comClipPortrait;
            var output = "\"ID\",\"EN\",\"FR\",\"SP\",\"IT\",\"GE\",\"DURATION\",\"AUDIO PATH\",\"PORTRAIT\"\n";
            string id;

            foreach (KeyValuePair<string, string> kvp in dico)
            {
                id = kvp.Key;
                if (dicoDurations.ContainsKey(id))
                {
                    // Text values pass through escape before quoting so embedded quotes survive.
                    // The duration uses the invariant culture, giving 2.5 rather than a comma
                    // decimal.
                    output += "\"" + escape(id) + "\",\"" + escape(kvp.Value) + "\",\"\",\"\",\"\",\"\"," + "\"" + dicoDurations[id].ToString(CultureInfo.InvariantCulture) + "\",\"" + escape(dicoAudio[id]) + "\",\"" + escape(dicoPortrait[id]) + "\"\n";
                }
                else
                {
                    output += "\"" + escape(id) + "\",\"" + escape(kvp.Value) + "\", \"\", \"\", \"\", \"\",\"\",\"\",\"\"\n";
                }
            }

            StreamWriter writer = new StreamWriter(Application.dataPath + "/Localisation/com_dialogs.csv");
            writer.WriteLine("{0}", output);
            writer.Close();
        }

        /// <summary>
        /// Hand-built variant that writes each escaped id and English text plus four empty quoted
        /// columns to hints.csv.
        /// </summary>
        void makeHintsCSV()
        {
            Dictionary<string, string> dico = LocalizationManager.instance.hintTexts;
            var output = "\"ID\",\"EN\",\"FR\",\"SP\",\"IT\",\"GE\"\n";

            foreach (KeyValuePair<string, string> kvp in dico)
            {
                output += "\"" + escape(kvp.Key) + "\",\"" + escape(kvp.Value) + "\", \"\", \"\", \"\", \"\"\n";
            }

            StreamWriter writer = new StreamWriter(Application.dataPath + "/Localisation/hints.csv");
            writer.WriteLine("{0}", output);
            writer.Close();
        }

        /// <summary>
        /// Same as makeHintsCSV, using menuTexts and writing menus.csv.
        /// </summary>
        void makeMenuCSV()
        {
            Dictionary<string, string> dico = LocalizationManager.instance.menuTexts;
            var output = "\"ID\",\"EN\",\"FR\",\"SP\",\"IT\",\"GE\"\n";

            foreach (KeyValuePair<string, string> kvp in dico)
            {
                output += "\"" + escape(kvp.Key) + "\",\"" + escape(kvp.Value) + "\", \"\", \"\", \"\", \"\"\n";
            }

            StreamWriter writer = new StreamWriter(Application.dataPath + "/Localisation/menus.csv");
            writer.WriteLine("{0}", output);
            writer.Close();
        }
			

		/// <summary>
		/// Doubles each double quote, the CSV rule for quotes inside a quoted field: say "hi"
		/// becomes say ""hi"". The caller adds the surrounding quotes.
		/// </summary>
		string escape(string str)
		{
			var escapedStr = str.Replace("\"", "\"\"");
			return escapedStr;
		}		
	}
}
