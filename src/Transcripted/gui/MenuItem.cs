/*
 * Builds one menu entry from layout data and drives its visuals and click behaviour. The
 * constructor only stores values. init() takes a display clip from the shared pool, puts it on the
 * parent page and starts its animation. For interactive items it also adds an invisible hit zone,
 * whose click addClickEvent routes by the item's name to a handler on the root, the menu, the
 * parent page or a manager. update() steps the label fade-in and the idle animations of DECO
 * items. Focus and roll events switch between the Over and Out animations, and clear() undoes
 * init, returning both pooled components. parentPage must be set before init, because init and
 * addClickEvent both use it.
 */
using UnityEngine;
using ZentaLix;
using ZentaLix.Display;
using ZentaLix.Display.GUI;
using Transcripted;
using Transcripted.config;
using Transcripted.save;
using Transcripted.steam;

namespace Transcripted.gui
{
    public class MenuItem
    {
        /// <summary>
        /// Must be assigned before init(): init adds the clip and hit zone to its holder_uic, and
        /// addClickEvent casts it to a specific page class for page-specific names, so that cast
        /// must match the page's real type.
        /// </summary>
        public MenuPage parentPage;
        
        /// <summary>
        /// Grey that the label colour reaches at the end of its fade, starting from black.
        /// </summary>
        static Color labelColor = new Color( 0.5f, 0.5f, 0.5f);
        /// <summary>
        /// Number of update() calls the fade spans once the delay is over.
        /// </summary>
        const int labelFadeInDuration = 30;
        public int labelFadeInCount = 0;
        /// <summary>
        /// Set in init() to 51 - startFrame. For example, startFrame 21 gives a delay of 30
        /// update() calls before the fade starts.
        /// </summary>
        int labelFadeInDelayDuration;
        public int labelFadeInDelayCount = 0;
        
        /// <summary>
        /// Set together with newFlag by addNewLabelIfNotClickedYet; onClick reads both to record
        /// that the badge was seen.
        /// </summary>
        bool isNewFlag = false;
        NewLabelEnum newFlag;

        /// <summary>
        /// String counterpart of isNewFlag/newFlag, checked against the global save instead of the
        /// avatar configuration.
        /// </summary>
        bool isNewStrFlag = false;
        string newStrFlag;

        //Item attributes
        public float x ;
        public float y ;
        public float alpha;
        
        public string name;
        public MenuItemType type;
        public int flag;
        public int order;
        public const int LEFT = 0;
        
        /// <summary>
        /// Frame where the intro animation starts in init(). A later start also shortens the label
        /// delay.
        /// </summary>
        public int startFrame;
        public bool isInteractive;
        
        /// <summary>
        /// The sign of labelX picks the label alignment in init(). labelY is shifted there for
        /// multi-line text and shifted back in clear().
        /// </summary>
        public float labelX;
        public float labelY;
        public string labelName;
        
        public float left;
        public float right;
        public float top;
        public float bottom;
        
        /// <summary>
        /// mc is the visible clip and always exists after init(). uic is the transparent hit zone
        /// and is created only when isInteractive. label stays null when labelName is empty.
        /// </summary>
        public UIComponent mc;
        public TextField label;
        public UIComponent uic;
        
        /// <summary>
        /// "hex" selects the front hex asset; any other value selects the back one.
        /// </summary>
        public string clip;
        /// <summary>
        /// Base animation name. Roll and focus handlers append "Over" or "Out" to it.
        /// </summary>
        public string animation;
        public string upName;
        public string rightName;
        public string downName;
        public string leftName;
        public MenuItem upItem;
        public MenuItem rightItem;
        public MenuItem downItem;
        public MenuItem leftItem;
        
        /// <summary>
        /// -1 means the idle counter is stopped. Otherwise it counts update() calls spent on the
        /// last frame of a DECO item.
        /// </summary>
        public int blinkCount;
        
        /// <summary>
        /// Chosen by addClickEvent and called by onClick with a null event, so every handler
        /// assigned here receives null rather than the mouse event.
        /// </summary>
        public GUIListenerCallback clickEvent;
        /// <summary>
        /// "New" badge added as a child of mc by either badge method and destroyed in clear().
        /// </summary>
        public NewLabel newMC;

        public MenuItem( string p_clip,  string p_animation, string p_type,
        float p_x, float p_y, float p_alpha, int p_startFrame, bool p_isInteractive,
        float p_labelX, float p_labelY, string p_labelName,  string p_name, int p_flag, int p_order )
        {
            clip = p_clip;
            // Exact, case-sensitive match. Any other string becomes DEFAULT, which gets no
            // roll-over listeners and no idle animation.
            switch (p_type) {
                case "button":
                    type = MenuItemType.BUTTON;
                    break;
                case "radio":
                    type = MenuItemType.RADIO;
                    break;
                case "select":
                    type = MenuItemType.SELECT;
                    break;
                case "deco":
                    type = MenuItemType.DECO;
                    break;
                default:
                    type = MenuItemType.DEFAULT;
                    break;
            }
            animation = p_animation;
            x = p_x;
            y = p_y;
            alpha = p_alpha;
            startFrame = p_startFrame;
            isInteractive = p_isInteractive;
            labelX = p_labelX;
            labelY = p_labelY;
            labelName = p_labelName;
            name = p_name;
            flag = p_flag;
            order = p_order;
        }
        
        
        //Initialize the item
        public virtual void init(){
            // Reset so that an item re-initialised after clear() only shows a badge if
            // addClickEvent adds one again.
            isNewFlag = false;
            
            mc = Main.ROOT.uicPool.create();
            if( clip == "hex" ) {
               mc.init( "MenuHex_frontHex" ); 
            } else {
               mc.init( "MenuHex_backHex" );
            }
            
            parentPage.holder_uic.addChild(mc);
            (mc as MovieClip).playMode = PlayMode.STOP_AT_END;
            mc.setPosition( x, y );
            mc.mouseEnabled = false;
            mc.alpha = alpha;
            
            labelFadeInCount = 0;
            labelFadeInDelayCount = 0;
            // Example: startFrame 0 gives 51 calls of delay, and startFrame 51 gives none.
            labelFadeInDelayDuration = 51 - startFrame;
            
            (mc as MovieClip).gotoAndPlay( animation, startFrame);
            
            if( isInteractive ){
                uic = Main.ROOT.uicPool.create();
                uic.init( "MenuHex_hitZone" );
                // The hit zone's object carries the item name. It is fully transparent but still
                // receives mouse events through the per-pixel hit test.
                uic.go.name = name;
                uic.alpha = 0;
                parentPage.holder_uic.addChild(uic);
                uic.setPosition( x, y );
                uic.hitTestOnPixel = true;
                
                // Must run after uic exists, because addClickEvent registers the click on uic. It
                // also needs mc, because the BACK and badge cases add children to it.
                addClickEvent();
                
                // Only BUTTON and SELECT items swap animations on hover; RADIO, DECO and DEFAULT
                // items keep their current animation.
                if( type == MenuItemType.BUTTON || type == MenuItemType.SELECT ){
                    uic.addEventListener(GUIMouseEvent.ROLL_OVER, onRollOver);
                    uic.addEventListener(GUIMouseEvent.ROLL_OUT, onRollOut);
                }
                // Places the hit zone half a unit off the clip on the z axis so it sits apart from
                // the visible clip.
                uic.z = mc.z-0.5f;
            }
            
            // An empty labelName skips the label entirely, so update() never fades anything for
            // this item.
            if( labelName.Length > 0 ){
                label = new TextField();
                label.setFont(AssetManager.instance.orathorFont_28);
                label.init("label", 300, 50);
                // The demo replaces the PROFILES text with a fixed key. Otherwise the key is built
                // from name and order, for example name OPTIONS with order 0 looks up
                // MENU_LABEL_OPTIONS_0.
                if( Main.isDemo && name == "PROFILES"){
                    label.text = LocalizationManager.instance.menuTexts["MENU_LABEL_UNLOCK_FULL_GAME_0"];
                } else {
                    label.text = LocalizationManager.instance.menuTexts["MENU_LABEL_" + name+"_"+order];
                }
                // Starts black; update() later blends it toward labelColor.
                label.color = Color.black;
                label.mouseEnabled = false;
                mc.addChild(label);
                
                // Multi-line text is moved down by half its extra height. For example, textHeight
                // 60 and lineHeight 28 add 16 to labelY, and clear() subtracts the same amount so
                // repeated init/clear cycles do not drift.
                if( label.textHeight > label.font.lineHeight){
                    labelY = labelY + (label.textHeight - label.font.lineHeight)/2;
                }
                
                // A negative labelX places the label to the left of the clip: it is right-aligned
                // and moved left by its own width. For example, labelX -20 with a text width of
                // 100 gives x -120.
                if( labelX < 0 ){
                    label.align = Align.RIGHT;
					label.setPosition(labelX-label.textWidth, labelY);
                } else {
                    label.setPosition(labelX, labelY);
                }
            }
            
            // Stays -1 until a DECO clip first reaches its last frame in update().
            blinkCount = -1;
        }
        
        /// <summary>
        /// Picks the click handler from the item's name, which must match a case exactly; unknown
        /// names fall back to defaultClickEvent. For paired controls, order 0 selects the "prev"
        /// handler and any other order the "next" one. The PUZZLE and SHOOTER cases map order 0 to
        /// easy, 1 to medium and anything else to hard. Cases that cast parentPage need the
        /// matching page type.
        /// </summary>
        public void addClickEvent(){
            switch(name){
                case "QUIT":
                    // In the demo, QUIT opens a demo menu instead of closing the application.
                    if( Main.isDemo ){
                        clickEvent = Main.ROOT.menu.startDemoCTBMenu;
                    } else {
                        clickEvent = Main.ROOT.quitApp;
                    }
                    break;
                case "OPTIONS":
                    clickEvent = Main.ROOT.menu.startOptionMenu;
                    break;
                case "NEW_GAME":
                    clickEvent = Main.ROOT.menu.startDifficultyMenu;
                    break;
                case "PROFILES" :
                    // In the demo, PROFILES calls quitDemo, which matches the replaced label text
                    // in init().
                    if( Main.isDemo ) {
                        clickEvent = Main.ROOT.quitDemo;
                    } else {
                        clickEvent = Main.ROOT.menu.startProfileMenu;
                    }
                    break;
                case "CHALLENGES" :
                    clickEvent = Main.ROOT.menu.startChallengeSelection;
                    break;
                case "HOW_TO_PLAY" :
                    clickEvent = Main.ROOT.menu.startHowToPlayMenu;
                    break;
                case "EXTRAS" : 
                    clickEvent = Main.ROOT.menu.startCreditsMenu;
                    break;
                case "SLOT1" :
                    clickEvent = Main.ROOT.loadCampainSlot1;
                    break;
                case "SLOT2" :
                    clickEvent = Main.ROOT.loadCampainSlot2;
                    break;
                case "SLOT3" :
                    clickEvent = Main.ROOT.loadCampainSlot3;
                    break;
                case "SLOT4" :
                    clickEvent = Main.ROOT.loadCampainSlot4;
                    break;
                case "SLOT_RESET1" :
                    clickEvent = Main.ROOT.menu.profilePage.confirmReset1;
                    break;
                case "SLOT_RESET2" :
                    clickEvent = Main.ROOT.menu.profilePage.confirmReset2;
                    break;
                case "SLOT_RESET3" :
                    clickEvent = Main.ROOT.menu.profilePage.confirmReset3;
                    break;
                case "SLOT_RESET4" :
                    clickEvent = Main.ROOT.menu.profilePage.confirmReset4;
                    break;
                case "QUALITY_VERY_HIGH" :
                    clickEvent = QualityManager.instance.switchQualityToVeryHigh;
                    break;
                case "QUALITY_HIGH" :
                    clickEvent = QualityManager.instance.switchQualityToHigh;
                    break;
                case "QUALITY_MEDIUM" :
                    clickEvent = QualityManager.instance.switchQualityToMedium;
                    break;
                case "QUALITY_LOW" :
                    clickEvent = QualityManager.instance.switchQualityToLow;
                    break;
                case "QUALITY_VERY_LOW" :
                    clickEvent = QualityManager.instance.switchQualityToVeryLow;
                    break;
                case "CONTROL_PAD" :
                    clickEvent = Controller.switchControllerToPad;
                    break;
                case "CONTROL_MOUSE" :
                    clickEvent = Controller.switchControllerToMouse;
                    break;
                case "RESOLUTION" :
                    if( order == 0 ){
                        clickEvent = (parentPage as MenuPageOptions).prevResolution;
                    } else {
                        clickEvent = (parentPage as MenuPageOptions).nextResolution;
                    }
                    break;
                case "VISUAL_QUALITY" :
                    if( order == 0 ){
                        clickEvent = (parentPage as MenuPageOptions).prevQuality;
                    } else {
                        clickEvent = (parentPage as MenuPageOptions).nextQuality;
                    }
                    break;
                case "MUSIC_VOLUME" :
                    if( order == 0 ){
                        clickEvent = (parentPage as MenuPageOptions).prevMusicLevel;
                    } else {
                        clickEvent = (parentPage as MenuPageOptions).nextMusicLevel;
                    }
                    break;
                case "SOUND_VOLUME" :
                    if( order == 0 ){
                        clickEvent = (parentPage as MenuPageOptions).prevSoundLevel;
                    } else {
                        clickEvent = (parentPage as MenuPageOptions).nextSoundLevel;
                    }
                    break;
                case "CONTROLLER" :
                    clickEvent = (parentPage as MenuPageOptions).toggleController;
                    break;
                case "DISPLAY_ADVANCED" :
                    clickEvent = Main.ROOT.menu.startDisplayAdvancedMenu;
                    break;
                case "WINDOW_MODE" :
                    clickEvent = (parentPage as MenuPageOptions).toggleWindowMode;
                    break;
                case "APPLY" :
                    clickEvent = (parentPage as MenuPageOptions).applyChanges;
                    break;
                case "BLOOM_EFFECTS" :
                    clickEvent = (parentPage as MenuPageDisplayAdvanced).toggleBloom;
                    break;
                case "NOISE_EFFECTS" :
                    clickEvent = (parentPage as MenuPageDisplayAdvanced).toggleNoise;
                    break;
                case "REFRACTION_EFFECTS" :
                    clickEvent = (parentPage as MenuPageDisplayAdvanced).toggleRefraction;
                    break;
                case "ANIMATED_LIGHTMAPS" :
                    clickEvent = (parentPage as MenuPageDisplayAdvanced).toggleLightmaps;
                    break;
                case "ANIMATED_BACKGROUNDS" :
                    clickEvent = (parentPage as MenuPageDisplayAdvanced).toggleBackground;
                    break;
                case "HD_TEXTURES" :
                    clickEvent = (parentPage as MenuPageDisplayAdvanced).toggleTextures;
                    break;
                case "PUZZLE" :
                    if( order == 0 ){
                        clickEvent = (parentPage as MenuPageDifficulty).setPuzzleDifficultyToEasy;
                    } else if( order == 1 ){
                        clickEvent = (parentPage as MenuPageDifficulty).setPuzzleDifficultyToMedium;
                    } else {
                        clickEvent = (parentPage as MenuPageDifficulty).setPuzzleDifficultyToHard;
                    }
                    break;
                case "SHOOTER" :
                    if( order == 0 ){
                        clickEvent = (parentPage as MenuPageDifficulty).setShooterDifficultyToEasy;
                    } else if( order == 1 ){
                        clickEvent = (parentPage as MenuPageDifficulty).setShooterDifficultyToMedium;
                    } else {
                        clickEvent = (parentPage as MenuPageDifficulty).setShooterDifficultyToHard;
                    }
                    break;
                case "START" :
                    clickEvent = (parentPage as MenuPageDifficulty).startNewGame;
                    break;
                case "DIFFICULTY_APPLY" :
                    clickEvent = (parentPage as MenuPageDifficulty).applyChanges;
                    break;
                case "QUIT_BRIEFING" :
                    clickEvent = Main.ROOT.quitLab;
                    break;
                case "LAB" :
                    clickEvent = Main.ROOT.menu.startLabMenu;
					// Besides the handler, shows a "new" badge until the player has clicked this
					// item once on the current avatar configuration.
					addNewLabelIfNotClickedYet(NewLabelEnum.RESEARCH_BUTTON);
                    break;
                case "BRIEFING" :
                    clickEvent = Main.ROOT.menu.startBriefMenu;
                    break;
                case "REPLAY_SAMPLES" :
                    clickEvent = Main.ROOT.menu.startReplayMenu;
					addNewLabelIfNotClickedYet(NewLabelEnum.REPLAY_SAMPLE_BUTTON);
                    break;
                case "QUIT_LAB" : 
                    clickEvent = Main.ROOT.quitLab;
                    break;
                case "REPLAY_BRIEFING" :
                    clickEvent = Main.ROOT.briefManager.replay;
                    break;
                case "QUIT_LEVEL" :
                    clickEvent = Main.ROOT.pauseGameQuit;
                    break;
                case "CHANGE_DIFFICULTY" :
                    clickEvent = Main.ROOT.menu.startChangeDifficultyMenu;
                    break;
                case "HINT_PREV" :
                    clickEvent = Main.ROOT.hintManager.alertPrev;
                    break;
                case "HINT_NEXT" :
                    clickEvent = Main.ROOT.hintManager.alertNext;
                    break;
                
                case "LEVEL1" :
                    clickEvent = Main.ROOT.menu.fadeStartLevel1;
                    break;
                case "LEVEL2" :
                    clickEvent = Main.ROOT.menu.fadeStartLevel2;
                    break;
                case "LEVEL3" :
                    clickEvent = Main.ROOT.menu.fadeStartLevel3;
                    break;
                case "LEVEL4" :
                    clickEvent = Main.ROOT.menu.fadeStartLevel4;
                    break;
                case "LEVEL5" :
                    clickEvent = Main.ROOT.menu.fadeStartLevel5;
                    break;
                case "LEVEL6" :
                    clickEvent = Main.ROOT.menu.fadeStartLevel6;
                    break;
                case "LEVEL7" :
                    clickEvent = Main.ROOT.menu.fadeStartLevel7;
                    break;
                case "LEVEL8" :
                    clickEvent = Main.ROOT.menu.fadeStartLevel8;
                    break;
                case "LEVEL9" :
                    clickEvent = Main.ROOT.menu.fadeStartLevel9;
                    break;
                case "LEVEL10" :
                    clickEvent = Main.ROOT.menu.fadeStartLevel10;
                    break;
                case "LEVEL11" :
                    clickEvent = Main.ROOT.menu.fadeStartLevel11;
                    break;
                case "LEVEL12" :
                    clickEvent = Main.ROOT.menu.fadeStartLevel12;
                    break;
                case "LEVEL13" :
                    clickEvent = Main.ROOT.menu.fadeStartLevel13;
                    break;
                case "LEVEL14" :
                    clickEvent = Main.ROOT.menu.fadeStartLevel14;
                    break;
                case "LEVEL15" :
                    clickEvent = Main.ROOT.menu.fadeStartLevel15;
                    break;
                case "LEVEL16" :
                    clickEvent = Main.ROOT.menu.fadeStartLevel16;
                    break;
                case "LEVEL17" :
                    clickEvent = Main.ROOT.menu.fadeStartLevel17;
                    break;
                case "LEVEL18" :
                    clickEvent = Main.ROOT.menu.fadeStartLevel18;
                    break;
                case "LEVEL19" :
                    clickEvent = Main.ROOT.menu.fadeStartLevel19;
                    break;
                case "LEVEL20" :
                    clickEvent = Main.ROOT.menu.fadeStartLevel20;
                    break;
                case "LEVEL21" :
                    clickEvent = Main.ROOT.menu.fadeStartLevel21;
                    break;
                case "LEVEL22" :
                    clickEvent = Main.ROOT.menu.fadeStartLevel22;
                    break;
                case "LEVEL23" :
                    clickEvent = Main.ROOT.menu.fadeStartLevel23;
                    break;
                case "LEVEL24" :
                    clickEvent = Main.ROOT.menu.fadeStartLevel24;
                    break;
                case "LEVEL25" :
                    clickEvent = Main.ROOT.menu.fadeStartLevel25;
                    break;
                    
                case "LEVEL26" :
                    clickEvent = Main.ROOT.menu.fadeStartLevel26;
                    break;
                case "LEVEL27" :
                    clickEvent = Main.ROOT.menu.fadeStartLevel27;
                    break;
                case "LEVEL28" :
                    clickEvent = Main.ROOT.menu.fadeStartLevel28;
                    break;
                case "LEVEL29" :
                    clickEvent = Main.ROOT.menu.fadeStartLevel29;
                    break;
                case "LEVEL30" :
                    clickEvent = Main.ROOT.menu.fadeStartLevel30;
                    break;
                    
                case "CHALLENGE_LEADERBOARD" :
                    // The handler is chosen once, when the item is initialised. A Steam login that
                    // happens later only takes effect after the item is cleared and initialised
                    // again.
                    if (SteamManager.SteamInterface != null && SteamManager.SteamInterface.User.IsLoggedOn()){
                        clickEvent = Main.ROOT.menu.startChallengeLeaderboard;
                    }else{
                        clickEvent = Main.ROOT.menu.challengeSelectionPage.SteamRequiredForLeaderboards ;
                    }
                    break;

                case "LEADERBOARD_FILTER" :
                    // Only orders 0 and 1 assign a handler here.
                    if( order == 0 ){
                        clickEvent = (parentPage as MenuPageLeaderboard).prevFilter;
                    } else if( order == 1 ){
                        clickEvent = (parentPage as MenuPageLeaderboard).nextFilter;
                    }
                    break;

                case "LIST_PREV" :
                    clickEvent = (parentPage as MenuPageLeaderboard).onLeaderboardPrevPage;
                    break;

                case "LIST_NEXT" :
                        clickEvent = (parentPage as MenuPageLeaderboard).onLeaderboardNextPage;
                    break;
                case "CONTINUE" :
                        clickEvent = Main.ROOT.menu.continueClickEvent;
                    break;
                case "QUIT_DEMO" :
                    clickEvent = Main.ROOT.quitApp;
                    break;
                case "UNLOCK_FULL_GAME" :
                    clickEvent = Main.ROOT.quitDemo;
                    break;
                case "BACK" :
                    // With a pad controller, the menu's shared back icon is moved onto this item's
                    // clip so it appears on the BACK button.
                    if( Controller.CURRENT_CONTROLLER == ControllerType.PAD ){
                        mc.addChild(Main.ROOT.menu.back_icon);
                        Main.ROOT.menu.back_icon.setPosition(0,0);
                        Main.ROOT.menu.back_icon.z = -0.001f;
                    }
                
                    clickEvent = Main.ROOT.menu.backClickEvent;
                    break;
                default:
                    clickEvent = defaultClickEvent;
                    break;
            }
            // Registered for every name, including unmatched ones, so a click always reaches
            // onClick and then clickEvent.
            uic.addEventListener(GUIMouseEvent.CLICK, onClick);
        }
		
		/// <summary>
		/// Adds the badge only while the enum state in the current avatar configuration is still
		/// false. It remembers the flag so onClick can set that state to true on the first click.
		/// </summary>
		protected void addNewLabelIfNotClickedYet (NewLabelEnum p_flag){
			if( Main.ROOT.currentAvatarConfSet.newLabelStates[p_flag] == false ){	
				isNewFlag = true;
				newFlag = p_flag;
				newMC = new NewLabel();
				mc.addChild(newMC);
                newMC.go.layer = UIDisplayList.GUI_LAYER;
                newMC.setPosition( 30, -30);
                newMC.z = -0.001f;
			}
		}

        public void addNewStrLabelIfNotClickedYet ( string p_flag){
            // Same badge logic, but the seen-state is a string stored in the global save rather
            // than in the avatar configuration.
            if( SaveManager.instance.globalSave.newLabelStrStates.Contains( p_flag) == false ){   
                if( Debug.isDebugBuild )Debug.Log( "newLabelStrStates DOESN NOT CONTAINS : " + p_flag + " !!!!" );
                isNewStrFlag = true;
                newStrFlag = p_flag;
                newMC = new NewLabel();
                mc.addChild(newMC);
                newMC.go.layer = UIDisplayList.GUI_LAYER;
                newMC.setPosition( 30, -30);
                newMC.z = -0.001f;
            }
        }
        
        /// <summary>
        /// On the first click, records that the badge was seen: the enum flag goes into the avatar
        /// configuration, and the string flag is added to the global save, which is written
        /// immediately. The branches are exclusive, so at most one flag is recorded per click. The
        /// badge itself stays visible until clear().
        /// </summary>
        public void onClick ( GUIEvent e ){
            if( isNewFlag && Main.ROOT.currentAvatarConfSet.newLabelStates[newFlag] == false ){
                Main.ROOT.currentAvatarConfSet.newLabelStates[newFlag] = true;
                isNewFlag = false;
            } else if( isNewStrFlag && SaveManager.instance.globalSave.newLabelStrStates.Contains( newStrFlag) == false ){
                SaveManager.instance.globalSave.newLabelStrStates.Add( newStrFlag);
                isNewStrFlag = false;
                SaveManager.instance.saveGlobal();
            }
            
            // Called with null; see clickEvent.
            clickEvent(null);
        }
        
        public void test( GUIEvent e){
            if( Debug.isDebugBuild ) Debug.Log( "setShooterDifficultyToEasy" );
        }
        
        /// <summary>
        /// Each call first counts down the label delay, then steps the fade. For example, at fade
        /// step 15 of 30 the blend factor is 0.5, giving a colour of 0.25 grey.
        /// </summary>
        public void update(){
            if( label != null ){
                if( labelFadeInDelayCount < labelFadeInDelayDuration ){
                    labelFadeInDelayCount++;
                } else if ( labelFadeInCount < labelFadeInDuration ){
                    labelFadeInCount++;
                    label.color = Color.Lerp( Color.black, labelColor, labelFadeInCount/(float)labelFadeInDuration);
                }
            }
            
            // The idle counter starts the first time a DECO clip sits on its last frame.
            if( blinkCount == -1 && type == MenuItemType.DECO && (mc as MovieClip).currentFrame == (mc as MovieClip).totalFrames ){
                blinkCount = 0;
            }
            
            // After 500 calls on the last frame the counter stops. Random.Range(0,3) returns 0, 1
            // or 2 and only 0 is handled, so there is a one-in-three chance of jumping to frame
            // 52. Because the counter starts again at the next last-frame call, the cycle repeats
            // roughly every 500 calls.
            if( type == MenuItemType.DECO && (mc as MovieClip).currentFrame == (mc as MovieClip).totalFrames && blinkCount > -1 ){
                blinkCount++;
                if( blinkCount % 500 == 0 ) {
                    blinkCount = -1;
                    int animationID = UnityEngine.Random.Range(0,3);
                    switch(animationID){
                        case 0 :
                            (mc as MovieClip).gotoAndPlay( 52 );
                            break;
                    }
                }
            }
            
            // Separately from the counter, each call on the last frame has a 0.1% chance to play
            // one of three idle frames picked evenly. When both blocks fire in the same call, this
            // later gotoAndPlay is the one that takes effect.
            if( type == MenuItemType.DECO && (mc as MovieClip).currentFrame == (mc as MovieClip).totalFrames && UnityEngine.Random.value < 0.001f) {
                int animationID = UnityEngine.Random.Range(0,3);
                switch(animationID){
                    case 0 :
                        (mc as MovieClip).gotoAndPlay( 52 );
                        break;
                    case 1 :
                        (mc as MovieClip).gotoAndPlay( 61 );
                        break;
                    case 2 :
                        (mc as MovieClip).gotoAndPlay( 68 );
                        break;
                }
            }            
        }
        
        /// <summary>
        /// Fallback for names with no mapping; it only logs, and only in debug builds.
        /// </summary>
        public void defaultClickEvent(GUIEvent e){
            if( Debug.isDebugBuild) Debug.LogWarning( " BUTTON : " + name + " DOES NOT HAVE ITS NAME BIND TO AN EVENT !!" );
        }
        
        public void onRollOver( GUIEvent e ){
            (mc as MovieClip).gotoAndPlay( animation + "Over" );
        }
        
        /// <summary>
        /// With a non-mouse controller, leaving this item gives focus back to the page's focused
        /// item, so the item selected by pad or keyboard keeps its Over state.
        /// </summary>
        public void onRollOut( GUIEvent e ){
            (mc as MovieClip).gotoAndPlay( animation + "Out" );
            if( Controller.CURRENT_CONTROLLER != ControllerType.MOUSE && Main.ROOT.menu.currentPage.focusedMenuItem != null ){
                Main.ROOT.menu.currentPage.focusedMenuItem.getFocus();
            }
        }
        
        /// <summary>
        /// Plays the highlight and notifies the current page, which is expected to be this item's
        /// page.
        /// </summary>
        public virtual void getFocus(){
            (mc as MovieClip).gotoAndPlay( animation + "Over" );
            Main.ROOT.menu.currentPage.onMenuItemGetFocus();
        }
        
        public virtual void looseFocus(){
            (mc as MovieClip).gotoAndPlay( animation + "Out" );
        }
        
        /// <summary>
        /// Meant to follow init(), because it uses mc and, for interactive items, uic;
        /// isInteractive must not change in between. labelY is restored before the label is
        /// destroyed because the correction needs its text metrics. Listeners are removed and
        /// clickEvent is dropped before the pooled components are returned.
        /// </summary>
        public virtual void clear(){ 
            isNewFlag = false;
            isNewStrFlag = false;
            if( label != null ){
                if( label.textHeight > label.font.lineHeight){
                    labelY = labelY - (label.textHeight - label.font.lineHeight)/2;
                }
                
                label.destroy();
                label = null;
            }
            if( isInteractive ){
                uic.removeEventListener(GUIMouseEvent.CLICK, onClick);
                if( type == MenuItemType.BUTTON || type == MenuItemType.SELECT ){
                    uic.removeEventListener(GUIMouseEvent.ROLL_OVER, onRollOver);
                    uic.removeEventListener(GUIMouseEvent.ROLL_OUT, onRollOut);
                }
                clickEvent = null;
                Main.ROOT.uicPool.dispose(uic);
            }
            Main.ROOT.uicPool.dispose(mc);

            if( newMC != null ){
                newMC.destroy();
                newMC = null;
            }
        }
    }
}
