/*
 * Loads the game's rendering assets and holds them on one shared instance: shaders, sprite atlases
 * built through MCManager, bitmap fonts, clip XML data and the materials derived from them. The
 * private constructor loads the shaders and picks an "_SD" or "_HD" atlas suffix. A caller then
 * calls buildNext repeatedly, and each call runs the next of three asset packs, until
 * isAssetLoadingCompleted turns true. Every atlas method follows the same order: register named
 * prototypes against an atlas name and shader, call MCManager.buildAtlas on those atlases, and
 * only then read back prototype materials and atlas textures to configure the public fields. Once
 * the mob pack has run, setScreenLevelSpace and setLightMap push per-level values into the lit
 * mob, boss and rim materials.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using ZentaLix.Display;

namespace Transcripted
{
    /// <summary>
    /// Process-wide singleton reached through instance. The constructor is private, so only the
    /// static field below creates it, and every caller shares the same fields and the same loading
    /// progress.
    /// </summary>
    public sealed class AssetManager
    {
        /// <summary>
        /// Passed as the second argument of every MCManager.buildAtlas call in this class. Because
        /// it is a const, its value is compiled into each call site, so changing it changes all of
        /// those calls at once.
        /// </summary>
        public const bool ALL_ATLAS_BUILT = true;
        public const bool HEAVY_ATLAS_BUILT = true;

        /// <summary>
        /// The static initializer runs the constructor, and with it the Resources.Load calls, no
        /// later than the first access to instance. Since Resources.Load is Unity API, that first
        /// access has to happen on Unity's main thread.
        /// </summary>
        private static readonly AssetManager _instance = new AssetManager();

        public static AssetManager instance { get { return _instance; } }
        /// <summary>
        /// Reassigned to a fresh XmlDocument for each clip file in loadXMLs. After loading finishes
        /// it still holds the last parsed document.
        /// </summary>
        private XmlDocument xml;

        /// <summary>
        /// Filled once in the constructor with the three pack methods. buildNext invokes the entry
        /// at _loadingAssetIndex, so the list order is the loading order.
        /// </summary>
        private List<assetLoadingDelegate> _loadingOrderList;
        /// <summary>
        /// Number of packs that have completed, from 0 up to the list's count. Only buildNext
        /// advances it, and only after a pack returns normally.
        /// </summary>
        private int _loadingAssetIndex;

        public int loadingAssetIndex { get { return _loadingAssetIndex; } }

        /// <summary>
        /// Sprite shader used for non-additive sprites and for every normal-map prototype
        /// registered in buildAtlasMobs.
        /// </summary>
        internal Shader defaultShader;
        /// <summary>
        /// Additive shader paired with the FX, locale, menu and additive GUI atlases, and used as
        /// the base of hintVideoMat.
        /// </summary>
        private Shader fxShader;
        private Shader normalShader;
        private Shader snareShader;
        private Shader rimAlphaShader;
        private Shader rimOpaqueShader;
        private Shader waveShader;
        private Shader menuInactiveShader;
        private Shader menuActiveShader;
        private Shader smokeBeamShader;
        private Shader midbossAshesShader;

        /// <summary>
        /// Created in buildAtlasFX from the avatarShield shader, with the texture taken from the
        /// FX_shieldImpact prototype's material.
        /// </summary>
        public Material avatarShieldMaterial;
        /// <summary>
        /// These lit materials are assigned in buildAtlasMobs, which runs in pack 2, except
        /// snareMaterial, which is loaded from Resources there. Until that pack has run they are
        /// null, so setScreenLevelSpace and setLightMap cannot be called before it.
        /// </summary>
        public Material mobMaterial;
        public Material snareMaterial;
        public Material obstaclesMaterial;
        public Material rimAlphaMaterial;
        public Material rimOpaqueMaterial;
        public Material midBossShellMaterial;
        public Material scaleMaterial;
        public Material sackMaterial;
        public Material rimSackMaterial;
        public Material muscleMaterial;
        public Material rimMuscleMaterial;
        /// <summary>
        /// Each holds the same colour that buildAtlasMobs writes into the matching material's
        /// _SpecColor, which lets other code read the value back without querying the material.
        /// </summary>
        public Color mobMaterialSpecColor;
        public Color scaleMaterialSpecColor;
        public Color sackMaterialSpecColor;
        public Color muscleMaterialSpecColor;
        public Material bgMatA;
        public Material bgMatB;

        public Color bgCamColor;
        public Color bgCamColorGhost;

        public Color bgMatAColor;
        public Color bgMatAColorGhost;
        public Color bgMatBColor;
        public Color bgMatBColorGhost;

        public Material menuInactiveMaterial;
        public Material menuActiveMaterial;

        public Material LabelButtonActiveMat;
        public Material LabelButtonInactiveMat;
        public Texture2D LabelButtonAtlas;

        /// <summary>
        /// Built in loadGaugesAssets. The blue and red background materials load the same
        /// hackingGaugeBG texture, but they are separate Material instances, so a property changed
        /// on one does not affect the other.
        /// </summary>
        public Material hackGaugeBlueFillMaterial;
        public Material hackGaugeBlueBGMaterial;

        public Material hackGaugeRedFillMaterial;
        public Material hackGaugeRedBGMaterial;

        // hint videos
        public Material hintVideoMat;
        public MovieTexture hintVideoIATex;


        // GAUGES
        public Material gaugeBGMaterial;
        /// <summary>
        /// Life, energy and shield each get one icon material, plus six background and six fill
        /// materials numbered 0 to 5. All of them are loaded from Materials/Gauges in
        /// loadGaugesAssets, apart from the three generic round-gauge materials created there from
        /// shaders.
        /// </summary>
        public Material gaugeIconMaterial;
        public Material gaugeMaterial;
        public Material life_icon_mat;
        public Material gauge_life_bg0;
        public Material gauge_life_bg1;
        public Material gauge_life_bg2;
        public Material gauge_life_bg3;
        public Material gauge_life_bg4;
        public Material gauge_life_bg5;
        public Material gauge_life_fill0;
        public Material gauge_life_fill1;
        public Material gauge_life_fill2;
        public Material gauge_life_fill3;
        public Material gauge_life_fill4;
        public Material gauge_life_fill5;
        public Material energy_icon_mat;
        public Material gauge_energy_bg0;
        public Material gauge_energy_bg1;
        public Material gauge_energy_bg2;
        public Material gauge_energy_bg3;
        public Material gauge_energy_bg4;
        public Material gauge_energy_bg5;
        public Material gauge_energy_fill0;
        public Material gauge_energy_fill1;
        public Material gauge_energy_fill2;
        public Material gauge_energy_fill3;
        public Material gauge_energy_fill4;
        public Material gauge_energy_fill5;
        public Material shield_icon_mat;
        public Material gauge_shield_bg0;
        public Material gauge_shield_bg1;
        public Material gauge_shield_bg2;
        public Material gauge_shield_bg3;
        public Material gauge_shield_bg4;
        public Material gauge_shield_bg5;
        public Material gauge_shield_fill0;
        public Material gauge_shield_fill1;
        public Material gauge_shield_fill2;
        public Material gauge_shield_fill3;
        public Material gauge_shield_fill4;
        public Material gauge_shield_fill5;

        /// <summary>
        /// Set once in the constructor to black at 70% alpha.
        /// </summary>
        public Color menuFadeGameColor;

        /// <summary>
        /// Created and loaded in buildFonts during pack 1. The three orathor fields load either a
        /// Cyrillic or a Latin font set, depending on Main.IS_CYRILLIC.
        /// </summary>
        public FontData bebasFont;
        public FontData bebasFont_16;
        public FontData bebasFont_52;
        public FontData bebasFont_glow_28;
        public FontData bebasFont_glow_21;
        public FontData orathorFont_20;
        public FontData orathorFont;
        public FontData orathorFont_28;



        /// <summary>
        /// Texture of the FX_Wave_HD atlas, captured after that atlas is built. The flag below
        /// makes fixShockwaveAtlas rewrite its pixels at most once per instance.
        /// </summary>
        private Texture2D shockWaveAtlas;
        private bool shockWaveAtlasFilled;

        /// <summary>
        /// Either "_SD" or "_HD", decided once in the constructor and never reassigned. It is
        /// appended to most atlas names, while the normal-map, GUI_HD, wave, locale and weapon
        /// atlases use fixed "_HD" names regardless of it.
        /// </summary>
        private string _atlasSuffix;

        private AssetManager()
        {
            _loadingAssetIndex = 0;
            _loadingOrderList = new List<assetLoadingDelegate>();
            // The order of these three entries is the order buildNext runs them. In this order the
            // buildAtlasWeapons call in pack 3 is the last atlas build, and MCManager.cleanTex
            // follows it.
            _loadingOrderList.Add(new assetLoadingDelegate(loadAssetPack1));
            _loadingOrderList.Add(new assetLoadingDelegate(loadAssetPack2));
            _loadingOrderList.Add(new assetLoadingDelegate(loadAssetPack3));


            // Resources.Load returns null when nothing exists at the path, and the "as Shader"
            // cast also yields null for an asset of another type. A wrong path therefore leaves
            // the field null here without raising an error.
            defaultShader = Resources.Load("Shaders/spriteAlphaVertexColor") as Shader;
            fxShader = Resources.Load("Shaders/spriteAdditiveOverlayedVColor") as Shader;
            normalShader = Resources.Load("Shaders/defaultSpriteQualityHigh") as Shader;
            snareShader = Resources.Load("Shaders/snareShader") as Shader;
            rimAlphaShader = Resources.Load("Shaders/rimLightAlpha") as Shader;
            rimOpaqueShader = Resources.Load("Shaders/rimLightOpaque") as Shader;
            waveShader = Resources.Load("Shaders/wave") as Shader;
            menuInactiveShader = Resources.Load("Menu/MenuLineDetails") as Shader;
            menuActiveShader = Resources.Load("Menu/MenuItemActive") as Shader;
            smokeBeamShader = Resources.Load("Shaders/smokeBeam") as Shader;
            midbossAshesShader = Resources.Load("Shaders/toAshes") as Shader;

            menuFadeGameColor = new Color(0f, 0f, 0f, 0.7f);

            // PlayerPrefs.GetInt returns 1 when the key was never stored, so a fresh install
            // starts with the higher setting. graphicsMemorySize is reported in megabytes.
            int quality_sd_textures = PlayerPrefs.GetInt("Quality_hd_textures", 1);
            int memory = SystemInfo.graphicsMemorySize;

            // Either condition on its own forces "_SD". For example, a stored 1 with 512 MB of
            // video memory gives "_HD", so the FX atlas becomes "FX_HD". A stored 0, or only 128
            // MB of memory, gives "_SD" and "FX_SD". Because the constructor runs once, changing
            // the preference later has no effect on this instance.
            if (quality_sd_textures == 0 || memory < 256) {
               _atlasSuffix = "_SD";
            }
            else {
                _atlasSuffix = "_HD";
            }

        }

        /// <summary>
        /// Runs exactly one pack per call, so a caller can do other work, such as drawing a frame,
        /// between calls. With three packs, calls one to three run packs 1, 2 and 3 and leave the
        /// index at 3. A fourth call only logs a warning, and only in debug builds.
        /// </summary>
        public void buildNext() {
            if (_loadingAssetIndex < _loadingOrderList.Count) {
                float timeStart = Time.realtimeSinceStartup;
                // The index advances only after Invoke returns. If a pack throws, the index stays
                // put, and the next buildNext runs that same pack again from its first step.
                _loadingOrderList[_loadingAssetIndex].Invoke();
                if (Debug.isDebugBuild) {
                    // realtimeSinceStartup is not affected by Time.timeScale, so the logged
                    // duration is wall-clock seconds for this pack. Debug.isDebugBuild is true in
                    // the editor and in development builds only.
                    Debug.Log("AssetManager Loading step : "+_loadingAssetIndex+" // duration : " + (Time.realtimeSinceStartup - timeStart));
                }
                _loadingAssetIndex ++;
            } else {
                if (Debug.isDebugBuild) {
                    Debug.LogWarning("All assets have already been loaded");
                }
            }
        }

        /// <summary>
        /// Becomes true once every entry has run without throwing, which with the current list
        /// means after the third successful buildNext.
        /// </summary>
        public bool isAssetLoadingCompleted
        {
            get{ return (_loadingAssetIndex >= _loadingOrderList.Count); }
        }


        //======================================
        // Asset Loading
        //======================================

        private void buildFonts()
        {
            // Each FontData is created and then loaded by resource name. The bebas fonts load the
            // same assets whatever the language setting.
            bebasFont = new FontData();
            bebasFont.load("bebas_35");

            bebasFont_16 = new FontData();
            bebasFont_16.load("bebas_16");

            bebasFont_52 = new FontData();
            bebasFont_52.load("bebas_num_52");

            bebasFont_glow_28 = new FontData();
            bebasFont_glow_28.load("bebas_pad5_unicode_28");

            bebasFont_glow_21 = new FontData();
            bebasFont_glow_21.load("bebas_pad5_unicode_21");

            orathorFont_20 = new FontData();
            // When Main.IS_CYRILLIC is set, the orathor fields load the cyrillic_20, cyrillic_22
            // and cyrillic_24 assets instead of their orathor counterparts. The check is repeated
            // for each of the three fields.
            if(Main.IS_CYRILLIC)
            {
                orathorFont_20.load("cyrillic_20");
            }
            else
            {
                orathorFont_20.load("orathor_unicode_20");
            }

            orathorFont = new FontData();
            if(Main.IS_CYRILLIC)
            {
                orathorFont.load("cyrillic_22");
            }
            else 
            {
                orathorFont.load("orathor_unicode_22");
            }

            orathorFont_28 = new FontData();
            if(Main.IS_CYRILLIC)
            {
                orathorFont_28.load("cyrillic_24");
            }
            else 
            {
                orathorFont_28.load("orathor_pad5_unicode_24");
            }
        }


        /// <summary>
        /// Parses 36 text resources under Clips, one after another in the listed order, and hands
        /// each document to MCManager.load. A missing path makes Resources.Load return null, so
        /// ToString throws NullReferenceException; malformed text makes LoadXml throw XmlException.
        /// Either one stops pack 1 before buildAtlasFX runs and keeps buildNext from advancing.
        /// </summary>
        private void loadXMLs(){
            xml = new XmlDocument();
            // For a TextAsset, ToString returns the file's text, which LoadXml then parses as a
            // complete XML document.
            xml.LoadXml(Resources.Load("Clips/data").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1323786886550").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1323019636942").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1328100131259").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1328178399240").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1324550958263").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1325770431871").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1329323406807").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1329756928653").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1335795629645").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1337340452228").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1337355552662").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1335446929075").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1332763951095").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1337701635034").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1326118200718").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1338969902714").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1328180414028").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1328797029105").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1338387514272").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1333013780671").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1336049182628").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1341498298400").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1328184826228").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1342790360546").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1338541898321").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1316779272296").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1319799783124").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1322150460644").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1322235225723").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1340700439717").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1335283052085").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1323950578622").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1342796662569").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1335347844856").ToString());
            MCManager.load(xml);

            xml = new XmlDocument();
            xml.LoadXml(Resources.Load("Clips/data_1341822617659").ToString());
            MCManager.load(xml);
        }

        /// <summary>
        /// Builds the hex menu atlas and the localized text atlas, with every prototype using the
        /// additive shader. With "_SD" chosen and a locale suffix of "EN", the names would be
        /// "MENU_HEX_SD" and "LOC_ADD_EN_HD".
        /// </summary>
        public void buildAtlasMenu()
        {
            string ATLAS_MENU_HEX = "MENU_HEX" + this._atlasSuffix;
            // The locale atlas always ends in "_HD" and varies only by Main.ATLAS_LOCALE_SUFFIX,
            // whatever the quality setting.
            string ATLAS_LOCALE = "LOC_ADD_" + Main.ATLAS_LOCALE_SUFFIX + "_HD";

            MCManager.addPrototype("MenuHex_frontHex", ATLAS_MENU_HEX, fxShader);
            MCManager.addPrototype("MenuHex_backHex", ATLAS_MENU_HEX, fxShader);

            MCManager.addPrototype("fxtxt_30Seconds", ATLAS_LOCALE, fxShader);
            MCManager.addPrototype("fxtxt_AnalysisComplete", ATLAS_LOCALE, fxShader);
            MCManager.addPrototype("fxtxt_ComboLevel1", ATLAS_LOCALE, fxShader);
            MCManager.addPrototype("fxtxt_ComboLevel2", ATLAS_LOCALE, fxShader);
            MCManager.addPrototype("fxtxt_ComboLevel3", ATLAS_LOCALE, fxShader);
            MCManager.addPrototype("fxtxt_ExtraReaction", ATLAS_LOCALE, fxShader);
            MCManager.addPrototype("fxtxt_HackingComplete", ATLAS_LOCALE, fxShader);
            MCManager.addPrototype("fxtxt_MacroShot", ATLAS_LOCALE, fxShader);

            MCManager.addPrototype("Menu_Titres_DifficultySettings", ATLAS_LOCALE, fxShader);
            MCManager.addPrototype("Menu_Titres_DifficultySettingsShooter", ATLAS_LOCALE, fxShader);
            MCManager.addPrototype("Menu_Titres_DifficultySettingsPuzzle", ATLAS_LOCALE, fxShader);
            MCManager.addPrototype("Menu_Titres_EndScreen", ATLAS_LOCALE, fxShader);
            MCManager.addPrototype("Menu_Titres_GameOver", ATLAS_LOCALE, fxShader);
            MCManager.addPrototype("Menu_Titres_Pause", ATLAS_LOCALE, fxShader);
            MCManager.addPrototype("Menu_Titres_Options", ATLAS_LOCALE, fxShader);
            MCManager.addPrototype("Menu_Titres_Transcripted", ATLAS_LOCALE, fxShader);
            MCManager.addPrototype("Menu_Titres_Lab", ATLAS_LOCALE, fxShader);
            MCManager.addPrototype("Menu_Titres_Replay", ATLAS_LOCALE, fxShader);
            MCManager.addPrototype("Menu_Titres_DisplayAdvanced", ATLAS_LOCALE, fxShader);
            MCManager.addPrototype("Menu_Titres_Challenges", ATLAS_LOCALE, fxShader);
            MCManager.addPrototype("Menu_Titres_EndChallenge", ATLAS_LOCALE, fxShader);
            MCManager.addPrototype("Menu_Titres_Profile", ATLAS_LOCALE, fxShader);

            // Each atlas is built only after all of its prototypes above have been registered.
            MCManager.buildAtlas(ATLAS_MENU_HEX, ALL_ATLAS_BUILT);
            MCManager.buildAtlas(ATLAS_LOCALE, ALL_ATLAS_BUILT);
        }


        /// <summary>
        /// Builds three GUI atlases. In this method, prototypes on GUI_HD and GUI_PAD always use
        /// defaultShader, and those on the additive atlas always use fxShader. A new prototype
        /// should follow the shader of the atlas it goes into.
        /// </summary>
        public void buildAtlasGUI()
        {
            // Fixed name: this atlas ignores the quality suffix and is always the HD version.
            string ATLAS_GUI_HD = "GUI_HD";

            string ATLAS_GUI_ADDITIVE = "GUI_Additive" + this._atlasSuffix;
            string ATLAS_GUI_PAD = "GUI_PAD" + this._atlasSuffix;

            MCManager.addPrototype("gui_cursor_arrow",ATLAS_GUI_HD, defaultShader);
            MCManager.addPrototype("gui_cursor_target",ATLAS_GUI_HD, defaultShader);

            MCManager.addPrototype("MCE_hint_button", ATLAS_GUI_HD, defaultShader);
            MCManager.addPrototype("MCE_MenuLabel", ATLAS_GUI_HD, defaultShader);

            MCManager.addPrototype("MenuHex_hitZone", ATLAS_GUI_HD, defaultShader);
            MCManager.addPrototype("MCE_SaveSlot_BG", ATLAS_GUI_HD, defaultShader);
            MCManager.addPrototype("MCE_Skill_Cancel", ATLAS_GUI_HD, defaultShader);
            MCManager.addPrototype("MCE_Skill_Score", ATLAS_GUI_HD, defaultShader);

            MCManager.addPrototype("bubble_state", ATLAS_GUI_HD, defaultShader);
            MCManager.addPrototype("bubble_weapon", ATLAS_GUI_HD, defaultShader);

            MCManager.addPrototype("xp_panel",ATLAS_GUI_HD, defaultShader);

            MCManager.addPrototype("dialog_bg",ATLAS_GUI_HD, defaultShader);
            MCManager.addPrototype("MCE_window_bg",ATLAS_GUI_HD, defaultShader);

            MCManager.addPrototype("MCE_button_yes",ATLAS_GUI_HD, defaultShader);
            MCManager.addPrototype("MCE_button_no",ATLAS_GUI_HD, defaultShader);

            MCManager.addPrototype("MCE_New",ATLAS_GUI_HD, defaultShader);
            MCManager.addPrototype("MCE_skillCost",ATLAS_GUI_HD, defaultShader);

            MCManager.addPrototype("MCE_ThreatFlare",ATLAS_GUI_ADDITIVE, fxShader);
            MCManager.addPrototype("digitsGlowCenter_bebas",ATLAS_GUI_ADDITIVE, fxShader);

            MCManager.addPrototype("MCE_window_bracket",ATLAS_GUI_ADDITIVE, fxShader);
            MCManager.addPrototype("MCE_window_glow",ATLAS_GUI_ADDITIVE, fxShader);

            MCManager.addPrototype("MCE_button_yes_glow",ATLAS_GUI_ADDITIVE, fxShader);
            MCManager.addPrototype("MCE_Arrow_Down",ATLAS_GUI_ADDITIVE, fxShader);

            MCManager.addPrototype("guiWeapon_primaryLevel",ATLAS_GUI_ADDITIVE, fxShader);
            MCManager.addPrototype("guiWeapon_primaryType",ATLAS_GUI_ADDITIVE, fxShader);
            MCManager.addPrototype("guiWeapon_secondaryBG",ATLAS_GUI_HD, defaultShader);

            MCManager.addPrototype("FX_FocusCorner",ATLAS_GUI_ADDITIVE, fxShader);

            MCManager.addPrototype("medals_rating",ATLAS_GUI_HD, defaultShader);
            MCManager.addPrototype("medals_sweep",ATLAS_GUI_ADDITIVE, fxShader);

            MCManager.addPrototype("FX_Hint_Y", ATLAS_GUI_ADDITIVE, fxShader);
            MCManager.addPrototype("FX_Hint_Tab",ATLAS_GUI_ADDITIVE, fxShader);

            MCManager.addPrototype("MCE_Loading", ATLAS_GUI_ADDITIVE, fxShader);

            MCManager.addPrototype("FX_shieldReloading",ATLAS_GUI_ADDITIVE, fxShader);

            MCManager.addPrototype("FX_Poisoned_GUI",ATLAS_GUI_ADDITIVE, fxShader);

            MCManager.addPrototype("MCE_xbox_A",ATLAS_GUI_HD, defaultShader);
            MCManager.addPrototype("MCE_xbox_B",ATLAS_GUI_HD, defaultShader);
            MCManager.addPrototype("MCE_xbox_Back",ATLAS_GUI_HD, defaultShader);
            MCManager.addPrototype("MCE_xbox_Start",ATLAS_GUI_HD, defaultShader);
            MCManager.addPrototype("MCE_xbox_X",ATLAS_GUI_HD, defaultShader);
            MCManager.addPrototype("MCE_xbox_Y",ATLAS_GUI_HD, defaultShader);

            MCManager.addPrototype("MCE_Goal_BG",ATLAS_GUI_HD, defaultShader);

            // The only prototype registered on the PAD atlas.
            MCManager.addPrototype("guiPad_layout",ATLAS_GUI_PAD, defaultShader);

            MCManager.addPrototype("portait_test1",ATLAS_GUI_HD, defaultShader);
            MCManager.addPrototype("portait_test2",ATLAS_GUI_HD, defaultShader);

            MCManager.addPrototype("portrait_interrupt",ATLAS_GUI_HD, defaultShader);



            // All three atlases are packed after every registration above.
            MCManager.buildAtlas(ATLAS_GUI_HD, ALL_ATLAS_BUILT);
            MCManager.buildAtlas(ATLAS_GUI_ADDITIVE, ALL_ATLAS_BUILT);
            MCManager.buildAtlas(ATLAS_GUI_PAD, ALL_ATLAS_BUILT);
        }

        /// <summary>
        /// Works in three phases: declaring prototypes, packing atlases, then post-processing
        /// materials and the shockwave texture. TIMER is reset at the start of each phase, so each
        /// debug log shows only that phase's seconds.
        /// </summary>
        public void buildAtlasFX()
        {
            float TIMER;

            string ATLAS_FX = "FX" + this._atlasSuffix; 
            string ATLAS_FX_2 = "FX2" + this._atlasSuffix;
            // Fixed HD atlas drawn with waveShader. It holds only the two prototypes below that
            // are registered against it.
            string ATLAS_FX_WAVE = "FX_Wave_HD";

            TIMER = Time.realtimeSinceStartup;

            // armor shield
            MCManager.addPrototype("gui_halo",ATLAS_FX, fxShader);

            MCManager.addPrototype("MCE_border_arrow", ATLAS_FX, fxShader);
            MCManager.addPrototype("MCE_border_picto_warning", ATLAS_FX, fxShader);
            MCManager.addPrototype("MCE_border_picto_alert", ATLAS_FX, fxShader);
            MCManager.addPrototype("MCE_border_picto_energy", ATLAS_FX, fxShader);
            MCManager.addPrototype("MCE_border_picto_powerup", ATLAS_FX, fxShader);
            MCManager.addPrototype("MCE_border_picto_research", ATLAS_FX, fxShader);
            MCManager.addPrototype("MCE_border_picto_threat", ATLAS_FX, fxShader);

            // The returned prototype is kept because post-processing needs its material and its
            // atlas texture after packing.
            MCPrototype shockWaveMCP = MCManager.addPrototype("FX_ShockWaveBump", ATLAS_FX_WAVE, waveShader);
            MCPrototype refraction = MCManager.addPrototype("enzyme_refraction",ATLAS_FX_WAVE, waveShader);


            MCManager.addPrototype("MCE_ICE_Mob",ATLAS_FX, fxShader);
            MCManager.addPrototype("MCE_ICE_Chunk",ATLAS_FX, fxShader);

            MCManager.addPrototype("bossEyeBallFlare",ATLAS_FX, fxShader);
            MCManager.addPrototype("bossEnergyBall",ATLAS_FX, fxShader);



            MCManager.addPrototype("Avatar_NeonOpened",ATLAS_FX_2, fxShader);
            MCManager.addPrototype("Avatar_NeonClosed",ATLAS_FX_2, fxShader);

            MCManager.addPrototype("sat_vortex",ATLAS_FX, fxShader);

            MCManager.addPrototype("FX_shieldHex",ATLAS_FX_2, fxShader);
            MCManager.addPrototype("avatarExplode_core",ATLAS_FX_2, fxShader);
            MCManager.addPrototype("avatarExplode_frag1",ATLAS_FX_2, fxShader);
            MCManager.addPrototype("avatarExplode_frag2",ATLAS_FX_2, fxShader);


            MCManager.addPrototype("MCE_WhiteBubble",ATLAS_FX, fxShader);
            MCManager.addPrototype("mobCyclopLights",ATLAS_FX, fxShader);

            MCManager.addPrototype("FX_shieldPerma",ATLAS_FX_2, fxShader);
            // Kept so avatarShieldMaterial can take its texture once the atlases are built.
            MCPrototype FX_shieldImpact = MCManager.addPrototype("FX_shieldImpact",ATLAS_FX_2, fxShader);
            MCManager.addPrototype("FX_splashblob",ATLAS_FX, fxShader);

            MCManager.addPrototype("FX_WhiteSplash",ATLAS_FX, fxShader);

            MCManager.addPrototype("mobChaseLights",ATLAS_FX, fxShader);

            MCManager.addPrototype("enzyme_addLights",ATLAS_FX, fxShader);

            MCManager.addPrototype("StickyBlob_lights",ATLAS_FX, fxShader);

            MCManager.addPrototype("MCE_RedShieldImpact",ATLAS_FX, fxShader);
            MCManager.addPrototype("ToxicMine_cloud",ATLAS_FX, fxShader);

            MCManager.addPrototype("Crystal_light",ATLAS_FX, fxShader);
            MCManager.addPrototype("SuperShooter_light",ATLAS_FX, fxShader);
            MCManager.addPrototype("Dart_light",ATLAS_FX, fxShader);
            MCManager.addPrototype("BadProbe_light",ATLAS_FX, fxShader);


            MCManager.addPrototype("midboss_orange_glow",ATLAS_FX, fxShader);
            MCManager.addPrototype("midboss_puprle_glow",ATLAS_FX, fxShader);


            MCManager.addPrototype("FX_Switch",ATLAS_FX, fxShader);
            MCManager.addPrototype("FX_SwitchCube",ATLAS_FX, fxShader);

            MCManager.addPrototype("FX_blueimpact", ATLAS_FX, fxShader);
            MCManager.addPrototype("FX_redimpact", ATLAS_FX, fxShader);

            MCManager.addPrototype("FX_blueimpactQuick", ATLAS_FX, fxShader);
            MCManager.addPrototype("FX_redimpactQuick", ATLAS_FX, fxShader);

            MCManager.addPrototype("FX_LightningTrail", ATLAS_FX, fxShader);
            MCManager.addPrototype("FX_ChargeParticle", ATLAS_FX, fxShader);

            MCManager.addPrototype("FX_BlueSpark", ATLAS_FX, fxShader);
            MCManager.addPrototype("FX_RedSpark", ATLAS_FX, fxShader);
            MCManager.addPrototype("FX_WhiteSpark", ATLAS_FX, fxShader);

            MCManager.addPrototype("FX_laserTurretArc1",ATLAS_FX, fxShader);
            MCManager.addPrototype("FX_laserTurretArc2",ATLAS_FX, fxShader);
            MCManager.addPrototype("FX_laserTurretArc3",ATLAS_FX, fxShader);

            MCManager.addPrototype("FX_BigArc1",ATLAS_FX, fxShader);
            MCManager.addPrototype("FX_BigArc2",ATLAS_FX, fxShader);
            MCManager.addPrototype("FX_BigArc3",ATLAS_FX, fxShader);
            MCManager.addPrototype("FX_BigArc4",ATLAS_FX, fxShader);
            MCManager.addPrototype("FX_BigArc5",ATLAS_FX, fxShader);
            MCManager.addPrototype("FX_BigArc6",ATLAS_FX, fxShader);
            MCManager.addPrototype("FX_BigArc7",ATLAS_FX, fxShader);

            MCManager.addPrototype("bullets_plasma_blue1",ATLAS_FX, fxShader);
            MCManager.addPrototype("bullets_plasma_blue2",ATLAS_FX, fxShader);
            MCManager.addPrototype("bullets_plasma_blue3",ATLAS_FX, fxShader);

            MCManager.addPrototype("bullets_plasma_red1",ATLAS_FX, fxShader);
            MCManager.addPrototype("bullets_plasma_red2",ATLAS_FX, fxShader);
            MCManager.addPrototype("bullets_plasma_red3",ATLAS_FX, fxShader);
            MCManager.addPrototype("bullets_plasma_red4",ATLAS_FX, fxShader);
            MCManager.addPrototype("bullets_plasma_red5",ATLAS_FX, fxShader);

            MCManager.addPrototype("bullets_plasma_red_impact",ATLAS_FX, fxShader);
            MCManager.addPrototype("bullets_plasma_red_muzzle",ATLAS_FX, fxShader);


            MCManager.addPrototype("bullets_laser_blue_impact",ATLAS_FX, fxShader);

            MCManager.addPrototype("bullets_missile_green1",ATLAS_FX, fxShader);

            MCManager.addPrototype("bullets_toxicSpit",ATLAS_FX, fxShader);

            MCManager.addPrototype("bullets_laser_core",ATLAS_FX_2, fxShader);
            MCManager.addPrototype("bullets_plasma_core",ATLAS_FX_2, fxShader);
            MCManager.addPrototype("bullets_missile_core",ATLAS_FX_2, fxShader);
            MCManager.addPrototype("bullets_spray_core",ATLAS_FX_2, fxShader);

            MCManager.addPrototype("FX_bigRedLaserImpact",ATLAS_FX, fxShader);
            MCManager.addPrototype("FX_bigRedLaserSource",ATLAS_FX, fxShader);

            MCManager.addPrototype("MCE_aimingDash",ATLAS_FX, fxShader);

            MCManager.addPrototype("FX_coldSparkle",ATLAS_FX, fxShader);

            MCManager.addPrototype("flares_axoneLight",ATLAS_FX, fxShader);
            MCManager.addPrototype("flares_blueFlash",ATLAS_FX, fxShader);            
            MCManager.addPrototype("flares_darkBlue",ATLAS_FX, fxShader);
            MCManager.addPrototype("flares_lightBlue",ATLAS_FX, fxShader);
            MCManager.addPrototype("flares_lightGreen",ATLAS_FX, fxShader);
            MCManager.addPrototype("flares_midBoss_laser",ATLAS_FX, fxShader);
            MCManager.addPrototype("flares_midBoss_plasma",ATLAS_FX, fxShader);
            MCManager.addPrototype("flares_orange",ATLAS_FX, fxShader);
            MCManager.addPrototype("flares_orangeFlash",ATLAS_FX, fxShader);
            MCManager.addPrototype("flares_portalLight",ATLAS_FX, fxShader);
            MCManager.addPrototype("flares_purple",ATLAS_FX, fxShader);

            MCManager.addPrototype("MCE_neuroLight",ATLAS_FX, fxShader);


            MCManager.addPrototype("MCE_lightWave",ATLAS_FX, fxShader);

            MCManager.addPrototype("MCE_HugeFlare",ATLAS_FX, fxShader);

            MCManager.addPrototype("FX_Poison",ATLAS_FX,fxShader);
            MCManager.addPrototype("FX_Cure",ATLAS_FX,fxShader);

            MCManager.addPrototype("FX_laserTurretBubble",ATLAS_FX,fxShader);
            MCManager.addPrototype("FX_plasmaTurretBubble",ATLAS_FX,fxShader);
            MCManager.addPrototype("FX_laserTurretBall",ATLAS_FX,fxShader);
            MCManager.addPrototype("FX_plasmaTurretBall",ATLAS_FX,fxShader);
            MCManager.addPrototype("FX_plasmaTurretSatellite",ATLAS_FX,fxShader);




            MCManager.addPrototype("fxtxt_WeaponPowerUp",ATLAS_FX, fxShader);
            MCManager.addPrototype("fxtxt_xp1",ATLAS_FX, fxShader);
            MCManager.addPrototype("fxtxt_xp2",ATLAS_FX, fxShader);
            MCManager.addPrototype("fxtxt_xp3",ATLAS_FX, fxShader);
            MCManager.addPrototype("fxtxt_xp4",ATLAS_FX, fxShader);
            MCManager.addPrototype("fxtxt_xp5",ATLAS_FX, fxShader);
            MCManager.addPrototype("fxtxt_xp6",ATLAS_FX, fxShader);
            MCManager.addPrototype("fxtxt_xp7",ATLAS_FX, fxShader);
            MCManager.addPrototype("fxtxt_xp8",ATLAS_FX, fxShader);
            MCManager.addPrototype("fxtxt_xp9",ATLAS_FX, fxShader);
            MCManager.addPrototype("fxtxt_xp10",ATLAS_FX, fxShader);
            MCManager.addPrototype("fxtxt_Energy",ATLAS_FX, fxShader);
            MCManager.addPrototype("fxtxt_SkullPoison",ATLAS_FX, fxShader);

            MCManager.addPrototype("dna_explode",ATLAS_FX, fxShader);
            MCManager.addPrototype("dna_die",ATLAS_FX, fxShader);
            MCManager.addPrototype("dna_cube_crash",ATLAS_FX, fxShader);
            MCManager.addPrototype("dna_base",ATLAS_FX, fxShader);
            MCManager.addPrototype("dna_trail_base",ATLAS_FX, fxShader);
            MCManager.addPrototype("dna_arc1",ATLAS_FX, fxShader);
            MCManager.addPrototype("dna_arc2",ATLAS_FX, fxShader);
            MCManager.addPrototype("dna_arc3",ATLAS_FX, fxShader);

            MCManager.addPrototype("guiCube_bracket",ATLAS_FX, fxShader);
            MCManager.addPrototype("guiCube_bracketToxic",ATLAS_FX, fxShader);
            MCManager.addPrototype("guiCube_bracketCharged",ATLAS_FX, fxShader);

            MCManager.addPrototype("FX_pickUp",ATLAS_FX, fxShader);
            MCManager.addPrototype("FX_BubbleBig",ATLAS_FX, fxShader);
            MCManager.addPrototype("FX_BubbleMedium",ATLAS_FX, fxShader);
            MCManager.addPrototype("FX_BubbleSmall",ATLAS_FX, fxShader);

            MCManager.addPrototype("pickup_weapon",ATLAS_FX, fxShader);
            MCManager.addPrototype("pickup_energy",ATLAS_FX, fxShader);
            MCManager.addPrototype("pickup_xp1",ATLAS_FX, fxShader);
            MCManager.addPrototype("pickup_xp2",ATLAS_FX, fxShader);
            MCManager.addPrototype("pickup_xp3",ATLAS_FX, fxShader);


            MCManager.addPrototype("pickup_energy_hud",ATLAS_FX, fxShader);
            MCManager.addPrototype("pickup_weapon_hud",ATLAS_FX, fxShader);
            MCManager.addPrototype("pickup_xp_hud",ATLAS_FX, fxShader);


            MCManager.addPrototype("OBS_Halo",ATLAS_FX, fxShader);

			// Logs the time spent registering prototypes, measured from the TIMER set before the
			// first addPrototype.
			if (Debug.isDebugBuild)
			{
				Debug.Log("BUILD ATLAS FX // declaring MCPrototype : " + (Time.realtimeSinceStartup - TIMER) + "s");
            }

            TIMER = Time.realtimeSinceStartup;
            // Called before the wave atlas is built. fixShockwaveAtlas later calls GetPixel and
            // SetPixel on this atlas, which Unity allows only on a CPU-readable texture.
            MCManager.keepAtlasWritable(ATLAS_FX_WAVE);
            // Packs the FX, wave and FX2 atlases in turn. Everything after this point reads
            // materials and atlases that packing produced.
            MCManager.buildAtlas(ATLAS_FX, ALL_ATLAS_BUILT);
            MCManager.buildAtlas(ATLAS_FX_WAVE, ALL_ATLAS_BUILT);
            MCManager.buildAtlas(ATLAS_FX_2, ALL_ATLAS_BUILT);
			if (Debug.isDebugBuild)
			{
				Debug.Log("BUILD ATLAS FX // pack atlas : " + (Time.realtimeSinceStartup - TIMER) + "s");
            }

            // Starts timing the post-processing phase logged at the end of the method.
            TIMER = Time.realtimeSinceStartup;



            //avatarShieldMaterial
            avatarShieldMaterial = new Material(Resources.Load("Shaders/avatarShield") as Shader);
            // Runs after the buildAtlas calls, so the texture read from FX_shieldImpact's material
            // is the one in place once packing has finished.
            avatarShieldMaterial.SetTexture("_MainTex",FX_shieldImpact.material.GetTexture("_MainTex"));

            // The shockwave prototype's material gets its _BumpAmt value after packing. Its atlas
            // texture is stored in shockWaveAtlas so fixShockwaveAtlas can rewrite it.
            shockWaveMCP.material.SetFloat("_BumpAmt",30);
            shockWaveAtlas = shockWaveMCP.atlas;
            fixShockwaveAtlas();

            if (Debug.isDebugBuild)
            {
                Debug.Log("BUILD ATLAS FX // post traitement atlas : " + (Time.realtimeSinceStartup - TIMER) + "s");
            }
        }


        /// <summary>
        /// Registers three prototypes on two suffixed atlases with defaultShader, then builds both
        /// atlases.
        /// </summary>
        public void buildAtlasSkills()
        {
            string ATLAS_SKILLS = "SKILLS" + this._atlasSuffix;
            string ATLAS_SKILLS_ARROWS = "SKILLS_ARROWS" + this._atlasSuffix;

            MCManager.addPrototype("skill_button",ATLAS_SKILLS, defaultShader);
            MCManager.addPrototype("skill_text_level",ATLAS_SKILLS, defaultShader);

            MCManager.addPrototype("skill_arrows",ATLAS_SKILLS_ARROWS, defaultShader);




            MCManager.buildAtlas(ATLAS_SKILLS, ALL_ATLAS_BUILT);
            MCManager.buildAtlas(ATLAS_SKILLS_ARROWS, ALL_ATLAS_BUILT);
        }

        /// <summary>
        /// Most mob prototypes are registered in pairs: a diffuse prototype on a colour atlas with
        /// normalShader, whose normalMaps field receives a second prototype on a normal-map atlas
        /// using defaultShader. After all atlases are built, the method tunes the lighting
        /// materials and creates four rim-light materials from the packed textures.
        /// </summary>
        public void buildAtlasMobs()
        {
            string ATLAS_SCALE = "SCALE" + this._atlasSuffix;
            // The normal-map atlases use fixed "_HD" names, so they stay at HD resolution even
            // when the colour atlases use "_SD".
            string ATLAS_SCALE_NORMAL = "SCALE_NORMAL_HD";
            string ATLAS_SACK = "SACK" + this._atlasSuffix;
            string ATLAS_SACK_NORMAL = "SACK_NORMAL_HD";
            string ATLAS_MOB = "MOB" + this._atlasSuffix;
            string ATLAS_MOB_NORMAL = "MOB_NORMAL_HD";
            string ATLAS_MUSCLE = "MUSCLE" + this._atlasSuffix;
            string ATLAS_MUSCLE_NORMAL = "MUSCLE_NORMAL_HD";
            string ATLAS_AVATAR = "AVATAR" + this._atlasSuffix;
            string ATLAS_MID_BOSS_SHELL = "MID_BOSS_SHELL" + this._atlasSuffix;
            string ATLAS_MOB_UNLIT = "MOB_UNLIT" + this._atlasSuffix;
            string ATLAS_MID_BOSS_ASHES = "MID_BOSS_ASHES" + this._atlasSuffix;
            string ATLAS_MID_BOSS_ASHES_THRESHOLD = "MID_BOSS_ASHES_THRESHOLD" + this._atlasSuffix;
            string ATLAS_OBSTACLES = "OBSTACLES" + this._atlasSuffix;

            // Each normalMaps assignment links a diffuse prototype to its normal-map prototype.
            // The rim materials below read both atlases through this link.
            MCPrototype boss1Scale = MCManager.addPrototype("boss1Scale",ATLAS_SCALE, normalShader);
            boss1Scale.normalMaps = MCManager.addPrototype("boss1ScaleNormal",ATLAS_SCALE_NORMAL, defaultShader);
            MCPrototype boss1Sack = MCManager.addPrototype("boss1Sack",ATLAS_SACK, normalShader);
            boss1Sack.normalMaps = MCManager.addPrototype("boss1SackNormal",ATLAS_SACK_NORMAL, defaultShader);
            MCPrototype bossEyeBall = MCManager.addPrototype("bossEyeBall",ATLAS_MOB, normalShader);
            bossEyeBall.normalMaps = MCManager.addPrototype("bossEyeBallNormal",ATLAS_MOB_NORMAL , defaultShader);
            MCPrototype bossMuscle = MCManager.addPrototype("bossMuscle",ATLAS_MUSCLE, normalShader);
            bossMuscle.normalMaps = MCManager.addPrototype("bossMuscle_N",ATLAS_MUSCLE_NORMAL, defaultShader);

            // Only OBS_Square1 is kept, so its material can become obstaclesMaterial after
            // packing.
            MCPrototype OBS_Square1 = MCManager.addPrototype("OBS_Square1",ATLAS_OBSTACLES, defaultShader);
            MCManager.addPrototype("OBS_Square2",ATLAS_OBSTACLES, defaultShader);
            MCManager.addPrototype("OBS_Large1",ATLAS_OBSTACLES, defaultShader);

            MCManager.addPrototype("Avatar_Opened",ATLAS_AVATAR, defaultShader);
            MCManager.addPrototype("Avatar_Closed",ATLAS_AVATAR, defaultShader);
            MCManager.addPrototype("sat_core",ATLAS_AVATAR, defaultShader);



            MCPrototype mobRoundBlob = MCManager.addPrototype("mobRoundBlob",ATLAS_MOB, normalShader);
            mobRoundBlob.normalMaps = MCManager.addPrototype("mobRoundBlob_N",ATLAS_MOB_NORMAL, defaultShader);

            MCPrototype mobTriBlob = MCManager.addPrototype("mobTriBlob",ATLAS_MOB, normalShader);
            mobTriBlob.normalMaps = MCManager.addPrototype("mobTriBlob_N",ATLAS_MOB_NORMAL, defaultShader);

            MCPrototype mobNydusNode = MCManager.addPrototype("mobNydusNode",ATLAS_MOB, normalShader);
            mobNydusNode.normalMaps = MCManager.addPrototype("mobNydusNode_N",ATLAS_MOB_NORMAL, defaultShader);

            MCPrototype mobNydusLeft = MCManager.addPrototype("mobNydusLeft",ATLAS_MOB, normalShader);
            mobNydusLeft.normalMaps = MCManager.addPrototype("mobNydusLeft_N",ATLAS_MOB_NORMAL, defaultShader);

            MCPrototype mobFlowerTurret = MCManager.addPrototype("Flower_Turret",ATLAS_MOB, normalShader);
            mobFlowerTurret.normalMaps = MCManager.addPrototype("Flower_Turret_N",ATLAS_MOB_NORMAL, defaultShader);

            MCPrototype mobSackBlob = MCManager.addPrototype("sackblob",ATLAS_MOB, normalShader);
            mobSackBlob.normalMaps = MCManager.addPrototype("sackblob_normal",ATLAS_MOB_NORMAL, defaultShader);

            MCPrototype mobMitosisBlob = MCManager.addPrototype("mitosisBlob",ATLAS_MOB, normalShader);
            mobMitosisBlob.normalMaps = MCManager.addPrototype("mitosisBlob_normal",ATLAS_MOB_NORMAL, defaultShader);


            MCPrototype mobEnzyme = MCManager.addPrototype("enzyme",ATLAS_MOB, normalShader);
            mobEnzyme.normalMaps = MCManager.addPrototype("enzyme_normals",ATLAS_MOB_NORMAL, defaultShader);

            MCPrototype mobStickyBlob = MCManager.addPrototype("StickyBlob_diffuse",ATLAS_MOB, normalShader);
            mobStickyBlob.normalMaps = MCManager.addPrototype("StickyBlob_normal",ATLAS_MOB_NORMAL, defaultShader);

            MCPrototype mobSuicide = MCManager.addPrototype("Suicide_diffuse",ATLAS_MOB, normalShader);
            mobSuicide.normalMaps = MCManager.addPrototype("Suicide_normal",ATLAS_MOB_NORMAL, defaultShader);

            MCPrototype mobToxicBlob = MCManager.addPrototype("Toxics_blob_diffuse",ATLAS_MOB, normalShader);
            mobToxicBlob.normalMaps = MCManager.addPrototype("Toxics_blob_normal",ATLAS_MOB_NORMAL, defaultShader);

            MCPrototype mobToxicShooter = MCManager.addPrototype("Toxics_shooter_diffuse",ATLAS_MOB, normalShader);
            mobToxicShooter.normalMaps = MCManager.addPrototype("Toxics_shooter_normal",ATLAS_MOB_NORMAL, defaultShader);

            MCPrototype mobToxicMine = MCManager.addPrototype("ToxicMine_diffuse",ATLAS_MOB, normalShader);
            mobToxicMine.normalMaps = MCManager.addPrototype("ToxicMine_normal",ATLAS_MOB_NORMAL, defaultShader);

            MCPrototype mobHackerBlob = MCManager.addPrototype("HackerBlob_diffuse",ATLAS_MOB, normalShader);
            mobHackerBlob.normalMaps = MCManager.addPrototype("HackerBlob_normal",ATLAS_MOB_NORMAL, defaultShader);

            MCPrototype mobDart = MCManager.addPrototype("Dart_diffuse",ATLAS_MOB, normalShader);
            mobDart.normalMaps = MCManager.addPrototype("Dart_normal",ATLAS_MOB_NORMAL, defaultShader);

            MCPrototype mobBadProbe = MCManager.addPrototype("BadProbe_diffuse",ATLAS_MOB, normalShader);
            mobBadProbe.normalMaps = MCManager.addPrototype("BadProbe_normal",ATLAS_MOB_NORMAL, defaultShader);

            MCPrototype mobBadProbeTentacle = MCManager.addPrototype("BadProbe_tentacle_diffuse",ATLAS_MOB, normalShader);
            mobBadProbeTentacle.normalMaps = MCManager.addPrototype("BadProbe_tentacle_normal",ATLAS_MOB_NORMAL, defaultShader);

            // Unlit sprites use defaultShader and have no normal-map pair.
            MCManager.addPrototype("Suicide_shard1",ATLAS_MOB_UNLIT, defaultShader);
            MCManager.addPrototype("Suicide_shard2",ATLAS_MOB_UNLIT, defaultShader);
            MCManager.addPrototype("Suicide_shard3",ATLAS_MOB_UNLIT, defaultShader);
            MCManager.addPrototype("Suicide_shard4",ATLAS_MOB_UNLIT, defaultShader);

            MCManager.addPrototype("MCE_FX_Toxin",ATLAS_MOB_UNLIT, defaultShader);
            MCManager.addPrototype("MCE_FX_Cold",ATLAS_MOB_UNLIT, defaultShader);

            MCPrototype mobSuperShooter = MCManager.addPrototype("SuperShooter_diffuse",ATLAS_MOB, normalShader);
            mobSuperShooter.normalMaps = MCManager.addPrototype("SuperShooter_normal",ATLAS_MOB_NORMAL, defaultShader);

            MCPrototype mobCrystal = MCManager.addPrototype("Crystal_diffuse",ATLAS_MOB, normalShader);
            mobCrystal.normalMaps = MCManager.addPrototype("Crystal_normal",ATLAS_MOB_NORMAL, defaultShader);


            // The shell halves keep their diffuse art in MID_BOSS_SHELL, but their normal maps are
            // placed in the shared MOB_NORMAL atlas.
            MCPrototype midboss_shell_left = MCManager.addPrototype("midboss_shell_left", ATLAS_MID_BOSS_SHELL, normalShader);
            midboss_shell_left.normalMaps = MCManager.addPrototype("midboss_shell_left_N", ATLAS_MOB_NORMAL, defaultShader);
            MCPrototype midboss_shell_right = MCManager.addPrototype("midboss_shell_right", ATLAS_MID_BOSS_SHELL, normalShader);
            midboss_shell_right.normalMaps = MCManager.addPrototype("midboss_shell_right_N", ATLAS_MOB_NORMAL, defaultShader);

            MCPrototype midboss_eye = MCManager.addPrototype("midboss_eye", ATLAS_MOB_UNLIT, defaultShader);

            MCPrototype midboss_smoke = MCManager.addPrototype("midboss_dust_smoke", ATLAS_MOB_UNLIT, defaultShader);
            MCPrototype midboss_grain = MCManager.addPrototype("midboss_dust_grain", ATLAS_MOB_UNLIT, defaultShader);


            // The dead shell is drawn with the ashes shader, and its normalMaps slot holds the
            // threshold prototype from its own dedicated atlas.
            MCPrototype midboss_dead_shell = MCManager.addPrototype("midboss_dead_shell", ATLAS_MID_BOSS_ASHES, midbossAshesShader);
            midboss_dead_shell.normalMaps = MCManager.addPrototype("midboss_dead_threshold", ATLAS_MID_BOSS_ASHES_THRESHOLD, defaultShader);
            MCPrototype midboss_heart = MCManager.addPrototype("midboss_heart", ATLAS_MOB_UNLIT, defaultShader);


            // Each of the fourteen atlas names declared at the top of the method is built exactly
            // once here, after every prototype has been registered.
            MCManager.buildAtlas(ATLAS_SCALE, ALL_ATLAS_BUILT);
            MCManager.buildAtlas(ATLAS_SCALE_NORMAL, ALL_ATLAS_BUILT);
            MCManager.buildAtlas(ATLAS_SACK, ALL_ATLAS_BUILT);
            MCManager.buildAtlas(ATLAS_SACK_NORMAL, ALL_ATLAS_BUILT);
            MCManager.buildAtlas(ATLAS_MOB_NORMAL, ALL_ATLAS_BUILT);
            MCManager.buildAtlas(ATLAS_MOB, ALL_ATLAS_BUILT);
            MCManager.buildAtlas(ATLAS_MUSCLE, ALL_ATLAS_BUILT);
            MCManager.buildAtlas(ATLAS_MUSCLE_NORMAL, ALL_ATLAS_BUILT);
            MCManager.buildAtlas(ATLAS_AVATAR, ALL_ATLAS_BUILT);

            MCManager.buildAtlas(ATLAS_MID_BOSS_SHELL, ALL_ATLAS_BUILT);
            MCManager.buildAtlas(ATLAS_MOB_UNLIT, ALL_ATLAS_BUILT);
            MCManager.buildAtlas(ATLAS_MID_BOSS_ASHES, ALL_ATLAS_BUILT);
            MCManager.buildAtlas(ATLAS_MID_BOSS_ASHES_THRESHOLD, ALL_ATLAS_BUILT);
            MCManager.buildAtlas(ATLAS_OBSTACLES, ALL_ATLAS_BUILT);




            // From here on, prototype materials exist and are tuned directly. Shininess, _ERatio,
            // base colour and spec colour are set per family: mob, muscle, scale and sack.
            mobMaterialSpecColor = new Color(0.97f,0.75f,1f,1f);
            mobRoundBlob.material.SetFloat("_Shininess",0.5f);
            mobRoundBlob.material.SetFloat("_ERatio",1.5f);
            mobRoundBlob.material.color = new Color(0.7f,0.7f,0.7f,1f);
            mobRoundBlob.material.SetColor("_Color",new Color(0.7f,0.7f,0.7f,1f));
            mobRoundBlob.material.SetColor("_SpecColor",mobMaterialSpecColor);
            // This stores a reference to mobRoundBlob's own material object, not a copy. Later
            // SetVector and SetTexture calls through mobMaterial therefore change that prototype's
            // material.
            mobMaterial = mobRoundBlob.material;

            // Loaded from Resources rather than built from an atlas. Changing its properties
            // changes the loaded material asset, so every user of that asset sees the change.
            snareMaterial = Resources.Load("Materials/SnareMat") as Material;

            // Only the left shell half gets its shininess set here.
            midboss_shell_left.material.SetFloat("_Shininess", 0.35f);

            obstaclesMaterial = OBS_Square1.material;



            muscleMaterialSpecColor = new Color(1f,1f,1f,1f);
            bossMuscle.material.SetFloat("_Shininess",1.0f);
            bossMuscle.material.SetFloat("_ERatio",2.5f);
            bossMuscle.material.color = new Color(0.7f,0.7f,0.7f,1f);
            bossMuscle.material.SetColor("_Color",new Color(0.7f,0.7f,0.7f,1f));
            bossMuscle.material.SetColor("_SpecColor",muscleMaterialSpecColor);
            muscleMaterial = bossMuscle.material;

            scaleMaterialSpecColor = new Color(1f,1f,1f,1f);
            boss1Scale.material.SetFloat("_Shininess",0.75f);
            boss1Scale.material.color = new Color(0.5f,0.5f,0.5f,1f);
            boss1Scale.material.SetColor("_Color",new Color(0.5f,0.5f,0.5f,1f));
            boss1Scale.material.SetColor("_SpecColor",scaleMaterialSpecColor);
            boss1Scale.material.SetFloat("_ERatio",2.5f);
            scaleMaterial = boss1Scale.material;

            sackMaterialSpecColor = new Color(0.17f,0.11f,0.19f,1f);
            boss1Sack.material.SetFloat("_Shininess",0.35f);
            boss1Sack.material.color = new Color(0.43f,0.43f,0.43f,1f);
            boss1Sack.material.SetColor("_Color",new Color(0.43f,0.43f,0.43f,1f));
            boss1Sack.material.SetColor("_SpecColor",sackMaterialSpecColor);
            boss1Sack.material.SetFloat("_ERatio",4f);
            sackMaterial = boss1Sack.material;


            // Four rim materials are built from two shaders: alpha for the mob and muscle
            // materials, opaque for a second mob material and the sack. Each one samples a diffuse
            // atlas and the atlas of its normalMaps prototype, with _mobFade set to 1 and the same
            // rim colour.
            rimAlphaMaterial = new Material(rimAlphaShader);
            rimAlphaMaterial.SetTexture("_MainTex",mobRoundBlob.atlas);
            rimAlphaMaterial.SetFloat("_mobFade",1f);
            rimAlphaMaterial.SetTexture("_BumpMap",mobRoundBlob.normalMaps.atlas);
            rimAlphaMaterial.SetColor("_Color",new Color(0.7f,0.7f,0.7f,1f));
            rimAlphaMaterial.SetColor("_RimColor",new Color(0.26f,0.44f,0.59f,1f));

            rimOpaqueMaterial = new Material(rimOpaqueShader);
            rimOpaqueMaterial.SetTexture("_MainTex",mobRoundBlob.atlas);
            rimOpaqueMaterial.SetFloat("_mobFade",1f);
            rimOpaqueMaterial.SetTexture("_BumpMap",mobRoundBlob.normalMaps.atlas);
            rimOpaqueMaterial.SetColor("_Color",new Color(0.7f,0.7f,0.7f,1f));
            rimOpaqueMaterial.SetColor("_RimColor",new Color(0.26f,0.44f,0.59f,1f));

            rimSackMaterial = new Material(rimOpaqueShader);
            rimSackMaterial.SetTexture("_MainTex",boss1Sack.atlas);
            rimSackMaterial.SetFloat("_mobFade",1f);
            rimSackMaterial.SetTexture("_BumpMap",boss1Sack.normalMaps.atlas);
            rimSackMaterial.SetColor("_Color",new Color(0.43f,0.43f,0.43f,1f));
            rimSackMaterial.SetColor("_RimColor",new Color(0.26f,0.44f,0.59f,1f));

            rimMuscleMaterial = new Material(rimAlphaShader);
            rimMuscleMaterial.SetTexture("_MainTex",bossMuscle.atlas);
            rimMuscleMaterial.SetFloat("_mobFade",1f);
            rimMuscleMaterial.SetTexture("_BumpMap",bossMuscle.normalMaps.atlas);
            rimMuscleMaterial.SetColor("_Color",new Color(0.7f,0.7f,0.7f,1f));
            rimMuscleMaterial.SetColor("_RimColor",new Color(0.26f,0.44f,0.59f,1f));
        }

        /// <summary>
        /// Both weapon atlases use fixed "_HD" names. Each is registered with addPaddedAtlas before
        /// it is built.
        /// </summary>
        public void buildAtlasWeapons()
        {
            string ATLAS_WEAPONS = "BIG_LASER_HD";
            string ATLAS_AIMING = "AIMING_LASER_HD";

            MCManager.addPrototype("bullets_laser_blue1",ATLAS_WEAPONS, fxShader);
            MCManager.addPrototype("bullets_laser_blue2",ATLAS_WEAPONS, fxShader);
            MCManager.addPrototype("bullets_laser_blue3",ATLAS_WEAPONS, fxShader);

            MCManager.addPrototype("FX_bigRedLaser",ATLAS_WEAPONS, fxShader);

            MCPrototype aimingLaser1 = MCManager.addPrototype("FX_aimingBeam1",ATLAS_AIMING, smokeBeamShader);
            MCPrototype aimingLaser2 = MCManager.addPrototype("FX_aimingBeam2",ATLAS_AIMING, smokeBeamShader);


            MCManager.addPaddedAtlas(ATLAS_WEAPONS);
            MCManager.addPaddedAtlas(ATLAS_AIMING);


            MCManager.buildAtlas(ATLAS_WEAPONS,ALL_ATLAS_BUILT);
            MCManager.buildAtlas(ATLAS_AIMING,ALL_ATLAS_BUILT);

            // The _Smoke texture is set only on aimingLaser1's material after packing.
            Material aimingLaserMaterial = aimingLaser1.material;
            aimingLaserMaterial.SetTexture("_Smoke",Resources.Load("SmokeTile") as Texture2D);
        }


        //======================================
        // LOAD GROUP
        //======================================
        public void loadAssetPack1()
        {
            // Pack 1 runs fonts, then clip XML data, then the FX atlases. A failure in an earlier
            // step stops the later ones.
            buildFonts();
            loadXMLs();
            buildAtlasFX();
        }

        public void loadAssetPack2()
        {
            // Pack 2 builds the GUI, menu, mob and skill atlases. Pack 2 is what assigns the
            // materials that setScreenLevelSpace and setLightMap write to.
            buildAtlasGUI();
            buildAtlasMenu();
            buildAtlasMobs();
            buildAtlasSkills();
        }

        public void loadAssetPack3()
        {
            buildAtlasWeapons();
            // MCManager.cleanTex is called after the weapon atlases are built, which is the final
            // atlas build when the packs run in list order.
            MCManager.cleanTex();

            loadHintsAssets();
            loadGaugesAssets();
        }



        //======================================
        // load HINTS
        //======================================

        private void loadHintsAssets()
        {
            // Creates a fresh additive material. No texture is assigned to it here.
            hintVideoMat = new Material(fxShader);
        }

        private void loadGaugesAssets()
        {
            // Each material is looked up by path and cast. A missing asset leaves the field null,
            // and nothing in this method checks for that.
            life_icon_mat = Resources.Load("Materials/Gauges/Life_Icon") as Material;
            energy_icon_mat = Resources.Load("Materials/Gauges/Energy_Icon") as Material;
            shield_icon_mat = Resources.Load("Materials/Gauges/Shield_Icon") as Material;

            gauge_life_bg0 = Resources.Load("Materials/Gauges/Life_BG_0") as Material;
            gauge_life_bg1 = Resources.Load("Materials/Gauges/Life_BG_1") as Material;
            gauge_life_bg2 = Resources.Load("Materials/Gauges/Life_BG_2") as Material;
            gauge_life_bg3 = Resources.Load("Materials/Gauges/Life_BG_3") as Material;
            gauge_life_bg4 = Resources.Load("Materials/Gauges/Life_BG_4") as Material;
            gauge_life_bg5 = Resources.Load("Materials/Gauges/Life_BG_5") as Material;
            gauge_life_fill0 = Resources.Load("Materials/Gauges/Life_Fill_0") as Material;
            gauge_life_fill1 = Resources.Load("Materials/Gauges/Life_Fill_1") as Material;
            gauge_life_fill2 = Resources.Load("Materials/Gauges/Life_Fill_2") as Material;
            gauge_life_fill3 = Resources.Load("Materials/Gauges/Life_Fill_3") as Material;
            gauge_life_fill4 = Resources.Load("Materials/Gauges/Life_Fill_4") as Material;
            gauge_life_fill5 = Resources.Load("Materials/Gauges/Life_Fill_5") as Material;

            gauge_energy_bg0 = Resources.Load("Materials/Gauges/Energy_BG_0") as Material;
            gauge_energy_bg1 = Resources.Load("Materials/Gauges/Energy_BG_1") as Material;
            gauge_energy_bg2 = Resources.Load("Materials/Gauges/Energy_BG_2") as Material;
            gauge_energy_bg3 = Resources.Load("Materials/Gauges/Energy_BG_3") as Material;
            gauge_energy_bg4 = Resources.Load("Materials/Gauges/Energy_BG_4") as Material;
            gauge_energy_bg5 = Resources.Load("Materials/Gauges/Energy_BG_5") as Material;
            gauge_energy_fill0 = Resources.Load("Materials/Gauges/Energy_Fill_0") as Material;
            gauge_energy_fill1 = Resources.Load("Materials/Gauges/Energy_Fill_1") as Material;
            gauge_energy_fill2 = Resources.Load("Materials/Gauges/Energy_Fill_2") as Material;
            gauge_energy_fill3 = Resources.Load("Materials/Gauges/Energy_Fill_3") as Material;
            gauge_energy_fill4 = Resources.Load("Materials/Gauges/Energy_Fill_4") as Material;
            gauge_energy_fill5 = Resources.Load("Materials/Gauges/Energy_Fill_5") as Material;

            gauge_shield_bg0 = Resources.Load("Materials/Gauges/Shield_BG_0") as Material;
            gauge_shield_bg1 = Resources.Load("Materials/Gauges/Shield_BG_1") as Material;
            gauge_shield_bg2 = Resources.Load("Materials/Gauges/Shield_BG_2") as Material;
            gauge_shield_bg3 = Resources.Load("Materials/Gauges/Shield_BG_3") as Material;
            gauge_shield_bg4 = Resources.Load("Materials/Gauges/Shield_BG_4") as Material;
            gauge_shield_bg5 = Resources.Load("Materials/Gauges/Shield_BG_5") as Material;
            gauge_shield_fill0 = Resources.Load("Materials/Gauges/Shield_Fill_0") as Material;
            gauge_shield_fill1 = Resources.Load("Materials/Gauges/Shield_Fill_1") as Material;
            gauge_shield_fill2 = Resources.Load("Materials/Gauges/Shield_Fill_2") as Material;
            gauge_shield_fill3 = Resources.Load("Materials/Gauges/Shield_Fill_3") as Material;
            gauge_shield_fill4 = Resources.Load("Materials/Gauges/Shield_Fill_4") as Material;
            gauge_shield_fill5 = Resources.Load("Materials/Gauges/Shield_Fill_5") as Material;




            // These are separate Material instances even when they share a shader, so setting a
            // property on one gauge material does not affect the others.
            gaugeBGMaterial = new Material(Resources.Load("Shaders/RoundGaugeBG") as Shader);
            gaugeIconMaterial = new Material(Resources.Load("Shaders/RoundGaugeBG") as Shader);

            gaugeMaterial = new Material(Resources.Load("Shaders/RoundGaugeNew") as Shader);


            // Fill materials use RoundGaugeNew with a fill texture, and background materials use
            // RoundGaugeBG. Red and blue differ only in their fill texture.
            hackGaugeBlueFillMaterial = new Material(Resources.Load("Shaders/RoundGaugeNew") as Shader);
            hackGaugeBlueFillMaterial.SetTexture("_MainTex" ,Resources.Load("Textures/hackingGaugeFill") as Texture2D);

            hackGaugeBlueBGMaterial = new Material(Resources.Load("Shaders/RoundGaugeBG") as Shader);
            hackGaugeBlueBGMaterial.SetTexture("_MainTex" ,Resources.Load("Textures/hackingGaugeBG") as Texture2D);

            hackGaugeRedFillMaterial = new Material(Resources.Load("Shaders/RoundGaugeNew") as Shader);
            hackGaugeRedFillMaterial.SetTexture("_MainTex", Resources.Load("Textures/hackingGaugeFill_red") as Texture2D);

            hackGaugeRedBGMaterial = new Material(Resources.Load("Shaders/RoundGaugeBG") as Shader);
            hackGaugeRedBGMaterial.SetTexture("_MainTex" ,Resources.Load("Textures/hackingGaugeBG") as Texture2D);
        }

        /// <summary>
        /// Writes the same vector to the nine lit and rim materials under _screenLevelSpace. Pack 2
        /// must have run first, otherwise the first null field throws NullReferenceException.
        /// </summary>
        public void setScreenLevelSpace(Vector4 p_screenLevelSpace)
        {
            mobMaterial.SetVector("_screenLevelSpace",p_screenLevelSpace);
            snareMaterial.SetVector("_screenLevelSpace",p_screenLevelSpace);
            sackMaterial.SetVector("_screenLevelSpace",p_screenLevelSpace);
            scaleMaterial.SetVector("_screenLevelSpace",p_screenLevelSpace);
            muscleMaterial.SetVector("_screenLevelSpace",p_screenLevelSpace);

            rimAlphaMaterial.SetVector("_screenLevelSpace",p_screenLevelSpace);
            rimOpaqueMaterial.SetVector("_screenLevelSpace",p_screenLevelSpace);
            rimSackMaterial.SetVector("_screenLevelSpace",p_screenLevelSpace);
            rimMuscleMaterial.SetVector("_screenLevelSpace",p_screenLevelSpace);
        }

        /// <summary>
        /// Binds one light-map texture to _LightMap on the same nine materials as
        /// setScreenLevelSpace, with the same rule that pack 2 must have run first.
        /// </summary>
        public void setLightMap(Texture p_lightMap)
        {
            mobMaterial.SetTexture("_LightMap",p_lightMap);
            snareMaterial.SetTexture("_LightMap",p_lightMap);
            sackMaterial.SetTexture("_LightMap",p_lightMap);
            scaleMaterial.SetTexture("_LightMap",p_lightMap);
            muscleMaterial.SetTexture("_LightMap",p_lightMap);

            rimAlphaMaterial.SetTexture("_LightMap",p_lightMap);
            rimOpaqueMaterial.SetTexture("_LightMap",p_lightMap);
            rimSackMaterial.SetTexture("_LightMap",p_lightMap);
            rimMuscleMaterial.SetTexture("_LightMap",p_lightMap);
        }

        /// <summary>
        /// Replaces every fully transparent black pixel of the shockwave atlas with the colour of
        /// pixel (0,0). For example, if (0,0) holds (0.5, 0.5, 0, 1), every (0, 0, 0, 0) pixel
        /// becomes (0.5, 0.5, 0, 1), while all other pixels are left unchanged.
        /// </summary>
        private void fixShockwaveAtlas()
        {
            if(shockWaveAtlasFilled) return;
            shockWaveAtlasFilled = true;

            // The loop makes one GetPixel call per pixel, so a 512 by 512 atlas means 262,144
            // reads on the CPU.
            int w = shockWaveAtlas.width;
            int h = shockWaveAtlas.height;
            Color emptyC = new Color(0f,0f,0f,0f);
            // The reference colour is read before the loop starts. If pixel (0,0) is itself fully
            // transparent black, every replacement writes the same value back and the texture
            // looks unchanged.
            Color firstPixelC = shockWaveAtlas.GetPixel(0,0);

            for(int i = 0; i < w; ++i)
            {
                for(int j = 0; j < h; ++j)
                {
                    Color c =  shockWaveAtlas.GetPixel(i,j);
                    if(c == emptyC)
                    {
                        shockWaveAtlas.SetPixel(i,j,firstPixelC);
                    }   
                }    
            }
            // Apply uploads the modified pixels to the GPU. Without it, the SetPixel changes would
            // exist only in the CPU copy and never show on screen.
            shockWaveAtlas.Apply();
        }
    }

}
