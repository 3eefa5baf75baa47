/*
 * Maps a story level name to a fixed table of per-medal thresholds, each a five-entry int array
 * keyed by MedalsEnum. getConfForLevel is the only way to get an instance: it creates an empty
 * configuration through the private constructor, then passes it to the single level-specific
 * setter chosen by name. That setter fills the dictionary with Add calls. Levels differ in which
 * medal keys they register, so a caller can't assume every MedalsEnum value is present. Unknown
 * names give null after a log message rather than an exception.
 */
using System.Collections.Generic;
using UnityEngine;
using Transcripted.levels;

namespace Transcripted.config
{
    /// <summary>
    /// Declared with no access modifier, so it is internal to its assembly.
    /// </summary>
    class StoryLevelConf
    {
        /// <summary>
        /// Per-medal thresholds, five values per key. In every table here, TIME and DEFENSE values
        /// fall from first to last entry, while COMBO, UPGRADES and DAMAGES_TAKEN values rise. For
        /// example, Story2 TIME runs 330 down to 90 and COMBO runs 2 up to 12. A key a level
        /// doesn't register is absent, and the Dictionary indexer throws KeyNotFoundException for
        /// it, so lookups need ContainsKey or TryGetValue. The field is public and mutable, so a
        /// caller's changes stay on that instance.
        /// </summary>
        public Dictionary<MedalsEnum, int[]> scoreThreshold;

        /// <summary>
        /// Matches p_name exactly and case-sensitively against "Story1" to "Story25"; "story1" or
        /// "Story26" take the default branch. A null p_name also reaches default, because a C#
        /// string switch matches null against no case.
        /// </summary>
        public static StoryLevelConf getConfForLevel(string p_name)
        {
            // Created before the switch so the chosen setter gets a dictionary that already exists
            // to Add into. Each call builds a fresh instance with fresh arrays, so editing one
            // result never affects another level or a later call for the same level.
            StoryLevelConf res = new StoryLevelConf ();

            switch (p_name) {
                
            case "Story1":
                setStory1Conf(res);
                break;

            case "Story2":
                setStory2Conf(res);
                break;

            case "Story3":
                setStory3Conf(res);
                break;

            case "Story4":
                setStory4Conf(res);
                break;

            case "Story5":
                setStory5Conf(res);
                break;

            case "Story6":
                setStory6Conf(res);
                break;

            case "Story7":
                setStory7Conf(res);
                break;

            case "Story8":
                setStory8Conf(res);
                break;

            case "Story9":
                setStory9Conf(res);
                break;

            case "Story10":
                setStory10Conf(res);
                break;

            case "Story11":
                setStory11Conf(res);
                break;

            case "Story12":
                setStory12Conf(res);
                break;

            case "Story13":
                setStory13Conf(res);
                break;

            case "Story14":
                setStory14Conf(res);			
                break;

            case "Story15":
                setStory15Conf(res);
                break;

            case "Story16":
                setStory16Conf(res);
                break;

            case "Story17":
                setStory17Conf(res);
                break;

            case "Story18":
                setStory18Conf(res);
                break;

            case "Story19":
                setStory19Conf(res);
                break;

            case "Story20":
                setStory20Conf(res);
                break;

            case "Story21":
                setStory21Conf(res);
                break;

            case "Story22":
                setStory22Conf(res);
                break;

            case "Story23":
                setStory23Conf(res);
                break;

            case "Story24":
                setStory24Conf(res);
                break;

            case "Story25":
                setStory25Conf(res);
                break;

            // Unknown names are logged through Unity's Debug.Log and answered with null, so
            // callers must check the result before reading scoreThreshold.
            default:
                Debug.Log("THE CHALLENGE : " + p_name + " doesn't have conf set in Transcripted.config.StoryLevelConf");
                res = null;
                break;
            }

            return res;
        }

        /// <summary>
        /// Story1 registers no thresholds: the result is non-null but its dictionary is empty,
        /// unlike the null returned for an unknown name.
        /// </summary>
        private static void setStory1Conf(StoryLevelConf res)
        {
        
        }

        /// <summary>
        /// Stories 2 and 3 hold identical tables. Story 4 differs only in its last TIME value, 120
        /// instead of 90.
        /// </summary>
        private static void setStory2Conf(StoryLevelConf res)
        {
            // Dictionary.Add throws ArgumentException on a repeated key, so each setter must
            // register a given MedalsEnum at most once, or getConfForLevel throws for that level.
            res.scoreThreshold.Add (MedalsEnum.TIME, new int[]   { 330, 270, 210, 150,   90 });
            res.scoreThreshold.Add (MedalsEnum.COMBO, new int[]  {   2, 4, 8, 10, 12 });
            // The DAMAGES_TAKEN row {10, 25, 50, 75, 90} is the same in every level from 2 to 25.
            res.scoreThreshold.Add (MedalsEnum.DAMAGES_TAKEN, new int[]    {  10,  25,  50,  75,  90 });

        }

        private static void setStory3Conf(StoryLevelConf res)
        {
            res.scoreThreshold.Add (MedalsEnum.TIME, new int[]   { 330, 270, 210, 150,   90 });
            res.scoreThreshold.Add (MedalsEnum.COMBO, new int[]  {   2, 4, 8, 10, 12 });
            res.scoreThreshold.Add (MedalsEnum.DAMAGES_TAKEN, new int[]    {  10,  25,  50,  75,  90 });

        }

        private static void setStory4Conf(StoryLevelConf res)
        {
            res.scoreThreshold.Add (MedalsEnum.TIME, new int[]   { 330, 270, 210, 150,   120 });
            res.scoreThreshold.Add (MedalsEnum.COMBO, new int[]  {   2, 4, 8, 10, 12});
            res.scoreThreshold.Add (MedalsEnum.DAMAGES_TAKEN, new int[]    {  10,  25,  50,  75,  90 });

        }

        /// <summary>
        /// Registers only TIME and DAMAGES_TAKEN, so a COMBO or UPGRADES lookup on this level's
        /// result finds nothing.
        /// </summary>
        private static void setStory5Conf(StoryLevelConf res)
        {
            res.scoreThreshold.Add (MedalsEnum.TIME, new int[]   { 330, 270, 210, 150,   120 });
            res.scoreThreshold.Add (MedalsEnum.DAMAGES_TAKEN, new int[]    {  10,  25,  50,  75,  90 });

        }

        /// <summary>
        /// From story 6 an UPGRADES row joins TIME, COMBO and DAMAGES_TAKEN, and TIME starts at 360
        /// rather than 330.
        /// </summary>
        private static void setStory6Conf(StoryLevelConf res)
        {
            res.scoreThreshold.Add (MedalsEnum.TIME, new int[]   { 360, 300, 240, 180,   150 });
            res.scoreThreshold.Add (MedalsEnum.COMBO, new int[]  {   2, 4, 8, 10, 12});
            res.scoreThreshold.Add (MedalsEnum.UPGRADES, new int[]  {   2,   3,   4,   6,    8 });
            res.scoreThreshold.Add (MedalsEnum.DAMAGES_TAKEN, new int[]    {  10,  25,  50,  75,  90 });

        }

        private static void setStory7Conf(StoryLevelConf res)
        {
            res.scoreThreshold.Add (MedalsEnum.TIME, new int[]   { 360, 300, 240, 180,   150 });
            // Keeps story 6's TIME and UPGRADES rows but uses a lower COMBO scale, 1 to 8 instead
            // of 2 to 12.
            res.scoreThreshold.Add (MedalsEnum.COMBO, new int[]  {   1,   2, 4, 6, 8});
            res.scoreThreshold.Add (MedalsEnum.UPGRADES, new int[]  {   2,   3,   4,   6,    8 });
            res.scoreThreshold.Add (MedalsEnum.DAMAGES_TAKEN, new int[]    {  10,  25,  50,  75,  90 });

        }

        /// <summary>
        /// Story 8 starts TIME at 410, the highest of stories 6 to 9, with a COMBO scale of 2 to
        /// 10.
        /// </summary>
        private static void setStory8Conf(StoryLevelConf res)
        {
            res.scoreThreshold.Add (MedalsEnum.TIME, new int[]   { 410, 350, 290, 230,   200 });
            res.scoreThreshold.Add (MedalsEnum.COMBO, new int[]  {   2, 4, 6, 8,   10 });
            res.scoreThreshold.Add (MedalsEnum.UPGRADES, new int[]  {   2,   3,   4,   6,    8 });
            res.scoreThreshold.Add (MedalsEnum.DAMAGES_TAKEN, new int[]    {  10,  25,  50,  75,  90 });

        }

        private static void setStory9Conf(StoryLevelConf res)
        {
            res.scoreThreshold.Add (MedalsEnum.TIME, new int[]   { 370, 310, 250, 190,   160 });
            res.scoreThreshold.Add (MedalsEnum.COMBO, new int[]  {   2, 4, 6, 8,   10});
            res.scoreThreshold.Add (MedalsEnum.UPGRADES, new int[]  {   2,   3,   4,   6,    8 });
            res.scoreThreshold.Add (MedalsEnum.DAMAGES_TAKEN, new int[]    {  10,  25,  50,  75,  90 });

        }

        /// <summary>
        /// Story 10 drops COMBO and has the highest TIME values of any level, 540 down to 240.
        /// </summary>
        private static void setStory10Conf(StoryLevelConf res)
        {
            res.scoreThreshold.Add (MedalsEnum.TIME, new int[]   { 540, 450, 360, 270,   240 });
            res.scoreThreshold.Add (MedalsEnum.UPGRADES, new int[]  {   2,   3,   4,   6,    8 });
            res.scoreThreshold.Add (MedalsEnum.DAMAGES_TAKEN, new int[]    {  10,  25,  50,  75,  90 });

        }

        /// <summary>
        /// Stories 11, 12 and 13 share one table where DEFENSE takes the place of TIME, falling
        /// from 900 to 300. UPGRADES moves to a 3-to-11 scale.
        /// </summary>
        private static void setStory11Conf(StoryLevelConf res)
        {
            res.scoreThreshold.Add (MedalsEnum.DEFENSE, new int[]   { 900, 700, 500, 400,   300 });
            res.scoreThreshold.Add (MedalsEnum.UPGRADES, new int[]  {   3,   5,   7,   9,    11 });
            res.scoreThreshold.Add (MedalsEnum.DAMAGES_TAKEN, new int[]    {  10,  25,  50,  75,  90 });

        }

        private static void setStory12Conf(StoryLevelConf res)
        {
            res.scoreThreshold.Add (MedalsEnum.DEFENSE, new int[]   { 900, 700, 500, 400,   300 });
            res.scoreThreshold.Add (MedalsEnum.UPGRADES, new int[]  {   3,   5,   7,   9,    11 });
            res.scoreThreshold.Add (MedalsEnum.DAMAGES_TAKEN, new int[]    {  10,  25,  50,  75,  90 });

        }

        private static void setStory13Conf(StoryLevelConf res)
        {
            res.scoreThreshold.Add (MedalsEnum.DEFENSE, new int[]   { 900, 700, 500, 400,   300 });
            res.scoreThreshold.Add (MedalsEnum.UPGRADES, new int[]  {   3,   5,   7,   9,    11 });
            res.scoreThreshold.Add (MedalsEnum.DAMAGES_TAKEN, new int[]    {  10,  25,  50,  75,  90 });

        }

        /// <summary>
        /// Story 14 returns to TIME and uses a COMBO scale rising in steps of 3, from 2 to 14.
        /// </summary>
        private static void setStory14Conf(StoryLevelConf res)
        {
            res.scoreThreshold.Add (MedalsEnum.TIME, new int[]   { 390, 330, 270, 210,   180 });
            res.scoreThreshold.Add (MedalsEnum.COMBO, new int[]  { 2, 5, 8, 11, 14});
            res.scoreThreshold.Add (MedalsEnum.UPGRADES, new int[]  {   3,   5,   7,   9,    11 });
            res.scoreThreshold.Add (MedalsEnum.DAMAGES_TAKEN, new int[]    {  10,  25,  50,  75,  90 });

        }

        /// <summary>
        /// Story 15 has the narrowest TIME spread, 280 down to 160 in equal steps of 30, and no
        /// COMBO row.
        /// </summary>
        private static void setStory15Conf(StoryLevelConf res)
        {
           res.scoreThreshold.Add (MedalsEnum.TIME, new int[]   { 280, 250, 220, 190,   160 });
           res.scoreThreshold.Add (MedalsEnum.UPGRADES, new int[]  {   3,   5,   7,   9,    11 });
           res.scoreThreshold.Add (MedalsEnum.DAMAGES_TAKEN, new int[]    {  10,  25,  50,  75,  90 });

        }

        /// <summary>
        /// Stories 16 and 17 hold identical tables, with UPGRADES raised to a 5-to-15 scale.
        /// </summary>
        private static void setStory16Conf(StoryLevelConf res)
        {
            res.scoreThreshold.Add (MedalsEnum.TIME, new int[]   { 450, 390, 330, 270,   210 });
            res.scoreThreshold.Add (MedalsEnum.COMBO, new int[]  { 2, 5, 8, 11, 14});
            res.scoreThreshold.Add (MedalsEnum.UPGRADES, new int[]  {   5,   7,   9,  12,   15 });
            res.scoreThreshold.Add (MedalsEnum.DAMAGES_TAKEN, new int[]    {  10,  25,  50,  75,  90 });

        }

        private static void setStory17Conf(StoryLevelConf res)
        {
            res.scoreThreshold.Add (MedalsEnum.TIME, new int[]   { 450, 390, 330, 270,   210 });
            res.scoreThreshold.Add (MedalsEnum.COMBO, new int[]  {2, 5, 8, 11, 14});
            res.scoreThreshold.Add (MedalsEnum.UPGRADES, new int[]  {   5,   7,   9,  12,   15 });
            res.scoreThreshold.Add (MedalsEnum.DAMAGES_TAKEN, new int[]    {  10,  25,  50,  75,  90 });

        }

        /// <summary>
        /// Stories 18 and 19 differ from 16 and 17 only by a last TIME value of 240 and a COMBO
        /// scale of 3 to 15.
        /// </summary>
        private static void setStory18Conf(StoryLevelConf res)
        {
            res.scoreThreshold.Add (MedalsEnum.TIME, new int[]   { 450, 390, 330, 270,   240 });
            res.scoreThreshold.Add (MedalsEnum.COMBO, new int[]  {   3,   6,   9,  12,   15 });
            res.scoreThreshold.Add (MedalsEnum.UPGRADES, new int[]  {  5,   7,   9,  12,   15 });
            res.scoreThreshold.Add (MedalsEnum.DAMAGES_TAKEN, new int[]    {  10,  25,  50,  75,  90 });

        }

        private static void setStory19Conf(StoryLevelConf res)
        {
            res.scoreThreshold.Add (MedalsEnum.TIME, new int[]   { 450, 390, 330, 270,   240 });
            res.scoreThreshold.Add (MedalsEnum.COMBO, new int[]  {  3,  6,   9,  12,   15});
            res.scoreThreshold.Add (MedalsEnum.UPGRADES, new int[]  {  5,   7,   9,  12,   15 });
            res.scoreThreshold.Add (MedalsEnum.DAMAGES_TAKEN, new int[]    {  10,  25,  50,  75,  90 });

        }

        /// <summary>
        /// Story 20 omits COMBO and has its own TIME scale, 450 down to 180 in uneven steps of 90,
        /// 90, 60 and 30.
        /// </summary>
        private static void setStory20Conf(StoryLevelConf res)
        {
            res.scoreThreshold.Add (MedalsEnum.TIME, new int[]   { 450, 360, 270, 210,   180 });
            res.scoreThreshold.Add (MedalsEnum.UPGRADES, new int[]  {   5,   7,   9,  12,   15 });
            res.scoreThreshold.Add (MedalsEnum.DAMAGES_TAKEN, new int[]    {  10,  25,  50,  75,  90 });

        }

        /// <summary>
        /// Stories 21 to 24 share one table whose COMBO and UPGRADES scales, 3 to 16 and 5 to 17,
        /// are the highest of any level.
        /// </summary>
        private static void setStory21Conf(StoryLevelConf res)
        {
            res.scoreThreshold.Add (MedalsEnum.TIME, new int[]   { 450, 390, 330, 270,   240 });
            res.scoreThreshold.Add (MedalsEnum.COMBO, new int[]  {  3,  6,  10,  13,   16 });
            res.scoreThreshold.Add (MedalsEnum.UPGRADES, new int[]  {  5,   8,  11,  14,   17 });
            res.scoreThreshold.Add (MedalsEnum.DAMAGES_TAKEN, new int[]    {  10,  25,  50,  75,  90 });

        }

        private static void setStory22Conf(StoryLevelConf res)
        {
            res.scoreThreshold.Add (MedalsEnum.TIME, new int[]   { 450, 390, 330, 270,   240 });
            res.scoreThreshold.Add (MedalsEnum.COMBO, new int[]  {  3,  6,  10,  13,   16 });
            res.scoreThreshold.Add (MedalsEnum.UPGRADES, new int[]  {  5,   8,  11,  14,   17 });
            res.scoreThreshold.Add (MedalsEnum.DAMAGES_TAKEN, new int[]    {  10,  25,  50,  75,  90 });
        }

        private static void setStory23Conf(StoryLevelConf res)
        {
            res.scoreThreshold.Add (MedalsEnum.TIME, new int[]   { 450, 390, 330, 270,   240 });
            res.scoreThreshold.Add (MedalsEnum.COMBO, new int[]  {  3,  6,  10,  13,   16 });
            res.scoreThreshold.Add (MedalsEnum.UPGRADES, new int[]  {  5,   8,  11,  14,   17 });
            res.scoreThreshold.Add (MedalsEnum.DAMAGES_TAKEN, new int[]    {  10,  25,  50,  75,  90 });
        }

        private static void setStory24Conf(StoryLevelConf res)
        {
            res.scoreThreshold.Add (MedalsEnum.TIME, new int[]   { 450, 390, 330, 270,   240 });
            res.scoreThreshold.Add (MedalsEnum.COMBO, new int[]  {  3,  6,  10,  13,   16 });
            res.scoreThreshold.Add (MedalsEnum.UPGRADES, new int[]  {  5,   8,  11,  14,   17 });
            res.scoreThreshold.Add (MedalsEnum.DAMAGES_TAKEN, new int[]    {  10,  25,  50,  75,  90 });
        }

        /// <summary>
        /// Registers only TIME and DAMAGES_TAKEN, the same reduced key set as story 5. Its TIME
        /// scale is the 450-to-240 one from stories 18, 19 and 21 to 24.
        /// </summary>
        private static void setStory25Conf(StoryLevelConf res)
        {
            res.scoreThreshold.Add (MedalsEnum.TIME, new int[]   { 450, 390, 330, 270,   240 });
            res.scoreThreshold.Add (MedalsEnum.DAMAGES_TAKEN, new int[]    {  10,  25,  50,  75,  90 });
        }


        /// <summary>
        /// Private, so instances come only from getConfForLevel. The dictionary must be created
        /// here because every setter calls Add on it.
        /// </summary>
        private StoryLevelConf(){
            this.scoreThreshold = new Dictionary<MedalsEnum, int[]>();
        }
    }
}
