/*
 * Pairs a text identifier with a texture path; the constructor sets both and nothing else changes
 * them.
 */
namespace Transcripted.gui
{
    public class ReplayLevel
    {
        public string textID;
        public string texPath;
        public ReplayLevel(string p_text, string p_texPath)
        {
            textID = p_text;
            texPath = p_texPath;
        }
    }
}
