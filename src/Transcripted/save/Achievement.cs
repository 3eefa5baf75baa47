namespace Transcripted.save
{
    using System;

    /// <summary>
    /// Marked serializable so it can be stored with the save data.
    /// </summary>
    [Serializable]
    public class Achievement
    {
        public bool isEarned;
        public bool earnedOnline;
        public string key;
        public string nameID;
        public string descriptionID;
    }
}
