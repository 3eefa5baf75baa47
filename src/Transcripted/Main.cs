/*
 * Root MonoBehaviour of the game. At type initialisation it picks the interface language and
 * builds the locale asset paths. At run time it chains loading splashes until assets are built,
 * creates every manager in late_init, then runs a fixed-step mainLoop from Update. Other code
 * reaches the running instance through the static ROOT. The public start, pause, quit, score and
 * cutscene methods move the shared gameState between menu, game, pause, score and game-over
 * states, and Update uses that state and the controller type to route mouse and pad input.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Transcripted;
using Transcripted.gui;
using Transcripted.ships;
using Transcripted.config;
using Transcripted.levels;
using Transcripted.steam;
using Transcripted.imageEffects;
using ZentaLix.Display;
using ZentaLix.Display.GUI;
using ZentaLix.DataS;
using ZentaLix.Tween;
using Transcripted.save;

namespace Transcripted
{
	public class Main : MonoBehaviour
	{
		internal static bool isDemo = false;

		internal static bool isAWDemo = false;

		/// <summary>
		/// Static field initializers run in textual order, so this call runs before the locale path
		/// fields further down are built. It fills VOICES_LOCALE_DIR, which VIDEO_CUTSCENE_DIR and
		/// the VOICE_* paths then read. Placed below them, those paths would be built with an empty
		/// locale segment, such as "Videos_Voices//Cutscenes".
		/// </summary>
		public static LocalizationManager.LANG currentGameLanguage = Main.getCurrentLanguage();

		public const string productName = "Transcripted";
		public const string FINAL_APP_ID = "YOUR_STEAM_APP_ID";
		/// <summary>
		/// Length of one mainLoop step, in seconds, taken from Update's time accumulator. It is
		/// separate from Unity's physics step, which late_init sets to 0.0334.
		/// </summary>
		public const float FixedDeltaTime = 0.03f;
		public const bool DEBUG_MODE = false;

		/// <summary>
		/// Widths below this put setViewport into low-resolution mode. In that mode the GUI is
		/// scaled by 1280/width and the appWidthClampedForLowResolution and
		/// appHeightClampedForLowResolution properties report this 1280x720 size.
		/// </summary>
		private const int _minResolutionWidth = 1280;
		private const int _minResolutionHeight = 720;

		// constante des layers
		public const int defaultLayer = 0;
		public const int ignoreRaycastLayer = 2;
		public const int bgLayer = 9;
		public const int scalable2dGUILayer = 11;
		public const int prefabObstacleLayer = 12;
		public const int avatarLayer = 13;
		public const int prefabEntityLayer = 14;
		public const int splashScreenLayer = 15;
		
		public const float mouseCursorDepth = -7.0f;
		
		/// <summary>
		/// Drives loading. Start sets BASE_INIT, updateInitState moves it to BUILD_ASSETS, and
		/// late_init sets COMPLETED. Until COMPLETED, Update runs only splash screens and loading.
		/// </summary>
		private InitState initState = InitState.NOT_STARTED;
		
		public GameObject Decor_BG_Prefab;
		public Material Decor_BG_Material_Lit;
		public Material Decor_BG_Material_Unlit;

		public bool isAppReady = false;
		/// <summary>
		/// Viewport size in pixels. The width follows Screen.width and the height comes from the
		/// camera aspect ratio, rounded up to an even number. A width of 0 forces setViewport to
		/// recompute.
		/// </summary>
		public int appWidth;
		public int appHeight;
		public int wishedWindowWidth;
		public int wishedWindowHeight;
		/// <summary>
		/// These margins hold a value only while a viewport is being computed and are zeroed right
		/// after. Other code reads 0 here outside those moments.
		/// </summary>
		public int appMarginH;
		public int appMarginV;
		/// <summary>
		/// Set in Start so the first setViewport call recomputes the viewport and opens the main
		/// menu. That call clears it again.
		/// </summary>
		public bool changeResolution = false;
		public bool lowResolution = false;
		/// <summary>
		/// Keeps its last low-resolution value after the width rises back to 1280 or more; only
		/// lowResolution and UIDisplayList.ratioFactor are reset then.
		/// </summary>
		public float lowResolutionFactor = 1.0f;

		/// <summary>
		/// Set only by late_init, and only in the web player. When true, late_init stops before
		/// building anything and mainLoop returns at once, so no manager is ever touched.
		/// </summary>
		public bool isPirated = false;

		private float _lastUpdate;
		/// <summary>
		/// Collects frame time in Update. After each mainLoop call, the modulo removes whole
		/// FixedDeltaTime steps from it.
		/// </summary>
		private float _currentTime;
		private int _mainLoopCalls;
		private int _frameSkipped;

		/// <summary>
		/// Assigned in Start. Other code reaches the running instance through this static, and
		/// several methods here also call through ROOT rather than this.
		/// </summary>
		public static Main ROOT;

		/// <summary>
		/// Picks the interface language and fills the locale fields as a side effect. The Steam
		/// launcher language wins, then the Dormefen language, then English. Only FR and GE have
		/// their own voice folder; every other language uses the EN voices while keeping its own
		/// text and atlas suffix.
		/// </summary>
		public static LocalizationManager.LANG getCurrentLanguage()
		{
			#region Steam - Language Initialization

			// Initialize the Steam Language
			
			switch (Transcripted.steam.SteamLanguage.lang)
			{
			// Each case sets the text folder and the atlas suffix to the launcher code itself, so
			// "SP" resolves its text under SP. IS_CYRILLIC is true for CZ, PL and RU and false for
			// the others.
			case "FR":
				// Récupère la langue de steam si elle est sélectionné dans le launcher
				Main.TEXT_LOCALE_DIR = Transcripted.steam.SteamLanguage.lang;
				Main.VOICES_LOCALE_DIR = "FR";
				Main.ATLAS_LOCALE_SUFFIX = Transcripted.steam.SteamLanguage.lang;
				Main.IS_CYRILLIC = false;
				return LocalizationManager.LANG.FR;
			case "GE":
				// Récupère la langue de steam si elle est sélectionné dans le launcher
				Main.TEXT_LOCALE_DIR = Transcripted.steam.SteamLanguage.lang;
				Main.VOICES_LOCALE_DIR = "GE";
				Main.ATLAS_LOCALE_SUFFIX = Transcripted.steam.SteamLanguage.lang;
				Main.IS_CYRILLIC = false;
				return LocalizationManager.LANG.GE;
			case "SP":
				// Récupère la langue de steam si elle est sélectionné dans le launcher
				Main.TEXT_LOCALE_DIR = Transcripted.steam.SteamLanguage.lang;
				Main.VOICES_LOCALE_DIR = "EN";
				Main.ATLAS_LOCALE_SUFFIX = Transcripted.steam.SteamLanguage.lang;
				Main.IS_CYRILLIC = false;
				return LocalizationManager.LANG.SP;
			case "IT":
				// Récupère la langue de steam si elle est sélectionné dans le launcher
				Main.TEXT_LOCALE_DIR = Transcripted.steam.SteamLanguage.lang;
				Main.VOICES_LOCALE_DIR = "EN";
				Main.ATLAS_LOCALE_SUFFIX = Transcripted.steam.SteamLanguage.lang;
				Main.IS_CYRILLIC = false;
				return LocalizationManager.LANG.IT;
			case "CZ":
				// Récupère la langue de steam si elle est sélectionné dans le launcher
				Main.TEXT_LOCALE_DIR = Transcripted.steam.SteamLanguage.lang;
				Main.VOICES_LOCALE_DIR = "EN";
				Main.ATLAS_LOCALE_SUFFIX = Transcripted.steam.SteamLanguage.lang;
				Main.IS_CYRILLIC = true;
				return LocalizationManager.LANG.CZ;
			case "PL":
				// Récupère la langue de steam si elle est sélectionné dans le launcher
				Main.TEXT_LOCALE_DIR = Transcripted.steam.SteamLanguage.lang;
				Main.VOICES_LOCALE_DIR = "EN";
				Main.ATLAS_LOCALE_SUFFIX = Transcripted.steam.SteamLanguage.lang;
				Main.IS_CYRILLIC = true;
				return LocalizationManager.LANG.PL;
			case "RU":
				// Récupère la langue de steam si elle est sélectionné dans le launcher
				Main.TEXT_LOCALE_DIR = Transcripted.steam.SteamLanguage.lang;
				Main.VOICES_LOCALE_DIR = "EN";
				Main.ATLAS_LOCALE_SUFFIX = Transcripted.steam.SteamLanguage.lang;
				Main.IS_CYRILLIC = true;
				return LocalizationManager.LANG.RU;
			// Any code not listed here falls through to the Dormefen check instead of forcing
			// English.
			default:
				// langue non gérée par steam : on essaie la langue Dormefen
				break;
			}

			#endregion
						
			#region Dormefen - Language Initialization
			
			// initialize the Dormefen Language
			
			switch(Transcripted.dormefen.DormefenLanguage.lang)
			{
			// Reached only when the Steam code matched no case above. The mapping is the same but
			// reads the Dormefen code. Example: Steam "JP" with Dormefen "IT" gives IT text with
			// EN voices, and two unmatched codes reach the English default below.
			case "FR":
				Main.TEXT_LOCALE_DIR = Transcripted.dormefen.DormefenLanguage.lang;
				Main.VOICES_LOCALE_DIR = "FR";
				Main.ATLAS_LOCALE_SUFFIX = Transcripted.dormefen.DormefenLanguage.lang;
				Main.IS_CYRILLIC = false;
				return LocalizationManager.LANG.FR;
			case "GE":
				Main.TEXT_LOCALE_DIR = Transcripted.dormefen.DormefenLanguage.lang;
				Main.VOICES_LOCALE_DIR = "GE";
				Main.ATLAS_LOCALE_SUFFIX = Transcripted.dormefen.DormefenLanguage.lang;
				Main.IS_CYRILLIC = false;
				return LocalizationManager.LANG.GE;
			case "SP":
				Main.TEXT_LOCALE_DIR = Transcripted.dormefen.DormefenLanguage.lang;
				Main.VOICES_LOCALE_DIR = "EN";
				Main.ATLAS_LOCALE_SUFFIX = Transcripted.dormefen.DormefenLanguage.lang;
				Main.IS_CYRILLIC = false;
				return LocalizationManager.LANG.SP;
			case "IT":
				Main.TEXT_LOCALE_DIR = Transcripted.dormefen.DormefenLanguage.lang;
				Main.VOICES_LOCALE_DIR = "EN";
				Main.ATLAS_LOCALE_SUFFIX = Transcripted.dormefen.DormefenLanguage.lang;
				Main.IS_CYRILLIC = false;
				return LocalizationManager.LANG.IT;
			case "CZ":
				Main.TEXT_LOCALE_DIR = Transcripted.dormefen.DormefenLanguage.lang;
				Main.VOICES_LOCALE_DIR = "EN";
				Main.ATLAS_LOCALE_SUFFIX = Transcripted.dormefen.DormefenLanguage.lang;
				Main.IS_CYRILLIC = true;
				return LocalizationManager.LANG.CZ;
			case "PL":
				Main.TEXT_LOCALE_DIR = Transcripted.dormefen.DormefenLanguage.lang;
				Main.VOICES_LOCALE_DIR = "EN";
				Main.ATLAS_LOCALE_SUFFIX = Transcripted.dormefen.DormefenLanguage.lang;
				Main.IS_CYRILLIC = true;
				return LocalizationManager.LANG.PL;
			case "RU":
				Main.TEXT_LOCALE_DIR = Transcripted.dormefen.DormefenLanguage.lang;
				Main.VOICES_LOCALE_DIR = "EN";
				Main.ATLAS_LOCALE_SUFFIX = Transcripted.dormefen.DormefenLanguage.lang;
				Main.IS_CYRILLIC = true;
				return LocalizationManager.LANG.RU;
			default:
				// Anglais par défaut si dormefen utilise une autre langue
				Main.TEXT_LOCALE_DIR = "EN";
				Main.VOICES_LOCALE_DIR = "EN";
				Main.ATLAS_LOCALE_SUFFIX = "EN";
				Main.IS_CYRILLIC = false;
				return LocalizationManager.LANG.EN;
			}
			
			#endregion
		}
		
		public static string LANG = "en";
		
#region locale Directories
		/// <summary>
		/// These have no initializer, so the values written by getCurrentLanguage during the
		/// earlier currentGameLanguage initializer are kept, not reset.
		/// </summary>
		public static string TEXT_LOCALE_DIR;
		public static string VOICES_LOCALE_DIR;
		public static string ATLAS_LOCALE_SUFFIX;
		public static bool IS_CYRILLIC;
		
		// SubFolders for Locales Assets
		public static string VOICES_DIR = "Videos_Voices";
		
		/// <summary>
		/// Video and voice assets share one root folder; only the locale and subfolder parts below
		/// tell them apart.
		/// </summary>
		public static string VIDEO_DIR = "Videos_Voices";
		/// <summary>
		/// Built once at type initialisation; with VOICES_LOCALE_DIR "FR" this is
		/// "Videos_Voices/FR/Cutscenes". Later changes to the locale fields rebuild none of these
		/// paths.
		/// </summary>
		public static string VIDEO_CUTSCENE_DIR = Main.VIDEO_DIR + "/" + Main.VOICES_LOCALE_DIR + "/Cutscenes";
		/// <summary>
		/// Brief videos use one folder for every language, unlike the cutscene video and the voice
		/// paths, which include the voice locale.
		/// </summary>
		public static string VIDEO_BRIEFS_DIR = Main.VIDEO_DIR + "/Briefs";

		public static string VOICE_CUTSCENE_DIR = Main.VOICES_DIR + "/" + Main.VOICES_LOCALE_DIR + "/Cutscenes";
		public static string VOICE_BRIEFS_DIR = Main.VOICES_DIR + "/" + Main.VOICES_LOCALE_DIR + "/Briefs";
		public static string VOICE_COMS_DIR = Main.VOICES_DIR + "/" + Main.VOICES_LOCALE_DIR + "/Coms";

		/// <summary>
		/// Derived from VIDEO_BRIEFS_DIR, giving "Videos_Voices/Briefs/IA_hexa" and the same
		/// pattern for the player and prof paths.
		/// </summary>
		public static string VIDEO_IA_HEXA_PATH = Main.VIDEO_BRIEFS_DIR + "/IA_hexa";
		public static string VIDEO_PLAYER_PATH = Main.VIDEO_BRIEFS_DIR + "/Player_hexa";
		public static string VIDEO_PROF_PATH = Main.VIDEO_BRIEFS_DIR + "/Prof_hexa";
#endregion
		
	    private string tempPlayerName;
	    private string playerName;
	    private int highscore;
	    private string highscoreNames = "";
	    private string highscoreScores = "";
	    private string highscore_url;
	    private string cookie;

		/// <summary>
		/// Both flags are latched true in Update and cleared at the end of mainLoop. A press
		/// between two fixed steps is therefore still seen by the next step. The early returns in
		/// mainLoop leave the flags set.
		/// </summary>
		public bool mouseClick;
		public bool anyKeyDown;

		public Pool<MovieClip> mcPool;
		public Pool<UIComponent> uicPool;

	    //--------------- SCREEN SHAKE SETTINGS -----------------//
		public List<Shake> screenShakes;

		//static public
		public static int CULLING_MARGIN = 0;
		
		/// <summary>
		/// Built in initGameEngine from layers 0, 2 and 12, which gives 4101 unless GUI_LAYER is
		/// one of those layers and clears its bit.
		/// </summary>
		public static int collisionLayerMask;
		
		//static public avatar 
		public static float guiDepthFront = -5.0f;
		public static float guiDepthBack = -4.0f;
		public static float guiPopUp = -55.0f;
		public static float inGameGuiDepth = -3.0f;
		public static float avatarDepth = 0f;
		public static float fxBaseDepth = 2f;
		public static float fxAdditiveDepth = 1f;
		public static float NydusDepth = 4f;

		public static float shipDepth = 3f;
		public static float bossDepth = 98f;

		public static float debrisDepth = 99f;
		public static float dnaDepth = 100f;
		
		public static float blackDecorDepth = -2f;

		public CameraManager camManager;
		public Background bg;
		public Transcripted.gui.Reticule reticule;
		public Transcripted.gui.ComManager communicationManager;
		public Transcripted.gui.HintManager hintManager;
		public bool isHintActive = false;
		public Transcripted.gui.BriefManager briefManager;
		public Transcripted.gui.ReplayManager replayManager;
		public Transcripted.gui.Menu menu;
		public Object2D menuOverlay;

		public GUIStyle guiBaseTxtStyle;
		public GUIStyle guiTxtLeftStyle;
		public GUIStyle guiTxtRightStyle;

		private Font guiBaseFont;

		/// <summary>
		/// Selects which input handlers Update calls and which systems mainLoop updates. The start,
		/// pause, quit, score and game-over methods below write it.
		/// </summary>
		public GameState gameState;

		private GameObject cursorLight;
		private MovieClip cursor;
		private TList<MovieClip> cursorList;

		public TList<MovieClip> nydusList;
		public Pool<Transcripted.fxs.FX_OneFrame> fxOneFramePool;

		public AvatarShip avatar;
		public AvatarConfSet currentAvatarConfSet;
		public BonusManager bonusManager;
		public SoundManager soundManager;

		public LevelManager levelManager;

		public Transcripted.gui.SkillManager skillManager;

		/// <summary>
		/// Records the last loading splash shown, so updateInitState shows the Dormefen splash only
		/// once, right after the first logo.
		/// </summary>
		private string currentSplashName = "";

		public bool debugMode = false;
		
		private void OnGUI()
		{
		}

		/// <summary>
		/// Scroll up selects the next primary weapon and scroll down the previous one. When Info
		/// and Echap are both pressed in one frame, the Info branch runs first, so only one pause
		/// menu is requested.
		/// </summary>
		private void updateInGameMouseControls()
		{
			float scroll = Input.GetAxis( "Mouse ScrollWheel" );
			if (scroll > 0)
			{
				avatar.nextPrimaryWeapon();
			}
			else if (scroll < 0)
			{
				avatar.prevPrimaryWeapon();
			}
			
			// Info opens the hint page only when at least one hint is queued; otherwise the press
			// does nothing here.
			if (hintManager.hintQueueNum > 0 && Input.GetButtonDown("Info"))
			{
				pauseGame(InGamePauseMenu.HINT);
			}
			else if (Input.GetButtonDown("Echap"))
			{
				pauseGame(InGamePauseMenu.DEFAULT);
			}
		}
		
		
		/// <summary>
		/// The pad bindings form one else-if chain, so at most one action runs per frame, checked
		/// in this order: next weapon, previous weapon, Start, then Info.
		/// </summary>
		private void updateInGamePadControls()
		{
			if (Input.GetButtonDown("NextWeapon"))
			{
				avatar.nextPrimaryWeapon();
			}
			else if (Input.GetButtonDown("PrevWeapon"))
			{
				avatar.prevPrimaryWeapon();
			}
			else if (Input.GetButtonDown("Start"))
			{
				pauseGame(InGamePauseMenu.DEFAULT);
			}
			else if (hintManager.hintQueueNum > 0 && Input.GetButtonDown("Info"))
			{
				pauseGame(InGamePauseMenu.HINT);
			}
		}
		
		private void updateInGameCheats()
		{
		}
		
		/// <summary>
		/// Start resumes from any paused page, but Info resumes only from the hint page, the page
		/// Info opens.
		/// </summary>
		private void updateGamePausedPadControls()
		{
			if (Input.GetButtonDown("Start") || (menu.currentPage is MenuPageHint && Input.GetButtonDown("Info")))
			{
				pauseGameContinue(null);
			}
		}
		
		/// <summary>
		/// With the mouse, only Info pressed on the hint page resumes here; this method resumes
		/// from no other page.
		/// </summary>
		private void updateGamePausedMouseControls()
		{
			if ((menu.currentPage is MenuPageHint && Input.GetButtonDown("Info")))
			{
				pauseGameContinue(null);
			}
		}
		
		private void updateScreenScorePadControls()
		{
			// On the score screen, Valid continues the story directly. For other level types it
			// fades to black over 0.2 and opens challenge selection when the fade ends.
			if (Input.GetButtonDown("Valid"))
			{
				if(ROOT.levelManager.type == LevelType.STORY)
				{
					ContinueFromScreenScore(null);
				}
				else
				{
					FadeManager.StartFade(Color.black, .2f, FadeManager.TARGET_MENU, startChallengeSelection);
				}
			}
		}
		
		
		private void updateGlobalCheats()
		{
		}
		
		private void updateDebugShorcuts()
		{
			// debugMode flips only when LOG is pressed while Shift is held.
			if (Input.GetButton("Shift"))
			{
				if (Input.GetButtonDown("LOG"))
				{
					debugMode = !debugMode;					
				}	
			}
		}
		
		/// <summary>
		/// While a pop-up overrides controls, Valid and Cancel go to its yes and no handlers, and
		/// Update skips menu navigation.
		/// </summary>
		private void updatePopupPadControls()
		{
			if (Input.GetButtonDown("Valid"))
			{
				Transcripted.gui.PopUpManager.instance.onYesClick(null);
			}
			else if (Input.GetButtonDown("Cancel"))
			{
				Transcripted.gui.PopUpManager.instance.onNoClick(null);
			}
		}
		
		/// <summary>
		/// Uses the direction that updateMenuCommonPadControls stored. Focus moves along the
		/// focused item's link in that direction, and a null link leaves focus in place. The
		/// direction is then reset to NONE, so one stick push moves focus one step.
		/// </summary>
		private void updateMenuClassicPadControls()
		{
			switch(menu.currentPage.currentPadDirection)
			{
			case MenuPadDirection.UP:
				if (menu.currentPage.focusedMenuItem.upItem != null)
				{
					// looseFocus runs on the old item before the swap and getFocus on the new one,
					// so only one item shows focus at a time.
					menu.currentPage.focusedMenuItem.looseFocus();
					menu.currentPage.focusedMenuItem = menu.currentPage.focusedMenuItem.upItem;
					menu.currentPage.focusedMenuItem.getFocus();
				}
				break;
			case MenuPadDirection.RIGHT:
				if (menu.currentPage.focusedMenuItem.rightItem != null)
				{
					menu.currentPage.focusedMenuItem.looseFocus();
					menu.currentPage.focusedMenuItem = menu.currentPage.focusedMenuItem.rightItem;
					menu.currentPage.focusedMenuItem.getFocus();
				}
				break;
			case MenuPadDirection.DOWN:
				if (menu.currentPage.focusedMenuItem.downItem != null)
				{
					menu.currentPage.focusedMenuItem.looseFocus();
					menu.currentPage.focusedMenuItem = menu.currentPage.focusedMenuItem.downItem;
					menu.currentPage.focusedMenuItem.getFocus();
				}
				break;
			case MenuPadDirection.LEFT:
				if (menu.currentPage.focusedMenuItem.leftItem != null)
				{
					menu.currentPage.focusedMenuItem.looseFocus();
					menu.currentPage.focusedMenuItem = menu.currentPage.focusedMenuItem.leftItem;
					menu.currentPage.focusedMenuItem.getFocus();
				}
				break;
			}
			
			menu.currentPage.currentPadDirection = MenuPadDirection.NONE;
			
			// Valid clicks the focused item. Cancel and Info fire only when the menu has a handler
			// set for them.
			if (Input.GetButtonDown("Valid"))
			{
				menu.currentPage.focusedMenuItem.onClick(null);
			}
			else if (Input.GetButtonDown("Cancel") && menu.backClickEvent != null)
			{
				menu.backClickEvent(null);
			}
			else if (Input.GetButtonDown("Info") && menu.infoClickEvent != null)
			{
				menu.infoClickEvent(null);
			}
		}
		
		private void updateMenuBriefMouseControls()
		{
			if (Input.GetButtonDown("Misc"))
			{
				briefManager.forceNextBriefSentence = true;
			}
		}
		
		private void updateMenuBriefPadControls()
		{
			if (Input.GetButtonDown("Misc"))
			{
				briefManager.forceNextBriefSentence = true;
			}
		}
		
		/// <summary>
		/// The lab page splits pad focus between the menu items and the skill tree, and
		/// skillManager.hasFocus says which side gets Valid, Cancel and directions. Info reaches
		/// the menu handler only while the skill tree has focus.
		/// </summary>
		private void updateMenuLabPadControls()
		{
			if (Input.GetButtonDown("Valid"))
			{
				if (skillManager.hasFocus)
				{
					skillManager.focusedButton.onFocusValid();
				}
				else
				{
					menu.currentPage.focusedMenuItem.onClick(null);
				}
			}
			else if (Input.GetButtonDown("Cancel"))
			{
				if (skillManager.hasFocus)
				{
					skillManager.focusedButton.onFocusCancel();
				}
				else if (menu.backClickEvent != null)
				{
					menu.backClickEvent(null);
				}
			}
			else if (Input.GetButtonDown("Info"))
			{
				if (menu.infoClickEvent != null && skillManager.hasFocus)
				{
					menu.infoClickEvent(null);
				}
			}
			
			
			switch(menu.currentPage.currentPadDirection)
			{
			case MenuPadDirection.UP:
				// Pushing up from the menu hands focus to the skill tree only while the focused
				// item plays its Over animation; for an animation named "Btn" the clip must be on
				// "BtnOver". The item then plays its Out animation to drop the highlight.
				if (!skillManager.hasFocus && (menu.currentPage.focusedMenuItem.mc).currentAnim.name == menu.currentPage.focusedMenuItem.animation + "Over")
				{
					skillManager.hasFocus = true;
					skillManager.focusedButton.onFocusGet();
					menu.currentPage.focusedMenuItem.mc.gotoAndPlay(menu.currentPage.focusedMenuItem.animation + "Out");
				}
				else if(skillManager.focusedButton.upTarget != null)
				{
					skillManager.focusedButton.onFocusLoose();
					skillManager.focusedButton = skillManager.focusedButton.upTarget;
					skillManager.focusedButton.onFocusGet();
				}break;
			case MenuPadDirection.RIGHT:
				if (skillManager.hasFocus)
				{
					if (skillManager.focusedButton.rightTarget != null)
					{
						skillManager.focusedButton.onFocusLoose();
						skillManager.focusedButton = skillManager.focusedButton.rightTarget;
						skillManager.focusedButton.onFocusGet();
					}
				}
				else
				{
					if (menu.currentPage.focusedMenuItem.rightItem != null)
					{
						menu.currentPage.focusedMenuItem.looseFocus();
						menu.currentPage.focusedMenuItem = menu.currentPage.focusedMenuItem.rightItem;
						menu.currentPage.focusedMenuItem.getFocus();
					}
				}break;
			case MenuPadDirection.DOWN:
				// Pushing down moves inside the tree while a lower neighbour exists. Otherwise, on
				// the four listed skills, focus returns to the menu item: the tooltip is hidden
				// and the item plays Over again, which undoes the UP handover.
				if (skillManager.hasFocus && skillManager.focusedButton.downTarget != null)
				{
					skillManager.focusedButton.onFocusLoose();
					skillManager.focusedButton = skillManager.focusedButton.downTarget;
					skillManager.focusedButton.onFocusGet();
				}
				else if(skillManager.focusedButton.skill == SkillEnum.RESIST_TOXINS ||
				        skillManager.focusedButton.skill == SkillEnum.SHIELD_DNA_ABSORB ||
				        skillManager.focusedButton.skill == SkillEnum.RESIST_SNARE ||
				        skillManager.focusedButton.skill == SkillEnum.TOXIN_MAX)
				{
					skillManager.hasFocus = false;
					skillManager.focusedButton.onFocusLoose();
					skillManager.hideSkillTooltip();
					menu.currentPage.focusedMenuItem.mc.gotoAndPlay(menu.currentPage.focusedMenuItem.animation + "Over");
				}break;
			case MenuPadDirection.LEFT:
				if (skillManager.hasFocus)
				{
					if (skillManager.focusedButton.leftTarget != null)
					{
						skillManager.focusedButton.onFocusLoose();
						skillManager.focusedButton = skillManager.focusedButton.leftTarget;
						skillManager.focusedButton.onFocusGet();
					}
				}
				else
				{
				if (menu.currentPage.focusedMenuItem.leftItem != null)
				{
					menu.currentPage.focusedMenuItem.looseFocus();
					menu.currentPage.focusedMenuItem = menu.currentPage.focusedMenuItem.leftItem;
					menu.currentPage.focusedMenuItem.getFocus();
				}
				}break;
			}
			
			menu.currentPage.currentPadDirection = MenuPadDirection.NONE;
		}
		
		/// <summary>
		/// Turns the stick into one direction per push. Axis values under 0.1 count as centred. A
		/// centred stick sets the cooldown to 1, so the next push fires at once. Each fired
		/// direction resets it to 0, so a held stick fires again after about one second of frame
		/// time. The larger axis wins and a tie goes to the vertical axis: h 0.5 with v 0.6 gives
		/// UP, and h -0.8 with v 0.2 gives LEFT.
		/// </summary>
		private void updateMenuCommonPadControls()
		{
			float axe_h = Input.GetAxis("GPadHorizontal");
			float axe_v = Input.GetAxis("GPadVertical");
			
			if (Mathf.Abs(axe_h) < .1f)
			{
				axe_h = 0f;
			}
			if (Mathf.Abs(axe_v) < .1f)
			{
				axe_v = 0f;
			}
			if (axe_h == 0 && axe_v == 0)
			{
				menu.currentPage._padDirectionCooldownCount = 1;
			}
			
			if (menu.currentPage._padDirectionCooldownCount < 1f)
			{
				menu.currentPage._padDirectionCooldownCount += Time.deltaTime;
			}
			
			if (menu.currentPage._padDirectionCooldownCount >= 1f)
			{
				if (Mathf.Abs(axe_h) > Mathf.Abs(axe_v))
				{
					if (axe_h > 0f)
					{
						menu.currentPage.currentPadDirection = MenuPadDirection.RIGHT;
						menu.currentPage._padDirectionCooldownCount = 0f;
					}
					else if (axe_h < 0f)
					{
						menu.currentPage.currentPadDirection = MenuPadDirection.LEFT;
						menu.currentPage._padDirectionCooldownCount = 0f;
					}
				}
				else
				{
					if (axe_v > 0f)
					{
						menu.currentPage.currentPadDirection = MenuPadDirection.UP;
						menu.currentPage._padDirectionCooldownCount = 0f;
					}
					else if (axe_v < 0f)
					{
						menu.currentPage.currentPadDirection = MenuPadDirection.DOWN;
						menu.currentPage._padDirectionCooldownCount = 0f;
					}
				}
			}
		}
		

		/// <summary>
		/// Per-frame driver. Splash screens always advance, and nothing else runs until loading
		/// completes. After that, each frame runs at most one fixed mainLoop step, reads input by
		/// game state and controller, and updates the background, display list and tweens on real
		/// frame time.
		/// </summary>
		private void Update()
		{
			// A width of zero or less skips the whole frame, splash update included.
			if (Screen.width <= 0)
			{
				return;
			}
			
			float p_deltaTime = Time.deltaTime;
						
			//SPLASH SCREEN
			SplashScreenManager.instance.update(p_deltaTime);

			//INIT_STATE
			if (initState != InitState.COMPLETED)
			{
				updateInitState();
				return;
			}
			
			// update timing
			float curTime = Time.realtimeSinceStartup;
			
			_currentTime += p_deltaTime;
			
			// At most one mainLoop step runs per frame. The modulo keeps the leftover below one
			// step and drops any extra whole steps. Example: a 0.1 frame runs one step, and 0.1 %
			// 0.03 leaves 0.01, so game time advances 0.03 for 0.1 of real time.
			if (_currentTime >= FixedDeltaTime)
			{
				_lastUpdate = curTime;
				
				mainLoop(FixedDeltaTime);
				
				_mainLoopCalls++;
				_currentTime %= FixedDeltaTime;
			}
			

			//PAD CONTROLS
			if (gameState == GameState.GAME || gameState == GameState.GAME_PAUSED)
			{
				// While the level plays, the in-game controls run. When paused with the level
				// stopped, only the resume handlers run. GAME with a stopped level gets neither.
				if(levelManager.isPlaying)
				{
					if(Controller.CURRENT_CONTROLLER == ControllerType.MOUSE)
					{
						updateInGameMouseControls();
					}
					else
					{
						updateInGamePadControls();
					}
					updateInGameCheats();
				}
				else if (gameState == GameState.GAME_PAUSED)
				{
					if(Controller.CURRENT_CONTROLLER == ControllerType.MOUSE)
					{
						updateGamePausedMouseControls();
					}
					else
					{
						updateGamePausedPadControls();
					}
				}
			}
			else if(gameState == GameState.SCREEN_SCORE && (Controller.CURRENT_CONTROLLER == ControllerType.PAD) )
			{
				// Score-screen input here is read from the pad only.
				updateScreenScorePadControls();
			}
			
			
			updateGlobalCheats();
			updateDebugShorcuts();

			// update background
			bg.update();

			if (Input.GetMouseButtonDown(0))
			{
				mouseClick = true;
			}

			if ( Input.anyKeyDown )
			{
				anyKeyDown = true;
			}
			
			
			// update de la displayList
			UIDisplayList.update();

			// update les tweeners
			Tweener.updateAll(Time.deltaTime);
			
			//PAD CONTROLS
			if (menu.currentPage != null)
			{
				// Menu pad input runs only in the paused, menu and game-over states, and only
				// while no splash screen is displayed.
				if (	gameState == GameState.GAME_PAUSED || 
						gameState == GameState.MENU || 
						gameState == GameState.GAMEOVER
					)
				{
					if (SplashScreenManager.instance.currentSplashScreen == null)
					{
						if(Controller.CURRENT_CONTROLLER == ControllerType.PAD)
						{
							if(PopUpManager.instance.overrideUserControls)
							{
								updatePopupPadControls();
							}
							else
							{
								if(menu.currentPage is MenuPageLab)
								{
									updateMenuLabPadControls();
								}
								else
								{
									updateMenuClassicPadControls();
								}
								if(menu.currentPage is MenuPageBriefing)
								{
									updateMenuBriefPadControls();
								}
								// Runs after the page handlers, so a direction read from the stick
								// this frame is used on the next frame. The null check covers
								// handlers above that set currentPage to null, as
								// ContinueFromScreenScore does.
								if(menu.currentPage != null)
								{
									updateMenuCommonPadControls();
								}
							}
						}
						else if (menu.currentPage is MenuPageBriefing) 
						{
							updateMenuBriefMouseControls();
						}
					}
				}
			}
			
			// In pad mode, a frame with no joystick whose name contains "XBOX" or "Xbox" switches
			// control back to the mouse, so only such pads keep pad mode.
			if(Controller.CURRENT_CONTROLLER == ControllerType.PAD)
			{
				string[] joystickNames = Input.GetJoystickNames();
				
				bool padXboxDetected = false;
				foreach (string j in joystickNames)
				{
					if (j.IndexOf("XBOX") >= 0 || j.IndexOf("Xbox") >= 0)
					{
						padXboxDetected = true;
						
					}
				}
				if(!padXboxDetected)
				{
					Controller.switchControllerToMouse(null);
				}
			}
			
			#region save in Steam DEBUG
			// update save manager in Steam Cloud
			Transcripted.save.SaveManager.instance.SteamSyncIfNeeded();
			#endregion
		}

		
		/// <summary>
		/// Unity calls this once before the first Update. It publishes ROOT, arms the loading
		/// sequence, applies the saved or desktop resolution and sets up controls.
		/// </summary>
		private void Start ()
		{
			_mainLoopCalls = 0;
			_frameSkipped = 0;
			ROOT = this;
			changeResolution = true;
			initState = InitState.BASE_INIT;

			// A saved width above 0 restores the saved size and fullscreen flag; a flag never
			// stored counts as fullscreen. Otherwise the desktop resolution is used in fullscreen.
			if (PlayerPrefs.GetInt("resWidth") > 0)
			{
				wishedWindowWidth = PlayerPrefs.GetInt("resWidth");
				wishedWindowHeight = PlayerPrefs.GetInt("resHeight");
				Screen.SetResolution(PlayerPrefs.GetInt("resWidth"), PlayerPrefs.GetInt("resHeight"), (PlayerPrefs.GetInt("isFullScreen", 1) > 0));
			}
			else
			{
				Resolution res = Screen.currentResolution;
				Screen.SetResolution(res.width, res.height, true);
			}
			
			Controller.initControls();
		}

		/// <summary>
		/// Splash chain during loading: each splash calls AssetManager.buildNext as its callback.
		/// While assets are incomplete, the logo splash is followed by the Dormefen splash, then by
		/// repeated Unity splashes. Once loading is done, the last splash hands over to late_init.
		/// </summary>
		private void updateInitState()
		{
			// BASE_INIT shows the first splash once and moves on. BUILD_ASSETS acts only when no
			// splash is showing, which means the previous splash ended and its buildNext callback
			// ran. Each extra splash calls buildNext again, so loading advances one call per
			// splash until AssetManager reports completion; the last splash then calls late_init.
			switch (initState)
			{
					case InitState.BASE_INIT:
						currentSplashName = "splashAlkemiLogo";
						SplashScreenManager.instance.display(
								new SplashScreen("splashAlkemiLogo", 2.5f, SplashDisplay.PIXEL_PERFECT,
									AssetManager.instance.buildNext,
									null)
							);
						initState = InitState.BUILD_ASSETS;
						break;
					case InitState.BUILD_ASSETS:
						if (SplashScreenManager.instance.currentSplashScreen == null)
						{
							if (AssetManager.instance.isAssetLoadingCompleted)
							{
								SplashScreenManager.instance.initSplashTextfield();
								SplashScreenManager.instance.display(
								new SplashScreen("splashALaCon", 2.5f, SplashDisplay.PIXEL_PERFECT, late_init, null)
								);
							}
							else
							{
								if (currentSplashName == "splashAlkemiLogo")
								{
									currentSplashName = "splashDormefen";
									SplashScreenManager.instance.display(
										new SplashScreen("splashDormefen", 2.5f, SplashDisplay.PIXEL_PERFECT, AssetManager.instance.buildNext, null)
										);
								}
								else
								{
									SplashScreenManager.instance.display(
										new SplashScreen("splashUnityLogo", 2.5f, SplashDisplay.PIXEL_PERFECT, AssetManager.instance.buildNext, null)
									);
								}
							}
						}

						break;
			}
		}
		
		/// <summary>
		/// Callback of the last loading splash, where every runtime object is built. COMPLETED is
		/// set first so the next Update starts mainLoop. camManager is created before
		/// initGameEngine, which copies its culling mask, and menu is created after the GUI, fades
		/// and engine objects.
		/// </summary>
		private void late_init()
		{
			initState = InitState.COMPLETED;
			_currentTime = 0;
			isPirated = false;

			appWidth = Screen.width;
			appHeight = Screen.height;
			appMarginH = 0;
			appMarginV = 0;

			if (Application.isWebPlayer)
			{
				// Only the web player checks the page address. An address with neither accepted
				// prefix sets isPirated, and the method returns before any manager exists.
				if (Application.absoluteURL.IndexOf("http://transcripted.example/") != 0 && Application.absoluteURL.IndexOf("file:///") != 0)
				{
					isPirated = true;
				}

				if (isPirated)
				{
					print("Pirated web player");
					return;
				}
			}

			playerName = PlayerPrefs.GetString("PlayerName", "Player");
			tempPlayerName = playerName;
			
			highscore_url = "http://transcripted.example/unityAssets/highscores.php";
			highscore = PlayerPrefs.GetInt("highscore");
			cookie = PlayerPrefs.GetString("cookie");

			// Unity's physics step; it is independent of the FixedDeltaTime step that Update uses.
			Time.fixedDeltaTime = 0.0334f;

			fxOneFramePool = new Pool<Transcripted.fxs.FX_OneFrame>(50, 50);
			mcPool = new Pool<MovieClip>(100, 50);
			uicPool = new Pool<UIComponent>(30, 10);
			
			camManager = new CameraManager();

			bg = new Background();
			bg.setPrefab("DecorStory2");
			bg.isBGMenu = true;


			reticule = new Transcripted.gui.Reticule();

			menuOverlay = new Object2D();
			menuOverlay.init("MenuOverlay", 1f, 1f, Vector2.zero);
			menuOverlay.material = Resources.Load("Menu/MenuOverlayMat") as Material;
			menuOverlay.go.layer = UIDisplayList.GUI_LAYER;
			UIDisplayList.root.addChild(menuOverlay);

			initSounds();
			initRenderer();

			// cache le curseur
			if (!Application.isEditor)
			{
				// Outside the editor the system cursor is hidden. The cursor clip built in
				// initGameEngine replaces it, and mainLoop moves that clip.
				Screen.showCursor = false;
			}
			
			// interface utilisateur
			Transcripted.gui.GUIManager.instance.buildGUI();

			// Fading init
			FadeManager.init();

			// Crée le jeu proprement dit
			initGameEngine();

			// menus
			menu = new Menu();

			appWidth = 0;

			screenShakes = new List<Shake>();

			QualityManager.instance.initFromPlayerPrefs();

			// réglage du format de l'affichage pour avoir une image en 16/9ème
			appWidth = Screen.width;
			// Height follows width through the camera aspect ratio and is rounded up to an even
			// number. With a 16/9 ratio, width 1366 gives 768, and width 1350 gives 759, raised to
			// 760. The viewport is centred vertically: on 1280x1024 it leaves 152 px above and
			// below.
			appHeight = (int)(appWidth / camManager.aspectRatio);
			if ((appHeight % 2) == 1)
			{
				appHeight += 1;
			}
			
			Rect viewPort = new Rect((int)((Screen.width - appWidth) * .5f), (int)((Screen.height - appHeight) * .5f), appWidth, appHeight);
			bg.cam.camera.pixelRect = viewPort;;
			camManager.mainCam.camera.pixelRect = viewPort;
			UIDisplayList.guiCam.pixelRect = viewPort;

			Transcripted.gui.GUIManager.instance.displayInGameUI(false);
		}

		#region MENU
		void onRollOver (GUIEvent e)
		{
			e.target.gotoAndPlay("@Over");
		}

		void onRollOut (GUIEvent e)
		{
			e.target.gotoAndPlay("@Out");
		}
		#endregion
		
		/// <summary>
		/// Adds a shake for updateScreenShake. Shakes running together do not add up: only the
		/// largest current amplitude is used.
		/// </summary>
		public void startScreenShake(float p_intensity, int p_increaseDuration, int p_duration, int p_decreaseDuration)
		{
			Shake sh = new Shake(p_intensity, p_increaseDuration, p_duration, p_decreaseDuration);
			screenShakes.Add(sh);
		}
		
		/// <summary>
		/// Walks the list backwards so Remove does not skip an element. The background and main
		/// camera viewports are offset on each axis by a random amount between -max and +max, where
		/// max is the largest amplitude still running. The GUI camera is not moved. In the call
		/// where the last shake ends, max is 0 and the viewport returns to its centred place.
		/// </summary>
		public void updateScreenShake()
		{
			if (screenShakes.Count > 0)
			{
				int nbShake = screenShakes.Count;
				float maxAmplitude = 0f;
				for (int i = nbShake - 1; i >= 0; i--)
				{
					Shake sh = screenShakes[i];
					sh.update();
					if (sh.isOver)
					{
						screenShakes.Remove(sh);
					}
					else if (maxAmplitude < sh.currentAmplitude)
					{
						maxAmplitude = sh.currentAmplitude;
					}
				}

				appMarginH = (int)((Screen.width - appWidth) * .5f);
				appMarginV = (int)((Screen.height - appHeight) * .5f);

				Rect viewPort = new Rect(appMarginH + UnityEngine.Random.value * maxAmplitude * 2f - maxAmplitude,
				                         appMarginV + UnityEngine.Random.value * maxAmplitude * 2f - maxAmplitude,
				                         appWidth, appHeight);

				appMarginH = 0;
				appMarginV = 0;

				bg.cam.camera.pixelRect = viewPort;
				camManager.mainCam.camera.pixelRect = viewPort;
			}
		}

		/// <summary>
		/// When leaving fullscreen, the current display resolution becomes the wished window size.
		/// The new mode is stored under the isFullScreen key that Start reads.
		/// </summary>
		public void toggleFullscreen ()
		{
			if (Screen.fullScreen)
			{
				wishedWindowWidth = Screen.currentResolution.width;
				wishedWindowHeight = Screen.currentResolution.height;
			}
			
			bool fullScreen = !Screen.fullScreen;
			Screen.fullScreen = fullScreen;
			PlayerPrefs.SetInt("isFullScreen", fullScreen ? 1 : 0);
		}

		public Vector2 mousePosition
		{
			get
			{
				return camManager.mousePosition;
			}
		}

		/// <summary>
		/// In low-resolution mode these report the 1280x720 logical size instead of the real
		/// viewport, matching the GUI scale set in setViewport.
		/// </summary>
		public int appWidthClampedForLowResolution
		{
			get
			{
				return (lowResolution) ? _minResolutionWidth : appWidth;
			}
		}

		public int appHeightClampedForLowResolution
		{
			get
			{
				return (lowResolution) ? _minResolutionHeight : appHeight;
			}
		}
		
		/// <summary>
		/// Runs every main-loop step but recomputes only when a change is pending, the width is
		/// unset or differs from the screen, the width is under 1280 before low-res mode is on, or
		/// the width/height ratio falls outside 1.76 to 1.79. A steady window only updates the
		/// reticule.
		/// </summary>
		public void setViewport ()
		{

			if (changeResolution ||
				(appWidth < _minResolutionWidth && lowResolution == false) ||
				appWidth != Screen.width ||
				appWidth == 0 ||
				(appWidth / (float)appHeight) > 1.79f ||
				(appWidth / (float)appHeight) < 1.76f
			)
			{
				appWidth = Screen.width;
				appHeight = (int)(appWidth / camManager.aspectRatio);

				if ((appHeight % 2) == 1)
				{
					appHeight += 1;
				}

				appMarginH = (int)((Screen.width - appWidth) * .5f);
				appMarginV = (int)((Screen.height - appHeight) * .5f);
				
				Rect viewPort = new Rect(appMarginH, appMarginV, appWidth, appHeight);

				// Below 1280 px the GUI is scaled up by 1280/width, so 1024 gives 1.25. Setting
				// lowResolution keeps the under-1280 check from firing again.
				if (appWidth < _minResolutionWidth)
				{
					lowResolution = true;
					lowResolutionFactor = _minResolutionWidth / (float)appWidth;
					UIDisplayList.ratioFactor = lowResolutionFactor;
				}
				else
				{
					lowResolution = false;
					if (UIDisplayList.ratioFactor != 1) 
					{
						UIDisplayList.ratioFactor = 1;
					}
				}

				bg.cam.camera.pixelRect = viewPort;
				camManager.mainCam.camera.pixelRect = viewPort;
				UIDisplayList.guiCam.pixelRect = viewPort;

				menuOverlay.setPosition(0, 0);
				menuOverlay.scaleX = appWidthClampedForLowResolution;
				menuOverlay.scaleY = appHeightClampedForLowResolution;
				
				appMarginH = 0;
				appMarginV = 0;
				
				Transcripted.gui.GUIManager.instance.placeGUI();
				
				// The main menu reopens only for a change flagged through changeResolution, as
				// Start does, not for a plain window resize.
				if (changeResolution == true)
				{
					menu.startMainMenu();
				}
				changeResolution = false;
			}
			reticule.update();
			
		}

		void onResolutionChange ()
		{
		}

		/// <summary>
		/// One fixed step of game logic, always called with FixedDeltaTime. Camera, clips and
		/// viewport update first so the rest of the step uses the current layout. Until isAppReady,
		/// the step ends after placing the cursor; the first step with a sized viewport and no
		/// splash opens the main menu.
		/// </summary>
		void mainLoop(float p_deltaTime)
		{
			if (isPirated)
			{
				// a piraté
				return;
			}

			camManager.update();
			MCManager.update(p_deltaTime);
			
			// gestion du changement de résolution
			if (changeResolution)
			{
				onResolutionChange();
			}
			setViewport();
			updateScreenShake();


			// Son
			soundManager.updateMusic(p_deltaTime);

			// curseur
			Vector2 screenPos = SplashScreenManager.instance._camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));

			// The cursor clip stores y negated relative to the world point. The cursor light
			// negates it back below, so the light sits under the pointer.
			cursor.x = screenPos.x;
			cursor.y = -screenPos.y;

			if (!isAppReady)
			{
				if (appWidth > 0 && SplashScreenManager.instance.currentSplashScreen == null)
				{
					startMainMenu();
					isAppReady = true;
				}
				else
				{
					return;
				}
			}
			

			cursorLight.transform.position = new Vector3(cursor.x, -cursor.y, cursorLight.transform.position.z);

			if (menu.currentPage != null)
			{
				menu.currentPage.update();
			}

			
			// Level logic runs only while the level plays. FX keep updating in the pause, score
			// and game-over states, and hints update only while isHintActive.
			if (gameState == GameState.GAME || gameState == GameState.GAME_PAUSED || gameState == GameState.SCREEN_SCORE)
			{
				if (levelManager.isPlaying)
				{
					GameEnterFrame();
				}
				if (isHintActive)
				{
					hintManager.update();
				}
				levelManager.updateFXs();
			}
			else if (gameState == GameState.GAMEOVER)
			{
				if (levelManager != null)
				{
					levelManager.updateFXs();
				}
			}

			// update pop up
			PopUpManager.instance.update();
			
			// mise à jour du score
			Transcripted.gui.GUIManager.instance.updateScore(score, false);

			// update achievement manager
			AchievementManager.instance.update();

			FadeManager.update();
	
			mouseClick = false;
			anyKeyDown = false;
		}

		/// <summary>
		/// Callback of the fade in continueAfterGameover: it opens the main menu behind the black
		/// screen, then fades to transparent and shows the cursor again for pad users, whose cursor
		/// startGame hid.
		/// </summary>
		void gameOverToMenu()
		{
			startMainMenu();
			FadeManager.StartFade(new Color(0, 0, 0, 0f), 1.0f, 0, null);
			
			if(Controller.CURRENT_CONTROLLER == ControllerType.PAD)
			{
				cursor.isVisible = true;
			}
		}
		
		/// <summary>
		/// Has no storage of its own: it reads and writes researchPoints of the current avatar conf
		/// set, so loading another slot changes the score that mainLoop shows.
		/// </summary>
		public int score
		{
			get
			{
				return currentAvatarConfSet.researchPoints;
			}
			set
			{
				currentAvatarConfSet.researchPoints = value;
			}
		}

		#region Sound

		/// <summary>
		/// Saved volume levels are used when present; a missing key gives 3 for sound and 5 for
		/// music.
		/// </summary>
		void initSounds()
		{
			soundManager		= new SoundManager();
		
			if(PlayerPrefs.HasKey("sound_volume_level"))
			{
				soundManager.sound_volume_level = PlayerPrefs.GetInt("sound_volume_level");
			}
			else
			{
				soundManager.sound_volume_level = 3;
				
			}
			if(PlayerPrefs.HasKey("music_volume_level"))
			{
				soundManager.music_volume_level = PlayerPrefs.GetInt("music_volume_level");
			}
			else
			{
				soundManager.music_volume_level = 5;
				
			}
		}
		#endregion

		#region Rendering

		/// <summary>
		/// The three styles share the font, white text and zero padding and margin and differ only
		/// in alignment: guiTxtLeftStyle anchors text at its right edge and guiTxtRightStyle at its
		/// left.
		/// </summary>
		void initRenderer()
		{
			guiBaseFont			= Resources.Load("Fonts/OratorStd") as Font;

			guiBaseTxtStyle					= new GUIStyle();
			guiBaseTxtStyle.padding			= new RectOffset(0, 0, 0, 0);
			guiBaseTxtStyle.margin			= new RectOffset(0, 0, 0, 0);
			guiBaseTxtStyle.font			= guiBaseFont;
			guiBaseTxtStyle.normal.textColor = Color.white;
			guiBaseTxtStyle.alignment		= TextAnchor.MiddleCenter;
			
			guiTxtLeftStyle					= new GUIStyle();
			guiTxtLeftStyle.padding			= new RectOffset(0, 0, 0, 0);
			guiTxtLeftStyle.margin			= new RectOffset(0, 0, 0, 0);
			guiTxtLeftStyle.font			= guiBaseFont;
			guiTxtLeftStyle.normal.textColor = Color.white;
			guiTxtLeftStyle.alignment		= TextAnchor.MiddleRight;
			
			guiTxtRightStyle				= new GUIStyle();
			guiTxtRightStyle.padding		= new RectOffset(0, 0, 0, 0);
			guiTxtRightStyle.margin			= new RectOffset(0, 0, 0, 0);
			guiTxtRightStyle.font			= guiBaseFont;
			guiTxtRightStyle.normal.textColor = Color.white;
			guiTxtRightStyle.alignment		= TextAnchor.MiddleLeft;
		}
		#endregion


		/// <summary>
		/// Built in an order later steps need. SaveManager.init runs before the avatar reads the
		/// current campaign save. The cursor light copies the main camera's culling mask, so
		/// camManager must already exist.
		/// </summary>
		void initGameEngine()
		{
			cursorLight				= new GameObject("CursorLight");
			cursorLight.AddComponent<Light>();
			cursorLight.light.color = Color.white;
			cursorLight.light.intensity = 1f;
			cursorLight.light.range = 400f;

			cursorLight.light.cullingMask = camManager.mainCam.camera.cullingMask;

			// The cursor light starts disabled, and mainLoop still moves it every step.
			cursorLight.active = false;
			cursorList		= new TList<MovieClip>();
			
			cursor = new MovieClip();
			cursor.init("gui_cursor_arrow");
			cursorList.append(cursor);
			cursor.go.layer = Main.splashScreenLayer;
			cursor.z = mouseCursorDepth; // au premier plan
			
			communicationManager = new ComManager();

			hintManager = new HintManager();

			briefManager = new BriefManager();
			replayManager= new ReplayManager();
			
			SaveManager.instance.init();

			nydusList		= new TList<MovieClip>();
			avatar	= new AvatarShip();
			currentAvatarConfSet = SaveManager.instance.currentCampainSave;
			avatar.loadConfSet(currentAvatarConfSet);

			hintManager.loadHintStates(null);
			
			avatar.isVisible = false;
			
			bonusManager = new BonusManager();

			skillManager		= new SkillManager();
			
			//ignore collision with the player
			Physics.IgnoreLayerCollision(Main.avatarLayer, Main.defaultLayer);
			Physics.IgnoreLayerCollision(Main.prefabObstacleLayer, Main.defaultLayer);
			
			//ignore collision with default gui layer and any entities and avatars
			Physics.IgnoreLayerCollision(UIDisplayList.GUI_LAYER, Main.defaultLayer);
			
			Physics.IgnoreLayerCollision(UIDisplayList.GUI_LAYER, Main.prefabObstacleLayer);
			
			Physics.IgnoreLayerCollision(UIDisplayList.GUI_LAYER, Main.avatarLayer);
			
			//define layerMask for collision with entity
			collisionLayerMask = 0;
			// The bits for layers 0, 2 and 12 give 1 + 4 + 4096 = 4101. The last line changes the
			// mask only if GUI_LAYER is one of those layers.
			collisionLayerMask |= (1 << Main.defaultLayer);
			collisionLayerMask |= (1 << Main.ignoreRaycastLayer);
			collisionLayerMask |= (1 << Main.prefabObstacleLayer);
			collisionLayerMask &= ~(1 << UIDisplayList.GUI_LAYER);
		}
		
		public void loadCampainSlot1(GUIEvent e)
		{
			// The slot handlers 1 to 4 differ only in slot number. Each one swaps
			// currentAvatarConfSet for the loaded slot and reopens the main menu, which also
			// clears any level.
			currentAvatarConfSet = SaveManager.instance.loadCampainSlot(1);
			ROOT.startMainMenu();
		}
		
		public void loadCampainSlot2(GUIEvent e)
		{
			currentAvatarConfSet = SaveManager.instance.loadCampainSlot(2);
			ROOT.startMainMenu();
		}
		
		public void loadCampainSlot3(GUIEvent e)
		{
			currentAvatarConfSet = SaveManager.instance.loadCampainSlot(3);
			ROOT.startMainMenu();
		}
		
		public void loadCampainSlot4(GUIEvent e)
		{
			currentAvatarConfSet = SaveManager.instance.loadCampainSlot(4);
			ROOT.startMainMenu();
		}

		#region Game

		//###############################################################

		public void startMenuFadeToBlack()
		{
			// The main menu opens only when the 0.5 fade to black ends.
			FadeManager.StartFade(Color.black, 0.5f, FadeManager.TARGET_MENU, startMainMenu);
		}

		public void startChallengeSelection()
		{
			// Used as a fade-end callback from the score screen, when the screen is already black.
			// It fades back to transparent while opening the challenge selection page.
			gameState = GameState.MENU;
			FadeManager.StartFade(new Color(0, 0, 0, 0), .2f, FadeManager.TARGET_MENU, null);
			menu.startChallengeSelection(null);
		}
		
		public void startMainMenu()
		{
			// Leaves any running level. It hides hints, shows the overlay and arrow cursor, clears
			// the level, and hides the avatar and in-game UI. prepareMenu below does the same but
			// opens no menu page.
			gameState = GameState.MENU;
			if(isHintActive)
			{
				hintManager.hide();
			}
			FadeManager.StartFade(AssetManager.instance.menuFadeGameColor, 0.5f, FadeManager.TARGET_GAME, null);
			
			menuOverlay.go.active = true;
			menu.startMainMenu();
			cursor.init("gui_cursor_arrow");
			cursor.playMode = ZentaLix.Display.PlayMode.PLAY_AND_PAUSE;
			clearGame();
			avatar.isVisible = false;
			Transcripted.gui.GUIManager.instance.displayInGameUI(false);
		}

		public void prepareMenu()
		{
			gameState = GameState.MENU;
			if(isHintActive)
			{
				hintManager.hide();
			}
			FadeManager.StartFade(AssetManager.instance.menuFadeGameColor, 0.5f, FadeManager.TARGET_GAME, null);
			
			menuOverlay.go.active = true;
			cursor.init("gui_cursor_arrow");
			cursor.playMode = ZentaLix.Display.PlayMode.PLAY_AND_PAUSE;
			clearGame();
			avatar.isVisible = false;
			Transcripted.gui.GUIManager.instance.displayInGameUI(false);
		}

		public void startBriefMenu()
		{
			// Unlike the main menu, the brief and lab pages hide the overlay and show the lab UI.
			// Here the level is cleared before the page opens.
			gameState = GameState.MENU;
			clearGame();
			if(isHintActive)
			{
				hintManager.hide();
			}
			FadeManager.StartFade(AssetManager.instance.menuFadeGameColor, 0.5f, FadeManager.TARGET_GAME, null);
			
			menu.startBriefMenu(null);
			
			menuOverlay.go.active = false;
			Transcripted.gui.GUIManager.instance.displayInGameUI(false);
			Transcripted.gui.GUIManager.instance.displayLabUI(true);
			cursor.init("gui_cursor_arrow");
			cursor.playMode = ZentaLix.Display.PlayMode.PLAY_AND_PAUSE;
			
			avatar.isVisible = false;
		}

		public void startLabMenu()
		{
			gameState = GameState.MENU;

			if(isHintActive)
			{
				hintManager.hide();
			}
			FadeManager.StartFade(AssetManager.instance.menuFadeGameColor, 0.5f, FadeManager.TARGET_GAME, null);
			
			menu.startLabMenu(null);

			menuOverlay.go.active = false;
			Transcripted.gui.GUIManager.instance.displayInGameUI(false);
			Transcripted.gui.GUIManager.instance.displayLabUI(true);
			cursor.init("gui_cursor_arrow");
			cursor.playMode = ZentaLix.Display.PlayMode.PLAY_AND_PAUSE;
			
			clearGame();
			avatar.isVisible = false;
		}

		public void continueAfterGameover()
		{
			// Fades fully to black with the game-over text cleared; gameOverToMenu then opens the
			// main menu behind the black screen.
			cursor.init("gui_cursor_target");
			cursor.gotoAndPlay(1);
			FadeManager.SetTxt("");
			FadeManager.StartFade(new Color(0, 0, 0, 1), 0.5f, FadeManager.TARGET_GAME, gameOverToMenu);
		}
		
		

		public void startGame(int p_level = 1, LevelType p_levelType = LevelType.STORY)
		{
			// Discards pending screen shakes and builds the level through startStoryLevel or
			// startChallengeLevel, then shows the in-game and lab UI. Pad users get a hidden
			// target cursor. Story levels record p_level as the current story level after the
			// level has started.
			if(Debug.isDebugBuild)
			{
				Debug.Log("startGame Level : " + p_level);
			}
			gameState = GameState.GAME;
			cursor.init("gui_cursor_target");
			cursor.playMode = ZentaLix.Display.PlayMode.PLAY;
			if(Controller.CURRENT_CONTROLLER == ControllerType.PAD)
			{
				cursor.isVisible = false;
			}
			screenShakes = new List<Shake>();
		
			if (p_levelType == LevelType.STORY)
			{
				startStoryLevel(p_level);
				
				currentAvatarConfSet.currentStoryLevel = p_level;
			}
			else if (p_levelType == LevelType.CHALLENGE)
			{
				startChallengeLevel(p_level);
			}
			else
			{
				if(Debug.isDebugBuild)
				{	
					Debug.LogError("pas de methode pour lancer un level : " + p_levelType);
				}
			}
			
			Transcripted.gui.GUIManager.instance.displayInGameUI(true);
			Transcripted.gui.GUIManager.instance.displayLabUI(true);
			
		}

		public void continueStory()
		{
			if(Debug.isDebugBuild)
			{
				// Starts the level after the last completed one: with storyLevelCompleted 3 it
				// starts level 4.
				Debug.Log("Continue Story : " + (ROOT.currentAvatarConfSet.storyLevelCompleted+1));
			}

			ROOT.startGame(ROOT.currentAvatarConfSet.storyLevelCompleted+1, LevelType.STORY);
		}
		
		public void startStoryLevel (int p_levelNum)
		{
			// Clearing first means only one LevelManager exists at a time. Numbers 1 to 25 map to
			// the matching story class, and any other number, including 0 and negatives, starts
			// Story25.
			clearGame();
			ROOT.menuOverlay.go.active = false;

			switch (p_levelNum)
			{
			case 1:
				levelManager = new Story1();
				break;
			case 2:
				levelManager = new Story2();
				break;
			case 3:
				levelManager = new Story3();
				break;
			case 4:
				levelManager = new Story4();
				break;
			case 5:
				levelManager = new Story5();
				break;
			case 6:
				levelManager = new Story6();
				break;
			case 7:
				levelManager = new Story7();
				break;
			case 8:
				levelManager = new Story8();
				break;
			case 9:
				levelManager = new Story9();
				break;
			case 10:
				levelManager = new Story10();
				break;
				
			case 11:
				levelManager = new Story11();
				break;
			case 12:
				levelManager = new Story12();
				break;
			case 13:
				levelManager = new Story13();
				break;
			case 14:
				levelManager = new Story14();
				break;
			case 15:
				levelManager = new Story15();
				break;
			case 16:
				levelManager = new Story16();
				break;
			case 17:
				levelManager = new Story17();
				break;
			case 18:
				levelManager = new Story18();
				break;
			case 19:
				levelManager = new Story19();
				break;
			case 20:
				levelManager = new Story20();
				break;
				
			case 21:
				levelManager = new Story21();
				break;
			case 22:
				levelManager = new Story22();
				break;
			case 23:
				levelManager = new Story23();
				break;
			case 24:
				levelManager = new Story24();
				break;
			case 25:
				levelManager = new Story25();
				break;
				
			default:
				levelManager = new Story25();
				break;
			}
			levelManager.type = LevelType.STORY;
			levelManager.start();
		}

		public void onStartChallengeClick (GUIEvent e)
		{
			FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, fadeOutStartChallenge);
		} 

		private void fadeOutStartChallenge()
		{
			startGame(1, LevelType.CHALLENGE);
		}
		
		public void startChallengeLevel (int p_levelNum)
		{
			// Challenges 1 to 5 and 100 are mapped. Any other number logs an error and returns
			// after clearGame, leaving levelManager null.
			clearGame();
			ROOT.menuOverlay.go.active = false;

			switch (p_levelNum)
			{
				case 1:
					levelManager = new Challenge1();
					break;
				case 2:
					levelManager = new Challenge2();
					break;
				case 3:
					levelManager = new Challenge3();
					break;
				case 4:
					levelManager = new Challenge4();
					break;
				case 5:
					levelManager = new Challenge5();
					break;
				case 100:
					levelManager = new Challenge100();
					break;
				default:
					Debug.LogError("Level : " + p_levelNum + " is not bind to Main.startChallengeLevel !");
					return;
			}
			levelManager.type = LevelType.CHALLENGE;
			levelManager.start();
		}
		
		public void pauseGame(InGamePauseMenu p_menu)
		{
			// The level is paused before the fade. Every floating text FX is destroyed and removed
			// from the clip manager's list. The page chosen by p_menu opens when the 0.2 black
			// fade ends, and dialogue is paused.
			gameState = GameState.GAME_PAUSED;

			FadeManager.SetTxt("");
			cursor.init("gui_cursor_arrow");
			cursor.isVisible = true;
			levelManager.pause();

			// Walks backwards so RemoveAt(i) does not shift entries not yet visited.
			for (int i = levelManager.fxtextList.Count - 1; i > -1; --i)
			{
				Transcripted.fxs.FX_Text f = levelManager.fxtextList[i];
				MCManager.clipList.Remove(f);
				f.trueDestroy();
				levelManager.fxtextList.RemoveAt(i);
			}
			levelManager.fxtextList.Clear();	

			switch (p_menu)
			{
			case InGamePauseMenu.HINT:
				FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_GAME, menu.startHintMenu);
				break;
			default:
				FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_GAME, menu.startPausedGameMenu);
				break;
			}
			menuOverlay.go.active = true;
			
			// pause l'ia
			ROOT.communicationManager.pauseDialog();

		}
		
		public void pauseGameContinue(GUIEvent e)
		{
			// Undoes pauseGame. The level restarts through levelManager.play only when the fade
			// back to transparent ends, so play resumes once the screen is clear.
			ROOT.hintManager.hide();
			gameState = GameState.GAME;
			menu.startGameMenu();
			cursor.init("gui_cursor_target");
			cursor.gotoAndPlay(1);
			if(Controller.CURRENT_CONTROLLER == ControllerType.PAD)
			{
				cursor.isVisible = false;
			}
			FadeManager.StartFade(new Color(0, 0, 0, 0), 0.3f, FadeManager.TARGET_GAME, levelManager.play);
			menuOverlay.go.active = false;
			
			// reprend l'ia
			ROOT.communicationManager.resumeDialog();
		}

		public void quitLab(GUIEvent e)
		{
			// The skill tree is copied into the avatar conf set before saveCampain, so the lab
			// changes reach the save. armageddon and then clearArmageddonSurvivors empty any
			// running level before the main menu opens.
			ROOT.briefManager.hide();
			ROOT.skillManager.saveSkillTreeToAvatarConf();	// sauvegarde l'état du lab dans l'avatar confset
			SaveManager.instance.saveCampain();
			if (ROOT.levelManager != null)
			{
				ROOT.levelManager.armageddon ();
				ROOT.levelManager.clearArmageddonSurvivors();
			}
			Transcripted.gui.GUIManager.instance.displayInGameUI(false);
			startMainMenu();
		}
		
		public void pauseGameQuit(GUIEvent e)
		{
			// A player with at least two story levels completed returns to the lab page; anyone
			// else returns to the main menu. clearGame runs last, after the level has been
			// emptied.
			ROOT.hintManager.hide();
			ROOT.levelManager.armageddon ();
			ROOT.levelManager.clearArmageddonSurvivors();
			Transcripted.gui.GUIManager.instance.displayInGameUI(false);
			gameState = GameState.MENU;

			// si hero level >= 2 alors return to lab
			if (ROOT.currentAvatarConfSet.storyLevelCompleted >= 2)
			{
				menu.startLabMenu(null);
			}
			else
			{
				menu.startMainMenu();
			}
			clearGame();
		}
		
		public void GameOver()
		{
			// Fades to 80% black with the game-over text and opens the game-over menu. In the
			// GAMEOVER state FX keep updating and Update accepts menu pad input.
			FadeManager.StartFade(new Color(0, 0, 0, .8f), 1.0f, 0, null);
			FadeManager.SetTxt("GAME OVER\n\n\n");
			Transcripted.gui.GUIManager.instance.displayInGameUI(false);
			
			ROOT.menuOverlay.go.active = true;
			ROOT.menu.startGameOverMenu();
			gameState = GameState.GAMEOVER;
			cursor.init("gui_cursor_arrow");

		}
		
		public void ScreenScore()
		{
			if (Debug.isDebugBuild)
			{
				Debug.Log(GameState.SCREEN_SCORE);
			}
			// The score page opens while the level stays loaded, and mainLoop keeps updating its
			// FX in this state.
			gameState = GameState.SCREEN_SCORE;
			menu.startLevelEndMenu();
		}
		
		public void ContinueFromScreenScore(GUIEvent e)
		{
			// check if menu is still open
			if (menu.currentPage != null)
			{
				menu.currentPage.clear();
				menu.currentPage = null;
			}
			
			gameState = GameState.GAME;

			// Every fifth completed story level plays the matching chapter cutscene: 5 gives
			// chapter 1, 10 gives 2, and so on up to 25, which gives 5. Other counts go straight
			// to the next level.
			if (currentAvatarConfSet.storyLevelCompleted == 5
				|| currentAvatarConfSet.storyLevelCompleted == 10
				|| currentAvatarConfSet.storyLevelCompleted == 15
				|| currentAvatarConfSet.storyLevelCompleted == 20
				|| currentAvatarConfSet.storyLevelCompleted == 25)
			{
				playCutscene(currentAvatarConfSet.storyLevelCompleted / 5);
			}
			else
			{
				levelManager.continueToNextLevel();
			}
		}

		public Subtitles getSubtitlesIntro()
		{
			// Subtitle keys pad the sentence number to two digits: 7 gives CUTSCENE_01_SENTENCE_07
			// and 12 gives CUTSCENE_01_SENTENCE_12. The chapter builders below use the same
			// pattern with their own cutscene number and line count.
			Subtitles s = new Subtitles();
			
			for (int num = 1; num <= 46; num++)
			{
				s.addLine("CUTSCENE_01_SENTENCE_" + (num < 10 ? "0" + num : "" + num));
			}

			return s;
		}

		public Subtitles getSubtitlesChapter1()
		{
			Subtitles s = new Subtitles();
			
			for (int num = 1; num <= 7; num++)
			{
				s.addLine("CUTSCENE_02_SENTENCE_" + (num < 10 ? "0" + num : "" + num));
			}
			
			return s;
		}

		public Subtitles getSubtitlesChapter2()
		{
			Subtitles s = new Subtitles();
			
			for (int num = 1; num <= 15; num++)
			{
				s.addLine("CUTSCENE_03_SENTENCE_" + (num < 10 ? "0" + num : "" + num));
			}
			
			return s;
		}

		public Subtitles getSubtitlesChapter3()
		{
			Subtitles s = new Subtitles();
			
			for (int num = 1; num <= 16; num++)
			{
				s.addLine("CUTSCENE_04_SENTENCE_" + (num < 10 ? "0" + num : "" + num));
			}
			
			return s;
		}

		public Subtitles getSubtitlesChapter4()
		{
			Subtitles s = new Subtitles();
			
			for (int num = 1; num <= 32; num++)
			{
				s.addLine("CUTSCENE_05_SENTENCE_" + (num < 10 ? "0" + num : "" + num));
			}
			
			return s;
		}

		public Subtitles getSubtitlesChapter5()
		{
			Subtitles s = new Subtitles();
			
			for (int num = 1; num <= 39; num++)
			{
				s.addLine("CUTSCENE_06_SENTENCE_" + (num < 10 ? "0" + num : "" + num));
			}
			
			return s;
		}

		public void playCutsceneIntro()
		{
			playCutscene(0);
		}
		
		public void playCutscene(int p_chapter, bool debug = false)
		{
			// Outside debug mode, a cutscene already seen goes straight to onCutsceneEnd.
			// Otherwise it is marked seen and saved before it plays, so quitting mid-video does
			// not show it again. Chapters 0 to 5 map to Cinematic1 to Cinematic6, and any other
			// chapter uses the intro subtitles with Cinematic6.
			if (!debug)
			{
				FadeManager.StartFade(Color.black, 0.5f, FadeManager.TARGET_MENU, null);
			}
			
			Subtitles s = null;

			string videoFileName = "";	
			
			// on ne montre pas la cutscene si l'avatar l'a déjà vue
			if (!debug)
			{
				if (currentAvatarConfSet.hasSeenCutscene[p_chapter])
				{
					onCutsceneEnd();
					return;
				}
				currentAvatarConfSet.hasSeenCutscene[p_chapter] = true;
				SaveManager.instance.saveCampain();
			}
			
			switch (p_chapter)
			{
				case 0:
					s = getSubtitlesIntro();
					
					videoFileName = "Cinematic1";
					break;
				case 1:
					s = getSubtitlesChapter1();
					videoFileName = "Cinematic2";
					break;
				case 2:
					s = getSubtitlesChapter2();
					videoFileName = "Cinematic3";
					break;
				
				case 3:
					s = getSubtitlesChapter3();
					videoFileName = "Cinematic4";
					break;
				case 4:
					s = getSubtitlesChapter4();
					videoFileName = "Cinematic5";
					break;
				case 5:
					s = getSubtitlesChapter5();
					videoFileName = "Cinematic6";
					break;
				default:
					s = getSubtitlesIntro();
					videoFileName = "Cinematic6";
					break;
			}
	
			ROOT.soundManager.fadeDialogTo(0f, .5f, null);
			// Debug playback skips the fade, the seen check and the end callback, so nothing moves
			// on when the video ends.
			if (debug)
			{
				SplashScreenManager.instance.display(
							new Cutscene(videoFileName, 20f, SplashDisplay.FIT_TO_SCREEN, null, null, s)
						);
				return;
			}
			SplashScreenManager.instance.display(
							new Cutscene(videoFileName, 20f, SplashDisplay.FIT_TO_SCREEN, null, onCutsceneEnd, s)
						);
		}
		
		public void onCutsceneEnd()
		{
			// Music is paused before moving on. With no level loaded, the menu's next-story-level
			// handler runs instead of continueToNextLevel.
			ROOT.soundManager.pauseMusic();
			if (levelManager != null)
			{
				levelManager.continueToNextLevel();
			}
			else
			{
				menu.onNextStoryLevelClick(null);
			}
		}
		
		public void clearGame()
		{
			// With no level loaded it only resets the dialog fade. In every case levelManager ends
			// up null.
			ROOT.soundManager.resetDialogFade();
			if (levelManager != null)
			{
				levelManager.clear();
			}
			levelManager = null;
		}
		#endregion

		#region GameEnterFrame
		
		void GameEnterFrame()
		{
			// Called by mainLoop only while the level plays. The in-game UI updates first, then
			// the rim light, dialogue and level logic.
			Transcripted.gui.GUIManager.instance.updateInGameUI();

			if(levelManager != null)
			{
				if(levelManager.isPlaying)
				{
					levelManager.updateRimlight();
					communicationManager.update();
					levelManager.update();
				}
			}
		
		}


		#endregion

		public void togglePause()
		{
			// Flips only the level's play state. Unlike pauseGame it changes neither gameState nor
			// the menus, and with no level it does nothing.
			if (levelManager != null)
			{
				if (levelManager.isPlaying)
				{
					levelManager.pause();
				}
				else
				{
					levelManager.play();
				}
			}
		}

		#region Encryption

		string HashString (string Value)
		{
			// Returns the MD5 of the UTF-8 bytes as lowercase hex: 16 bytes give a 32-character
			// string.
			System.Security.Cryptography.MD5CryptoServiceProvider x = new System.Security.Cryptography.MD5CryptoServiceProvider();
			byte[] bs = System.Text.Encoding.UTF8.GetBytes(Value);
			bs = x.ComputeHash(bs);
			
			string msg = "";
			for (int i = 0; i < bs.Length; i++)
			{
				msg += bs[i].ToString("x2").ToLower();
			}
			return msg;
		}

		#endregion

		#region external URL/APP
		
		public void quitApp(GUIEvent e)
		{
			// The campaign is saved before the application quits.
			SaveManager.instance.saveCampain();
			Application.Quit();
		}

		public void quitDemo(GUIEvent e)
		{
			// Check Steam status
			if (Transcripted.steam.SteamManager.SteamInterface != null && Transcripted.steam.SteamManager.SteamInterface.User.IsLoggedOn())
			{
				if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
				{
					bool success = false;
					string path;

					path = Application.dataPath + "/../../../../Steam.exe";
					if (!success && System.IO.File.Exists(path))
					{
						Debug.Log("launching : " + path);
						System.Diagnostics.Process.Start(path, "-applaunch " + FINAL_APP_ID);
						success = true;
					}
					else
					{
						Debug.Log("can't find : " + path);
					}

					path = "F:/Program Files (x86)/Steam/Steam.exe";
					if (!success && System.IO.File.Exists(path))
					{
						Debug.Log("launching : " + path);
						System.Diagnostics.Process.Start(path, "-applaunch " + FINAL_APP_ID);
						success = true;
					}
					else
					{
						Debug.Log("can't find : " + path);
					}
					
					if (!success)
					{
						// Sets the correct URL to the AppID of this game
						Application.OpenURL("http://store.steampowered.com/app/" + Transcripted.Main.FINAL_APP_ID + "/");
					}
				}
				else
				{
					// Sets the correct URL to the AppID of this game
					Application.OpenURL("http://store.steampowered.com/app/" + Transcripted.Main.FINAL_APP_ID + "/");
				}
			}
			SaveManager.instance.saveCampain();
			Application.Quit();
		}
		#endregion
	}
}
