/*
 * Holds the game's graphics quality as one shared QualitySetting, applies it to the camera
 * effects, the shader LOD and the background lightmap, and saves each flag in PlayerPrefs. The
 * five presets, numbered 0 to 4, each build a fresh QualitySetting and pass it to setQuality.
 * setQuality applies the effects, writes the prefs and then copies the values into the held
 * settings. initFromPlayerPrefs restores the state at startup: a stored level of 0 or more
 * reapplies that preset, a negative level reloads each flag on its own, and no stored level
 * selects the highest preset. isTexturesResChanged is raised by setQuality when the HD texture
 * flag differs from the held one, and it is cleared at the end of initFromPlayerPrefs.
 */
using System.Xml.Serialization;
using ZentaLix.Display;
using ZentaLix.Display.GUI;
using UnityEngine;

namespace Transcripted
{
    /// <summary>
    /// Plain data holder for one quality configuration, made of a preset number and one flag per
    /// graphical feature; setQuality reads every field and initFromPlayerPrefs fills them back from
    /// the stored prefs.
    /// </summary>
    public class QualitySetting
    {
        public int level;
        public bool bloom;
        public bool noise;
        public bool refraction;
        public bool lightmaps;
        public bool animated_background;
        public bool hd_textures;
    }

    public class QualityManager
    {
        /// <summary>
        /// The live settings are created empty in the constructor and only changed by setQuality
        /// copying fields into them, so the object returned by quality_settings stays the same
        /// across switches.
        /// </summary>
        private QualitySetting _quality_settings;
        public QualitySetting quality_settings
        {
            get { return this._quality_settings; }
        }

        /// <summary>
        /// Maps a preset number to its builder. 4 turns every flag on, 3 drops noise, 2 also drops
        /// refraction, 1 also drops bloom and lightmaps, and 0 turns everything off, including the
        /// animated background and HD textures. Any other number only logs an error in debug builds
        /// and leaves the settings unchanged.
        /// </summary>
        public void switchQualityTo(int p_quality)
        {
            switch (p_quality)
            {
                case 0:
                    this.switchQualityToVeryLow(null);
                    break;
                case 1:
                    this.switchQualityToLow(null);
                    break;
                case 2:
                    this.switchQualityToMedium(null);
                    break;
                case 3:
                    this.switchQualityToHigh(null);
                    break;
                case 4:
                    this.switchQualityToVeryHigh(null);
                    break;
                default:
                    if (UnityEngine.Debug.isDebugBuild)
                        Debug.LogError("Niveau de qualite non reconnu !");
                    break;
            }
        }

        public QualitySetting advanced_quality_settings = null;

        /// <summary>
        /// Works in this order: camera bloom and noise, then the shader LOD and the background
        /// lightmap, then each flag written to PlayerPrefs as 1 or 0, and last the values copied
        /// into the held settings. p_qs is dereferenced at once, so it must not be null.
        /// </summary>
        public void setQuality(QualitySetting p_qs)
        {
            // BLOOM and noise
            Main.ROOT.camManager.isBloomAndFlareOn = p_qs.bloom;
            Main.ROOT.camManager.isNoiseOn = p_qs.noise;

            // LOD pour le lightmaps
            if (p_qs.lightmaps)
                Shader.globalMaximumLOD = 700;
            else
            {
                // Without lightmaps the global shader LOD is capped at 600 instead of 700, so
                // Unity skips subshaders whose LOD is above 600.
                Shader.globalMaximumLOD = 600;

                // The background and its lightmap may both be absent; when they are present the
                // lightmap is stopped as a movie texture and detached.
                if (Main.ROOT.bg != null && Main.ROOT.bg.lightMap != null)
                {
                    ((MovieTexture)Main.ROOT.bg.lightMap).Stop();
                    Main.ROOT.bg.lightMap = null;
                }
            }

            // SAUVE le niveau
            PlayerPrefs.SetInt("Quality", p_qs.level);
            PlayerPrefs.SetInt("Quality_bloom", p_qs.bloom ? 1 : 0);
            PlayerPrefs.SetInt("Quality_noise", p_qs.noise ? 1 : 0);
            PlayerPrefs.SetInt("Quality_refraction", p_qs.refraction ? 1 : 0);
            PlayerPrefs.SetInt("Quality_lightmaps", p_qs.lightmaps ? 1 : 0);
            PlayerPrefs.SetInt("Quality_animated_background", p_qs.animated_background ? 1 : 0);
            
            // This comparison must run before the fields are copied below, or both sides would
            // always match. Example: with hd_textures held as true, applying preset 0 raises the
            // flag.
            if (p_qs.hd_textures != _quality_settings.hd_textures)
            {
                isTexturesResChanged = true;
            }
            PlayerPrefs.SetInt("Quality_hd_textures", p_qs.hd_textures ? 1 : 0);

            // Fields are copied one at a time rather than by swapping the reference, so
            // quality_settings keeps pointing to the same object.
            _quality_settings.level = p_qs.level;
            _quality_settings.noise = p_qs.noise;
            _quality_settings.bloom = p_qs.bloom;
            _quality_settings.lightmaps = p_qs.lightmaps;
            _quality_settings.refraction = p_qs.refraction;
            _quality_settings.animated_background = p_qs.animated_background;
            _quality_settings.hd_textures = p_qs.hd_textures;
        }

        public void switchQualityToVeryHigh(GUIEvent e)
        {
            QualitySetting qs = new QualitySetting();

            qs.level = 4;
            qs.noise = true;
            qs.bloom = true;
            qs.lightmaps = true;
            qs.refraction = true;
            qs.animated_background = true;
            qs.hd_textures = true;

            this.setQuality(qs);
        }

        public void switchQualityToHigh(GUIEvent e)
        {
            QualitySetting qs = new QualitySetting();

            qs.level = 3;
            qs.noise = false;
            qs.bloom = true;
            qs.lightmaps = true;
            qs.refraction = true;
            qs.animated_background = true;
            qs.hd_textures = true;

            this.setQuality(qs);
        }

        public void switchQualityToMedium(GUIEvent e)
        {
            QualitySetting qs = new QualitySetting();

            qs.level = 2;
            qs.noise = false;
            qs.bloom = true;
            qs.lightmaps = true;
            qs.refraction = false;
            qs.animated_background = true;
            qs.hd_textures = true;

            this.setQuality(qs);
        }

        public void switchQualityToLow(GUIEvent e)
        {
            QualitySetting qs = new QualitySetting();

            qs.level = 1;
            qs.noise = false;
            qs.bloom = false;
            qs.lightmaps = false;
            qs.refraction = false;
            qs.animated_background = true;
            qs.hd_textures = true;

            this.setQuality(qs);
        }

        public void switchQualityToVeryLow(GUIEvent e)
        {
            QualitySetting qs = new QualitySetting();

            qs.level = 0;
            qs.noise = false;
            qs.bloom = false;
            qs.lightmaps = false;
            qs.refraction = false;
            qs.animated_background = false;
            qs.hd_textures = false;

            this.setQuality(qs);
        }

        /// <summary>
        /// Private, so the static _instance is the only QualityManager.
        /// </summary>
        private QualityManager()
        {
            this._quality_settings = new QualitySetting();
        }

        public static QualityManager instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Created once, when the class is first used.
        /// </summary>
        private static readonly QualityManager _instance =
            new QualityManager();

        /// <summary>
        /// Restores the settings at startup from PlayerPrefs. Example: a stored Quality of 2
        /// reapplies the medium preset, and that preset's values replace the flags stored one by
        /// one.
        /// </summary>
        internal void initFromPlayerPrefs()
        {
            if (PlayerPrefs.HasKey("Quality"))
            {
                int qualityValue = PlayerPrefs.GetInt("Quality");
                // A negative stored level means the flags are read back one by one. Each flag is
                // true when its stored int is above 0, and a missing key reads as 0, which gives
                // false.
                if (qualityValue >= 0)
                {
                    QualityManager.instance.switchQualityTo(qualityValue);
                }
                else
                {
                    // En cours de selection
                    _quality_settings.level = PlayerPrefs.GetInt("Quality");
                    _quality_settings.noise = PlayerPrefs.GetInt("Quality_noise") > 0;
                    _quality_settings.bloom = PlayerPrefs.GetInt("Quality_bloom") > 0;
                    _quality_settings.lightmaps = PlayerPrefs.GetInt("Quality_lightmaps") > 0;
                    _quality_settings.refraction = PlayerPrefs.GetInt("Quality_refraction") > 0;
                    _quality_settings.animated_background = PlayerPrefs.GetInt("Quality_animated_background") > 0;
                    _quality_settings.hd_textures = PlayerPrefs.GetInt("Quality_hd_textures") > 0;
                    // The held settings are passed in as the argument, so setQuality compares
                    // hd_textures with itself and does not raise the texture flag here.
                    this.setQuality(_quality_settings);
                }
            }
            else // the quality wasn't already set, take the max !
            {
                // With no stored level the very high preset is applied, and setQuality saves it,
                // so the key exists on the next start.
                QualityManager.instance.switchQualityToVeryHigh(null);
            }
            // Cleared after loading, so the first load never reports a texture resolution change,
            // whatever preset was applied.
            isTexturesResChanged = false;
        }

        public bool isTexturesResChanged; // Si la résolution des textures est différente du dernier switch, on doit reinit quelques trucs
    }

}
