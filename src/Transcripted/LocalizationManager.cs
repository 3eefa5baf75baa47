/*
 * Loads the game's localized text tables from CSV text assets into dictionaries keyed by row id,
 * all in one language chosen once. A single shared instance is built when the class is first used.
 * Its constructor reads Main.currentGameLanguage and runs nine loaders. Each loader parses one
 * table with FileHelpers, skips the first parsed record, and copies the column for that language
 * into fresh dictionaries. The brief and com tables also fill parallel duration, audio path and
 * portrait dictionaries, and the cutscene table fills start and end time dictionaries, all with
 * the same id keys. The language is read only in the constructor, so a later change to
 * Main.currentGameLanguage reloads nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using FileHelpers;
using UnityEngine;

namespace Transcripted
{
	public class LocalizationManager
	{
		/// <summary>
		/// Each loader's switch maps every member to its own column of the CSV records. A value
		/// outside these eight reaches the default branch, which logs an error and keeps text from
		/// the previous row (an empty string on the first data row).
		/// </summary>
		public enum LANG
		{
			EN = 0,
			FR = 1,
			IT = 2,
			GE = 3,
			SP = 4,
			CZ = 5,
			PL = 6,
			RU = 7
		}

		private const string localizationPath = "Localisation/";

		/// <summary>
		/// This static field initializer builds the instance, so the constructor and all nine CSV
		/// loads run once, when the class is first touched. Any exception they throw surfaces as a
		/// TypeInitializationException.
		/// </summary>
		private static readonly LocalizationManager _instance = new LocalizationManager();

		/// <summary>
		/// Each text dictionary maps a row's id cell to that row's text in the chosen language. The
		/// loaders set them in the constructor, but as public fields other code can replace or
		/// change them.
		/// </summary>
		public Dictionary<string, string> skillTexts;

		public Dictionary<string, string> briefTexts;

		/// <summary>
		/// Holds entries only for brief rows whose duration cell is non-empty, so an id in
		/// briefTexts may be absent here and in briefAudioPaths.
		/// </summary>
		public Dictionary<string, float> briefAudioDurations;

		public Dictionary<string, string> briefAudioPaths;

		/// <summary>
		/// Keyed by the part of a brief id before "_SENTENCE", not by the full id. For each prefix
		/// it holds the portrait of the first timed row seen.
		/// </summary>
		public Dictionary<string, string> briefVisualPaths;

		public Dictionary<string, string> comTexts;

		public Dictionary<string, float> comAudioDurations;

		public Dictionary<string, string> comAudioPaths;

		/// <summary>
		/// Like comAudioDurations and comAudioPaths, this only has keys for com rows with a
		/// non-empty duration.
		/// </summary>
		public Dictionary<string, string> comClipPortrait;

		public Dictionary<string, string> hintTexts;

		public Dictionary<string, string> menuTexts;

		public Dictionary<string, string> replayTexts;

		public Dictionary<string, string> popupTexts;

		public Dictionary<string, string> goalTexts;

		public Dictionary<string, string> subTexts;

		/// <summary>
		/// Start and end times share the id keys of subTexts, and every cutscene data row adds an
		/// entry to all three.
		/// </summary>
		public Dictionary<string, float> subStartTS;

		public Dictionary<string, float> subEndTS;

		public static LocalizationManager instance
		{
			get
			{
				return _instance;
			}
		}

		private LocalizationManager()
		{
			// The language is read here once, and every loader below receives this value, so all
			// tables come out in the same language.
			LANG currentGameLanguage = Main.currentGameLanguage;
			// Each loader creates its own dictionaries and touches no other loader's, so their
			// order does not change the results. An exception in any of them stops the loaders
			// after it.
			fhGetBriefs(currentGameLanguage);
			fhGetComs(currentGameLanguage);
			fhGetSkills(currentGameLanguage);
			fhGetMenus(currentGameLanguage);
			fhGetHints(currentGameLanguage);
			fhGetReplays(currentGameLanguage);
			fhGetPopups(currentGameLanguage);
			fhGetGoals(currentGameLanguage);
			fhGetCutscenes(currentGameLanguage);
		}

		/// <summary>
		/// Reads briefs.csv and fills the four brief dictionaries. Every row after the first gets a
		/// text entry. Rows with a duration also get a duration and an audio path, and the first
		/// such row for each id prefix sets the visual path for that prefix.
		/// </summary>
		private void fhGetBriefs(LANG p_lg = LANG.EN)
		{
			briefTexts = new Dictionary<string, string>();
			briefAudioDurations = new Dictionary<string, float>();
			briefAudioPaths = new Dictionary<string, string>();
			briefVisualPaths = new Dictionary<string, string>();
			FileHelperEngine<BriefExcelCSV> fileHelperEngine = new FileHelperEngine<BriefExcelCSV>();
			// Resources.Load returns null when no asset matches the path, and calling ToString on
			// null throws NullReferenceException. Otherwise, ToString of a TextAsset gives its
			// text.
			string @string = Resources.Load("Localisation/briefs.csv", typeof(TextAsset)).ToString();
			BriefExcelCSV[] array = fileHelperEngine.ReadString(@string);
			string text = "";
			// The flag makes the loop skip the first parsed record, which is treated as the header
			// row.
			bool flag = true;
			BriefExcelCSV[] array2 = array;
			foreach (BriefExcelCSV briefExcelCSV in array2)
			{
				if (flag)
				{
					flag = false;
					continue;
				}
				switch (p_lg)
				{
				case LANG.EN:
					text = briefExcelCSV.text_en;
					break;
				case LANG.FR:
					text = briefExcelCSV.text_fr;
					break;
				case LANG.IT:
					text = briefExcelCSV.text_it;
					break;
				case LANG.GE:
					text = briefExcelCSV.text_ge;
					break;
				case LANG.SP:
					text = briefExcelCSV.text_sp;
					break;
				case LANG.CZ:
					text = briefExcelCSV.text_cz;
					break;
				case LANG.PL:
					text = briefExcelCSV.text_pl;
					break;
				case LANG.RU:
					text = briefExcelCSV.text_ru;
					break;
				default:
					UnityEngine.Debug.LogError(p_lg + " has no string equivalent !");
					break;
				}
				// Dictionary.Add throws ArgumentException on a duplicate id, so every id must be
				// unique in the table.
				briefTexts.Add(briefExcelCSV.id, text);
				if (briefExcelCSV.duration.Length > 0)
				{
					// The duration is parsed with the invariant culture, so a duration written as
					// "2.5" reads the same under every system culture.
					briefAudioDurations.Add(briefExcelCSV.id, float.Parse(briefExcelCSV.duration, CultureInfo.InvariantCulture));
					briefAudioPaths.Add(briefExcelCSV.id, briefExcelCSV.audioPath);
					// The key is the id up to the first "_SENTENCE". For an id such as
					// MISSION1_SENTENCE3, IndexOf returns 8 and the key is MISSION1. A timed id
					// without "_SENTENCE" makes IndexOf return -1, and Substring then throws
					// ArgumentOutOfRangeException.
					string key = briefExcelCSV.id.Substring(0, briefExcelCSV.id.IndexOf("_SENTENCE"));
					// Only the first timed sentence of a prefix sets its portrait. Later sentences
					// with the same prefix keep that value, whatever their own portrait cell says.
					if (!briefVisualPaths.ContainsKey(key))
					{
						briefVisualPaths.Add(key, briefExcelCSV.portrait);
					}
				}
			}
			// The count includes the skipped first record, so a table with a header and 10 data
			// rows logs 11.
			UnityEngine.Debug.Log("Loading Briefs is done / " + array.Length + " rows found");
		}

		/// <summary>
		/// Reads coms.csv into the com dictionaries. Unlike briefs, the portrait is stored under
		/// the full id of each timed row, so there is no prefix grouping and no "_SENTENCE"
		/// requirement.
		/// </summary>
		private void fhGetComs(LANG p_lg = LANG.EN)
		{
			comTexts = new Dictionary<string, string>();
			comAudioDurations = new Dictionary<string, float>();
			comAudioPaths = new Dictionary<string, string>();
			comClipPortrait = new Dictionary<string, string>();
			FileHelperEngine<ComExcelCSV> fileHelperEngine = new FileHelperEngine<ComExcelCSV>();
			string @string = Resources.Load("Localisation/coms.csv", typeof(TextAsset)).ToString();
			ComExcelCSV[] array = fileHelperEngine.ReadString(@string);
			string text = "";
			bool flag = true;
			ComExcelCSV[] array2 = array;
			foreach (ComExcelCSV comExcelCSV in array2)
			{
				if (flag)
				{
					flag = false;
					continue;
				}
				switch (p_lg)
				{
				case LANG.EN:
					text = comExcelCSV.text_en;
					break;
				case LANG.FR:
					text = comExcelCSV.text_fr;
					break;
				case LANG.IT:
					text = comExcelCSV.text_it;
					break;
				case LANG.GE:
					text = comExcelCSV.text_ge;
					break;
				case LANG.SP:
					text = comExcelCSV.text_sp;
					break;
				case LANG.CZ:
					text = comExcelCSV.text_cz;
					break;
				case LANG.PL:
					text = comExcelCSV.text_pl;
					break;
				case LANG.RU:
					text = comExcelCSV.text_ru;
					break;
				default:
					UnityEngine.Debug.LogError(p_lg + " has no string equivalent !");
					break;
				}
				comTexts.Add(comExcelCSV.id, text);
				if (comExcelCSV.duration.Length > 0)
				{
					// Parsing uses the invariant culture, so a duration such as 1.5 needs a dot. A
					// non-numeric cell throws FormatException and stops the load.
					comAudioDurations.Add(comExcelCSV.id, float.Parse(comExcelCSV.duration, CultureInfo.InvariantCulture));
					comAudioPaths.Add(comExcelCSV.id, comExcelCSV.audioPath);
					comClipPortrait.Add(comExcelCSV.id, comExcelCSV.portrait);
				}
			}
			UnityEngine.Debug.Log("Loading Coms is done / " + array.Length + " rows found");
		}

		/// <summary>
		/// Reads skills.csv into skillTexts only. The same skip-first-record, pick-column and
		/// unique-id rules apply as in the brief loader.
		/// </summary>
		private void fhGetSkills(LANG p_lg = LANG.EN)
		{
			skillTexts = new Dictionary<string, string>();
			FileHelperEngine<SkillExcelCSV> fileHelperEngine = new FileHelperEngine<SkillExcelCSV>();
			string @string = Resources.Load("Localisation/skills.csv", typeof(TextAsset)).ToString();
			SkillExcelCSV[] array = fileHelperEngine.ReadString(@string);
			bool flag = true;
			string text = "";
			SkillExcelCSV[] array2 = array;
			foreach (SkillExcelCSV skillExcelCSV in array2)
			{
				if (flag)
				{
					flag = false;
					continue;
				}
				switch (p_lg)
				{
				case LANG.EN:
					text = skillExcelCSV.text_en;
					break;
				case LANG.FR:
					text = skillExcelCSV.text_fr;
					break;
				case LANG.IT:
					text = skillExcelCSV.text_it;
					break;
				case LANG.GE:
					text = skillExcelCSV.text_ge;
					break;
				case LANG.SP:
					text = skillExcelCSV.text_sp;
					break;
				case LANG.CZ:
					text = skillExcelCSV.text_cz;
					break;
				case LANG.PL:
					text = skillExcelCSV.text_pl;
					break;
				case LANG.RU:
					text = skillExcelCSV.text_ru;
					break;
				default:
					UnityEngine.Debug.LogError(p_lg + " has no string equivalent !");
					break;
				}
				skillTexts.Add(skillExcelCSV.id, text);
			}
			UnityEngine.Debug.Log("Loading Skills is done / " + array.Length + " rows found");
		}

		/// <summary>
		/// Reads menus.csv into menuTexts with the same first-record skip and per-language column
		/// choice. A duplicate id throws.
		/// </summary>
		private void fhGetMenus(LANG p_lg = LANG.EN)
		{
			menuTexts = new Dictionary<string, string>();
			FileHelperEngine<MenuExcelCSV> fileHelperEngine = new FileHelperEngine<MenuExcelCSV>();
			string @string = Resources.Load("Localisation/menus.csv", typeof(TextAsset)).ToString();
			MenuExcelCSV[] array = fileHelperEngine.ReadString(@string);
			bool flag = true;
			string text = "";
			MenuExcelCSV[] array2 = array;
			foreach (MenuExcelCSV menuExcelCSV in array2)
			{
				if (flag)
				{
					flag = false;
					continue;
				}
				switch (p_lg)
				{
				case LANG.EN:
					text = menuExcelCSV.text_en;
					break;
				case LANG.FR:
					text = menuExcelCSV.text_fr;
					break;
				case LANG.IT:
					text = menuExcelCSV.text_it;
					break;
				case LANG.GE:
					text = menuExcelCSV.text_ge;
					break;
				case LANG.SP:
					text = menuExcelCSV.text_sp;
					break;
				case LANG.CZ:
					text = menuExcelCSV.text_cz;
					break;
				case LANG.PL:
					text = menuExcelCSV.text_pl;
					break;
				case LANG.RU:
					text = menuExcelCSV.text_ru;
					break;
				default:
					UnityEngine.Debug.LogError(p_lg + " has no string equivalent !");
					break;
				}
				menuTexts.Add(menuExcelCSV.id, text);
			}
			UnityEngine.Debug.Log("Loading Menus is done / " + array.Length + " rows found");
		}

		/// <summary>
		/// Reads hints.csv into hintTexts in the same way. Rows carry only text, so no audio or
		/// portrait dictionaries are filled.
		/// </summary>
		private void fhGetHints(LANG p_lg = LANG.EN)
		{
			hintTexts = new Dictionary<string, string>();
			FileHelperEngine<HintExcelCSV> fileHelperEngine = new FileHelperEngine<HintExcelCSV>();
			string @string = Resources.Load("Localisation/hints.csv", typeof(TextAsset)).ToString();
			HintExcelCSV[] array = fileHelperEngine.ReadString(@string);
			bool flag = true;
			string text = "";
			HintExcelCSV[] array2 = array;
			foreach (HintExcelCSV hintExcelCSV in array2)
			{
				if (flag)
				{
					flag = false;
					continue;
				}
				switch (p_lg)
				{
				case LANG.EN:
					text = hintExcelCSV.text_en;
					break;
				case LANG.FR:
					text = hintExcelCSV.text_fr;
					break;
				case LANG.IT:
					text = hintExcelCSV.text_it;
					break;
				case LANG.GE:
					text = hintExcelCSV.text_ge;
					break;
				case LANG.SP:
					text = hintExcelCSV.text_sp;
					break;
				case LANG.CZ:
					text = hintExcelCSV.text_cz;
					break;
				case LANG.PL:
					text = hintExcelCSV.text_pl;
					break;
				case LANG.RU:
					text = hintExcelCSV.text_ru;
					break;
				default:
					UnityEngine.Debug.LogError(p_lg + " has no string equivalent !");
					break;
				}
				hintTexts.Add(hintExcelCSV.id, text);
			}
			UnityEngine.Debug.Log("Loading Hints is done / " + array.Length + " rows found");
		}

		/// <summary>
		/// Reads replays.csv into replayTexts. It follows the same pattern as the other text-only
		/// loaders.
		/// </summary>
		private void fhGetReplays(LANG p_lg = LANG.EN)
		{
			replayTexts = new Dictionary<string, string>();
			FileHelperEngine<ReplayExcelCSV> fileHelperEngine = new FileHelperEngine<ReplayExcelCSV>();
			string @string = Resources.Load("Localisation/replays.csv", typeof(TextAsset)).ToString();
			ReplayExcelCSV[] array = fileHelperEngine.ReadString(@string);
			bool flag = true;
			string text = "";
			ReplayExcelCSV[] array2 = array;
			foreach (ReplayExcelCSV replayExcelCSV in array2)
			{
				if (flag)
				{
					flag = false;
					continue;
				}
				switch (p_lg)
				{
				case LANG.EN:
					text = replayExcelCSV.text_en;
					break;
				case LANG.FR:
					text = replayExcelCSV.text_fr;
					break;
				case LANG.IT:
					text = replayExcelCSV.text_it;
					break;
				case LANG.GE:
					text = replayExcelCSV.text_ge;
					break;
				case LANG.SP:
					text = replayExcelCSV.text_sp;
					break;
				case LANG.CZ:
					text = replayExcelCSV.text_cz;
					break;
				case LANG.PL:
					text = replayExcelCSV.text_pl;
					break;
				case LANG.RU:
					text = replayExcelCSV.text_ru;
					break;
				default:
					UnityEngine.Debug.LogError(p_lg + " has no string equivalent !");
					break;
				}
				replayTexts.Add(replayExcelCSV.id, text);
			}
			UnityEngine.Debug.Log("Loading Replays is done / " + array.Length + " rows found");
		}

		/// <summary>
		/// Reads popups.csv into popupTexts. It follows the same pattern as the other text-only
		/// loaders.
		/// </summary>
		private void fhGetPopups(LANG p_lg = LANG.EN)
		{
			popupTexts = new Dictionary<string, string>();
			FileHelperEngine<PopupExcelCSV> fileHelperEngine = new FileHelperEngine<PopupExcelCSV>();
			string @string = Resources.Load("Localisation/popups.csv", typeof(TextAsset)).ToString();
			PopupExcelCSV[] array = fileHelperEngine.ReadString(@string);
			bool flag = true;
			string text = "";
			PopupExcelCSV[] array2 = array;
			foreach (PopupExcelCSV popupExcelCSV in array2)
			{
				if (flag)
				{
					flag = false;
					continue;
				}
				switch (p_lg)
				{
				case LANG.EN:
					text = popupExcelCSV.text_en;
					break;
				case LANG.FR:
					text = popupExcelCSV.text_fr;
					break;
				case LANG.IT:
					text = popupExcelCSV.text_it;
					break;
				case LANG.GE:
					text = popupExcelCSV.text_ge;
					break;
				case LANG.SP:
					text = popupExcelCSV.text_sp;
					break;
				case LANG.CZ:
					text = popupExcelCSV.text_cz;
					break;
				case LANG.PL:
					text = popupExcelCSV.text_pl;
					break;
				case LANG.RU:
					text = popupExcelCSV.text_ru;
					break;
				default:
					UnityEngine.Debug.LogError(p_lg + " has no string equivalent !");
					break;
				}
				popupTexts.Add(popupExcelCSV.id, text);
			}
			UnityEngine.Debug.Log("Loading Popups is done / " + array.Length + " rows found");
		}

		/// <summary>
		/// Reads goals.csv into goalTexts. It follows the same pattern as the other text-only
		/// loaders.
		/// </summary>
		private void fhGetGoals(LANG p_lg = LANG.EN)
		{
			goalTexts = new Dictionary<string, string>();
			FileHelperEngine<GoalExcelCSV> fileHelperEngine = new FileHelperEngine<GoalExcelCSV>();
			string @string = Resources.Load("Localisation/goals.csv", typeof(TextAsset)).ToString();
			GoalExcelCSV[] array = fileHelperEngine.ReadString(@string);
			bool flag = true;
			string text = "";
			GoalExcelCSV[] array2 = array;
			foreach (GoalExcelCSV goalExcelCSV in array2)
			{
				if (flag)
				{
					flag = false;
					continue;
				}
				switch (p_lg)
				{
				case LANG.EN:
					text = goalExcelCSV.text_en;
					break;
				case LANG.FR:
					text = goalExcelCSV.text_fr;
					break;
				case LANG.IT:
					text = goalExcelCSV.text_it;
					break;
				case LANG.GE:
					text = goalExcelCSV.text_ge;
					break;
				case LANG.SP:
					text = goalExcelCSV.text_sp;
					break;
				case LANG.CZ:
					text = goalExcelCSV.text_cz;
					break;
				case LANG.PL:
					text = goalExcelCSV.text_pl;
					break;
				case LANG.RU:
					text = goalExcelCSV.text_ru;
					break;
				default:
					UnityEngine.Debug.LogError(p_lg + " has no string equivalent !");
					break;
				}
				goalTexts.Add(goalExcelCSV.id, text);
			}
			UnityEngine.Debug.Log("Loading Goals is done / " + array.Length + " rows found");
		}

		/// <summary>
		/// Reads cutscenes.csv into subtitle texts plus start and end times. Only English, French
		/// and German take timings from their own columns. Every other language takes its text from
		/// its own column but its times from the English columns.
		/// </summary>
		private void fhGetCutscenes(LANG p_lg = LANG.EN)
		{
			subTexts = new Dictionary<string, string>();
			subStartTS = new Dictionary<string, float>();
			subEndTS = new Dictionary<string, float>();
			FileHelperEngine<CutsceneExcelCSV> fileHelperEngine = new FileHelperEngine<CutsceneExcelCSV>();
			string @string = Resources.Load("Localisation/cutscenes.csv", typeof(TextAsset)).ToString();
			CutsceneExcelCSV[] array = fileHelperEngine.ReadString(@string);
			bool flag = true;
			string text = "";
			string text2 = "";
			string text3 = "";
			CutsceneExcelCSV[] array2 = array;
			foreach (CutsceneExcelCSV cutsceneExcelCSV in array2)
			{
				if (flag)
				{
					flag = false;
					continue;
				}
				switch (p_lg)
				{
				case LANG.EN:
					text = cutsceneExcelCSV.text_en;
					text2 = cutsceneExcelCSV.startTS_en;
					text3 = cutsceneExcelCSV.endTS_en;
					break;
				case LANG.FR:
					text = cutsceneExcelCSV.text_fr;
					text2 = cutsceneExcelCSV.startTS_fr;
					text3 = cutsceneExcelCSV.endTS_fr;
					break;
				case LANG.IT:
					text = cutsceneExcelCSV.text_it;
					// Italian subtitles reuse the English timestamps, as do Spanish, Czech, Polish
					// and Russian below.
					text2 = cutsceneExcelCSV.startTS_en;
					text3 = cutsceneExcelCSV.endTS_en;
					break;
				case LANG.GE:
					text = cutsceneExcelCSV.text_ge;
					text2 = cutsceneExcelCSV.startTS_ge;
					text3 = cutsceneExcelCSV.endTS_ge;
					break;
				case LANG.SP:
					text = cutsceneExcelCSV.text_sp;
					text2 = cutsceneExcelCSV.startTS_en;
					text3 = cutsceneExcelCSV.endTS_en;
					break;
				case LANG.CZ:
					text = cutsceneExcelCSV.text_cz;
					text2 = cutsceneExcelCSV.startTS_en;
					text3 = cutsceneExcelCSV.endTS_en;
					break;
				case LANG.PL:
					text = cutsceneExcelCSV.text_pl;
					text2 = cutsceneExcelCSV.startTS_en;
					text3 = cutsceneExcelCSV.endTS_en;
					break;
				case LANG.RU:
					text = cutsceneExcelCSV.text_ru;
					text2 = cutsceneExcelCSV.startTS_en;
					text3 = cutsceneExcelCSV.endTS_en;
					break;
				default:
					UnityEngine.Debug.LogError(p_lg + " has no string equivalent !");
					break;
				}
				// The three dictionaries receive the same id in this order. A duplicate id throws
				// here, before either timestamp is parsed.
				subTexts.Add(cutsceneExcelCSV.id, text);
				// Both timestamps are parsed on every row, so an empty or non-numeric timing cell
				// throws. float.Parse uses the invariant culture, so the table uses a dot as the
				// decimal separator.
				subStartTS.Add(cutsceneExcelCSV.id, float.Parse(text2, CultureInfo.InvariantCulture));
				subEndTS.Add(cutsceneExcelCSV.id, float.Parse(text3, CultureInfo.InvariantCulture));
			}
			UnityEngine.Debug.Log("Loading Cutscenes is done / " + array.Length + " rows found");
		}

		/// <summary>
		/// Adds one brief entry to the text, duration and audio path dictionaries under the same
		/// id. It leaves briefVisualPaths untouched, and the audio path defaults to an empty
		/// string. The first Add that finds the id already present throws ArgumentException,
		/// leaving the dictionaries before it updated.
		/// </summary>
		private void addBriefSentence(string p_id, string p_text, float p_duration, string p_audioPath = "")
		{
			briefTexts.Add(p_id, p_text);
			briefAudioDurations.Add(p_id, p_duration);
			briefAudioPaths.Add(p_id, p_audioPath);
		}

		/// <summary>
		/// Adds one com entry to all four com dictionaries under the same id, with the audio path
		/// defaulting to an empty string. As with briefs, a duplicate id throws at the first
		/// dictionary that already has it, and the earlier ones stay updated.
		/// </summary>
		private void addComSentence(string p_id, string p_text, float p_duration, string p_portrait, string p_audioPath = "")
		{
			comTexts.Add(p_id, p_text);
			comAudioDurations.Add(p_id, p_duration);
			comAudioPaths.Add(p_id, p_audioPath);
			comClipPortrait.Add(p_id, p_portrait);
		}
	}
}
