/*
 * Owns every menu screen and switches between them. The constructor loads each page layout once.
 * Most start methods then follow one order: destroyItems removes the extra clips and skill
 * buttons, the old currentPage is cleared, setGeneralButtons stores the back, continue and info
 * callbacks, and the new page is assigned to currentPage and initialised. currentPage is the
 * shared state that records which page is shown. Many start methods leave the page alone when it
 * already equals the target. The fadeStartLevel and startLevel pairs leave the menu by fading to
 * black and starting a numbered story level.
 */
using ZentaLix.Display;
using Transcripted.config;
using ZentaLix.Display.GUI;
using System.Collections.Generic;
using Transcripted.save;
using UnityEngine;
using Transcripted.levels;
using Transcripted.steam;

namespace Transcripted.gui
{

    /// <summary>
    /// One instance holds every page object. Pages are built in the constructor and reused, so a
    /// page switch calls clear and init on existing objects rather than building new ones.
    /// </summary>
    public class Menu
    {
        /// <summary>
        /// Back callback for the shown page. Null means the page gets no back handler.
        /// setGeneralButtons overwrites it together with the other two callbacks on nearly every
        /// page switch.
        /// </summary>
        public GUIListenerCallback backClickEvent;

        /// <summary>
        /// Continue callback. Pages with no forward step, such as the final briefing, set it to
        /// null.
        /// </summary>
        public GUIListenerCallback continueClickEvent;
        /// <summary>
        /// Info callback. Only the briefing and lab paths set it, always to the skill manager's
        /// toggleSkillTooltip; every other path passes null.
        /// </summary>
        public GUIListenerCallback infoClickEvent;
        // change the 3 main event
        public void setGeneralButtons(GUIListenerCallback p_back, GUIListenerCallback p_continue, GUIListenerCallback p_infoClickEvent = null)
        {
            // All three fields are replaced together. A call that omits p_infoClickEvent therefore
            // clears any info handler left by the previous page instead of keeping it.
            backClickEvent = p_back;
            continueClickEvent = p_continue;
            infoClickEvent = p_infoClickEvent;
        }

        /// <summary>
        /// CREATE AND INIT ALL PAGES
        /// </summary>
        public Menu()
        {
            //init page objects
            _mcList = new List<MovieClip>();
            // Both lists must exist before any start method runs, because destroyItems iterates
            // them at the start of every switch.
            _skillButtonList = new List<SkillButton>();

			// One tooltip object is created here and kept for the life of the menu.
			tooltip = new MenuTooltip();
		
            profilePage = new MenuPageProfile();
	 		// Each page pairs a layout name passed to loadXML with the name of the item that gets
	 		// focus first. The same pattern repeats for every page below.
	 		profilePage.loadXML("Menu_Profile");
            profilePage.defaultFocusedItemName = "BACK";
			
            mainPageNew = new MenuPage();
 			mainPageNew.loadXML("Menu_Main_New");
 			mainPageNew.defaultFocusedItemName = "NEW_GAME";
 			
 			// The two main pages differ by class and layout. startMainMenu picks between them by
 			// whether the difficulty has been set.
 			mainPageContinue = new MenuPageMainContinue();
 			mainPageContinue.loadXML("Menu_Main_Continue");
 			mainPageContinue.defaultFocusedItemName = "CONTINUE";
            
            // The five replay chapter pages are picked by progress in startReplayMenu, or opened
            // directly by the chapter-specific start methods.
            replayChapter1Page = new MenuPageReplayChapter1();
            replayChapter1Page.loadXML("Menu_Replay_Chapter1");
            replayChapter1Page.defaultFocusedItemName = "LEVEL2";

            replayChapter2Page = new MenuPageReplayChapter2();
            replayChapter2Page.loadXML("Menu_Replay_Chapter2");
            replayChapter2Page.defaultFocusedItemName = "LEVEL6";

            replayChapter3Page = new MenuPageReplayChapter3();
            replayChapter3Page.loadXML("Menu_Replay_Chapter3");
            replayChapter3Page.defaultFocusedItemName = "LEVEL11";

            replayChapter4Page = new MenuPageReplayChapter4();
            replayChapter4Page.loadXML("Menu_Replay_Chapter4");
            replayChapter4Page.defaultFocusedItemName = "LEVEL16";

            replayChapter5Page = new MenuPageReplayChapter5();
            replayChapter5Page.loadXML("Menu_Replay_Chapter5");
            replayChapter5Page.defaultFocusedItemName = "LEVEL21";

            endLevelScreenPage = new MenuPageEndLevelScreen();
 			endLevelScreenPage.loadXML("Menu_EndLevelScreen");
            endLevelScreenPage.defaultFocusedItemName = "CONTINUE";

            challengeEndLevelPage = new MenuPageChallengeEndLevel();
            challengeEndLevelPage.loadXML("Menu_EndChallenge");
            challengeEndLevelPage.defaultFocusedItemName = "CONTINUE";

            challengeSelectionPage = new MenuPageChallengeSelection();

            // The challenge selection layout is chosen once, here, from the login state at
            // construction time. A later login or logout does not swap it. SteamInterface is
            // checked for null first, so IsLoggedOn is called only on an existing interface.
            if (SteamManager.SteamInterface != null && SteamManager.SteamInterface.User.IsLoggedOn())
            {
                challengeSelectionPage.loadXML("Menu_ChallengeSelection");
            }
            else
            {
                challengeSelectionPage.loadXML("Menu_ChallengeSelectionNoSteam");
            }
            
            challengeSelectionPage.defaultFocusedItemName = "BACK";
            
            leaderboardPage = new MenuPageLeaderboard();
            leaderboardPage.loadXML("Menu_ChallengeLeaderboard");
            leaderboardPage.defaultFocusedItemName = "BACK";

            // Four briefing pages share MenuPageBriefing and differ only by layout and focused
            // item. This lets startBriefMenu choose one by story progress without any other setup.
            briefFirstPage = new MenuPageBriefing();
 			briefFirstPage.loadXML("Menu_Briefing_First");
 			briefFirstPage.defaultFocusedItemName = "CONTINUE";
 			
 			briefPage = new MenuPageBriefing();
 			briefPage.loadXML("Menu_Briefing");
 			briefPage.defaultFocusedItemName = "CONTINUE";
 			
			briefLabUnlockedPage = new MenuPageBriefing();
 			briefLabUnlockedPage.loadXML("Menu_Briefing_LabUnlocked");
 			briefLabUnlockedPage.defaultFocusedItemName = "LAB";
 			
            briefPageFinal = new MenuPageBriefing();
 			briefPageFinal.loadXML("Menu_Briefing_Final");
 			briefPageFinal.defaultFocusedItemName = "LAB";
            
            // Three lab pages share MenuPageLab. startReplayMenu and the chapter methods test for
            // this class to route the back button to the lab.
            labPage = new MenuPageLab();
 			labPage.loadXML("Menu_Lab");
 			labPage.defaultFocusedItemName = "CONTINUE";
			
			labUnlockedPage = new MenuPageLab();
 			labUnlockedPage.loadXML("Menu_Lab_LabUnlocked");
 			labUnlockedPage.defaultFocusedItemName = "BRIEFING";
            
            labPageFinal = new MenuPageLab();
 			labPageFinal.loadXML("Menu_Lab_Final");
 			labPageFinal.defaultFocusedItemName = "REPLAY_SAMPLES";
            
            inGamePage = new MenuPage();
 			inGamePage.loadXML("Menu_InGame");
 			inGamePage.defaultFocusedItemName = "CONTINUE";
			
			optionPage = new MenuPageOptions();
			optionPage.loadXML("Menu_Options");
			optionPage.defaultFocusedItemName =	"BACK";
			
			advancedDisplayPage = new MenuPageDisplayAdvanced();
			advancedDisplayPage.loadXML("Menu_DisplayAdvanced");
			advancedDisplayPage.defaultFocusedItemName =	"BACK";

			// The two difficulty pages share a class but get different back handlers: main menu
			// for the first, game over menu for the second.
			difficultyPage = new MenuPageDifficulty();
			difficultyPage.loadXML("Menu_Difficulty");
			difficultyPage.defaultFocusedItemName = "START";
			
			changeDifficultyPage = new MenuPageDifficulty();
			changeDifficultyPage.loadXML("Menu_Difficulty_GameOver");
            changeDifficultyPage.defaultFocusedItemName = "DIFFICULTY_APPLY";
            
            gameOverStoryPage = new MenuPage();
 			gameOverStoryPage.loadXML("Menu_GameOver");
 			gameOverStoryPage.defaultFocusedItemName = "CONTINUE";
            
            gameOverReplayPage = new MenuPage();
 			gameOverReplayPage.loadXML("Menu_GameOver_Replay");
 			gameOverReplayPage.defaultFocusedItemName = "CONTINUE";
 			
 			howToPlayPage = new MenuPageHowTo();
			howToPlayPage.loadXML("Menu_HowToPlay");
			howToPlayPage.defaultFocusedItemName =	"BACK";
            
			hintPage = new MenuPageHint();
 			hintPage.loadXML("Menu_Hint");
 			hintPage.defaultFocusedItemName = "CONTINUE";

			creditsPage = new MenuPage();
			creditsPage.loadXML("Menu_Credits");
			creditsPage.defaultFocusedItemName =	"BACK";

            // demoCTBPage is created only when Main.isDemo is set and otherwise stays null.
            // startBriefMenu reaches startDemoCTBMenu only when Main.isDemo is set.
            if (Main.isDemo)
            {
                demoCTBPage = new MenuPageDemoCTB();
                demoCTBPage.loadXML("Menu_Demo_CTB");
                demoCTBPage.defaultFocusedItemName = "UNLOCK_FULL_GAME";
            }

            // The back icon clip is put on the GUI layer and starts hidden. The field is internal,
            // so it can be shown from elsewhere in the assembly.
            back_icon = new MovieClip();
            back_icon.init("MCE_xbox_B");
            back_icon.go.layer = UIDisplayList.GUI_LAYER;
            back_icon.isVisible = false;
            
            // Logs MenuPage.debugStr once, after every page has been loaded.
            Debug.Log(MenuPage.debugStr);
        }

        /// <summary>
        /// Single shared tooltip created in the constructor.
        /// </summary>
        public MenuTooltip tooltip;

        /* MENU ITEMS */
        private List<MovieClip> _mcList;
        /// <summary>
        /// _skillButtonList and _mcList hold screen objects that belong only to the current screen.
        /// startLabMenu fills the button list; the lab, how-to, demo and credits screens add clips.
        /// destroyItems destroys and empties both lists.
        /// </summary>
        private List<SkillButton> _skillButtonList;

        private Camera _menuCam;

         /* MENU PLAYLIST */
        private PlayList menuPlayList;

        /// <summary>
        /// Hidden clip created in the constructor. This class never changes its visibility.
        /// </summary>
        internal MovieClip back_icon;

        /* PAGES */
        public MenuPage currentPage;
        
        /// <summary>
        /// currentPage, declared above, points at one of these page objects or is null.
        /// startGameMenu sets it to null while a level is running.
        /// </summary>
        public MenuPage mainPageNew;
        public MenuPageMainContinue mainPageContinue;
        
        public MenuPageReplayChapter1 replayChapter1Page;
        public MenuPageReplayChapter2 replayChapter2Page;
        public MenuPageReplayChapter3 replayChapter3Page;
        public MenuPageReplayChapter4 replayChapter4Page;
        public MenuPageReplayChapter5 replayChapter5Page;
        
        public MenuPageHowTo howToPlayPage;
        
        public MenuPageEndLevelScreen endLevelScreenPage;

        /// <summary>
        /// Chosen in startBriefMenu by storyLevelCompleted, with thresholds 2, 3 and 25.
        /// </summary>
        public MenuPageBriefing briefFirstPage;
        public MenuPageBriefing briefPage;
        public MenuPageBriefing briefLabUnlockedPage;
        public MenuPageBriefing briefPageFinal;
        
        /// <summary>
        /// Chosen in startLabMenu by storyLevelCompleted, with thresholds 3 and 25.
        /// </summary>
        internal MenuPageLab labPage;
        internal MenuPageLab labPageFinal;
        internal MenuPageLab labUnlockedPage;
        
        public MenuPage inGamePage;
        
        internal MenuPageOptions optionPage;
        internal MenuPageDisplayAdvanced advancedDisplayPage;
        
        public MenuPage difficultyPage;
        public MenuPage changeDifficultyPage;
        
        public MenuPage gameOverStoryPage;
        public MenuPage gameOverReplayPage;
        
        internal MenuPageHint hintPage;

        internal MenuPageProfile profilePage;

        internal MenuPageChallengeEndLevel challengeEndLevelPage;

        internal MenuPageChallengeSelection challengeSelectionPage;
        
        internal MenuPageLeaderboard leaderboardPage;

        internal MenuPageDemoCTB demoCTBPage;

        internal MenuPage creditsPage;

        public void startMainMenuFadeBlack()
        {
              // Fades the menu target to opaque black over 0.5 seconds and gives startMainMenu to
              // the fade as its callback.
              FadeManager.StartFade(Color.black, 0.5f, FadeManager.TARGET_MENU, startMainMenu);
        }

        public void playMenuTrackList()
        {
            // Plays the play list held by SoundManager.
            SoundManager.menuPlayList.play();
        }

        public void onMainMenuClick(GUIEvent e)
        {
            // Writes the skill tree to the avatar configuration before leaving. startMainMenu then
            // points currentAvatarConfSet at the campaign save.
            Main.ROOT.skillManager.saveSkillTreeToAvatarConf();

            startMainMenu();
        }

        public void onGameoverMenuClick(GUIEvent e)
        {
            // Used as the back handler of changeDifficultyPage, so backing out returns to the game
            // over screen.
            startGameOverMenu();
        }

        private void onCheckVisitedLab(GUIEvent e)
        {
            // The research button flag serves as a one-time marker. While it is false, the player
            // is asked whether to visit the lab before continuing. Once it is true, the story
            // continues directly.
            if (!Main.ROOT.currentAvatarConfSet.newLabelStates[NewLabelEnum.RESEARCH_BUTTON])
            {
                // The answer arrives in onLabVisitConfirm as a bool.
                PopUpManager.instance.popConfirm("POPUP_CONFIRM_RESEARCH_INCITEMENT", onLabVisitConfirm,true);
            }
            else
            {
                onNextStoryLevelClick(null);
            }
        }

        private void onLabVisitConfirm(bool p_valid)
        {
            // The flag is set before the answer is checked. After one answer, whether yes or no,
            // onCheckVisitedLab skips the prompt.
            Main.ROOT.currentAvatarConfSet.newLabelStates[NewLabelEnum.RESEARCH_BUTTON] = true;

            // Accepting opens the lab page; declining continues the story as if the prompt had not
            // appeared.
            if (p_valid)
            {
                startLabMenu(null);
            }
            else
            {
                onNextStoryLevelClick(null);
            }
        }

        public void onNextStoryLevelClick(GUIEvent e)
        {
            // Points currentAvatarConfSet at the campaign save first, so the skill tree save below
            // writes into that set.
            Main.ROOT.currentAvatarConfSet = SaveManager.instance.currentCampainSave;
            
            // The briefing manager is hidden before the fade starts.
            Main.ROOT.briefManager.hide();
            
            Main.ROOT.skillManager.saveSkillTreeToAvatarConf();
            
            // Fades to black over 0.2 seconds and gives Main.ROOT.continueStory to the fade as its
            // callback.
            FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, Main.ROOT.continueStory);
        }

        public void startMainMenu()
        {
            // The main menu always works on the campaign save. Any other configuration set left in
            // currentAvatarConfSet is replaced here.
            Main.ROOT.currentAvatarConfSet = SaveManager.instance.currentCampainSave;
			
			playMenuTrackList();
		
			if(Debug.isDebugBuild) Debug.Log("START MAIN MENU");

            GUIManager.instance.displayLabUI(false);

            // The flag is reset before the popup, so the restart notice appears once per change of
            // texture resolution. The answer goes to test.
            if (QualityManager.instance.isTexturesResChanged)
            {
                QualityManager.instance.isTexturesResChanged = false;
                PopUpManager.instance.popConfirm("POPUP_CONFIRM_OPTIONS_ON_RESTART", test);
            }
			
			// A color with zero alpha over 0.5 seconds fades the menu target to transparent.
			FadeManager.StartFade(new Color(0.0f,0.0f,0.0f,0.0f),0.5f, FadeManager.TARGET_MENU);

            // Extra clips and skill buttons are destroyed before the old page is cleared, and that
            // happens before the new page is chosen.
            destroyItems();

            if (currentPage != null)
            {
                currentPage.clear();
            }

            // isDifficultySetted chooses between the two main pages. Example: with difficulty set
            // and storyLevelCompleted 0, continue goes straight to onNextStoryLevelClick. With 4,
            // continue opens the briefing through startBriefMenu. With no difficulty set, all
            // three callbacks are null and mainPageNew is shown.
            if (Main.ROOT.currentAvatarConfSet.isDifficultySetted)
            {
                if (Main.ROOT.currentAvatarConfSet.storyLevelCompleted < 1)
                {
                    setGeneralButtons(null, Main.ROOT.menu.onNextStoryLevelClick,null);
                }
                else
                {
                    setGeneralButtons(null, Main.ROOT.menu.startBriefMenu,null);
                }

                currentPage = mainPageContinue;

            }
            else
            {
                setGeneralButtons(null, null, null);
                currentPage = mainPageNew;
            }

            // There is no same-page guard here, so the chosen main page is initialised again even
            // when it is already current.
            currentPage.init();
        }

        public void test(bool p_flag)
        {

        }

        public void startProfileMenu(GUIEvent e)
		{
			// Sets the game state to MENU, which the other start methods here do not do. It also
			// hides both the in-game and the lab UI.
			Main.ROOT.gameState = GameState.MENU;
		
			destroyItems();

            GUIManager.instance.displayInGameUI(false);
            GUIManager.instance.displayLabUI(false);

            if (currentPage != null)
            {
                currentPage.clear();
            }

            // Back goes through onMainMenuClick, which saves the skill tree and then rebuilds the
            // main menu.
            setGeneralButtons(onMainMenuClick, null, null);

            currentPage = profilePage;

            currentPage.init();
		}

        public void startHintMenu()
        {
            // Hides the in-game and lab UI before the hint page replaces whatever page was shown.
            GUIManager.instance.displayInGameUI(false);
            GUIManager.instance.displayLabUI(false);

            destroyItems();

            if (currentPage != null)
            {
                currentPage.clear();
            }

            // Continue resumes the game through Main.ROOT.pauseGameContinue, the same handler the
            // pause page uses.
            setGeneralButtons(null, Main.ROOT.pauseGameContinue, null);

            currentPage = hintPage;

            currentPage.init();

            // The hint manager is popped only after the hint page has been initialised.
            Main.ROOT.hintManager.pop();
        }


        public void startBriefMenu(GUIEvent e)
        {
            // Resets the reticule color first, then points the configuration at the campaign save
            // and stores the skill tree into it.
            Main.ROOT.reticule.resetColor();

            Main.ROOT.currentAvatarConfSet = SaveManager.instance.currentCampainSave;
            Main.ROOT.skillManager.saveSkillTreeToAvatarConf();
			
			playMenuTrackList();

            // Unlike most menus, the briefing shows the lab UI.
            GUIManager.instance.displayLabUI(true);

			FadeManager.StartFade(new Color(0.0f,0.0f,0.0f,0.0f),0.5f, FadeManager.TARGET_MENU);

			destroyItems();

            // The branches pick a briefing page from progress, each guarded so that a page already
            // shown is not rebuilt. Example: storyLevelCompleted 1 shows briefFirstPage and 2
            // shows briefLabUnlockedPage. In a demo, 3 or more opens the demo page. Otherwise
            // values below 25 show briefPage, and 25 or more show briefPageFinal. If no branch
            // applies, destroyItems and the fade above still ran, but the page stays as it is.
            if (currentPage != briefFirstPage && Main.ROOT.currentAvatarConfSet.storyLevelCompleted < 2)
    		{
    			if (currentPage != null)
                {
                    currentPage.clear();
                }

                // Continue goes to the next story level. Info toggles the skill tooltip.
                setGeneralButtons(null, onNextStoryLevelClick, Main.ROOT.skillManager.toggleSkillTooltip);

                currentPage = briefFirstPage;

                currentPage.init();
            }
            else if (currentPage != briefLabUnlockedPage && Main.ROOT.currentAvatarConfSet.storyLevelCompleted < 3)
            {
                if (currentPage != null)
                {
                    currentPage.clear();
                }

                // Continue goes through onCheckVisitedLab, so the player may be offered the lab
                // once before the next level.
                setGeneralButtons(null, onCheckVisitedLab, Main.ROOT.skillManager.toggleSkillTooltip);

                currentPage = briefLabUnlockedPage;

                currentPage.init();
            }
            else if (Main.isDemo && currentPage != briefLabUnlockedPage && Main.ROOT.currentAvatarConfSet.storyLevelCompleted >= 3)
            {
                // startDemoCTBMenu clears the old page and sets the buttons itself, so this branch
                // does neither.
                startDemoCTBMenu(null);
            }
            else if (currentPage != briefPage && Main.ROOT.currentAvatarConfSet.storyLevelCompleted < 25)
    		{
    			if (currentPage != null)
                {
                    currentPage.clear();
                }

                if (Debug.isDebugBuild) Debug.Log("continue : on continue l'histoire");
                // On this page only continue is set; there is no info callback.
                setGeneralButtons(null, onNextStoryLevelClick, null);

                currentPage = briefPage;

                currentPage.init();
            }
            else if (currentPage != briefPageFinal)
            {
                if (currentPage != null)
                {
                    currentPage.clear();
                }

                // The final briefing has no back, continue or info callback.
                setGeneralButtons(null, null, null);

                currentPage = briefPageFinal;

                currentPage.init();
            }
    	}
		
		
		public void startLabMenu(GUIEvent e)
		{
			playMenuTrackList();

            GUIManager.instance.displayLabUI(true);

            // Hides the briefing manager before the lab screen is built, matching the replay and
            // next-level paths.
            Main.ROOT.briefManager.hide();
			
			FadeManager.StartFade(new Color(0.0f,0.0f,0.0f,0.0f),0.5f, FadeManager.TARGET_MENU);
			
			destroyItems();
			
			// The skill manager builds the buttons from the avatar configuration. They are
			// collected into _skillButtonList so the next destroyItems removes them. This happens
			// on every call, even when the lab page itself is not switched.
			Dictionary<SkillEnum,SkillButton> skillDictionary = Main.ROOT.skillManager.loadSkillTreeFromAvatarConf();
			foreach(KeyValuePair<SkillEnum,SkillButton>skillButtonDictionaryEntry in skillDictionary)
			{
				_skillButtonList.Add(skillButtonDictionaryEntry.Value);
			}
			
			MovieClip skillArrowBackground = new MovieClip();
			skillArrowBackground.init("skill_arrows");
            UIDisplayList.root.addChild(skillArrowBackground);
            // Centres the arrow clip on the clamped app area: margin plus half the clamped size.
            // Example: horizontal margin 0 and clamped width 1280 give x 640.
            skillArrowBackground.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2;
            skillArrowBackground.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2;
			// The arrow clip's z is the first skill button's z plus 0.01, so this line needs at
			// least one button in the list. The first button is the one that comes first in the
			// dictionary's enumeration order.
			skillArrowBackground.z = _skillButtonList[0].uic.z + 0.01f;
			skillArrowBackground.go.layer = UIDisplayList.GUI_LAYER;
			// Tracked in _mcList so destroyItems removes the arrows with the buttons.
			_mcList.Add(skillArrowBackground);

            // Picks a lab page by progress. Example: storyLevelCompleted 2 shows labUnlockedPage,
            // 10 shows labPage, and 25 shows labPageFinal, which has no continue callback.
            if (currentPage != labUnlockedPage && Main.ROOT.currentAvatarConfSet.storyLevelCompleted < 3)
    		{
    			if (currentPage != null)
                {
                    currentPage.clear();
                }

                setGeneralButtons(null, onNextStoryLevelClick, Main.ROOT.skillManager.toggleSkillTooltip);

                currentPage = labUnlockedPage;

                currentPage.init();
            }
            else if (currentPage != labPage && Main.ROOT.currentAvatarConfSet.storyLevelCompleted < 25)
    		{
    			if (currentPage != null)
                {
                    currentPage.clear();
                }

                setGeneralButtons(null, onNextStoryLevelClick, Main.ROOT.skillManager.toggleSkillTooltip);

                currentPage = labPage;

                currentPage.init();
            }
            else if (currentPage != labPageFinal)
            {
                if (currentPage != null)
                {
                    currentPage.clear();
                }

                setGeneralButtons(null, null, Main.ROOT.skillManager.toggleSkillTooltip);

                currentPage = labPageFinal;

                currentPage.init();
            }
    	}

        public void fadeStartRankedGame()
        {
            // Fades to black over 0.2 seconds and gives startRankedGame to the fade as its
            // callback.
            FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, startRankedGame);
        }
    	
    	public void startRankedGame()
    	{
    		destroyItems();
    		
    		// Starts story level 1, the same call that startLevel1 makes.
    		Main.ROOT.startGame(1, LevelType.STORY);
    	}
    	
    	public void startOptionMenu(GUIEvent e)
    	{
            GUIManager.instance.displayLabUI(false);

    		destroyItems();

			// Opening options while options are already current only destroys extra items; the
			// page is not rebuilt.
			if (currentPage != optionPage)
    		{
    			if (currentPage != null)
                {
                    currentPage.clear();
                }

                // Back is the options page's own confirmBack, so the page itself decides how to
                // leave.
                setGeneralButtons(optionPage.confirmBack, null, null);

                currentPage = optionPage;

                currentPage.init();
            }
    	}
    	
		public void startDisplayAdvancedMenu(GUIEvent e)
    	{
            GUIManager.instance.displayLabUI(false);

    		destroyItems();

                if (currentPage != advancedDisplayPage)
    		{
    			if (currentPage != null)
                {
                    currentPage.clear();
                }

                // Back on the advanced display page is its applyChanges method.
                setGeneralButtons(advancedDisplayPage.applyChanges, null, null);

                currentPage = advancedDisplayPage;

                currentPage.init();
            }
    	}
    			
    	public void startDifficultyMenu(GUIEvent e)
    	{
            GUIManager.instance.displayLabUI(false);

            // Points currentAvatarConfSet at the campaign save before the difficulty page
            // initialises, the same reset that startMainMenu and startBriefMenu perform.
            Main.ROOT.currentAvatarConfSet = SaveManager.instance.currentCampainSave;
    		
    		destroyItems();

                if (currentPage != difficultyPage)
    		{
    			if (currentPage != null)
                {
                    currentPage.clear();
                }

                // Backing out of the first difficulty choice returns to the main menu through
                // onMainMenuClick.
                setGeneralButtons(onMainMenuClick, null, null);

                currentPage = difficultyPage;

                currentPage.init();
            }
    	}
    	
    	public void startChangeDifficultyMenu(GUIEvent e)
    	{
            GUIManager.instance.displayLabUI(false);

    		destroyItems();

                if (currentPage != changeDifficultyPage)
    		{
    			if (currentPage != null)
                {
                    currentPage.clear();
                }

                // Backing out of a difficulty change returns to the game over screen through
                // onGameoverMenuClick.
                setGeneralButtons(onGameoverMenuClick, null, null);

                currentPage = changeDifficultyPage;

                currentPage.init();
            }
    	}

        public void startReplayMenu(GUIEvent e)
        {
            // The skill tree is stored into the configuration before saveCampain, so the saved
            // campaign includes the current skills. The same two calls open every replay start
            // method.
            Main.ROOT.skillManager.saveSkillTreeToAvatarConf();
            SaveManager.instance.saveCampain();

            GUIManager.instance.displayLabUI(false);

            Main.ROOT.briefManager.hide();

            destroyItems();

            MenuPage pageToLoad;
            
            // Picks the chapter that holds the current progress. Example: storyLevelCompleted 12
            // fails the checks below 6 and below 11 and passes below 16, so replayChapter3Page
            // opens. Any value of 21 or more opens chapter 5.
            if (Main.ROOT.currentAvatarConfSet.storyLevelCompleted < 6)
            {
                pageToLoad = replayChapter1Page;
            }
            else if (Main.ROOT.currentAvatarConfSet.storyLevelCompleted < 11)
            {
                pageToLoad = replayChapter2Page;
            }
            else if (Main.ROOT.currentAvatarConfSet.storyLevelCompleted < 16)
            {
                pageToLoad = replayChapter3Page;
            }
            else if (Main.ROOT.currentAvatarConfSet.storyLevelCompleted < 21)
            {
                pageToLoad = replayChapter4Page;
            }
            else
            {
                pageToLoad = replayChapter5Page;
            }
            
            if (currentPage != pageToLoad)
    		{ 
                // A null currentPage fails the type test and takes the else branch, where the null
                // check guards clear. From any lab page, back returns to startLabMenu; from
                // anywhere else, it returns to startBriefMenu.
                if (currentPage is MenuPageLab)
                {
                    currentPage.clear();
                    setGeneralButtons(startLabMenu, null, null);
                }    			
                else
                {
                    if (currentPage != null)
                    {
                        currentPage.clear();
                    }

                    setGeneralButtons(startBriefMenu, null, null);
                }
             
                 currentPage = pageToLoad;

                currentPage.init();
            }
        }

        /// <summary>
        /// Same flow as startReplayMenu but always opens chapter 1, whatever the progress.
        /// </summary>
        public void startReplayChapter1Menu(GUIEvent e)
        {
            Main.ROOT.skillManager.saveSkillTreeToAvatarConf();
            SaveManager.instance.saveCampain();

            GUIManager.instance.displayLabUI(false);

            Main.ROOT.briefManager.hide();

            destroyItems();

            if (currentPage != replayChapter1Page)
            {
                if (currentPage is MenuPageLab)
                {
                    currentPage.clear();
                    setGeneralButtons(startLabMenu, null, null);
                }
                else
                {
                    if (currentPage != null)
                    {
                        currentPage.clear();
                    }
                    setGeneralButtons(startBriefMenu, null, null);
                }
                
                currentPage = replayChapter1Page;

                currentPage.init();
            }
        }

        /// <summary>
        /// Same flow as startReplayChapter1Menu, targeting replayChapter2Page.
        /// </summary>
        public void startReplayChapter2Menu(GUIEvent e)
        {
            Main.ROOT.skillManager.saveSkillTreeToAvatarConf();
            SaveManager.instance.saveCampain();

            GUIManager.instance.displayLabUI(false);

            Main.ROOT.briefManager.hide();

            destroyItems();

            if (currentPage != replayChapter2Page)
            {
                if (currentPage is MenuPageLab)
                {
                    currentPage.clear();
                    setGeneralButtons(startLabMenu, null, null);
                }
                else
                {
                    if (currentPage != null)
                    {
                        currentPage.clear();
                    }
                    setGeneralButtons(startBriefMenu, null, null);
                }

                currentPage = replayChapter2Page;

                currentPage.init();
            }
        }

        /// <summary>
        /// Same flow, targeting replayChapter3Page.
        /// </summary>
        public void startReplayChapter3Menu(GUIEvent e)
        {
            Main.ROOT.skillManager.saveSkillTreeToAvatarConf();
            SaveManager.instance.saveCampain();

            GUIManager.instance.displayLabUI(false);

            Main.ROOT.briefManager.hide();

            destroyItems();

            if (currentPage != replayChapter3Page)
            {
                if (currentPage is MenuPageLab)
                {
                    currentPage.clear();
                    setGeneralButtons(startLabMenu, null, null);
                }
                else
                {
                    if (currentPage != null)
                    {
                        currentPage.clear();
                    }
                    setGeneralButtons(startBriefMenu, null, null);
                }

                currentPage = replayChapter3Page;

                currentPage.init();
            }
        }

        /// <summary>
        /// Same flow, targeting replayChapter4Page.
        /// </summary>
        public void startReplayChapter4Menu(GUIEvent e)
        {
            Main.ROOT.skillManager.saveSkillTreeToAvatarConf();
            SaveManager.instance.saveCampain();

            GUIManager.instance.displayLabUI(false);

            Main.ROOT.briefManager.hide();

            destroyItems();

            if (currentPage != replayChapter4Page)
            {
                if (currentPage is MenuPageLab)
                {
                    currentPage.clear();
                    setGeneralButtons(startLabMenu, null, null);
                }
                else
                {
                    if (currentPage != null)
                    {
                        currentPage.clear();
                    }
                    setGeneralButtons(startBriefMenu, null, null);
                }

                currentPage = replayChapter4Page;

                currentPage.init();
            }
        }

        /// <summary>
        /// Same flow, targeting replayChapter5Page.
        /// </summary>
        public void startReplayChapter5Menu(GUIEvent e)
        {
            Main.ROOT.skillManager.saveSkillTreeToAvatarConf();
            SaveManager.instance.saveCampain();

            GUIManager.instance.displayLabUI(false);

            Main.ROOT.briefManager.hide();

            destroyItems();

            if (currentPage != replayChapter5Page)
            {
                if (currentPage is MenuPageLab)
                {
                    currentPage.clear();
                    setGeneralButtons(startLabMenu, null, null);
                }
                else
                {
                    if (currentPage != null)
                    {
                        currentPage.clear();
                    }
                    setGeneralButtons(startBriefMenu, null, null);
                }

                currentPage = replayChapter5Page;

                currentPage.init();
            }
        }
    	
    	public void startHowToPlayMenu(GUIEvent e)
    	{
            GUIManager.instance.displayLabUI(false);

    		destroyItems();

            if (currentPage != howToPlayPage)
    		{

                // The pad layout clip is drawn at GUI depth, centred on the clamped app area, and
                // tracked in _mcList so the next destroyItems removes it. It is created before the
                // old page is cleared.
                MovieClip background = new MovieClip();
                background.init("guiPad_layout");
                background.z = UIDisplayList.GUI_DEPTH;
                UIDisplayList.root.addChild(background);
                background.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2;
                background.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2;
				background.go.layer = UIDisplayList.GUI_LAYER;
				_mcList.Add(background);

                if (currentPage != null)
                {
                    currentPage.clear();
                }

                setGeneralButtons(onMainMenuClick, null, null);

                currentPage = howToPlayPage;

                currentPage.init();
            }
    	}
    	
    	public void startGameMenu()
    	{
            // Shows the in-game and lab UI and hides hints when a level takes over the screen.
            GUIManager.instance.displayInGameUI(true);
            GUIManager.instance.displayLabUI(true);

            Main.ROOT.hintManager.hide();
			
			destroyItems();
			
				// currentPage is cleared and set to null, so no menu page is active during play.
				// Later start methods handle the null through their checks.
				if (currentPage != null)
    		{
    			currentPage.clear();
                currentPage = null;
            }
    	}
    	
    	
    	public void startPausedGameMenu()
    	{
    		destroyItems();

            // The pause page does not change UI visibility, so the in-game UI set by startGameMenu
            // stays as it is.
            if (currentPage != inGamePage)
    		{
    			if (currentPage != null)
                {
                    currentPage.clear();
                }

                setGeneralButtons(null, Main.ROOT.pauseGameContinue, null);

                currentPage = inGamePage;

                currentPage.init();
            }
    	}
    	
    	
    	public void startGameOverMenu()
    	{
            // Clears the communication manager before the game over screen is built.
            Main.ROOT.communicationManager.clear();

            GUIManager.instance.displayLabUI(false);

            destroyItems();

            // The story and replay game over pages differ by their continue target. Story levels
            // named Story1 and Story2 restart their level through a fade; any other story level
            // goes to the briefing; replays go to the lab.
            if (!Main.ROOT.levelManager.isReplay)
            {
                if (currentPage != gameOverStoryPage)
                {
                    if (currentPage != null)
                    {
                        currentPage.clear();
                    }

                    // Compares lvlName exactly, so only these two names restart a level directly.
                    if (Main.ROOT.levelManager.lvlName == "Story1")
                    {
                        setGeneralButtons(null, fadeStartLevel1, null);
                    }
                    else if (Main.ROOT.levelManager.lvlName == "Story2")
                    {
                        setGeneralButtons(null, fadeStartLevel2, null);
                    }
                    else
                    {
                        setGeneralButtons(null, startBriefMenu, null);
                    }

                    currentPage = gameOverStoryPage;
                
                    currentPage.init();
                }
            }
            else if (currentPage != gameOverReplayPage)
            {
                if (currentPage != null)
                {
                    currentPage.clear();
                }

                setGeneralButtons(null, startLabMenu, null);

                currentPage = gameOverReplayPage;

                currentPage.init();
            }
    	}

        public void startChallengeSelection(GUIEvent e)
        {
            destroyItems();

            // levelManager can be null here. Survivors are cleared and Main.ROOT.prepareMenu runs
            // only when a level manager exists.
            if (Main.ROOT.levelManager != null)
            {
                Main.ROOT.levelManager.clearArmageddonSurvivors();
                Main.ROOT.prepareMenu();
            }

            if (currentPage != challengeSelectionPage)
            {
                if (currentPage != null)
                {
                    currentPage.clear();
                }

                // Back from challenge selection goes to the main menu.
                setGeneralButtons(onMainMenuClick, null, null);

                currentPage = challengeSelectionPage;

                currentPage.init();
            }
        }

        public void startChallengeLeaderboard(GUIEvent e)
        {
            destroyItems();

            if (currentPage != leaderboardPage)
            {
                if (currentPage != null)
                {
                    currentPage.clear();
                }

                // Back from the leaderboard returns to challenge selection, which rebuilds that
                // page.
                setGeneralButtons(startChallengeSelection, null, null);

                currentPage = leaderboardPage;

                currentPage.init();
            }
        }

    	public void startLevelEndMenu()
    	{
            GUIManager.instance.displayInGameUI(false);

    		destroyItems();
    		
            // Story levels get a black overlay at 0.7 alpha on the game target and save the
            // campaign. Any other level type gets fully opaque black and saves global data
            // instead. Both saves run only when the page actually switches.
            if (Main.ROOT.levelManager.type == LevelType.STORY)
            {
                FadeManager.StartFade(new Color(0.0f,0.0f,0.0f,0.7f),0.2f, FadeManager.TARGET_GAME);

                if (currentPage != endLevelScreenPage)
                {
                    if (currentPage != null)
                    {
                        currentPage.clear();
                    }

                    // Continue after a story level goes to Main.ROOT.ContinueFromScreenScore.
                    setGeneralButtons(null, Main.ROOT.ContinueFromScreenScore, null);

                    currentPage = endLevelScreenPage;

                    currentPage.init();

                    SaveManager.instance.saveCampain();
                }
            }
            else
            {
                FadeManager.StartFade(new Color(0.0f, 0.0f, 0.0f, 1f), 0.2f, FadeManager.TARGET_GAME);

                if (currentPage != challengeEndLevelPage)
                {
                    if (currentPage != null)
                    {
                        currentPage.clear();
                    }

                    Debug.Log("SET CALLBACK : onMainMenuClick");

                    // Continue after a challenge returns to challenge selection.
                    setGeneralButtons(null, startChallengeSelection, null);

                    currentPage = challengeEndLevelPage;

                    currentPage.init();

                    SaveManager.instance.saveGlobal();
                }
            }
        }

        public void startDemoCTBMenu(GUIEvent e)
        {
            destroyItems();

            if (currentPage != demoCTBPage)
            {
                // The background clip is never given a clip name. It only serves as a positioned
                // parent for the splash image and as the entry tracked in _mcList.
                MovieClip background = new MovieClip();

                background.z = UIDisplayList.GUI_DEPTH;
                UIDisplayList.root.addChild(background);

                // Truncates the centre to an int and adds 0.5. Example: a centre of 640.3 becomes
                // 640 and then 640.5.
                background.x = (int)(Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2) + 0.5f;
                background.y = (int)(Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2) + 0.5f;

                Object2D splashScreen = new Object2D();
                splashScreen.init("CTB_Splash", 1280, 720, Vector2.zero);
                splashScreen.go.layer = UIDisplayList.GUI_LAYER;
                // A new material using the default shader is made on each call. Its texture name
                // is built from Main.ATLAS_LOCALE_SUFFIX, and Resources.Load with as Texture2D
                // yields null when the asset is absent or of another type.
                splashScreen.material = new Material(AssetManager.instance.defaultShader);
                splashScreen.material.mainTexture = Resources.Load("SplashScreens/Splash_Demo_CTB_" + Main.ATLAS_LOCALE_SUFFIX) as Texture2D;
                background.addChild(splashScreen);

                // -640 and 360 are minus half of 1280 and half of 720. The 1280 by 720 image is
                // offset from its parent's origin by half its width and height.
                splashScreen.x = -640;
                splashScreen.y = 360;

                _mcList.Add(background);

                if (currentPage != null)
                {
                    currentPage.clear();
                }

                // Back from the demo page goes to the main menu.
                setGeneralButtons(onMainMenuClick, null, null);

                currentPage = demoCTBPage;

                currentPage.init();
            }
        }

        public void startCreditsMenu(GUIEvent e)
        {
            destroyItems();

            if (currentPage != creditsPage)
            {
                // Same container and splash setup as the demo page. The texture path here is fixed
                // rather than built from the locale suffix.
                MovieClip background = new MovieClip();

                background.z = UIDisplayList.GUI_DEPTH;
                UIDisplayList.root.addChild(background);

                background.x = (int)(Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2) + 0.5f;
                background.y = (int)(Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2) + 0.5f;

                Object2D splashScreen = new Object2D();
                splashScreen.init("Credits", 1280, 720, Vector2.zero);
                splashScreen.go.layer = UIDisplayList.GUI_LAYER;
                splashScreen.material = new Material(AssetManager.instance.defaultShader);
                splashScreen.material.mainTexture = Resources.Load("Textures/Credits_EN") as Texture2D;
                background.addChild(splashScreen);

                splashScreen.x = -640;
                splashScreen.y = 360;

                _mcList.Add(background);

                if (currentPage != null)
                {
                    currentPage.clear();
                }

                // Back from credits goes to the main menu.
                setGeneralButtons(onMainMenuClick, null, null);

                currentPage = creditsPage;

                currentPage.init();
            }
        }



        /// <summary>
        /// Clears currentPage and sets it to null before the fade, so it must be non-null when this
        /// is called; clear has no null check here. The fade to black lasts 0.2 seconds and gives
        /// startLevel1 to the fade as its callback. Each fadeStartLevel method below follows this
        /// pattern.
        /// </summary>
        public void fadeStartLevel1(GUIEvent e)
        {
            currentPage.clear(); currentPage = null;
            FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, startLevel1);
        }
    	
    	/// <summary>
    	/// Destroys the extra items and starts story level 1. Each startLevel method below does the
    	/// same with its own number.
    	/// </summary>
    	public void startLevel1()
    	{
    		destroyItems();
    		
    		Main.ROOT.startGame(1, LevelType.STORY);
    	}
        /// <summary>
        /// Used as the continue handler on the story game over page when the failed level is named
        /// Story2.
        /// </summary>
        public void fadeStartLevel2(GUIEvent e)
        {
            currentPage.clear(); currentPage = null;
            FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, startLevel2);
        }
    	
    	/// <summary>
    	/// Starts story level 2 after removing extra items.
    	/// </summary>
    	public void startLevel2()
    	{
    		destroyItems();
    		
    		Main.ROOT.startGame(2, LevelType.STORY);
    	}

        /// <summary>
        /// Level 3 pair, using the same clear, null, fade and start sequence.
        /// </summary>
        public void fadeStartLevel3(GUIEvent e)
        {
            currentPage.clear(); currentPage = null;
            FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, startLevel3);
        }

        public void startLevel3()
        {
            destroyItems();

            Main.ROOT.startGame(3, LevelType.STORY);
        }
    	
    	public void fadeStartLevel4(GUIEvent e)
        {
            currentPage.clear(); currentPage = null;
            FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, startLevel4);
        }
    	
    	public void startLevel4()
    	{
    		destroyItems();
    		
    		Main.ROOT.startGame(4, LevelType.STORY);
    	}

    	public void fadeStartLevel5(GUIEvent e)
        {
            currentPage.clear(); currentPage = null;
            FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, startLevel5);
        }
    	
    	public void startLevel5()
    	{
    		destroyItems();
    		
    		Main.ROOT.startGame(5, LevelType.STORY);
    	}

    	public void fadeStartLevel6(GUIEvent e)
        {
            currentPage.clear(); currentPage = null;
            FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, startLevel6);
        }
    	
    	public void startLevel6()
    	{
    		destroyItems();
    		
    		Main.ROOT.startGame(6, LevelType.STORY);
    	}

    	/// <summary>
    	/// Level 7 pair, built the same way as the others.
    	/// </summary>
    	public void fadeStartLevel7(GUIEvent e)
        {
            currentPage.clear(); currentPage = null;
            FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, startLevel7);
        }
    	
    	public void startLevel7()
    	{
    		destroyItems();
    		
    		Main.ROOT.startGame(7, LevelType.STORY);
    	}

    	public void fadeStartLevel8(GUIEvent e)
        {
            currentPage.clear(); currentPage = null;
            FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, startLevel8);
        }
    	
    	public void startLevel8()
    	{
    		destroyItems();
    		
    		Main.ROOT.startGame(8,LevelType.STORY);
    	}

    	public void fadeStartLevel9(GUIEvent e)
        {
            currentPage.clear(); currentPage = null;
            FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, startLevel9);
        }
    	
    	public void startLevel9()
    	{
    		destroyItems();
    		
    		Main.ROOT.startGame(9, LevelType.STORY);
    	}

    	public void fadeStartLevel10(GUIEvent e)
        {
            currentPage.clear(); currentPage = null;
            FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, startLevel10);
        }
    	
    	public void startLevel10()
    	{
    		destroyItems();
    		
    		Main.ROOT.startGame(10, LevelType.STORY);
    	}

    	/// <summary>
    	/// Level 11 pair, using the same fade length and target as every other pair.
    	/// </summary>
    	public void fadeStartLevel11(GUIEvent e)
        {
            currentPage.clear(); currentPage = null;
            FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, startLevel11);
        }
    	
    	public void startLevel11()
    	{
    		destroyItems();
    		
    		Main.ROOT.startGame(11, LevelType.STORY);
    	}

    	public void fadeStartLevel12(GUIEvent e)
        {
            currentPage.clear(); currentPage = null;
            FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, startLevel12);
        }
    	
    	public void startLevel12()
    	{
    		destroyItems();
    		
    		Main.ROOT.startGame(12, LevelType.STORY);
    	}

    	public void fadeStartLevel13(GUIEvent e)
        {
            currentPage.clear(); currentPage = null;
            FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, startLevel13);
        }
    	
    	public void startLevel13()
    	{
    		destroyItems();
    		
    		Main.ROOT.startGame(13, LevelType.STORY);
    	}

    	public void fadeStartLevel14(GUIEvent e)
        {
            currentPage.clear(); currentPage = null;
            FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, startLevel14);
        }
    	
    	public void startLevel14()
    	{
    		destroyItems();
    		
    		Main.ROOT.startGame(14, LevelType.STORY);
    	}

    	public void fadeStartLevel15(GUIEvent e)
        {
            currentPage.clear(); currentPage = null;
            FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, startLevel15);
        }
    	
    	public void startLevel15()
    	{
    		destroyItems();
    		
    		Main.ROOT.startGame(15, LevelType.STORY);
    	}

    	/// <summary>
    	/// Level 16 pair, built the same way.
    	/// </summary>
    	public void fadeStartLevel16(GUIEvent e)
        {
            currentPage.clear(); currentPage = null;
            FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, startLevel16);
        }
    	
    	public void startLevel16()
    	{
    		destroyItems();
    		
    		Main.ROOT.startGame(16, LevelType.STORY);
    	}

    	public void fadeStartLevel17(GUIEvent e)
        {
            currentPage.clear(); currentPage = null;
            FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, startLevel17);
        }
    	
    	public void startLevel17()
    	{
    		destroyItems();
    		
    		Main.ROOT.startGame(17, LevelType.STORY);
    	}

    	public void fadeStartLevel18(GUIEvent e)
        {
            currentPage.clear(); currentPage = null;
            FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, startLevel18);
        }
    	
    	public void startLevel18()
    	{
    		destroyItems();
    		
    		Main.ROOT.startGame(18, LevelType.STORY);
    	}

    	public void fadeStartLevel19(GUIEvent e)
        {
            currentPage.clear(); currentPage = null;
            FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, startLevel19);
        }
    	
    	public void startLevel19()
    	{
    		destroyItems();
    		
    		Main.ROOT.startGame(19, LevelType.STORY);
    	}

    	public void fadeStartLevel20(GUIEvent e)
        {
            currentPage.clear(); currentPage = null;
            FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, startLevel20);
        }
    	
    	public void startLevel20()
    	{
    		destroyItems();
    		
    		Main.ROOT.startGame(20, LevelType.STORY);
    	}

    	/// <summary>
    	/// Level 21 pair, built the same way.
    	/// </summary>
    	public void fadeStartLevel21(GUIEvent e)
        {
            currentPage.clear(); currentPage = null;
            FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, startLevel21);
        }
    	
    	public void startLevel21()
    	{
    		destroyItems();
    		
    		Main.ROOT.startGame(21, LevelType.STORY);
    	}

    	public void fadeStartLevel22(GUIEvent e)
        {
            currentPage.clear(); currentPage = null;
            FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, startLevel22);
        }
    	
    	public void startLevel22()
    	{
    		destroyItems();
    		
    		Main.ROOT.startGame(22, LevelType.STORY);
    	}

    	public void fadeStartLevel23(GUIEvent e)
        {
            currentPage.clear(); currentPage = null;
            FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, startLevel23);
        }
    	
    	public void startLevel23()
    	{
    		destroyItems();
    		
    		Main.ROOT.startGame(23, LevelType.STORY);
    	}

    	public void fadeStartLevel24(GUIEvent e)
        {
            currentPage.clear(); currentPage = null;
            FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, startLevel24);
        }
    	
    	public void startLevel24()
    	{
    		destroyItems();
    		
    		Main.ROOT.startGame(24, LevelType.STORY);
    	}

    	/// <summary>
    	/// Level 25 pair, built the same way.
    	/// </summary>
    	public void fadeStartLevel25(GUIEvent e)
        {
            currentPage.clear(); currentPage = null;
            FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, startLevel25);
        }
    	
    	public void startLevel25()
    	{
    		destroyItems();
    		
    		Main.ROOT.startGame(25, LevelType.STORY);
    	}

    	public void fadeStartLevel26(GUIEvent e)
        {
            currentPage.clear(); currentPage = null;
            FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, startLevel26);
        }
    	
    	public void startLevel26()
    	{
    		destroyItems();
    		
    		Main.ROOT.startGame(26, LevelType.STORY);
    	}

    	public void fadeStartLevel27(GUIEvent e)
        {
            currentPage.clear(); currentPage = null;
            FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, startLevel27);
        }
    	
    	public void startLevel27()
    	{
    		destroyItems();

    		Main.ROOT.startGame(27, LevelType.STORY);
    	}

    	public void fadeStartLevel28(GUIEvent e)
        {
            currentPage.clear(); currentPage = null;
            FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, startLevel28);
        }
    	
    	public void startLevel28()
    	{
    		destroyItems();

    		Main.ROOT.startGame(28, LevelType.STORY);
    	}

    	public void fadeStartLevel29(GUIEvent e)
        {
            currentPage.clear(); currentPage = null;
            FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, startLevel29);
        }
    	
    	public void startLevel29()
    	{
    		destroyItems();

    		Main.ROOT.startGame(29,LevelType.STORY);
    	}

    	/// <summary>
    	/// Level 30 pair, the highest number given a method here.
    	/// </summary>
    	public void fadeStartLevel30(GUIEvent e)
        {
            currentPage.clear(); currentPage = null;
            FadeManager.StartFade(Color.black, 0.2f, FadeManager.TARGET_MENU, startLevel30);
        }
    	
    	public void startLevel30()
    	{
    		destroyItems();

            Main.ROOT.startGame(30, LevelType.STORY);
    	}
    	/// <summary>
    	/// Destroys every tracked skill button and clip, then empties both lists, so a second call
    	/// does nothing. It does not touch currentPage, so callers clear the page themselves.
    	/// </summary>
    	public void destroyItems()
		{
			foreach(SkillButton uiComponent in _skillButtonList)
			{
				uiComponent.destroy();
			}
			
			// Clearing after the loop keeps the list from being changed while it is being
			// iterated.
			_skillButtonList.Clear();
			
			foreach(MovieClip uiComponent in _mcList)
			{
				uiComponent.destroy();
			}
			
			_mcList.Clear();
		}
	}
}
