/*
 * Static shared state: a language string, "NONE" at start, and a waiting flag.
 */
using UnityEngine;

namespace Transcripted.steam 
{
    public class SteamLanguage
    {
        public static bool isWaitingResponse = true;
        public static string lang = "NONE";
    }
}
