/*
 * Describes one full-screen image or video request for SplashScreenManager: the resource path, how
 * to size it, how long to hold it, and optional callbacks for the end of the fade-in and the end
 * of the fade-out. The base class loads from the "SplashScreens/" folder. Cutscene switches the
 * type to CUTSCENE, loads from the video cutscene folder, and may carry subtitles.
 */
using UnityEngine;

using ZentaLix.Display ; 

using ZentaLix.Display.GUI ; 

namespace Transcripted {
    public class SplashScreen{
        public string path;
        public SplashDisplay display;
        public float duration;
        public SplashDelegate fadeInCallback;
        public SplashDelegate fadeOutCallback;
        public SplashType type;
        /// <summary>
        /// Folder prefix, ending in a slash. The manager joins it directly in front of path to
        /// build the Resources.Load path.
        /// </summary>
        public string dir;
        public Subtitles sub;

        /// <summary>
        /// duration is the hold time in seconds between the fade-in and the fade-out. Cutscenes
        /// ignore it and hold until their video stops.
        /// </summary>
        public SplashScreen(string p_path, float p_duration, SplashDisplay p_display = SplashDisplay.PIXEL_PERFECT, SplashDelegate p_fadeInCallback=null, SplashDelegate p_fadeOutCallback=null) {
            path =  p_path;
            display =  p_display;
            duration =  p_duration;
            fadeInCallback =  p_fadeInCallback;
            fadeOutCallback =  p_fadeOutCallback ; 
            type = SplashType.SPLASH;
            dir = "SplashScreens/";
        }



    }

    public class Cutscene : SplashScreen
    {

        public Cutscene(string p_path, float p_duration, SplashDisplay p_display = SplashDisplay.PIXEL_PERFECT, SplashDelegate p_fadeInCallback = null, SplashDelegate p_fadeOutCallback = null, Subtitles p_sub =null)
            : base(p_path, p_duration, p_display, p_fadeInCallback, p_fadeOutCallback)
        {
            type = SplashType.CUTSCENE;
            // The trailing slash is added here so that dir + path forms a valid resource path, the
            // same as for the base folder.
            dir = Main.VIDEO_CUTSCENE_DIR + "/";

            this.sub = p_sub;
        }
    }
}
