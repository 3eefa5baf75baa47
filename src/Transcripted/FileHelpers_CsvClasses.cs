/*
 * Declares the FileHelpers record layouts for comma-separated localisation tables, one class per
 * table, where each line becomes one object whose string fields take the columns in declaration
 * order. Every column may be wrapped in double quotes or left bare, and every column after id may
 * be absent, so short lines still parse. The text fields take no type conversion and stay strings,
 * timestamps and durations included. These classes declare no header skipping, so any skipping of
 * a header row is left to whatever engine reads them.
 */
using FileHelpers;

namespace Transcripted
{
	[DelimitedRecord(",")]
	public class ComExcelCSV
	{
		/// <summary>
		/// The only column without FieldOptional, so a line must supply at least this field;
		/// FileHelpers also requires that no required field follow an optional one, so any new
		/// field must keep FieldOptional.
		/// </summary>
		[FieldQuoted('"', QuoteMode.OptionalForBoth)]
		public string id;
		
		/// <summary>
		/// OptionalForBoth accepts quoted or bare values when reading and adds quotes on writing
		/// only where the value needs them, such as when it holds a comma or a quote.
		/// </summary>
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_en;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_fr;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_it;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_ge;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_sp;
		
		/// <summary>
		/// These three columns sit between the Spanish and Czech text, so in this layout text_cz is
		/// the tenth column rather than the seventh as in the layouts that lack them.
		/// </summary>
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string duration;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string audioPath;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string portrait;
		
		/// <summary>
		/// Czech, Polish and Russian come after the extra columns, so a sheet that only has the
		/// first six columns still parses with these left without values.
		/// </summary>
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_cz;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_pl;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_ru;
		
	}
	
	/// <summary>
	/// Same column layout as ComExcelCSV, including duration, audioPath and portrait between
	/// text_sp and text_cz; any change to one layout is not carried to the other.
	/// </summary>
	[DelimitedRecord(",")]
	public class BriefExcelCSV
	{
		[FieldQuoted('"', QuoteMode.OptionalForBoth)]
		public string id;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_en;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_fr;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_it;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_ge;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_sp;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string duration;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string audioPath;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string portrait;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_cz;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_pl;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_ru;

		
	}
	
	/// <summary>
	/// Nine columns with no media fields: id followed by eight text columns, where text_cz directly
	/// follows text_sp.
	/// </summary>
	[DelimitedRecord(",")]
	public class SkillExcelCSV
	{
		[FieldQuoted('"', QuoteMode.OptionalForBoth)]
		public string id;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_en;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_fr;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_it;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_ge;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_sp;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_cz;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_pl;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_ru;
		
	}
	
	/// <summary>
	/// Shares SkillExcelCSV's nine-column layout; a sheet with the extra media columns of
	/// ComExcelCSV would put duration into text_cz here.
	/// </summary>
	[DelimitedRecord(",")]
	public class HintExcelCSV
	{
		[FieldQuoted('"', QuoteMode.OptionalForBoth)]
		public string id;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_en;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_fr;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_it;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_ge;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_sp;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_cz;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_pl;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_ru;
		
	}
	
	/// <summary>
	/// Same nine-column layout as SkillExcelCSV and HintExcelCSV.
	/// </summary>
	[DelimitedRecord(",")]
	public class MenuExcelCSV
	{
		[FieldQuoted('"', QuoteMode.OptionalForBoth)]
		public string id;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_en;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_fr;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_it;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_ge;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_sp;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_cz;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_pl;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_ru;
		
	}
	
	/// <summary>
	/// Same nine-column layout as SkillExcelCSV.
	/// </summary>
	[DelimitedRecord(",")]
	public class ReplayExcelCSV
	{
		[FieldQuoted('"', QuoteMode.OptionalForBoth)]
		public string id;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_en;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_fr;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_it;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_ge;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_sp;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_cz;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_pl;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_ru;
		
	}
	
	/// <summary>
	/// Same nine-column layout as SkillExcelCSV.
	/// </summary>
	[DelimitedRecord(",")]
	public class PopupExcelCSV
	{
		[FieldQuoted('"', QuoteMode.OptionalForBoth)]
		public string id;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_en;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_fr;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_it;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_ge;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_sp;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_cz;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_pl;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_ru;
		
	}
	
	/// <summary>
	/// Same nine-column layout as SkillExcelCSV.
	/// </summary>
	[DelimitedRecord(",")]
	public class GoalExcelCSV
	{
		[FieldQuoted('"', QuoteMode.OptionalForBoth)]
		public string id;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_en;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_fr;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_it;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_ge;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_sp;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_cz;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_pl;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_ru;
		
	}
	
	/// <summary>
	/// Fifteen columns: English, French and German text are each followed by their own start and
	/// end timestamp columns, while the other five languages have text only.
	/// </summary>
	[DelimitedRecord(",")]
	public class CutsceneExcelCSV
	{
		[FieldQuoted('"', QuoteMode.OptionalForBoth)]
		public string id;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_en;
		
		/// <summary>
		/// Kept as text; any parsing into a time value happens wherever the record is read.
		/// </summary>
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string startTS_en;

		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string endTS_en;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_fr;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string startTS_fr;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string endTS_fr;
		
		/// <summary>
		/// Italian has no timestamp columns, so text_ge directly follows it.
		/// </summary>
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_it;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_ge;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string startTS_ge;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string endTS_ge;
		
		/// <summary>
		/// From here to the end the layout holds text only, the same trailing order as the other
		/// tables.
		/// </summary>
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_sp;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_cz;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_pl;
		
		[FieldQuoted('"',QuoteMode.OptionalForBoth), FieldOptional]
		public string text_ru;
		
	}
		

}
