namespace Transcripted.levels
{
    using ZentaLix.DataS;
    using ZentaLix.Display;
    using System;
    using System.Collections.Generic;
    using Transcripted.bullets;
    using Transcripted.decor;
    using Transcripted.fxs;
    using Transcripted.gui;
    using Transcripted.imageEffects;
    using Transcripted.pickUps;
    using Transcripted.puzzle;
    using Transcripted.ships;
    using UnityEngine;
    using FileHelpers;


    /// <summary>
    /// Subclasses fill in the level data that the base only reads: _levelSize and _levelPadding for
    /// bounds, _lvlName, type, isPuzzleActive and _path for the puzzle, the bead colour count and
    /// train settings, drop rates and tables, and _powerUpNumKills for weapon drops. All mutable
    /// state lives in instance fields except the completion target, FLOW and the two loot tables,
    /// which are static and so shared by every level object.
    /// </summary>
    public abstract class LevelManager
    {

        //DNA puzzle ---------------------------------
        //level specific static
        public static LootTable TABLE_A = new LootTable(LootTableType.A);
        /// <summary>
        /// Static like TABLE_A, so every LevelManager instance and subclass sees the same table
        /// object.
        /// </summary>
        public static LootTable TABLE_B = new LootTable(LootTableType.B);
        /// <summary>
        /// Read-only view of the static _completionTarget; start copies it into the completion
        /// gauge's maxValue and the completion setter clamps against it.
        /// </summary>
        public static int completionTarget { get { return LevelManager._completionTarget; } }
        /// <summary>
        /// Static and protected, so a subclass that assigns it changes the target for every level
        /// until something assigns it again. With the default 1000, completion runs from 0 to 1000
        /// and checkWin fires when it reaches exactly 1000.
        /// </summary>
        protected static int _completionTarget = 1000;

        /// <summary>
        /// Static default of one unit along +x, shared by all levels; nothing in this class changes
        /// it.
        /// </summary>
        public static Vector2 FLOW = new Vector2(1f,0f); //default

        public DNA_Effect next_DNA_Effect = DNA_Effect.NONE;
        //level specific static
        public LevelType type;  // The level type. Mostly used for gamG UI. see LevelType.cs
        /// <summary>
        /// rimState and rimFade form the state machine stepped by updateRimlight: rimFade lies in
        /// 0..2, where the band below 1 drives the _mobFade float of the rim materials and the band
        /// above 1 blends the specular and background colours, and rimState tells which band is
        /// currently moving.
        /// </summary>
        public rimFadeState rimState = rimFadeState.RIMLIGHT;
        private float rimFade = 0;

        protected Vector2 _baseViewSize;
        /// <summary>
        /// Full level rectangle in level units. Avatar and opponent bullets more than
        /// Main.CULLING_MARGIN outside it, and puzzle projectiles outside it at all, are returned
        /// to their pools; the constructor also reads it once for the camera.
        /// </summary>
        protected Vector2 _levelSize;  //Dimensions of LevelIndexNode
        /// <summary>
        /// Margin kept on each side of the level; placeOpponentOnSide spawns opponents 30 units
        /// beyond the padded area and innerLevelSize subtracts it twice. Example: levelSize (1000,
        /// 800) with padding (50, 40) gives innerLevelSize (900, 720).
        /// </summary>
        protected Vector2 _levelPadding;

        public Vector2 avatarStartPos;


        public Vector2[] interestPoints; //points correspondant aux camera anchors du lvl.
        public Vector2[] interestPointsDNA; //points correspondant aux camera anchors du lvl.

        public RectBlackFrame blackFrame;


        public Vector2 baseViewSize { get { return _baseViewSize; } }
        public Vector2 levelSize { get { return _levelSize; } }
        public Vector2 levelPadding { get { return _levelPadding; } }

        /// <summary>
        ///  Taille utile du level.
        ///  i.e. levelSize - levelPadding de part et d'autre
        /// </summary>
        public Vector2 innerLevelSize { get { return _levelSize - _levelPadding * 2; } }

        /// <summary>
        /// Set by setLightMap, pushed to the AssetManager by init when present, and stopped and
        /// dropped by clear, which then unloads unused assets.
        /// </summary>
        protected Texture _lightMap; // Texture du light mapping avec les assets de la bg
        public Texture lightMap { get { return _lightMap; } }


        /// <summary>
        /// Taken from Main.ROOT.avatar in the constructor. Every hit test uses its
        /// roundColliders[0] as the player circle, offset by that collider's decal, and its
        /// shieldCollider for the shield checks.
        /// </summary>
        protected AvatarShip _avatar;   // Le vaisseau contrôlé par le joueur
        /// <summary>
        /// Non-obstacle prefabs created by addPrefab; updatePrefabs updates them and physics hits
        /// on them are resolved through prefabHash.
        /// </summary>
        public List<PrefabEntity> prefabEntities;
        /// <summary>
        /// Prefabs of type PrefabObstacle or BossPrefabObstacle. Besides the physics path, their
        /// round colliders block bullets, rays and beads, and updatePrefabs pushes the avatar out
        /// of them.
        /// </summary>
        public List<PrefabEntity> prefabObstacles;
        /// <summary>
        /// Keyed by each prefab's main GameObject. Raycast results are turned into keys with
        /// hit.collider.transform.root.gameObject, so a prefab is only found when its main object
        /// is the root of the hit collider; onPrefabHPHittingZero and the avatar bullet path remove
        /// entries as prefabs die.
        /// </summary>
        public Dictionary<GameObject, PrefabEntity> prefabHash;
        /// <summary>
        /// Every opponent-facing pass loops over these groups and walks each group from the end
        /// down, so removing the current opponent does not shift the ones still to visit. initShoot
        /// puts _bosses in as the first group and spawnBoss appends each boss's modules list.
        /// </summary>
        protected List<List<OpponentShip>> _opponentGroups; // ArrayList : possède tous les vaisseux OpponentShip créés au cours du niveau.
        /// <summary>
        /// Also group 0 of _opponentGroups, so bosses take part in every group-based hit test
        /// without a loop of their own.
        /// </summary>
        protected List<OpponentShip> _bosses;
        /// <summary>
        /// OpponentShip objects treated as solid scenery: they stop bullets without taking damage,
        /// push the avatar out in updateObstacles, and some can catch beads in testZumaCollision.
        /// </summary>
        public List<OpponentShip> obstacles; 
        public List<HackZone> hackzones;
        public List<SnareZone> snareZones;
        public List<FocusZone> focusZones;
        public List<BorderScreenEntity> borderScreenEntities;

        /// <summary>
        /// Built by initPuzzle with a single Rail. update, updateScripting and zumaOnStudy read
        /// index 0 directly, so a puzzle level needs the rail to exist before those run.
        /// </summary>
        public List<Rail> _rails_array; //puzzle
        /// <summary>
        /// Counts beads spawned at the rail origin by zumaSpawn; initPuzzle resets it.
        /// </summary>
        protected int spawnedBilleNum = 0;


        /// <summary>
        /// Created by the constructor and started by play. Its tick handler is updateScripting
        /// while the level runs and updateEndScripting once it is won or lost; update advances it
        /// every frame, and clear stops it and sets it to null.
        /// </summary>
        protected Timer _lvlTimer;  // Objet Timer de notre objet Level2 pour gérer l'appel de la méthode update.
        /// <summary>
        /// When true the GUI shows timeLeft counting down and checkLoose fails the level at zero;
        /// when false timeSpent counts up instead.
        /// </summary>
        protected bool _isLevelTimed = false;
        public bool isLevelTimed
        {
            get { return _isLevelTimed; }
            set { _isLevelTimed = value; }
        }

        /// <summary>
        /// Together with opponentFreeZ, a pool of z depths so that no two regular opponents share a
        /// depth. spawnOpponent moves a value from the free list to this one and freeZ moves it
        /// back.
        /// </summary>
        protected List<float> opponentBusyZ; // positions en z réservées par les vaisseaux en cours d'utilisations
        /// <summary>
        /// Filled by the constructor with 300 values from Main.shipDepth up to Main.shipDepth +
        /// 0.299 in steps of 0.001; spawnOpponent takes from the end, so the first opponent gets
        /// shipDepth + 0.299.
        /// </summary>
        protected List<float> opponentFreeZ; //... libres

        /// <summary>
        /// Used by updateScripting: on every second tick of a running puzzle level, while rail 0
        /// has fewer than two trains, completion drops by this value times 60. With 0.5 that is 30
        /// points lost every two ticks.
        /// </summary>
        protected float _completionDecrease = 0f;       // La quantité soustraite à _completion à chaque TimerTick. Permet de crée un challenge dynamique (plus on traine...moins de points d'avancements)
        /// <summary>
        /// Clamped into 0.._completionTarget on every write, and each write updates the GUI gauge.
        /// With a target of 1000, assigning 1200 stores 1000 and assigning -20 stores 0, which is
        /// what lets checkWin test for equality.
        /// </summary>
        public virtual float completion
        {
            get { return _completion; }
            set {
                _completion = value > 0 ? value : 0;
                _completion = _completion > _completionTarget ? _completionTarget : _completion;
                GUIManager.instance.completionRectGauge.currentValue = _completion;
            }
        }      // Un pourcentage de l'avancement dans le niveau.
        protected float _completion;

        public string lvlName {
            get { return _lvlName; }
        }  // Le nom de niveau avec lequel on l'identifie le niveau.
        /// <summary>
        /// Defaults to "#LEVEL_NONAME" in the constructor. It keys the story state lookup in start,
        /// names the ScoreManager in init and appears in the end-of-level log.
        /// </summary>
        protected string _lvlName;

        /// <summary>
        /// Has to be set before init runs for initPuzzle to build the rail. It also selects the
        /// puzzle win rule in update, the completion decay in updateScripting, rail updates in
        /// updatePuzzle, bleeding in updateEnd and rail teardown in clear.
        /// </summary>
        public bool isPuzzleActive = false; // Le niveau doit-il utiliser le plateau de DNA ?

        /// <summary>
        /// Completion per popped bead; commonZumaPop multiplies it by the bead count and by the
        /// combo level plus one.
        /// </summary>
        protected int _billeUnitCompletion = 0;     // Le pourcentage d'avancement au niveau gagné par une bille éliminée.
        /// <summary>
        /// Completion added per COMPLETION effect among the popped beads in commonZumaPop.
        /// </summary>
        protected int _billeBonusCompletion = 0;    // Le pourcentage supplémentaire appliqué en fonction du multiplieur de combo.

        /// <summary>
        /// Chance in 0..1 that a pop with combo level 0 draws from _noComboDropTable in zumaPop;
        /// 0.25 gives about one drop in four such pops.
        /// </summary>
        protected float _noComboDropRate = 0;         // Le pourcentage de chance qu'un bonus vienne à la fin du parcour d'une bille, si aucun combo a été crée.
        protected LootTable _noComboDropTable;    //table de drops annexe pour ces cas-la.

        /// <summary>
        /// Difference between the player's current research points and the value captured by start,
        /// so it counts only points earned in this level; before start runs it equals the full
        /// total.
        /// </summary>
        public int score
        {
            get { return Main.ROOT.currentAvatarConfSet.researchPoints - _startScore; }
        }   // Le score actuel du joueur.
        private int _startScore;    // Le score du joueur avant le début du niveau. (ResearchData comprise)

        public int[] end_score_rewards = { 1000, 2000, 5000, 100000 }; //utilisé pour le popup de score


        public Path _path;  // Le Path utilisé pour le puzzle.

        /// <summary>
        /// Highest colour index zumaSpawn may pick; spawned beads use indices 1 through this value
        /// of DNA_Puzzle.DNA_Color_Array.
        /// </summary>
        protected int _maxColorValue = 0;   // Le nombre correspondant à la dernière couleur possible d'une DNA
        /// <summary>
        /// This and the two train fields below are passed to the Rail constructor by initPuzzle, so
        /// they have to be set before init.
        /// </summary>
        protected int _spaceBetween = 0;    // La distance entre chaque bille dans un train.
        protected int _trainMaxSpeed = 0;   // La vitesse maximale d'un train
        protected float _trainAcceleration = 0.01f;     // La vitesse à laquelle un train accélère jusqu'à atteindre sa vitesse maximale.

        protected float _hostilesDropRate = 0f; // Similaire à drop_rate mais pour les vaisseaux hostiles seulements
        protected float hostilesDropRate
        {
            get { return _hostilesDropRate; }
        }

        //Gère la fin du level
        protected bool _isWon = false;      // Le niveau est-il gagné ?
        /// <summary>
        /// Set only by win. update uses it to switch from checking the win condition to waiting for
        /// the end, and updateScripting stops the clock once it is set.
        /// </summary>
        public bool isWon
        {
            get { return _isWon; }
        }

        /// <summary>
        /// Set by endGame or by the loss branch of update. Once true, opponents, obstacles and
        /// prefabs no longer touch the avatar, rails stop updating, and neither endGame nor the
        /// loss branch runs again.
        /// </summary>
        protected bool _isEnding = false;       // Le niveau est-il terminé ?
        public bool isEnding
        {
            get { return _isEnding; }
        }

        //Kill level
        public bool isArmageddonOn = false;

        //Gère le temps de jeu
        public int _timeLeft;       // Le temps restant (Utilisé seulement dans les niveaux avec la variable isLevelTimed à true)
        public int _timeSpent;      // Le temps écoulé (Utilisé seulement dans les niveaux avec la variable isLevelTimed à false)
        /// <summary>
        /// Reset to 0 when a win or loss swaps the timer handler, so updateEndScripting counts
        /// ticks since the end while updateScripting counts ticks since play.
        /// </summary>
        protected int _timeTicksCount;  // Le nombre de fois qu'à été appellé updateScripting
        /// <summary>
        /// Setter side effects run on every assignment: the GUI time is refreshed, a 30-second
        /// notice is shown at the camera centre when the value is exactly 30, and a click sounds
        /// for any value of 10 or less. Since updateScripting lowers it by one per tick, 30 is hit
        /// once and each of the last ticks clicks.
        /// </summary>
        public int timeLeft
        {
            get { return _timeLeft; }
            set
            {
                _timeLeft = value;
                GUIManager.instance.updateTime(_timeLeft);
                if (_timeLeft == 30)
                {
                    FX_Text fxtxt = new FX_Text();
                    fxtxt.x = Main.ROOT.camManager.camCenterX;
                    fxtxt.y = Main.ROOT.camManager.camCenterY;
                    fxtxt.init("fxtxt_30Seconds", 1f);
                }

                if (timeLeft <= 10)
                {
                    Main.ROOT.soundManager.playClick();
                }
            }
        }
        /// <summary>
        /// In timed levels the GUI already shows timeLeft, so only untimed levels push this value
        /// to it.
        /// </summary>
        public int timeSpent
        {
            get { return _timeSpent; }
            set
            {
                _timeSpent = value;
                if (!_isLevelTimed)
                {
                    GUIManager.instance.updateTime(_timeSpent);
                }
            }
        }
        /// <summary>
        /// Set by play, pause and the loss sequence in updateEndScripting; this class never reads
        /// it.
        /// </summary>
        public bool isPlaying
        {
            get;
            set;
        }


        // !!! DON'T ASK !!!
        #region pools
        public Pool<Plasma> avatarPlasmaPool;
        /// <summary>
        /// All pools here except energyBallPool and toxinRedPool are created by initShoot; those
        /// two are left null by this class, and update and clear skip them while null.
        /// </summary>
        public Pool<Missile> avatarMissilePool;
        public Pool<MissileOpponent> opponentMissilePool;
        public Pool<AvatarLaserRay> avatarRayPool;
        public Pool<OpponentLaserRay> opponentRayPool;
        public Pool<CollideBeam> aimingRayPool;
        public Pool<Plasma> opponentPlasmaPool;
        public Pool<EnergyBall> energyBallPool;
        public Pool<SplashToxinRed> toxinRedPool;
        public Pool<SplashEMP> SplashEMPPool;
        public Pool<SplashColdSpray> avatarColdSprayPool;
        /// <summary>
        /// Shared by most effects; finished entries are returned to it in updateFXs.
        /// </summary>
        public Pool<FX> fxPool;
        public Pool<FX_Sticky> fxStickyPool;
        public Pool<FX_ExplosionWave> fxExplosionPool;
        public Pool<FX_EntityToAshes> fxEntityToAshesPool;
        public Pool<FX_OneFrame> fxOneFramePool;
        /// <summary>
        /// A second Pool&lt;FX&gt; kept apart from fxPool for debris such as the splashes on
        /// BossSack1 hits.
        /// </summary>
        public Pool<FX> debrisPool;
        /// <summary>
        /// Holds the combo texts created by zumaPop; updateFXs removes each one whose _phaseNum
        /// reaches 5 and clear removes the rest, taking each out of MCManager.clipList before
        /// trueDestroy.
        /// </summary>
        public List<FX_Text> fxtextList; //doesn't use pool, possible performance issues
        /// <summary>
        /// Free-floating DNA pieces: updateDNAs draws arcs between close pairs and lets the avatar
        /// collect them, and armageddon bursts them into sparks.
        /// </summary>
        public Pool<DNA> dnaPool;
        public Pool<PickUp> pickUpPool;
        public Pool<Bubble> bubblePool;
        #endregion


        //DNAs
        private BonusManager _bonusManager;
        /// <summary>
        /// Beads in flight. launchProjectile and popProjectileAt add to it; updatePuzzle moves them
        /// and removes those that hit scenery or leave the level, and testZumaCollision removes
        /// those that are caught or inserted into a train.
        /// </summary>
        protected List<DNA_Puzzle> projectiles;    // ArrayList : possède tous les DNA_Puzzle dans la salle d'attente.
        /// <summary>
        /// Created by init; it feeds rail beads through zumaSpawn as well as projectiles. clear
        /// disposes the remaining projectiles into it before destroying it.
        /// </summary>
        public Pool<DNA_Puzzle> billePool;


        public bool isRewinding = false;        // Est-il en train de se rembobiner ?
        public bool zumaRailPaused = false;     // Le train est-t-il en pause ?
        public bool zumaRailInert = false;      // Le train est-il inerte ? :)
        public int survivalLoop = 0;

        /// <summary>
        /// Counts kills of ordinary opponents in loot; sacks, toxic mines, mitosis blobs and
        /// satellites return before the increment. initShoot resets it.
        /// </summary>
        public int numKills = 0;               // Le nombre de vaisseaux tués par le joueur.
        /// <summary>
        /// Kill counts at which loot drops a weapon pickup: each listed count triggers once, and
        /// every multiple of the last entry also triggers. With {5, 12, 20}, drops come at kills 5,
        /// 12, 20, 40, 60 and so on. If left null, loot logs an error in debug builds and drops
        /// nothing.
        /// </summary>
        protected int[] _powerUpNumKills;

        // reactions
        protected int _combo1Total = 0;
        /// <summary>
        /// Per-combo-level counters raised by zumaPop for the score screen; initStatistics sets
        /// them all back to 0.
        /// </summary>
        protected int _combo2Total = 0;
        protected int _combo3Total = 0;
        public int combo4AndOverTotal = 0;
        protected int _maxComboLevel = 0;
        public int macroShotTotal = 0;
        public bool isSuicideKilled;

        // DNA
        public int dna_critic_pop_num = 0;

        //Power Ups
        protected bool _isPowerUpLoot;



        /// <summary>
        /// Created in the constructor and stepped at the end of every update; win sets noThreatGain
        /// on it.
        /// </summary>
        public ThreatManager threatManager;

        /// <summary>
        /// Only created by init for levels that do not implement IChallengeLevel, so it may be
        /// null; commonZumaPop checks before adding a combo.
        /// </summary>
        public ScoreManager scoreManager;

        public List<BaseEntity> bulletsIgnoreList; // collections des enemies que les bullets... ignoraient.

        /// <summary>
        /// Filled by start for story levels from the saved completed flag of the level's story
        /// state.
        /// </summary>
        public bool isReplay = false;       // Est-ce le joueur rejoue le niveau ?

        /// <summary>
        /// Defaults to SoundManager.chapter1PlayList; playLevelTrackList does nothing while it is
        /// null.
        /// </summary>
        protected PlayList _levelPlayList;  // Playlist des musiques du niveau.

        /// <summary>
        /// Checked each update before checkWin, so setting it wins the level even when completion
        /// is short of the target.
        /// </summary>
        public bool forceWin;               // Force le niveau a etre gagné. Demande au jeu de passer au niveau suivant
        /// <summary>
        /// Entities flagged armageddonSurvivor that armageddon moves out of their normal lists;
        /// clearArmageddonSurvivors zeroes their HP and destroys them on the way to the next level.
        /// </summary>
        public List<BaseEntity> armageddonSurvivors;

        // constructeur
        public LevelManager()
        {
            // Runs before any subclass constructor body. The avatar, camera, GUI gauge and time
            // display are all touched here, so Main.ROOT and GUIManager.instance must already be
            // set up when a level is constructed.
            forceWin = false;
            _avatar = Main.ROOT.avatar;
            avatarStartPos = new Vector2(-1f, -1f); 
            prefabHash = new Dictionary<GameObject, PrefabEntity>();

            _lvlName = "#LEVEL_NONAME";

            _levelPadding = Vector2.zero;
            // _levelSize is read before any subclass constructor body has run, so only a value
            // given by a subclass field initializer reaches the camera here; otherwise it is zero.
            Main.ROOT.camManager.baseResolutionHeight = _levelSize.y;


            // Built but not started; play starts it, and its handler calls updateScripting on each
            // tick.
            _lvlTimer = new Timer(1f, 0);
            _lvlTimer.onTimerTick = new TimerDelegate(updateScripting);

            //Gestion des zindex.
            //Note de sécurité : Généralement, un effet est donné à un OpponentShip qui selon son evolution dans le niveau se rapproche, et l'effet n'existe que si l'objet est au premier plan. 
            opponentBusyZ = new List<float>();
            opponentFreeZ = new List<float>();
            // Builds the 300 z slots: i = 0 gives Main.shipDepth and i = 299 gives Main.shipDepth
            // + 0.299. The float counter makes i / 1000f a fractional step rather than an integer
            // division.
            for (float i = 0; i < 300; ++i)
            {
                opponentFreeZ.Add(Main.shipDepth + i / 1000f);
            }

            // Goes through the setter, which clamps and writes the GUI gauge.
            completion = 0f;
            _timeTicksCount = 0;
            _completionDecrease = 0f;
            _billeBonusCompletion = 0;
            threatManager = new ThreatManager();
            // Also through the setter; _isLevelTimed is still false at this point, so the GUI
            // shows 0.
            timeSpent = 0;
            // A virtual call from the constructor: an override runs before the subclass
            // constructor body, so it sees only fields set by initializers.
            setCompletionTextures();
            _levelPlayList = SoundManager.chapter1PlayList;
        }

        /// <summary>
        /// Called from init so the score screen counts only this level's combos, macro shots and
        /// critical pops.
        /// </summary>
        protected virtual void initStatistics()
        {
            _combo1Total = 0;
            _combo2Total = 0;
            _combo3Total = 0;
            combo4AndOverTotal = 0;
            _maxComboLevel = 0;
            macroShotTotal = 0;
            dna_critic_pop_num = 0;
        }

        /// <summary>
        /// Plays the level's playlist when one is set; start calls it last.
        /// </summary>
        protected virtual void playLevelTrackList()
        {
            if (_levelPlayList == null)
                return;
            _levelPlayList.play();
        }

        /// <summary>
        /// Order matters: the avatar conf set is loaded before _startScore is captured and the GUI
        /// gauges read it, and initShoot builds the entity lists and pools before play starts the
        /// timer that drives updateScripting. init is a separate step that start does not call.
        /// </summary>
        public virtual void start()
        {
            Main.ROOT.menu.startGameMenu();
            // The first call sets black at once; the next two fade the menu and game layers to
            // transparent over 2 seconds, and the game fade clears the fade text through hideTxt
            // when it ends.
            FadeManager.StartFade(Color.black, 0, 0, null);
            FadeManager.StartFade(new Color(0, 0, 0, 0), 2f, FadeManager.TARGET_MENU, null);
            FadeManager.StartFade(new Color(0, 0, 0, 0), 2f, FadeManager.TARGET_GAME, new SimpleDelegate(hideTxt));

            initAvatar();

            // Captured after initAvatar so that score reports only points gained from here on.
            _startScore = Main.ROOT.currentAvatarConfSet.researchPoints;
            GUIManager.instance.setGaugeFromAvatarConfSet();
            GUIManager.instance.completionRectGauge.maxValue = _completionTarget;

            Main.ROOT.camManager.resetCamPosition();
            initShoot();
            play();

            if (type == LevelType.STORY)
            {
                // Uses _lvlName as the key, so a story level's name has to be present in
                // levelStoryStates.
                isReplay = Main.ROOT.currentAvatarConfSet.levelStoryStates[_lvlName].completed;
            }

            playLevelTrackList();
        }
        /// <summary>
        /// Story levels load the player's own conf set. Any other level is cast with as to
        /// IChallengeLevel, which yields null for a level that does not implement it, and reading
        /// levelAvatarConfSet from null would throw, so non-story levels need that interface.
        /// </summary>
        protected virtual void initAvatar()
        {
            if (type == LevelType.STORY)
            {
                _avatar.loadConfSet(Main.ROOT.currentAvatarConfSet);
            }
            else
            {
                IChallengeLevel challenge = this as IChallengeLevel;
                _avatar.loadConfSet(challenge.levelAvatarConfSet);
            }
            _avatar.init();
        }
        /// <summary>
        /// Sets up what start leaves out: statistics, a ScoreManager for non-challenge levels, the
        /// bonus manager, the bead pool, the puzzle rail when isPuzzleActive is already true, and
        /// the light map if setLightMap loaded one.
        /// </summary>
        protected virtual void init()
        {
            initStatistics(); // for score screen

            if (!(this is IChallengeLevel))
            {
                scoreManager = new ScoreManager(_lvlName);
            }
            

            // Taken from the root so pickups trigger through the game-wide bonus manager.
            _bonusManager = Main.ROOT.bonusManager;
            billePool = new Pool<DNA_Puzzle>(50, 20);

            if (isPuzzleActive) { initPuzzle(); }

            if (_lightMap != null)
            {
                AssetManager.instance.setLightMap(_lightMap);
            }
        }

        /// <summary>
        /// Resets numKills and creates fresh entity lists and pools, so it must run before the
        /// first update; energyBallPool and toxinRedPool are not created here.
        /// </summary>
        protected virtual void initShoot()
        {

            numKills = 0;

            // Lists are replaced rather than cleared, so anything the old lists referenced is no
            // longer reached by this level.
            _opponentGroups = new List<List<OpponentShip>>();
            armageddonSurvivors = new List<BaseEntity>();
            obstacles = new List<OpponentShip>();
            hackzones = new List<HackZone>();
            snareZones= new List<SnareZone>();
            focusZones = new List<FocusZone>();
            borderScreenEntities = new List<BorderScreenEntity>();
            _bosses = new List<OpponentShip>();
            prefabEntities = new List<PrefabEntity>();
            prefabObstacles = new List<PrefabEntity>();
            projectiles = new List<DNA_Puzzle>();


            opponentPlasmaPool = new Pool<Plasma>(200, 50);
            opponentMissilePool = new Pool<MissileOpponent>(200, 100);
            avatarPlasmaPool = new Pool<Plasma>(20, 10);
            avatarMissilePool = new Pool<Missile>(200, 100);
            avatarRayPool = new Pool<AvatarLaserRay>(10, 10);
            opponentRayPool = new Pool<OpponentLaserRay>(10, 10);
            aimingRayPool = new Pool<CollideBeam>(10, 10);
            SplashEMPPool = new Pool<SplashEMP>(10, 10);
            avatarColdSprayPool = new Pool<SplashColdSpray>(20, 20);
            fxPool = new Pool<FX>(500, 100);
            fxStickyPool = new Pool<FX_Sticky>(50, 50);
            fxExplosionPool = new Pool<FX_ExplosionWave>(50, 50);
            fxtextList = new List<FX_Text>();
            debrisPool = new Pool<FX>(500, 100);
            fxEntityToAshesPool = new Pool<FX_EntityToAshes>(50, 50);
            fxOneFramePool = new Pool<FX_OneFrame>(50, 50);
            dnaPool = new Pool<DNA>(100, 50);
            pickUpPool = new Pool<PickUp>(50, 20);
            bubblePool = new Pool<Bubble>(300, 100);

            // Because _bosses is the same list object as group 0, clearing or emptying the groups
            // later also empties _bosses.
            _opponentGroups.Add(_bosses);
          
        }

        /// <summary>
        /// Returns without a rail when _path is null. Otherwise the path is initialised with this
        /// level before the Rail is built on it with the bead spacing, top speed and acceleration
        /// fields.
        /// </summary>
        protected virtual void initPuzzle()
        {
            if (_path == null) { return; }

            _rails_array = new List<Rail>();
            _path.nydusInit(this);
            _rails_array.Add(new Rail(this, _path, _spaceBetween, _trainMaxSpeed, _trainAcceleration));

            spawnedBilleNum = 0;
        }
        /// <summary>
        /// T's constructor has to set main, since it becomes the prefabHash key; Dictionary.Add
        /// throws if two prefabs share the same main object. Obstacle types go to prefabObstacles,
        /// everything else to prefabEntities.
        /// </summary>
        public T addPrefab<T>() where T : PrefabEntity, new()
        {
            T entity = new T();
            if (entity is PrefabObstacle || entity is BossPrefabObstacle) { prefabObstacles.Add(entity); }
            else { prefabEntities.Add(entity); }
            prefabHash.Add(entity.main, entity);
            return entity;
        }
        public virtual void setCompletionTextures()
        {
            GUIManager.instance.completionRectGauge.switchTex("levelGauge_Rect_");
        }

        /// <summary>
        /// le niveau est il gagné ? A priori utilisé seulement en interne dans la classe LevelManager
        /// </summary>
        public virtual bool checkWin()
        {
            // Equality works because the completion setter clamps to the target. With a target of
            // 1000, reaching 1000 while the avatar has HP wins; 999 does not.
            return (completion == _completionTarget && Main.ROOT.avatar.HP > 0);
        }

        /// <summary>
        /// le niveau est il perdu ? A priori utilisé seulement en interne dans la classe LevelManager
        /// </summary>
        public virtual bool checkLoose()
        {
            // HP is compared with zero exactly; in timed levels timeLeft also ends the level once
            // it reaches 0.
            return ((_avatar.HP == 0) || (_isLevelTimed && timeLeft <= 0));
        }


        /// <summary>
        /// One frame of the level. The win and loss bookkeeping comes first, then the timer tick
        /// and end animation, then every entity pass in a fixed order: zones, opponents and
        /// obstacles against the avatar, prefabs, opponent bullets and rays, the avatar and its
        /// shots, splashes, bubbles, pickups, free DNA and the puzzle, with the threat and goal
        /// managers last. updateFXs and updateRimlight are not part of it.
        /// </summary>
        public virtual void update()
        {
            // The hint button pops only once the timer has ticked more than twice.
            if (GUIManager.instance.requestHintButtonPop && _timeTicksCount > 2 )
            {
                GUIManager.instance.hint_button.pop();
                GUIManager.instance.requestHintButtonPop = false;
            }

            if (blackFrame != null)
                blackFrame.updateBorders();

            if (!_isWon)
            {

                // In a puzzle level the win also needs rail 0 to have fewer than two trains; with
                // three trains left, reaching the target keeps the level running until the rail is
                // down to one. Other levels win on the first frame the condition holds.
                if (forceWin || checkWin()) // <--- CONDITION DE VICTOIRE !!!!! CA SE PASSE ICI !!!!!
                {
                    if (isPuzzleActive)
                    {
                        if (_rails_array[0].trains_array.Count < 2)
                        {
                            win();
                        }
                    }
                    if (!isPuzzleActive)
                    {
                        win();
                    }
                }
            }
            else
            {
                // After the win, a puzzle level waits until rail 0 holds at most one train before
                // endGame, while updateEnd removes beads; other levels call endGame on the next
                // frame.
                if (isPuzzleActive)
                {
                    if (!_isEnding)
                    {
                        Rail rail = _rails_array[0];
                        if (rail.trains_array.Count <= 1) // <--- CONDITION DE VICTOIRE JEU PUZZLE !!!!! CA SE PASSE ICI  !!!!!
                        {
                            endGame();
                        }
                    }
                }
                else if (!_isEnding) endGame();
            }

            // The loss branch runs once, since it sets _isEnding itself. It removes the border
            // arrows, hides hack zone gauges, makes the avatar non-collidable and swaps the timer
            // handler, resetting the tick count that updateEndScripting uses.
            if (!_isEnding && checkLoose())
            {
                _isEnding = true;
                Main.ROOT.communicationManager.clear();
                Main.ROOT.soundManager.fadeMusicTo(0.3f, 1f, null);
                GoalManager.instance.completeAllCurrentGoals();

                // On detruit les flèches directionnelles
                for (int i = borderScreenEntities.Count - 1; i > -1; --i)
                {
                    borderScreenEntities[i].destroy();
                    borderScreenEntities.RemoveAt(i);
                }
                borderScreenEntities.Clear();

         
                for (int i = hackzones.Count - 1; i > -1; --i)
                {
                    hackzones[i]._gauge.isVisible = false;
                }
                _avatar.turnCollidableOff();


                //On change la fonction du timer pour réaliser currentEndScriptingIndex à l'endtime du timer.
                _lvlTimer.onTimerTick = new TimerDelegate(updateEndScripting);
                _timeTicksCount = 0;
            }

            // Ticked after the win and loss checks, so a handler swapped above can already fire in
            // this frame.
            _lvlTimer.update();

            // updateEnd runs every frame from the moment of winning or losing until the level is
            // cleared.
            if (_isEnding || _isWon) // <--- END !!!!! CA SE PASSE ICI !!!!!
            {
                updateEnd();
            }
            // Zones run first, so isSnared and the hack counts are settled before the avatar
            // updates later in the frame.
            updateHackZones();
            updateSnareZones();
            updateFocusZones();
            updateBorderScreenEntities();
            updateOpponentShips();
            updateObstacles();
            updatePrefabs();
           
            // Opponent shots are resolved before the avatar moves this frame; the avatar's own
            // shots after it.
            updateOpponentBulletPool<Plasma>(opponentPlasmaPool);
            updateOpponentBulletPool<MissileOpponent>(opponentMissilePool);
            updateOpponentRays();
            // energyBallPool is optional and only updated when a subclass has created it.
            if (energyBallPool != null) { updateOpponentBulletPool<EnergyBall>(energyBallPool); }

            // The avatar stops updating once its HP reaches 0, but its bullets and rays keep
            // moving.
            if (_avatar.HP > 0) { _avatar.update(); }
            updateAvatarBulletPool<Plasma>(avatarPlasmaPool);
            updateAvatarBulletPool<Missile>(avatarMissilePool);
            updateAvatarRays();

            if (toxinRedPool != null) updateSplashPool<SplashToxinRed>(toxinRedPool);
            updateSplashPool<SplashEMP>(SplashEMPPool);
            updateSplashPool<SplashColdSpray>(avatarColdSprayPool);

           
            updateBubbles();
            updateBonuses();
            updateDNAs();
            // Runs every frame even outside puzzle levels, so any projectiles still move.
            updatePuzzle();

            threatManager.update();

            GoalManager.instance.update();
        }

        protected virtual void nydusBleed()
        {
            _path.nydusBleed();
        }

        /// <summary>
        /// Order matters: grabAllBonuses triggers every pickup still on screen before armageddon
        /// destroys pickUpPool. The avatar's collideWith is replaced by PICK_UP alone, which the
        /// bullet, ray and splash tests read before touching the avatar, and its shield is
        /// refilled.
        /// </summary>
        public virtual void win()
        {
            Main.ROOT.communicationManager.clear();
            GoalManager.instance.completeAllCurrentGoals();

            Main.ROOT.soundManager.fadeMusicTo(0.3f, 1f, null);
            _isWon = true;

            grabAllBonuses();

            Main.ROOT.soundManager.playNydusGurgle();
            for (int i = hackzones.Count - 1; i > -1; --i)
            {
                hackzones[i]._gauge.isVisible = false;
            }

            threatManager.noThreatGain = true;

            // Resetting the tick count makes updateEndScripting show its popup two ticks after the
            // win.
            _lvlTimer.onTimerTick = new TimerDelegate(updateEndScripting);
            _timeTicksCount = 0;

            _avatar.collideWith = CollideType.PICK_UP;
            _avatar.currentShield = _avatar.maxShield;
            armageddon();
        }

        /// <summary>
        /// Sets the flag that stops update from calling endGame again and keeps entities from
        /// touching the avatar.
        /// </summary>
        protected virtual void endGame()
        {
            if (Debug.isDebugBuild) { Debug.Log("End Level : " + _lvlName); }
            _isEnding = true;
        }


        /// <summary>
        /// Fades both layers to opaque black over 0.2 seconds; the game fade's callback, next, runs
        /// the transition.
        /// </summary>
        public void continueToNextLevel()
        {
            Main.ROOT.menu.destroyItems();

            FadeManager.SetTxt("");
            FadeManager.StartFade(new Color(0, 0, 0, 1), 0.2f, FadeManager.TARGET_MENU, null);
            FadeManager.StartFade(new Color(0, 0, 0, 1), 0.2f, FadeManager.TARGET_GAME, new SimpleDelegate(next));
        }
        /// <summary>
        /// Survivors of armageddon are destroyed only now, so they stay visible until the fade to
        /// black is done.
        /// </summary>
        private void next()
        {
            clearArmageddonSurvivors();
            Main.ROOT.startBriefMenu();
        }

        /// <summary>
        /// Walks from the end so removing the current entry skips none; HP is zeroed before
        /// destroy.
        /// </summary>
        public void clearArmageddonSurvivors()
        {
            for (int i = armageddonSurvivors.Count - 1; i > -1; --i)
            {
                BaseEntity entity = armageddonSurvivors[i];
                entity.HP = 0;
                entity.destroy();
                armageddonSurvivors.Remove(entity);
            }
        }

        public bool truc()
        {
            return false;
        }

        /// <summary>
        /// Timer handler while the level runs. On tick 2 it checks one hint per unlocked skill,
        /// choosing the pad or mouse variant from the current controller; then it advances the
        /// clock unless the level is won, and applies the completion decay.
        /// </summary>
        protected virtual void updateScripting()
        {
            _timeTicksCount++;
            if (_timeTicksCount == 2)
            {
                if (Main.ROOT.currentAvatarConfSet.skillLevels[SkillEnum.LASER_MAX] > 0)
                {
                    if (Controller.CURRENT_CONTROLLER == ControllerType.PAD)
                    {
                        Main.ROOT.hintManager.testHint(HintNameEnum.CHANGE_WEAPON_PAD);
                    }
                    else
                    {
                        Main.ROOT.hintManager.testHint(HintNameEnum.CHANGE_WEAPON_MOUSE);
                    }
                }
                if (Main.ROOT.currentAvatarConfSet.skillLevels[SkillEnum.SHIELD_DNA_ABSORB] > 0)
                {
                    if (Controller.CURRENT_CONTROLLER == ControllerType.PAD)
                    {
                        Main.ROOT.hintManager.testHint(HintNameEnum.CUBE_RECYCLER_PAD);
                    }
                    else
                    {
                        Main.ROOT.hintManager.testHint(HintNameEnum.CUBE_RECYCLER_MOUSE);
                    }
                }
                if (Main.ROOT.currentAvatarConfSet.skillLevels[SkillEnum.EMP_MAX] > 0)
                {
                    if (Controller.CURRENT_CONTROLLER == ControllerType.PAD)
                    {
                        Main.ROOT.hintManager.testHint(HintNameEnum.EMP_PAD);
                    }
                    else
                    {
                        Main.ROOT.hintManager.testHint(HintNameEnum.EMP_MOUSE);
                    }
                }
            }



            if (!isWon)
            {
                if (isLevelTimed)
                {
                    // Clamped so the value stays at 0 or above; the setter still runs on each
                    // tick, so the GUI and the click sound fire at 0 too.
                    timeLeft = timeLeft - 1 < 0 ? 0 : timeLeft - 1;
                }
                else
                {
                    timeSpent += 1;
                }
            }
            // Even ticks only: ticks 2, 4 and 6 each remove _completionDecrease * 60, so with 0.25
            // completion falls by 15 every two ticks while rail 0 has fewer than two trains and
            // the target is not yet met.
            if (!_isWon && isPuzzleActive && _timeTicksCount % 2 == 0 && completion < _completionTarget)
            {
                if (_completionDecrease > 0 && _rails_array[0].trains_array.Count < 2 /* <--- CONDITION DE VICTOIRE JEU PUZZLE !!!!! CA SE PASSE ICI  !!!!! */)
                {
                    completion -= _completionDecrease * 60;
                }
            }
        }

        /// <summary>
        /// Bleeds the nydus and dismantles the rail in two cases: a LevelRoundDefense that is lost,
        /// or any other level that is won. A won LevelRoundDefense and a lost ordinary level skip
        /// it.
        /// </summary>
        protected virtual void updateEnd()
        {
            if (isPuzzleActive)
            {
                if ((this is LevelRoundDefense && !_isWon) || (!(this is LevelRoundDefense) && _isWon))
                {
                    nydusBleed();
                    updateRailsDestruction();
                }
            }

        }
        /// <summary>
        /// Timer handler after a win or loss, counting ticks from the reset in update or win. Tick
        /// 2 pops the failure or success message with its sound; from tick 5 a loss stops the timer
        /// and calls Main.ROOT.GameOver, while a win shows the menu overlay, fades the game to 70%
        /// black over one second and opens the score screen when that fade ends.
        /// </summary>
        protected virtual void updateEndScripting()
        {
            _timeTicksCount++; //utilisé pour saoir depuis quand le niveau est gagné.

            if (!isWon)
            {
                if (_timeTicksCount == 2)
                {
                    PopUpManager.instance.popMessage("POPUP_MESSAGE_SAMPLE_FAILED", 60, null);
                    Main.ROOT.soundManager.playPopUpLoss();
                }
                if (_timeTicksCount >= 5)
                {
                    isPlaying = false;
                    _lvlTimer.stop(); // arrete le lvlTimer;
                    Main.ROOT.GameOver(); // appele le game over global
                    return;
                }
            }
            else
            {
                if (_timeTicksCount == 2)
                {
                    PopUpManager.instance.popMessage("POPUP_MESSAGE_SAMPLE_COMPLETE", 60, null);
                    Main.ROOT.soundManager.playPopUpWin();
                }
                if (_timeTicksCount >= 5)
                {
                    Main.ROOT.menuOverlay.go.active = true;
                    FadeManager.StartFade(new Color(0, 0, 0, 0.7f), 1f, FadeManager.TARGET_GAME, new SimpleDelegate(Main.ROOT.ScreenScore));
                    _lvlTimer.stop(); // arrete le lvlTimer;
                }
            }
        }

        /// <summary>
        /// Level-wide reaction to an opponent kill, called after the opponent's own loot. Sacks,
        /// toxic mines, mitosis blobs and satellites return before numKills is raised, so they
        /// never count as kills; a satellite still drops a SATELLITE pickup at its position. Other
        /// kills raise numKills and may drop a WEAPON pickup according to _powerUpNumKills.
        /// </summary>
        public virtual PickUp loot(OpponentShip p_opponentDestroyed)
        {
            _isPowerUpLoot = false;

            if (p_opponentDestroyed is SackBlob) // pas de points d'XP pour les sacks
            {
                // onSackDestroyed is the subclass hook for sack kills; the base does nothing.
                onSackDestroyed(p_opponentDestroyed);
                _isPowerUpLoot = true;
                return null;
            }


            if (p_opponentDestroyed is ToxicMine) // les XP ne comptent pas
            {
                _isPowerUpLoot = true;
                return null;
            }

            if (p_opponentDestroyed is MitosisBlob) // les XP ne comptent pas
            {
                _isPowerUpLoot = true;
                return null;
            }

            if (p_opponentDestroyed is SatMob) // les XP ne comptent pas mais drop le tueur de gravité
            {
                _isPowerUpLoot = true;
                PickUp pu = pickUpPool.create();
                pu.init(PickUpType.SATELLITE, p_opponentDestroyed.x, p_opponentDestroyed.y, 0f, 0f, true);
                return pu; // on crée un easter egg sur

            }


            numKills++;

            // test power up leg
            if (_powerUpNumKills != null)
            {
                // Matches any listed count; several equal entries still give a single drop.
                for (int i = 0; i < _powerUpNumKills.Length; i++)
                {
                    if (numKills == _powerUpNumKills[i])
                    {
                        _isPowerUpLoot = true;
                    }
                }
                //test power up final
                if (numKills % _powerUpNumKills[_powerUpNumKills.Length - 1] == 0)
                {
                    _isPowerUpLoot = true;
                }

                // on crée un power up

                if (_isPowerUpLoot)
                {

                    PickUp pu = pickUpPool.create();
                    pu.init(PickUpType.WEAPON, p_opponentDestroyed.x, p_opponentDestroyed.y, 0f, 0f, true);
                    return pu; // on crée un powerUp de toute facon
                }

                return null;
            } 
            else
            {
                if(Debug.isDebugBuild)Debug.LogError("Aucun array de kills pour les power up défini !!!");
                return null;
            }
        }

        protected virtual void onSackDestroyed(OpponentShip p_opponentDestroyed) {

        }

        public virtual void loot(PrefabEntity p_prefabDestroyed) { }

        private void hideTxt()
        {
            FadeManager.SetTxt("");
        }

        protected void pauseScripting()
        {
            _lvlTimer.stop();
        }
        protected void playScripting()
        {
            _lvlTimer.start();
        }

        /// <summary>
        /// pause and play toggle only the script timer and isPlaying; entity updates depend on
        /// whoever calls update.
        /// </summary>
        public void pause()
        {
            pauseScripting();
            isPlaying = false;
        }

        public void play()
        {
            playScripting();
            isPlaying = true;
        }

        /// <summary>
        /// Only TOXIC beads have an effect here: 100 completion is taken away, and the setter keeps
        /// it from going below 0.
        /// </summary>
        public virtual void feedNydus(DNA_Effect p_dna_effect)
        {
            if (p_dna_effect == DNA_Effect.TOXIC)
            {
                completion -= 100;
                Main.ROOT.soundManager.playVirusImpact();
            }
        }

        /// <summary>
        /// Looks only at the first opponent of each group; for every group led by an Enzyme, rail 0
        /// starts its study animation at that enzyme's progression, so two such groups start it
        /// twice.
        /// </summary>
        public virtual void zumaOnStudy()
        {
            foreach (List<OpponentShip> oppList in _opponentGroups)
            {
                if (oppList.Count > 0)
                {
                    if (oppList[0] is Enzyme)
                    {
                        Enzyme enz = oppList[0] as Enzyme;
                        _rails_array[0].startStudyAnimation(enz.currentProgression);
                    }
                }
            }
        }

        public virtual DNA_Puzzle zumaSpawn(DNA_Color p_forbiddenColor, bool p_spawnedAtOrign)
        {
            // Index range: Random.value lies in 0..1, the product stays below _maxColorValue, the
            // cast truncates and 1 is added, so indices run 1.._maxColorValue and index 0 is never
            // picked. With _maxColorValue 4, a value of 0.5 gives 2 and a value of 1 gives 4.
            int _color_array_index = (int)(UnityEngine.Random.value * (.9999f) * _maxColorValue) + 1;
            //.9999 parce que on veut pas que math.random retourne 1, sinon on aurait parfois le retour 0 qui devient un 1


            DNA_Color _x_coulour = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue(_color_array_index);
            // Redraws until the colour differs from p_forbiddenColor.
            while (_x_coulour == p_forbiddenColor)
            {
                _color_array_index = (int)(UnityEngine.Random.value * (.9999f) * _maxColorValue) + 1;
                _x_coulour = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue(_color_array_index);
            }

            // Beads that enter at the rail origin are counted and receive the effect chosen by
            // zumaSpawnEffect; all others start with no effect.
            DNA_Puzzle newBille = billePool.create();
            if (p_spawnedAtOrign)
            {
                spawnedBilleNum++;
                newBille.init(_x_coulour, zumaSpawnEffect(), 0f, 0f);
            }
            else
            {
                newBille.init(_x_coulour, DNA_Effect.NONE, 0f, 0f);
            }

            return newBille;
        }

        /// <summary>
        /// Hook for subclasses; the base gives every origin bead no effect.
        /// </summary>
        public virtual DNA_Effect zumaSpawnEffect()
        {
            return DNA_Effect.NONE;
        }

        /// <summary>
        /// Shared bookkeeping for a pop. The combo level is capped at 4 for the statistics and
        /// completion, COMPLETION effects are counted as critical pops, and completion gains unit *
        /// beads * (combo + 1) + bonus * criticals. With unit 5, 3 beads, combo 2, bonus 10 and one
        /// critical, completion rises by 5 * 3 * 3 + 10 = 55, then is clamped by the setter.
        /// </summary>
        public virtual void commonZumaPop(int p_numBilles, List<DNA_Effect> p_dna_effects, int p_comboLevel, float p_x, float p_y)
        {
            if (p_comboLevel > 4) { p_comboLevel = 4; }

            _maxComboLevel = p_comboLevel > _maxComboLevel ? p_comboLevel : _maxComboLevel;


            if (scoreManager != null)
                scoreManager.addCombo(p_comboLevel);

            int _criticCount = 0;
            for (int _i = 0; _i < p_dna_effects.Count; _i++)
            {
                if (p_dna_effects[_i] == DNA_Effect.COMPLETION)
                {
                    dna_critic_pop_num++;
                    _criticCount++;
                }
            }

            
            completion += _billeUnitCompletion * p_numBilles * (p_comboLevel + 1) + _billeBonusCompletion * _criticCount;
            if (completion < 0)
            {
                completion = 0;
            }
        }

        public virtual void zumaPop(int p_numBilles, List<DNA_Effect> p_dna_effects, int p_comboLevel, float p_x, float p_y)
        {
            // The cap applied inside commonZumaPop only changes its own copy of p_comboLevel, so
            // the score below and the switch still see the uncapped level.
            commonZumaPop(p_numBilles, p_dna_effects, p_comboLevel, p_x, p_y);
           

            // Score grows by 25 * beads * (2 * combo + 1): 3 beads at combo 1 give 225, at combo 0
            // give 75.
            Main.ROOT.score += 25 * p_numBilles * (p_comboLevel * 2 + 1);

            PickUpType randomDrop = PickUpType.NONE;

            switch (p_comboLevel)
            {
                case 0:
                    if (UnityEngine.Random.value < _noComboDropRate)
                    {
                        randomDrop = _noComboDropTable.draw();
                    }
                    else
                    {
                        randomDrop = PickUpType.NONE;
                    }
                    break;
                case 1:
                    // Each combo level from 1 up shows its text at the camera centre, counts
                    // toward its statistic and always drops an XP pickup, XP2 for levels 1 and 2
                    // and XP3 from 3 on.
                    Main.ROOT.hintManager.testHint(HintNameEnum.CHAIN_REACTION);
                    FX_Text fxtxt1 = new FX_Text();
                    fxtextList.Add(fxtxt1);
                    fxtxt1.x = Main.ROOT.camManager.camCenterX;
                    fxtxt1.y = Main.ROOT.camManager.camCenterY;
                    fxtxt1.init("fxtxt_ComboLevel1", 1f);

                    randomDrop = PickUpType.XP2;
                    _combo1Total++;

                    break;
                case 2:
                    FX_Text fxtxt2 = new FX_Text();
                    fxtextList.Add(fxtxt2);
                    fxtxt2.x = Main.ROOT.camManager.camCenterX;
                    fxtxt2.y = Main.ROOT.camManager.camCenterY;
                    fxtxt2.init("fxtxt_ComboLevel2", 1f);

                    randomDrop = PickUpType.XP2;
                    _combo2Total++;
                    break;
                case 3:
                    FX_Text fxtxt3 = new FX_Text();
                    fxtextList.Add(fxtxt3);
                    fxtxt3.x = Main.ROOT.camManager.camCenterX;
                    fxtxt3.y = Main.ROOT.camManager.camCenterY;
                    fxtxt3.init("fxtxt_ComboLevel3", 1f);

                    randomDrop = PickUpType.XP3;
                    _combo3Total++;
                    break;
                default:
                    FX_Text fxtxt4 = new FX_Text();
                    fxtextList.Add(fxtxt4);
                    fxtxt4.x = Main.ROOT.camManager.camCenterX;
                    fxtxt4.y = Main.ROOT.camManager.camCenterY;
                    fxtxt4.init("fxtxt_ExtraReaction", 1f);


                    randomDrop = PickUpType.XP3;
                    combo4AndOverTotal++;

                    break;
            }

            // Only pops that chose a drop go on to spawn the pickup and the spark burst.
            if (randomDrop == PickUpType.NONE)
                return;
            //DNA Unknown
            PickUp pu = pickUpPool.create();
            // Each velocity component has a magnitude between 2 and 5 with a random sign, so the
            // pickup never starts at rest or straight along an axis.
            float dx = (2 + UnityEngine.Random.value * 3) * (UnityEngine.Random.value > 0.5f ? 1 : -1);
            float dy = (2 + UnityEngine.Random.value * 3) * (UnityEngine.Random.value > 0.5f ? 1 : -1);

            pu.init(randomDrop, p_x, p_y, dx, dy, true);

            // Fifty red sparks with velocity components in -6..6 and a random value between 2 and
            // 8 for the following init argument.
            for (int i = 0; i < 50; ++i)
            {
                FX fx = fxPool.create();
                fx.init("FX_RedSpark", p_x, p_y,
                        (6 - UnityEngine.Random.value * 12),
                        (6 - UnityEngine.Random.value * 12),
                        UnityEngine.Random.value * 6 + 2, 1);
                fx.z = Main.fxAdditiveDepth;

            }
        }

        /// <summary>
        /// Tears the level down in dependency order: the avatar is reset first, then opponents,
        /// obstacles, zones, prefabs, the nydus list and rails, the timer, every pool, the combo
        /// texts and projectiles, and finally the light map before unloading unused assets.
        /// Afterwards the timer is null and the pools are destroyed.
        /// </summary>
        public virtual void clear()
        {

            GUIManager.instance.completionRectGauge.clear();
            Main.ROOT.communicationManager.clear();

            Main.ROOT.screenShakes = new List<Shake>();
            Main.ROOT.camManager.noise.grainIntensityMax = 0.1f;
      
            _avatar.reset();// Must be called before destroing other entries.

            if (blackFrame != null) { blackFrame.clear(); blackFrame = null; }
         
            // Removes groups from the end. Clearing group 0 also empties _bosses, and each boss's
            // modules list is cleared the same way, so _opponentGroups ends empty.
            for (int i = _opponentGroups.Count - 1; i >= 0; --i)
            {
                List<OpponentShip> group = _opponentGroups[i];
                foreach (OpponentShip op in group)
                {
                    op.destroy();
                }
                group.Clear();
                _opponentGroups.RemoveAt(i);
            }
            for (int i = obstacles.Count - 1; i >= 0; --i)
            {
                OpponentShip op = obstacles[i];
                op.destroy();
                obstacles.RemoveAt(i);
            }


            obstacles.Clear();
            for (int i = hackzones.Count - 1; i > -1; --i) { hackzones[i].destroy(); }
            hackzones.Clear();
            for (int i = focusZones.Count - 1; i > -1; --i) { focusZones[i].destroy(); focusZones.RemoveAt(i); }
            focusZones.Clear();
            for (int i = snareZones.Count - 1; i > -1; --i) { snareZones[i].destroy(); }
            snareZones.Clear();
            bubblePool.destroy();

            int length = prefabEntities.Count;
            for (int i = length - 1; i > -1; --i) { prefabEntities[i].destroy(); }
            length = prefabObstacles.Count;
            for (int i = length - 1; i > -1; --i) { prefabObstacles[i].destroy(); }

            if (isPuzzleActive)
            {
                MovieClip nydus, nextNydus;
                // next is read before trueDestroy so the walk does not depend on the destroyed
                // clip's link.
                for (nydus = Main.ROOT.nydusList.head; nydus != null; nydus = nextNydus)
                {
                    nextNydus = nydus.next;
                    nydus.trueDestroy();
                }
                Main.ROOT.nydusList.clear();

                length = _rails_array.Count;
                // Each rail is reset and removed; _rails_array is left empty but not null.
                for (int i = length - 1; i >= 0; --i)
                {
                    Rail rail = _rails_array[i];
                    rail.reset();
                    _rails_array.RemoveAt(i);
                }
            }

            
            // The handler is cleared before the reference is dropped so the timer's delegate no
            // longer points back at this level.
            _lvlTimer.stop();
            _lvlTimer.onTimerTick = null;
            _lvlTimer = null;

            avatarPlasmaPool.destroy();
            avatarMissilePool.destroy();
            opponentPlasmaPool.destroy();
            opponentMissilePool.destroy();
            avatarRayPool.destroy();
            opponentRayPool.destroy();
            fxPool.destroy();
            fxOneFramePool.destroy();
            fxStickyPool.destroy();
            fxExplosionPool.destroy();

            debrisPool.destroy();
            fxEntityToAshesPool.destroy();

            dnaPool.destroy();
            pickUpPool.destroy();
            bubblePool.destroy();
            if (energyBallPool != null)
                energyBallPool.destroy();
            if (toxinRedPool != null)
                toxinRedPool.destroy();
            SplashEMPPool.destroy();
            avatarColdSprayPool.destroy();

            length = fxtextList.Count;
            for (int i = length - 1; i > -1; --i)
            {
                FX_Text fxtxt = fxtextList[i];
                // Combo texts are removed from MCManager.clipList by hand before trueDestroy, as
                // in updateFXs.
                MCManager.clipList.Remove(fxtxt);
                fxtxt.trueDestroy();
                fxtextList.RemoveAt(i);
            }
            fxtextList.Clear();

            // NOTE : PUZZLE
            for (int i = projectiles.Count - 1; i > -1; --i)
            {
                // Beads still in flight go back to billePool before billePool itself is destroyed.
                DNA_Puzzle puzzle = projectiles[i];
                billePool.dispose(puzzle);
                projectiles.Remove(puzzle);
            }
            billePool.destroy();

            
            bulletsIgnoreList = null;

            // A movie light map is stopped first; once all references are dropped,
            // Resources.UnloadUnusedAssets can free the loaded assets.
            if (_lightMap is MovieTexture) { (_lightMap as MovieTexture).Stop(); }
            _lightMap = null;
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Puts an opponent 30 units outside the padded play area on one side, at a random position
        /// along it: 0 above, 1 below, 2 left, 3 right. With levelSize (1000, 800) and padding (50,
        /// 40), side 1 gives y = 720 + 40 + 30 = 790 and side 3 gives x = 980; any other number
        /// throws.
        /// </summary>
        public void placeOpponentOnSide(OpponentShip p_opponent, int p_sideNum)
        {
            switch (p_sideNum)
            {
                case 0://spotTOP
                    p_opponent.x = UnityEngine.Random.value * innerLevelSize.x + levelPadding.x;
                    p_opponent.y = levelPadding.y - 30;
                    break;
                case 1:
                    p_opponent.x = UnityEngine.Random.value * innerLevelSize.x + levelPadding.x;
                    p_opponent.y = innerLevelSize.y + levelPadding.y + 30;
                    break;
                case 2:
                    p_opponent.x = levelPadding.x - 30;
                    p_opponent.y = UnityEngine.Random.value * innerLevelSize.y + levelPadding.y;
                    break;
                case 3:
                    p_opponent.x = innerLevelSize.x + levelPadding.x + 30;
                    p_opponent.y = UnityEngine.Random.value * innerLevelSize.y + levelPadding.y;
                    break;
                default:
                    throw new Exception("No such side number :" + p_sideNum);
            }
        }

        /// <summary>
        /// Adds the opponent to the given group and records that group as its parentList, then
        /// places it on a side and gives it a free z slot. The opponent is not initialised here.
        /// </summary>
        public virtual OpponentShip spawnOpponent(OpponentShip newOpponent, List<OpponentShip> p_opponentList, int startSide)
        {
            p_opponentList.Add(newOpponent);
            newOpponent.parentList = p_opponentList;

            placeOpponentOnSide(newOpponent, startSide);

            // Takes the last free slot; the value moves to opponentBusyZ until freeZ returns it.
            int index = opponentFreeZ.Count - 1;
            float z = opponentFreeZ[index];
            newOpponent.z = z;
            opponentBusyZ.Add(z);
            opponentFreeZ.RemoveAt(index);

            return newOpponent;
        }

        /// <summary>
        /// Same as the side-based overload but at an exact position; it takes a z slot the same
        /// way.
        /// </summary>
        public virtual OpponentShip spawnOpponent(OpponentShip newOpponent, List<OpponentShip> p_opponentList, float p_startX, float p_startY)
        {
            p_opponentList.Add(newOpponent);
            newOpponent.parentList = p_opponentList;

            newOpponent.x = p_startX;
            newOpponent.y = p_startY;

            int index = opponentFreeZ.Count - 1;
            float z = opponentFreeZ[index];
            newOpponent.z = z;
            opponentBusyZ.Add(z);
            opponentFreeZ.RemoveAt(index);

            return newOpponent;
        }

        /// <summary>
        /// Bosses get init here, before their modules list is registered as a new opponent group,
        /// and a fixed Main.bossDepth instead of a z slot.
        /// </summary>
        public virtual Boss spawnBoss(Boss newBoss, float p_startX, float p_startY)
        {
            _bosses.Add(newBoss);
            newBoss.init();
            _opponentGroups.Add(newBoss.modules);

            newBoss.x = p_startX;
            newBoss.y = p_startY;
            newBoss.z = Main.bossDepth;

            return newBoss;
        }

        /// <summary>
        /// Obstacles use one fixed depth just off Main.blackDecorDepth rather than a slot.
        /// </summary>
        public virtual Obstacle spawnObstacle(Obstacle newObstacle, float p_x, float p_y)
        {
            obstacles.Add(newObstacle);
            newObstacle.x = p_x;
            newObstacle.y = p_y;
            newObstacle.z = Main.blackDecorDepth + 0.01f;

            return newObstacle;
        }

        /// <summary>
        /// Snare and hack zones are only registered and placed here; updateSnareZones and
        /// updateHackZones update and remove them.
        /// </summary>
        public virtual SnareZone spawnSnareZone(SnareZone newSnareZone, float p_x, float p_y)
        {
            snareZones.Add(newSnareZone);
            newSnareZone.x = p_x;
            newSnareZone.y = p_y;
            
            return newSnareZone;
        }



        public virtual HackZone spawnHackZone(HackZone newHackZone, float p_x, float p_y)
        {
            hackzones.Add(newHackZone);
            newHackZone.x = p_x;
            newHackZone.y = p_y;

            return newHackZone;
        }

        /// <summary>
        /// Registers and initialises the arrow at a fixed point; updateBorderScreenEntities removes
        /// it when it reports isOver.
        /// </summary>
        public virtual BorderScreenEntity spawnBorderScreenEntity(BorderScreenEntity p_borderScreenEntity, float p_x, float p_y)
        {
            borderScreenEntities.Add(p_borderScreenEntity);
            p_borderScreenEntity.init(p_x, p_y);

            return p_borderScreenEntity;
        }

        /// <summary>
        /// Overload that initialises at the origin and then makes the arrow follow p_target.
        /// </summary>
        public virtual BorderScreenEntity spawnBorderScreenEntity(BorderScreenEntity p_borderScreenEntity, BaseEntity p_target)
        {
            borderScreenEntities.Add(p_borderScreenEntity);
            p_borderScreenEntity.init(0f, 0f);
            p_borderScreenEntity.follow(p_target);

            return p_borderScreenEntity;
        }

        /// <summary>
        /// Unless told otherwise, also spawns an ALERT border arrow that follows the new zone.
        /// </summary>
        public virtual FocusZone spawnFocusZone(FocusZone newFocusZone, float p_x, float p_y, int p_size, int p_duration, bool p_hasBorderArrow = true)
        {
            focusZones.Add(newFocusZone);
            newFocusZone.init(p_x, p_y, p_size, p_duration);

            if (p_hasBorderArrow)
            {
                spawnBorderScreenEntity(new BorderScreenEntity(BorderPicto.ALERT), newFocusZone);
            }

            return newFocusZone;
        }

        /// <summary>
        /// Same as spawnFocusZone but the zone follows p_target instead of sitting at a fixed
        /// point.
        /// </summary>
        public virtual FocusZone spawnFocusZoneOn(FocusZone newFocusZone, BaseEntity p_target, int p_size, int p_duration, bool p_hasBorderArrow = true)
        {
            focusZones.Add(newFocusZone);
            newFocusZone.init(0, 0, p_size, p_duration);
            newFocusZone.follow(p_target);

            if (p_hasBorderArrow)
            {
                spawnBorderScreenEntity(new BorderScreenEntity(BorderPicto.ALERT), newFocusZone);
            }

            return newFocusZone;
        }

        /// <summary>
        /// Only values found in opponentBusyZ are returned, so freeing the same z twice or freeing
        /// an unknown depth changes nothing. Exact float comparison works because the value handed
        /// out is stored unchanged.
        /// </summary>
        public void freeZ(float p_z)
        {
            if (opponentBusyZ.Contains(p_z))
            {
                opponentBusyZ.Remove(p_z);
                opponentFreeZ.Add(p_z);
            }
        }
        
        /// <summary>
        /// Moves every avatar bullet of one pool and resolves at most one hit per bullet per frame.
        /// After culling it tests prefab obstacles, then obstacle ships, then opponent groups, then
        /// a physics raycast into the scene; each stage runs only while the bullet is still
        /// collidable, a hit clears that flag, and any bullet left non-collidable is returned to
        /// the pool.
        /// </summary>
        private void updateAvatarBulletPool<T>(Pool<T> bulletPool) where T : BaseBullet<T>, INodeListable<T>, new() {
            int radius, currentx, currenty, x, y;
            RaycastHit hit;
            Vector3 rayDir = new Vector3(0,0,1);
            GameObject target = null;

            T bullet = bulletPool.head;
            while(bullet != null) {
                // next is captured before update or dispose can change the bullet's link.
                T next = bullet.next;
                bullet.update();
                radius = bullet.collideRadius;
                currentx = (int) bullet.x;
                currenty = (int) bullet.y;
                // Positions are truncated to int. A bullet more than CULLING_MARGIN outside the
                // level rectangle is disposed without any hit test.
                if (currentx < -Main.CULLING_MARGIN || currentx > levelSize.x + Main.CULLING_MARGIN || currenty < -Main.CULLING_MARGIN || currenty > levelSize.y + Main.CULLING_MARGIN) {
                    bulletPool.dispose(bullet);
                    bullet = next;
                    continue;
                }

                //collision check against obstacles.
                if(bullet.collidable) {
                    bool hitObstacle = false;
                    foreach(PrefabEntity prefab in prefabObstacles) {
                        if (prefab.roundColliders == null) { continue; }
                        // Both masks have to agree: the bullet's collideWith must share a bit with
                        // the prefab's collideTypes, and the prefab's collideWith must include
                        // BULLET.
                        if ((bullet.collideWith & prefab.collideTypes) <= 0 || (prefab.collideWith & CollideType.BULLET) != CollideType.BULLET) { continue; }
                        if (bullet.ignoredPrefabs != null && bullet.ignoredPrefabs.Contains(prefab)) { continue; }
                    
                        foreach(RoundCollider collider in prefab.roundColliders) {
                            BossPrefabObstacle bossPrefab = prefab as BossPrefabObstacle;
                            if(bossPrefab != null) {
                                // Boss prefab colliders sit relative to the boss as well as the
                                // prefab, so the boss position is added.
                                x = (int)(bossPrefab.x + bossPrefab.boss.x + collider.decal.x);
                                y = (int)(bossPrefab.y + bossPrefab.boss.y + collider.decal.y);
                            } else {
                                x = (int)(prefab.x + collider.decal.x);
                                y = (int)(prefab.y + collider.decal.y);
                            }
                            // Circle overlap without a square root: radii 10 and 5 with centres 12
                            // apart give 225 > 144, a hit; centres 16 apart give 225 against 256,
                            // a miss.
                            if ((collider.radius + radius) * (collider.radius + radius) > (x - currentx) * (x - currentx) + (y - currenty) * (y - currenty)) {
                                bullet.explode();
                                bullet.collidable = false;
                                // Invulnerable prefabs still stop the bullet; a boss prefab only
                                // plays its invulnerable sound.
                                if (!prefab.invulnerable) {
                                    prefab.resolveDamages(bullet.damage, bullet.x, bullet.y, false);
                                    if (prefab.HP <= 0) {
                                        onPrefabHPHittingZero(prefab);
                                    }
                                } else if(bossPrefab != null) { bossPrefab.invulnerableSFX(); }
                                hitObstacle = true;
                                break;
                            }
                        }
                        if(hitObstacle) { break; }
                    }
                }

                if(bullet.collidable) {
                    bool hitObstacle = false;
                    foreach(OpponentShip obstacle in obstacles) {
                        // Obstacle ships block the bullet without taking damage.
                        if ((bullet.collideWith & obstacle.collideTypes) <= 0 || (obstacle.collideWith & CollideType.BULLET) != CollideType.BULLET) { continue; }
                        if (bullet.ignoredShips != null && bullet.ignoredShips.Contains(obstacle)) { continue; }

                        foreach(RoundCollider collider in obstacle.roundColliders) {
                            x = (int)(obstacle.x + collider.decal.x);
                            y = (int)(obstacle.y + collider.decal.y);
                            if ((collider.radius + radius) * (collider.radius + radius) > (x - currentx) * (x - currentx) + (y - currenty) * (y - currenty)) {
                                bullet.explode();
                                bullet.collidable = false;
                                hitObstacle = true;
                                break;
                            }
                        }
                        if(hitObstacle) { break; }
                    }
                }

                if(bullet.collidable) {
                    for(int index = 0, length = _opponentGroups.Count; index < length; index++) {
                        List<OpponentShip> oppGroup = _opponentGroups[index];
                        for(int oppID = oppGroup.Count - 1; oppID > -1; oppID--) {
                            OpponentShip opponent = oppGroup[oppID];
                            bool hitOpponent = false;
                            // Opponents in the middle of depopping are ignored unless
                            // alwaysCollidable.
                            if(opponent.isDepop && !opponent.alwaysCollidable) { continue; }
                            if ((bullet.collideWith & opponent.collideTypes) <= 0 || (opponent.collideWith & CollideType.BULLET) != CollideType.BULLET) { continue; }

                            foreach(RoundCollider collider in opponent.roundColliders) {
                                x = (int)(opponent.x + collider.decal.x);
                                y = (int)(opponent.y + collider.decal.y);
                                if((collider.radius + radius) * (collider.radius + radius) > (x - currentx) * (x - currentx) + (y - currenty) * (y - currenty)) {
                                    // Invulnerable opponents absorb the bullet without damage.
                                    // Splash debris is spawned only for BossSack1 hits.
                                    if (!opponent.invulnerable) {
                                        if(opponent is BossSack1) {
                                            FX debris = debrisPool.create();
                                            float size = UnityEngine.Random.value * 5 + 1;
                                            float sliceVX = UnityEngine.Random.value * 10;
                                            float sliceVY = UnityEngine.Random.value * 20 - 10;
                                            debris.init("FX_WhiteSplash", currentx, currenty, sliceVX, sliceVY, size, 1f);
                                            debris.color = new Color(0,0.5f,1f);
                                            debris.rotation = UnityEngine.Random.value * 360;
                                            debris.z = Main.fxAdditiveDepth;
                                        }
                                        opponent.resolveDamages(bullet.damage, bullet.x, bullet.y, false);
                                        if(opponent.HP <= 0) {
                                            opponent.explodeSFX();
                                            // Opponents that can depop are only flagged and stay
                                            // in their group; others drop their own loot, are
                                            // destroyed, pass through the level loot for kill
                                            // counting and power-ups, and leave the group.
                                            if (!opponent.canDepop) {
                                                opponent.loot();
                                                opponent.destroy();
                                                loot(opponent);
                                                oppGroup.Remove(opponent);
                                            } else {
                                                opponent.isDepop = true;
                                            }
                                        }
                                    }
                                    bullet.explode();
                                    bullet.collidable = false;
                                    hitOpponent = true;
                                    break;
                                }
                            }
                            if (hitOpponent) { break; }
                        }
                    }
                }

                //collision check against unity physics
                if(bullet.collidable && Physics.Raycast(new Vector3(bullet.clip.go.transform.position.x,bullet.clip.go.transform.position.y,-100), rayDir, out hit)) {
                    // The ray starts at z = -100 at the bullet clip's world position and points
                    // along +z, and the root object of the hit collider serves as the key.
                    target = hit.collider.transform.root.gameObject;
                    if ((target.layer & Main.collisionLayerMask) > 0) {
                        bullet.explode();
                        bullet.collidable = false;

                        // Prefabs found through prefabHash take damage; a dead one is dropped from
                        // prefabEntities and the hash directly rather than through
                        // onPrefabHPHittingZero.
                        if(prefabHash.ContainsKey(target)) {
                            PrefabEntity entity = prefabHash[target];
                            if (!entity.invulnerable) {
                                entity.resolveDamages(bullet.damage, bullet.x, bullet.y, false);
                                if (entity.HP <= 0) {
                                    Main.ROOT.soundManager.playMonsterPlop();
                                    if (!entity.canDepop) {
                                        prefabEntities.Remove(entity);
                                        prefabHash.Remove(target);
                                        entity.destroy();
                                    } else {
                                        entity.isDepop = true;
                                    }
                                }
                            }
                        }
                    }
                }
                if(!bullet.collidable) { bulletPool.dispose(bullet); }
                bullet = next;
            }
        }

        /// <summary>
        /// Tests a ray segment from the ray's origin to its impactPoint against a circle whose
        /// radius is the collider's plus half the ray's width. The perpendicular distance is the
        /// cross product divided by p_rayLength; when it is within the radius, either the
        /// projection parameter lies strictly between 0 and 1 or the centre lies within the radius
        /// of the impact point. Example: ray (0,0) to (100,0), collider radius 5 at (50,8), width
        /// 10: distance 8 &lt; 10, projection 0.5, a hit.
        /// </summary>
        private bool isRayCollidingWithRoundCollider<T>(T p_myRay, float p_rayLength, float p_colliderRadius, float p_colliderX, float p_colliderY) where T : BaseLaserRay<T>, new() {
            float rayFx = p_myRay.x;
            float rayFy = p_myRay.y;
            float rayTx = p_myRay.impactPoint.x;
            float rayTy = p_myRay.impactPoint.y;
            float radius;
            float rayDx = (rayTx - rayFx);
            float rayDy = (rayTy - rayFy);
            float rayC = rayDx * rayDx + rayDy * rayDy;
            float rayD = p_rayLength;
            radius = p_colliderRadius + p_myRay.rayCollideWidth / 2;
            bool collision = false;
            float rayFSpace, rayTSpace;
            // p_rayLength has to be the segment's length; the callers pass the square root of
            // rayC.
            rayFSpace = ((rayFy - p_colliderY) * rayDx - (rayFx - p_colliderX) * rayDy) / rayD;
            rayFSpace = (rayFSpace) < 0 ? -(rayFSpace) : rayFSpace;

            if (rayFSpace < radius) {
                rayTSpace = ((p_colliderX - rayFx) * rayDx + (p_colliderY - rayFy) * rayDy) / rayC;
                if (rayTSpace > 0 && rayTSpace < 1) {
                    collision = true;
                } else if ((p_colliderX - (rayTx)) * (p_colliderX - (rayTx)) + (p_colliderY - (rayTy)) * (p_colliderY - (rayTy)) < radius * radius) {
                    collision = true;
                }
            }
            return collision;
        }

        /// <summary>
        /// Each avatar ray is updated, leaves an impact FX every frame, and while collidable
        /// damages every opponent it crosses (one collider each), every prefab obstacle it crosses,
        /// and every prefab found by a physics ray cast within its length. Inactive rays are
        /// disposed.
        /// </summary>
        private void updateAvatarRays() {

            int x, y;
            List<OpponentShip> g;
            int i, j;
            AvatarLaserRay myRay = avatarRayPool.head;
            AvatarLaserRay nextRay;
            Vector3 rayDir = new Vector3(0f, 0f, 1f);

            while (myRay != null) {
                nextRay = myRay.next;
                myRay.update();
                FX fxAvatar = fxPool.create();
                fxAvatar.init("FX_blueimpactQuick", myRay.impactPoint.x, myRay.impactPoint.y, 0, 0, 0, 1);
                fxAvatar.z = Main.fxAdditiveDepth;

                if (myRay.collidable) {
                    float rayFx = myRay.x;
                    float rayFy = myRay.y;
                    float rayTx = myRay.impactPoint.x;
                    float rayTy = myRay.impactPoint.y;
                    float rayDx = rayTx - rayFx;
                    float rayDy = rayTy - rayFy;
                    float rayC = rayDx * rayDx + rayDy * rayDy;
                    float rayD = (float)Mathf.Sqrt(rayC);

                    // Unlike bullets, a ray is not consumed by a hit, so the loops carry on past
                    // each opponent hit.
                    for(i = 0, j = _opponentGroups.Count; i < j; i++) {
                        g = _opponentGroups[i];
                        for(int gi = g.Count - 1; gi > -1; gi--) {
                            OpponentShip opponent = g[gi];
                            if(opponent.isDepop && !opponent.alwaysCollidable) { continue; }
                            if (((int) myRay.collideWith & (int) opponent.collideTypes) <= 0 || (opponent.collideWith & CollideType.RAY) != CollideType.RAY) { continue; }
                            bool collision = false;
                            foreach(RoundCollider collider in opponent.roundColliders) {
                                x = (int)(opponent.x + collider.decal.x);
                                y = (int)(opponent.y + collider.decal.y);
                                collision = isRayCollidingWithRoundCollider(myRay, rayD, collider.radius, x, y);
                                if(collision) {
                                    if (opponent.invulnerable) {
                                        break;
                                    }
                                    if(opponent is BossSack1) {
                                        FX debris = debrisPool.create();
                                        float size = UnityEngine.Random.value * 5 + 1;
                                        float sliceVX = UnityEngine.Random.value * 10;
                                        float sliceVY = UnityEngine.Random.value * 20 - 10;
                                        debris.init("FX_WhiteSplash", x, y, sliceVX, sliceVY, size, 1f);
                                        debris.color = new Color(0,0.5f,1f);
                                        debris.rotation = UnityEngine.Random.value * 360;
                                        debris.z = Main.fxAdditiveDepth;
                                    }
                                    if (myRay.damage != null) {
                                        opponent.resolveDamages(myRay.damage, opponent.x, opponent.y, false);
                                    }
                                    if (opponent.HP > 0) {
                                        break;
                                    } else {
                                        opponent.explodeSFX();
                                        if (!opponent.canDepop)
                                        {
                                            opponent.loot();
                                            opponent.destroy();
                                            loot(opponent);
                                            g.Remove(opponent);
                                            break;
                                        }
                                        else
                                        {
                                            opponent.isDepop = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    foreach(PrefabEntity e in prefabObstacles) {
                        if (e.roundColliders == null) { continue; }
                        if (((int) myRay.collideWith & (int) e.collideTypes) <= 0 || (e.collideWith & CollideType.RAY) != CollideType.RAY) { continue; }
                        foreach(RoundCollider collider in e.roundColliders) {
                            BossPrefabObstacle bossE = e as BossPrefabObstacle;
                            if(bossE != null) {
                                x = (int)(bossE.x + bossE.boss.x + collider.decal.x);
                                y = (int)(bossE.y + bossE.boss.y + collider.decal.y);
                            } else {
                                x = (int)(e.x + collider.decal.x);
                                y = (int)(e.y + collider.decal.y);
                            }
                            bool collision = isRayCollidingWithRoundCollider(myRay, rayD, collider.radius, x, y);
                            if (collision) {
                                if (e.invulnerable) {
                                    break;
                                }
                                if (myRay.damage != null) {
                                    e.resolveDamages(myRay.damage, e.x, e.y, false);
                                }
                                if (e.HP <= 0) {
                                    onPrefabHPHittingZero(e);
                                }
                                break;
                            }
                        }
                    }
                }
                if (myRay.collidable) {
                    Vector3 rayPos = new Vector3(myRay.container.go.transform.position.x, myRay.container.go.transform.position.y, Main.shipDepth);
                    // Direction toward the far point in level coordinates, with y negated for the
                    // physics query.
                    rayDir = new Vector3((myRay.farX - myRay.x),- (myRay.farY - myRay.y), 0f);
                    List<PrefabEntity> checkedPrefabs = new List<PrefabEntity>();
                    RaycastHit[] hits = Physics.RaycastAll(rayPos, rayDir, Main.collisionLayerMask);
                    if(hits.Length > 0) {
                        foreach(RaycastHit hit in hits) {
                            // Hits beyond the ray's length and hits on the avatar's own sphere are
                            // skipped, and each prefab is collected once so it takes damage once
                            // per frame.
                            if (hit.distance > myRay.rayLength) { continue; }
                            if(hit.collider == _avatar.sphereCollider) { continue; }
                            GameObject obj = hit.collider.transform.root.gameObject;
                            if(prefabHash.ContainsKey(obj) && !checkedPrefabs.Contains(prefabHash[obj])) {
                                checkedPrefabs.Add(prefabHash[obj]);
                            }
                        }
                    }

                    foreach(PrefabEntity prefab in checkedPrefabs) {
                        if (!prefab.invulnerable) {
                            if (myRay.damage != null)
                            {
                                prefab.resolveDamages(myRay.damage, myRay.impactPoint.x, myRay.impactPoint.y, false);
                            }
                            if (prefab.HP <= 0 && !prefab.isDepop) {
                                onPrefabHPHittingZero(prefab);
                            }
                        }
                    }
                    checkedPrefabs.Clear();
                }

                if (!myRay.active) {
                    avatarRayPool.dispose(myRay);
                }
                myRay = nextRay;
            }
        }

        /// <summary>
        /// Tests every opponent ray against the avatar's collider centre, computed once. The ray
        /// itself is tested when its masks allow; otherwise its collideBeam is tried. The shield
        /// radius replaces the body radius when the shield applies, and damage is flagged as shield
        /// damage when a shield collider exists and has charge.
        /// </summary>
        private void updateOpponentRays() {

            RoundCollider playerCollider = _avatar.roundColliders[0];// Replace by Avatar rounds colliders at some point
            RoundCollider shieldCollider = _avatar.shieldCollider;
            int currentx = (int)(_avatar.x + playerCollider.decal.x);
            int currenty = (int)(_avatar.y + playerCollider.decal.y);

            OpponentLaserRay myRay = opponentRayPool.head;
            OpponentLaserRay nextRay;

            while (myRay != null) {
                nextRay = myRay.next;
                CollideBeam collideBeam = myRay.collideBeam;
                myRay.update();
                if (myRay.collidable && (myRay.collideWith & _avatar.collideTypes) > 0 && (_avatar.collideWith & CollideType.RAY) > 0) {
                    float rayFx = myRay.x;
                    float rayFy = myRay.y;
                    float rayTx = myRay.impactPoint.x;
                    float rayTy = myRay.impactPoint.y;
                    float radius, rayDx = rayTx - rayFx;
                    float rayDy = rayTy - rayFy;
                    float rayC = rayDx * rayDx + rayDy * rayDy;
                    float rayD = (float)Mathf.Sqrt(rayC);
                    // Bit 64 of the avatar's collideTypes also selects the shield radius, even
                    // with no shield charge.
                    if (((int) _avatar.collideTypes & 64) > 0 || (_avatar.currentShield > 0 && shieldCollider != null)) {
                        radius = shieldCollider.radius;
                    } else {
                        radius = playerCollider.radius;
                    }
                    bool collision = isRayCollidingWithRoundCollider(myRay, rayD, radius, currentx, currenty);
                    if (collision) {
                        if (shieldCollider != null && _avatar.currentShield > 0) {
                            if (myRay.damage != null) {
                                _avatar.resolveDamages(myRay.damage, myRay.impactPoint.x, myRay.impactPoint.y, true);
                            }
                        } else {
                            if (myRay.damage != null) {
                                _avatar.resolveDamages(myRay.damage, myRay.impactPoint.x, myRay.impactPoint.y, false);
                            }
                        }
                    }
                } else if (collideBeam.collidable && (collideBeam.collideWith & _avatar.collideTypes) > 0 && (_avatar.collideWith & CollideType.RAY) == CollideType.RAY) {
                    float rayFx = collideBeam.x;
                    float rayFy = collideBeam.y;
                    float rayTx = collideBeam.impactPoint.x;
                    float rayTy = collideBeam.impactPoint.y;
                    float radius, rayDx = rayTx - rayFx;
                    float rayDy = rayTy - rayFy;
                    float rayC = rayDx * rayDx + rayDy * rayDy;
                    float rayD = (float)System.Math.Sqrt(rayC);
                    // For the beam, the shield radius is used only when the beam itself can hit
                    // SHIELD and the shield is charged.
                    if ((collideBeam.collideWith & CollideType.SHIELD) == CollideType.SHIELD && (shieldCollider != null) && (_avatar.currentShield > 0)) {
                        radius = shieldCollider.radius;
                    } else {
                        radius = playerCollider.radius;
                    }
                    bool collision = isRayCollidingWithRoundCollider(myRay, rayD, radius, currentx, currenty);
                    if (collision) {
                        if (shieldCollider != null && _avatar.currentShield > 0) {
                            if (collideBeam.damage != null) {
                                _avatar.resolveDamages(collideBeam.damage, collideBeam.impactPoint.x, collideBeam.impactPoint.y, true);
                            }
                        } else {
                            if (collideBeam.damage != null) {
                                _avatar.resolveDamages(collideBeam.damage, collideBeam.impactPoint.x, collideBeam.impactPoint.y, false);
                            }
                        }
                    }
                }
                if (!myRay.active) {
                    opponentRayPool.dispose(myRay);
                }
                myRay = nextRay;
            }
        }

        /// <summary>
        /// Boss prefab obstacles explode once, guarded by didExplode, and stay in their lists.
        /// Others play the plop sound and either start depopping or are removed from their list and
        /// prefabHash and destroyed.
        /// </summary>
        private void onPrefabHPHittingZero(PrefabEntity prefab) {
            if(prefab is BossPrefabObstacle) {
                if ((prefab as BossPrefabObstacle).didExplode) { return; }
                (prefab as BossPrefabObstacle).explode();
                return;
            }
            Main.ROOT.soundManager.playMonsterPlop();
            if (!prefab.canDepop) {
                if (prefab is BossPrefabObstacle || prefab is PrefabObstacle) {
                    prefabObstacles.Remove(prefab);
                } else {
                    prefabEntities.Remove(prefab);
                }
                prefabHash.Remove(prefab.main);
                prefab.destroy();
            } else {
                prefab.isDepop = true;
            }
        }

        /// <summary>
        /// For each splash, every frame: damages the avatar if it overlaps, damages every
        /// overlapping opponent and boss prefab, then sphere-casts into the scene and damages each
        /// physics prefab found. A splash is not used up by hits; it is disposed only when its own
        /// update reports isOver, so anything inside it is hit every frame.
        /// </summary>
        private void updateSplashPool<T>(Pool<T> p_splashPool) where T : BaseSplash<T>, INodeListable<T>, new() {
            RoundCollider playerCollider = _avatar.roundColliders[0];// Replace by Avatar rounds colliders at some point
            RoundCollider shieldCollider = _avatar.shieldCollider;
            int avatarX = (int)(_avatar.x + playerCollider.decal.x);
            int avatarY = (int)(_avatar.y + playerCollider.decal.y);

            int radius, x, y, splashX, splashY, i, j;
            List<OpponentShip> g;
            Vector3 rayDir = new Vector3(0f, 0f, 1f);

            T splash = p_splashPool.head;
            T next;

            while (splash != null) {
                next = splash.next;
                splashX = (int)splash.x;
                splashY = (int)splash.y;
                radius = splash.collideRadius;

                if((splash.collideWith & _avatar.collideTypes) > 0 && (_avatar.collideWith & CollideType.SPLASH) == CollideType.SPLASH) {
                    // The shield path needs bit 32 in the splash's collideWith, a shield collider
                    // and shield charge; otherwise the body circle is tested.
                    if(((int)splash.collideWith & 32) > 0 && (shieldCollider != null) && _avatar.currentShield > 0) {
                        if((shieldCollider.radius + radius) * (shieldCollider.radius + radius) > (avatarX - splashX) * (avatarX - splashX) + (avatarY - splashY) * (avatarY - splashY)) {
                            // The impact point is clamped onto the shield circle: a splash 50
                            // units to the right of the avatar with a 30-unit shield reports the
                            // hit at avatar + (30, 0).
                            Vector3 vec = Vector3.ClampMagnitude(new Vector3(splash.x - _avatar.x, splash.y - _avatar.y, 0), shieldCollider.radius);
                            _avatar.resolveDamages(splash.damage, _avatar.x + vec.x, _avatar.y + vec.y, true);
                        }
                    } else if ((playerCollider.radius + radius) * (playerCollider.radius + radius) > (avatarX - splashX) * (avatarX - splashX) + (avatarY - splashY) * (avatarY - splashY)) {
                        _avatar.resolveDamages(splash.damage, avatarX, avatarY, false);
                    }
                }

                i = 0;
                j = _opponentGroups.Count;
                // Only the first kill per splash per frame plays an explosion sound, so a large
                // splash does not stack sounds.
                bool splashSoundAlreadyPlayed = false;
                for(i = 0; i < j; i++) {
                    g = _opponentGroups[i];
                    for(int ii = g.Count - 1; ii > -1; ii--) {
                        OpponentShip opponent = g[ii];
                        if ((splash.collideWith & opponent.collideTypes) <= 0 || (opponent.collideWith & CollideType.SPLASH) != CollideType.SPLASH) { continue; }

                        foreach(RoundCollider collider in opponent.roundColliders) {
                            x = (int)(opponent.x + collider.decal.x);
                            y = (int)(opponent.y + collider.decal.y);
                            if((collider.radius + radius) * (collider.radius + radius) > (x - splashX) * (x - splashX) + (y - splashY) * (y - splashY)) {
                                Vector3 vec = Vector3.ClampMagnitude(new Vector3(splash.x - x, splash.y - y, 0), collider.radius);
                                opponent.resolveDamages(splash.damage, x + vec.x, y + vec.y, false);
                                if (opponent.HP <= 0) {
                                    if (!splashSoundAlreadyPlayed) {
                                        opponent.explodeSFX();
                                        splashSoundAlreadyPlayed = true;
                                    }
                                    if (!opponent.canDepop) {
                                        loot(opponent);
                                        opponent.destroy();
                                        g.RemoveAt(ii);
                                    } else {
                                        opponent.isDepop = true;
                                    }
                                    break;
                                }
                                break;
                            }
                        }
                    }
                }
                // Only BossPrefabObstacle entries are tested here; plain prefab obstacles are
                // reached by the sphere cast below.
                foreach(PrefabEntity prefab in prefabObstacles) {
                    BossPrefabObstacle bossPrefab = prefab as BossPrefabObstacle;
                    if(bossPrefab == null || bossPrefab.roundColliders == null) { continue; }
                    if ((splash.collideWith & bossPrefab.collideTypes) <= 0 || (bossPrefab.collideWith & CollideType.SPLASH) != CollideType.SPLASH) { continue; }
                    foreach(RoundCollider collider in bossPrefab.roundColliders) {
                        x = (int)(bossPrefab.x + bossPrefab.boss.x + collider.decal.x);
                        y = (int)(bossPrefab.y + bossPrefab.boss.y + collider.decal.y);
                        if((collider.radius + radius) * (collider.radius + radius) > (x - splashX) * (x - splashX) + (y - splashY) * (y - splashY)) {
                            if (prefab.invulnerable) { break; }
                            Vector3 vec = Vector3.ClampMagnitude(new Vector3(splash.x - x, splash.y - y, 0), collider.radius);
                            bossPrefab.resolveDamages(splash.damage, x + vec.x, y + vec.y, false);
                            if (bossPrefab.HP <= 0) {
                                onPrefabHPHittingZero(bossPrefab);
                            }
                            break;
                        }
                    }
                }
                Vector3 rayPos = new Vector3(splash.go.transform.position.x, splash.go.transform.position.y, -100);
                // The cast starts at z = -100 along +z with the splash radius;
                // PrefabEntity.collideHash maps each hit collider to its prefab and the list keeps
                // each prefab once.
                RaycastHit[] hits = Physics.SphereCastAll(rayPos, splash.collideRadius, rayDir, Main.collisionLayerMask);
                if(hits.Length > 0) {
                    List<PrefabEntity> collided = new List<PrefabEntity>();
                    foreach(RaycastHit hit in hits) {
                        if(PrefabEntity.collideHash.ContainsKey(hit.collider)) {
                            PrefabEntity prefab = PrefabEntity.collideHash[hit.collider] as PrefabEntity;
                            if(!collided.Contains(prefab)) {
                                collided.Add(prefab);
                            }
                        }
                    }
                    foreach(PrefabEntity prefab in collided) {
                        prefab.resolveDamages(splash.damage, prefab.x, prefab.y, false);
                        if (prefab.HP <= 0 && !prefab.isDepop) {
                            if (!splashSoundAlreadyPlayed) {
                                Main.ROOT.soundManager.playMonsterPlop();
                            }
                            splashSoundAlreadyPlayed = true;
                            onPrefabHPHittingZero(prefab);
                        }
                    }
                }

                splash.update();
                if(splash.isOver) {
                    p_splashPool.dispose(splash);
                }
                splash = next;
            }
        }

        /// <summary>
        /// Update then remove finished zones, walking from the end so RemoveAt keeps the rest in
        /// place.
        /// </summary>
        private void updateFocusZones() {
            for(int i = focusZones.Count - 1; i > -1; i--) {
                FocusZone focusZone = focusZones[i];
                focusZone.update();
                if(focusZone.isOver) {
                    focusZone.destroy();
                    focusZones.RemoveAt(i);
                }
            }
        }

        private void updateBorderScreenEntities() {
            for (int i = borderScreenEntities.Count - 1; i > -1; i--) {
                BorderScreenEntity borderScreenEntity = borderScreenEntities[i];
                borderScreenEntity.update();
                if (borderScreenEntity.isOver) {
                    borderScreenEntity.destroy();
                    borderScreenEntities.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// isSnared is cleared each frame and set again when the avatar's position, not its
        /// collider centre, lies strictly inside any zone's radius.
        /// </summary>
        private void updateSnareZones() {
            _avatar.isSnared = false;
            for(int i = snareZones.Count - 1; i > -1; i--) {
                SnareZone snareZone = snareZones[i];
                if ((_avatar.x - snareZone.x) * (_avatar.x - snareZone.x) + (_avatar.y - snareZone.y) * (_avatar.y - snareZone.y) < (snareZone.radius * snareZone.radius)) {
                    _avatar.isSnared = true;
                }
                snareZone.update();
                if(snareZone.isOver) {
                    snareZone.destroy();
                    snareZones.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Runs a tug of war on each hack zone. avatarAccel is the avatar's hacking speed when it
        /// is inside one of the zone's circles; opponentsAccel adds the zone's hackerSpeed for each
        /// opponent inside. isDisputedBy tells which side currentFrameCount is counting for and
        /// isControlledBy who holds the zone; the other side pushes the count down, and when it
        /// would fall to 0 or below it is reset and the dispute may change hands.
        /// </summary>
        private void updateHackZones() {
            for(int i = hackzones.Count - 1; i > -1; i--) {
                HackZone hackzone = hackzones[i];
                RoundCollider playerCollider = _avatar.roundColliders[0];// Replace by Avatar rounds colliders at some point
                float avatarAccel = 0f, opponentsAccel = 0f, malus = 0f;
                int x, y, avatarX, avatarY, opponentX, opponentY;
                avatarX = (int)(_avatar.x + playerCollider.decal.x);
                avatarY = (int)(_avatar.y + playerCollider.decal.y);
                bool avatarCollided = false, opponentCollided = false;

                //Avatar hacks a hackzone
                if (((int)hackzone.collideWith & (int)_avatar.collideTypes) > 0 && ((int)_avatar.collideWith & (int)hackzone.collideTypes) > 0 || hackzone.alwaysCollidable) {
                    // The mask pair above is bypassed when the zone is alwaysCollidable, since &&
                    // binds tighter than ||. The avatar counts once even when inside several
                    // circles.
                    foreach (RoundCollider collider in hackzone.roundColliders) {
                        x = (int)(hackzone.x + collider.decal.x);
                        y = (int)(hackzone.y + collider.decal.y);
                        if (collider.radius * collider.radius > (x - avatarX)*(x-avatarX) + (y-avatarY)*(y-avatarY)) {
                            avatarAccel += _avatar.hacking_speed;
                            avatarCollided = true;
                            break;
                        }
                    }
                }

                //Enemy hacks a hackzone
                if (!hackzone.avatarOnly) {
                    // Opponents are tested by their position without a collider offset, and each
                    // one inside adds hackerSpeed once.
                    for (int opGroupIndex = 0, opGroupCount = _opponentGroups.Count; opGroupIndex < opGroupCount; opGroupIndex++) {
                        List<OpponentShip> opponentGroup = _opponentGroups[opGroupIndex];
                        for (int opIndex = opponentGroup.Count - 1; opIndex > -1; opIndex--) {
                            OpponentShip opponent = opponentGroup[opIndex];
                            if (((int)hackzone.collideWith & (int)opponent.collideTypes) > 0 && ((int)opponent.collideWith & (int)hackzone.collideTypes) > 0 || hackzone.alwaysCollidable) {
                                opponentX = (int)opponent.x;
                                opponentY = (int)opponent.y;
                                foreach (RoundCollider collider in hackzone.roundColliders) {
                                    x = (int)(hackzone.x + collider.decal.x);
                                    y = (int)(hackzone.y + collider.decal.y);
                                    if (collider.radius * collider.radius > (x - opponentX)*(x - opponentX) + (y - opponentY)*(y - opponentY)) {
                                        opponentsAccel += hackzone.hackerSpeed;
                                        opponentCollided = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                //Hackzone activation depending on status of hackzone
                if(hackzone.isDisputedBy == HackZoneState.AVATAR) {
                    // While the avatar disputes, malus adds loseSpeed when the avatar is outside a
                    // zone it does not control, and subtracts it when no opponent contests a zone
                    // it controls. Example: count 10, avatar absent, two opponents at hackerSpeed
                    // 2, loseSpeed 1: 10 - 4 - 1 = 5; next frame 5 - 5 is not above 0, so the
                    // count resets to 0 and the dispute passes to OPPONENT.
                    if (!avatarCollided && hackzone.isControlledBy != HackZoneState.AVATAR) {
                        malus += hackzone.loseSpeed;
                    } else if (!opponentCollided && hackzone.isControlledBy == HackZoneState.AVATAR) {
                        malus -= hackzone.loseSpeed;
                    }

                    if(hackzone.currentFrameCount + (avatarAccel - opponentsAccel - malus) > 0) {
                        hackzone.currentFrameCount += avatarAccel - opponentsAccel - malus; //A changer en fonction des upgrades
                    } else {
                        hackzone.currentFrameCount = 0;
                        if (opponentCollided || hackzone.isControlledBy == HackZoneState.OPPONENT) {
                            hackzone.isDisputedBy = HackZoneState.OPPONENT;
                        } else if(hackzone.isControlledBy != HackZoneState.AVATAR) {
                            hackzone.isDisputedBy = HackZoneState.NEUTRAL;
                        }
                    }
                } else if(hackzone.isDisputedBy == HackZoneState.OPPONENT) {
                    // Mirror of the avatar case with the roles swapped.
                    if (!opponentCollided && hackzone.isControlledBy != HackZoneState.OPPONENT) {
                        malus += hackzone.loseSpeed;
                    } else if (!avatarCollided && hackzone.isControlledBy == HackZoneState.OPPONENT) {
                        malus -= hackzone.loseSpeed;
                    }

                    if(hackzone.currentFrameCount + (opponentsAccel - avatarAccel - malus) > 0) {
                        hackzone.currentFrameCount += opponentsAccel - avatarAccel - malus; //A changer en fonction des upgrades
                    } else {
                        hackzone.currentFrameCount = 0;
                        if (avatarCollided || hackzone.isControlledBy == HackZoneState.AVATAR) {
                            hackzone.isDisputedBy = HackZoneState.AVATAR;
                        } else if(hackzone.isControlledBy != HackZoneState.OPPONENT) {
                            hackzone.isDisputedBy = HackZoneState.NEUTRAL;
                        }
                    }
                } else {
                    // From neutral, the stronger side takes the dispute and the count grows by the
                    // difference; equal speeds, or nobody inside, leave it neutral.
                    if (opponentCollided && avatarCollided) {
                        if (avatarAccel > opponentsAccel) {
                            hackzone.isDisputedBy = HackZoneState.AVATAR;
                            hackzone.currentFrameCount += (avatarAccel - opponentsAccel);
                        } else if (avatarAccel < opponentsAccel) {
                            hackzone.isDisputedBy = HackZoneState.OPPONENT;
                            hackzone.currentFrameCount += (opponentsAccel - avatarAccel);
                        }
                    } else if (opponentCollided == false && avatarCollided != false) {
                        hackzone.isDisputedBy = HackZoneState.AVATAR;
                        hackzone.currentFrameCount += avatarAccel;
                    } else if (opponentCollided && !avatarCollided) {
                        hackzone.isDisputedBy = HackZoneState.OPPONENT;
                        hackzone.currentFrameCount += opponentsAccel;
                    }
                }
                // Zones that report isOver after update are destroyed and removed; walking from
                // the end keeps the remaining indices valid.
                hackzone.update();
                if (hackzone.isOver) {
                    hackzone.destroy();
                    hackzones.RemoveAt(i);
                    hackzone = null;
                }
            }
        }

        /// <summary>
        /// Updates every opponent and resolves contact with the avatar. Dead opponents that are not
        /// depopping are removed before update, and those flagged postUpdateRemoval or stucked
        /// after it. While the level is not ending, an overlap costs the avatar the opponent's full
        /// maxHP and kills a vulnerable opponent; an invulnerable one stays and can deal that
        /// damage again for each overlapping collider and each frame.
        /// </summary>
        private void updateOpponentShips() {
            RoundCollider playerCollider = _avatar.roundColliders[0];// Replace by Avatar rounds colliders at some point
            int x = (int)(_avatar.x + playerCollider.decal.x);
            int y = (int)(_avatar.y + playerCollider.decal.y);

            int i = 0, j = _opponentGroups.Count, ii;
            List<OpponentShip> opponentGroup;
            OpponentShip myOpponent;
            for (i = 0; i < j; i++) {
                opponentGroup = _opponentGroups[i];
                for(ii = opponentGroup.Count - 1; ii > -1; ii--) {
                    myOpponent = opponentGroup[ii];
                    // HP exactly 0 is tested here; depopping opponents stay until their own logic
                    // ends.
                    if(myOpponent.HP == 0 && !myOpponent.isDepop) {
                        myOpponent.destroy();
                        opponentGroup.Remove(myOpponent);
                        continue;
                    }
                    myOpponent.update();
                    if(myOpponent.postUpdateRemoval) {
                        myOpponent.destroy();
                        opponentGroup.Remove(myOpponent);
                        continue;
                    }
                    if (myOpponent.stucked) {
                        myOpponent.destroy();
                        opponentGroup.Remove(myOpponent);
                        continue;
                    }

                    if (myOpponent.isDepop && !myOpponent.alwaysCollidable) { continue; }
                    if (_isEnding) { continue; }

                    if (((int) myOpponent.collideWith & (int) _avatar.collideTypes) > 0 && ((int) _avatar.collideWith & (int) myOpponent.collideTypes) > 0 || myOpponent.alwaysCollidable) {
                        foreach(RoundCollider collider in myOpponent.roundColliders) {
                            // radius and radius2 hold the collider centre's x and y.
                            int radius = (int)(myOpponent.x + collider.decal.x);
                            int radius2 = (int)(myOpponent.y + collider.decal.y);
                            if ((collider.radius + playerCollider.radius) * (collider.radius + playerCollider.radius) > (radius - x) * (radius - x) + (radius2 - y) * (radius2 - y)) {
                                _avatar.HP -= myOpponent.maxHP;
                                _avatar.emitDamagesFX();
                                if (!myOpponent.invulnerable) {
                                    myOpponent.HP = 0;
                                    myOpponent.collisionWithAvatar();
                                    myOpponent.explodeSFX();
                                    if (!myOpponent.canDepop) {
                                        myOpponent.destroy();
                                        opponentGroup.Remove(myOpponent);
                                        break;
                                    } else {
                                        myOpponent.isDepop = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates obstacle ships and keeps the avatar out of them. A dead obstacle is removed;
        /// otherwise, unless the level is ending, an avatar whose position lies inside the combined
        /// radius of a collider is pushed to its edge, or killed outright by an alwaysHostile
        /// obstacle.
        /// </summary>
        private void updateObstacles() {
            RoundCollider playerCollider = _avatar.roundColliders[0];// Replace by Avatar rounds colliders at some point
            int radius, radius2, i;
            int j = obstacles.Count;
            for(i = j - 1; i > -1; i--) {
                OpponentShip obstacle = obstacles[i];
                if (obstacle == null) {
                    continue;
                }
                if (obstacle.HP == 0 && !obstacle.isDepop) {
                    obstacle.destroy();
                    obstacles.Remove(obstacle);
                    continue;
                }
                obstacle.update();
                if (_isEnding) { continue; }

                foreach(RoundCollider collider in obstacle.roundColliders) {
                    radius = (int)(obstacle.x + collider.decal.x);
                    radius2 = (int)(obstacle.y + collider.decal.y);
                    Vector2 v = new Vector2(_avatar.x - radius, _avatar.y - radius2);
                    if(v.sqrMagnitude < (playerCollider.radius + collider.radius) * (playerCollider.radius + collider.radius)) {
                        if (obstacle.alwaysHostile) {
                            _avatar.HP = 0;
                            break;
                        }
                        // Push-out example: collider at (100, 100), combined radius 30, avatar at
                        // (110, 100) gives v = (10, 0), normalised to (1, 0) and scaled to 30, so
                        // the avatar lands at (130, 100). With the avatar exactly on the centre,
                        // Unity's normalized returns zero and the avatar is placed on the centre.
                        v = v.normalized * (playerCollider.radius + collider.radius);
                        _avatar.x = v.x + radius;
                        _avatar.y = v.y + radius2;
                    }
                }
            }
        }

        /// <summary>
        /// Handles dead prefabs, updates all of them, then, unless the level is ending, pushes the
        /// avatar out of prefab obstacles and damages it for every physics prefab its collider
        /// sphere touches.
        /// </summary>
        private void updatePrefabs() {
            RoundCollider playerCollider = _avatar.roundColliders[0];
            Vector3 rayDir = new Vector3(0f, 0f, 1f);

            int i, j = prefabEntities.Count;
            PrefabEntity entity;
            for(i = j - 1; i > -1; i--) {
                entity = prefabEntities[i];
                if(entity.HP <= 0 && !entity.isDepop) {
                    onPrefabHPHittingZero(entity);
                }
                entity.update();
            }
            j = prefabObstacles.Count;
            for(i = j - 1; i > -1; i--) {
                entity = prefabObstacles[i];
                if(entity.HP <= 0 && !entity.isDepop) {
                    onPrefabHPHittingZero(entity);
                }
                entity.update();
            }

            if (_isEnding) { return; }

            foreach(PrefabEntity prefab in prefabObstacles) {
                if(prefab.roundColliders == null) { continue; }
                foreach(RoundCollider collider in prefab.roundColliders) {
                    int radius = (int)(prefab.x + collider.decal.x);
                    int radius2 = (int)(prefab.y + collider.decal.y);
                    Vector2 v = new Vector2(_avatar.x - radius, _avatar.y - radius2);
                    if(v.sqrMagnitude < (playerCollider.radius + collider.radius) * (playerCollider.radius + collider.radius)) {
                        if (prefab.alwaysHostile) {
                            _avatar.HP = 0;
                            break;
                        }
                        v = v.normalized * (playerCollider.radius + collider.radius);
                        _avatar.x = v.x + radius;
                        _avatar.y = v.y + radius2;
                    }
                }
            }
            // Sphere-cast from z = -100 along +z with the avatar's collider radius; each prefab
            // counts once per frame, but the contact repeats every frame it lasts.
            Vector3 rayPos = new Vector3(_avatar.clip.go.transform.position.x, _avatar.clip.go.transform.position.y, -100);
            RaycastHit[] hits = Physics.SphereCastAll(rayPos, playerCollider.radius, rayDir, Main.collisionLayerMask);
            if(hits.Length > 0) {
                List<PrefabEntity> collided = new List<PrefabEntity>();
                foreach(RaycastHit hit in hits) {
                    if(PrefabEntity.collideHash.ContainsKey(hit.collider)) {
                        PrefabEntity prefab = PrefabEntity.collideHash[hit.collider] as PrefabEntity;
                        if(!collided.Contains(prefab)) {
                            collided.Add(prefab);
                        }
                    }
                }
                foreach(PrefabEntity prefab in collided) {
                    // A Rope undoes the avatar's last vertical step, throws it upward with vy =
                    // -16 and costs 4 HP; any other prefab costs its maxHP.
                    if (prefab is Rope) {
                        _avatar.y -= _avatar.vy;
                        _avatar.vy = -16f;
                        _avatar.HP = _avatar.HP - 4f;
                        _avatar.emitDamagesFX();
                    } else {
                        _avatar.HP = _avatar.HP - prefab.maxHP;
                        _avatar.emitDamagesFX();
                    }
                }
            }
        }

        /// <summary>
        /// Moves every opponent bullet of one pool: culling, obstacle ships, then the avatar's
        /// shield or body, then a physics raycast against prefabs. Disposed or non-collidable
        /// bullets go back to the pool.
        /// </summary>
        private void updateOpponentBulletPool<T>(Pool<T> bulletPool) where T : BaseBullet<T>, INodeListable<T>, new() {
            RoundCollider playerCollider = _avatar.roundColliders[0];
            RoundCollider shieldCollider = _avatar.shieldCollider;
            int avatarX = (int)(_avatar.x + playerCollider.decal.x);
            int avatarY = (int)(_avatar.y + playerCollider.decal.y);

            int radius, currentx, currenty, x, y;
            RaycastHit hit;
            Vector3 rayDir = new Vector3(0f, 0f, 1f);

            T bullet = bulletPool.head;
            while(bullet != null) {
                T next = bullet.next;
                bullet.update();
                radius = bullet.collideRadius;
                currentx = (int)bullet.x;
                currenty = (int)bullet.y;
                if (currentx < -Main.CULLING_MARGIN || currentx > levelSize.x + Main.CULLING_MARGIN || currenty < -Main.CULLING_MARGIN || currenty > levelSize.y + Main.CULLING_MARGIN) {
                    bulletPool.dispose(bullet);
                    bullet = next;
                    continue;
                }

                //collision check against obstacles.
                if(bullet.collidable) {
                    bool hitObstacle = false;
                    foreach(OpponentShip obstacle in obstacles) {
                        if ((bullet.collideWith & obstacle.collideTypes) <= 0 || (obstacle.collideWith & CollideType.BULLET) != CollideType.BULLET) { continue; }
                        if (bullet.ignoredShips != null && bullet.ignoredShips.Contains(obstacle)) { continue; }

                        foreach(RoundCollider collider in obstacle.roundColliders) {
                            x = (int)(obstacle.x + collider.decal.x);
                            y = (int)(obstacle.y + collider.decal.y);
                            if((collider.radius + radius) * (collider.radius + radius) > (x - currentx) * (x - currentx) + (y - currenty) * (y - currenty)) {
                                bullet.explode();
                                bullet.collidable = false;
                                hitObstacle = true;
                                break;
                            }
                        }
                        if(hitObstacle) { break; }
                    }
                }

                // The avatar is only tested while its collideWith includes BULLET. The shield path
                // applies when the shield is unlocked, the bullet can hit SHIELD, and either bit
                // 64 of the avatar's collideTypes is set or a shield collider has charge.
                if((_avatar.collideWith & CollideType.BULLET) == CollideType.BULLET) {
                    //if avatar has a shield
                    if (_avatar.isShieldUnlocked && ((bullet.collideWith & CollideType.SHIELD) == CollideType.SHIELD
                        //and either the collide with type is BULLET or the shield is still active.
                        && (((int)_avatar.collideTypes & 64) > 0 || (_avatar.currentShield > 0 && shieldCollider != null)))) {
                        //verify if bullet hitted the shield
                        if ((shieldCollider.radius + radius) * (shieldCollider.radius + radius) > (avatarX - currentx) * (avatarX - currentx) + (avatarY - currenty) * (avatarY - currenty)) {
                            // With bit 64 set the bullet is reflected instead of absorbed.
                            if (((int)_avatar.collideTypes & 64) > 0) {
                                //get speed of the bullet
                                float speed = (float)Mathf.Sqrt(bullet.vx * bullet.vx + bullet.vy * bullet.vy);
                                //recalculate new vx & vy for a reflex.
                                float dx = bullet.x - _avatar.x;
                                float dy = bullet.y - _avatar.y;
                                // The new direction points from the avatar's centre to the bullet
                                // at 1.5 times the old speed: a bullet of speed 4 straight to the
                                // avatar's right leaves with vx = 6, vy = 0. It is then stepped
                                // once along that velocity.
                                float a2 = (float)Mathf.Atan2(dy, dx);
                                bullet.vx = (float)Mathf.Cos(a2) * speed * 1.5f;
                                bullet.vy = (float)Mathf.Sin(a2) * speed * 1.5f;

                                _avatar.setShieldImpact(bullet.x, bullet.y);
                                bullet.x = bullet.x + bullet.vx;
                                bullet.y = bullet.y + bullet.vy;
                                // Clip rotation is the negated angle converted from radians to
                                // degrees.
                                bullet.clip.rotation = -a2 / Mathf.PI * 180;
                                Main.ROOT.soundManager.playShieldImpact();
                            } else {
                                // A matching collidable bullet deals shield damage; otherwise only
                                // the shield impact FX is shown. Either way it explodes and
                                // returns to the pool.
                                if (bullet.collidable && (bullet.collideWith & _avatar.collideTypes) > 0 )
                                {
                                    _avatar.resolveDamages(bullet.damage, bullet.x, bullet.y, true);
                                } else {
                                    _avatar.setShieldImpact(bullet.x, bullet.y);
                                }
                                bullet.explode();
                                bulletPool.dispose(bullet);
                            }
                        } //verify the bullet hitted the avatar, abd the bullet has not been redirected by the avatar (regardless of whether shield was up or not)
                    } else if(((int)bullet.collideWith & 1) > 0 && (playerCollider.radius + radius) * (playerCollider.radius + radius) > (avatarX - currentx) * (avatarX - currentx) + (avatarY - currenty) * (avatarY - currenty)) {
                        // Body hits need bit 1 in the bullet's collideWith and an overlap with the
                        // player circle.
                        _avatar.resolveDamages(bullet.damage, bullet.x, bullet.y, false);
                        bullet.explode();
                        bulletPool.dispose(bullet);
                    }
                }

                //collision check against unity physics
                if(bullet.collidable && Physics.Raycast(new Vector3(bullet.clip.go.transform.position.x,bullet.clip.go.transform.position.y,-100), rayDir, out hit, Main.collisionLayerMask)) {
                    GameObject hitObject = hit.collider.transform.root.gameObject;
                    // Prefabs in the bullet's ignoredPrefabs let it pass; any other prefab found
                    // by the ray stops it without damage.
                    if(prefabHash.ContainsKey(hitObject) && (bullet.ignoredPrefabs == null || !bullet.ignoredPrefabs.Contains(prefabHash[(hit.collider.transform.root.gameObject)]))) {
                        bullet.explode();
                        bullet.collidable = false;
                    }
                }
                if(!bullet.collidable) { bulletPool.dispose(bullet); }
                bullet = next;
            }
        }

        /// <summary>
        /// Bubbles drift toward the avatar's collider centre and are collected within 20 units,
        /// adding their score. The step is Lerp(vMax, 0, distance / 2000) along the unit vector:
        /// with vMax 10, a bubble 500 away moves 7.5 units, and from 2000 on Lerp's clamping gives
        /// 0.
        /// </summary>
        private void updateBubbles() {
            RoundCollider playerCollider = _avatar.roundColliders[0];// Replace by Avatar rounds colliders at some point
            int currentx = (int)(_avatar.x + playerCollider.decal.x);
            int currenty = (int)(_avatar.y + playerCollider.decal.y);
            Bubble bubble = bubblePool.head;
            Bubble next;
            FX playerFX;
            int cx, cy;
            float ax, ay, radius = 20;
            while(bubble != null) {
                next = bubble.next;
                bubble.update();
                if (bubble.isOver) {
                    bubblePool.dispose(bubble);
                    bubble = next;
                    continue;
                }

                cx = (int)bubble.x;
                cy = (int)bubble.y;
                ax = currentx - cx;
                ay = currenty - cy;
                float sampleRadius = Mathf.Sqrt(ax * ax + ay * ay);
                if(sampleRadius < radius) {
                    Main.ROOT.score += bubble.score;
                    playerFX = fxPool.create();
                    playerFX.init("FX_blueimpactQuick", cx, cy, 0, 0, 0, 1);
                    playerFX.z = Main.fxAdditiveDepth;
                    playerFX.alpha = 0.6f;
                    bubblePool.dispose(bubble);
                } else {
                    float accel = Mathf.Lerp(bubble.vMax, 0, sampleRadius / 2000f);
                    bubble.x += accel * ax / sampleRadius;
                    bubble.y += accel * ay / sampleRadius;
                }
                bubble = next;
            }
        }

        /// <summary>
        /// Two passes over free DNA. The first compares every pair, raising both neighbour counts
        /// for pairs closer than 150 and sometimes drawing an arc between them; the second updates
        /// each piece, disposes finished ones and lets the avatar collect pieces once the DNA
        /// collector is unlocked.
        /// </summary>
        private void updateDNAs() {
            RoundCollider playerCollider = _avatar.roundColliders[0];// Replace by Avatar rounds colliders at some point
            int currentx = (int)(_avatar.x + playerCollider.decal.x);
            int currenty = (int)(_avatar.y + playerCollider.decal.y);
            DNA dna1, dna2 = dnaPool.head, nextdna1;
            int rgx, rgy, radius;
            for(dna1 = dnaPool.head; dna1 != null; dna1 = nextdna1) {
                nextdna1 = dna1.next;
                for(dna2 = dna1.next; dna2 != null; dna2 = dna2.next) {
                    float distance = (dna1.x - dna2.x) * (dna1.x - dna2.x) + (dna1.y - dna2.y) * (dna1.y - dna2.y);
                    // Squared distance is compared with 150 squared; each close pair has a 10%
                    // chance per frame of an arc FX.
                    if(distance < 150 * 150) {
                        dna1.neighbors++;
                        dna2.neighbors++;
                        if(UnityEngine.Random.value < 0.1f) {
                            string asset = "";
                            // Random.Range with int bounds excludes the upper one, so the case is
                            // 1, 2 or 3.
                            switch(UnityEngine.Random.Range(1, 4)) {
                                case 1:
                                    asset = "dna_arc1";
                                    break;
                                case 2:
                                    asset = "dna_arc2";
                                    break;
                                case 3:
                                    asset = "dna_arc3";
                                    break;
                            }
                            // Arc scale is the distance over 100: a pair 120 apart gives 1.2.
                            float scale = (float)System.Math.Sqrt((double)(distance)) / 100;
                            FX fx = Main.ROOT.levelManager.fxPool.create();
                            // 15% of arcs start at the first piece aimed at the second, the rest
                            // the other way round; the angle is the Atan2 of the x and y
                            // differences in degrees minus 90.
                            if(UnityEngine.Random.value < 0.15f) {
                                fx.init(asset, dna1.x, dna1.y, 0, 0, 0, 1);
                                fx.rotation = Mathf.Atan2(dna2.x - dna1.x, dna2.y - dna1.y) / Mathf.PI * 180 - 90;
                                fx.setScale(scale);
                                fx.z = Main.fxAdditiveDepth;
                            } else {
                                fx.init(asset, dna2.x, dna2.y, 0, 0, 0, 1);
                                fx.rotation = Mathf.Atan2(dna1.x - dna2.x, dna1.y - dna2.y) / Mathf.PI * 180 - 90;
                                fx.setScale(scale);
                                fx.z = Main.fxAdditiveDepth;
                            }
                        }
                    }
                }
            }
            DNA currentDNA = dnaPool.head;
            while(currentDNA != null) {
                nextdna1 = currentDNA.next;
                currentDNA.update();

                if (currentDNA.isOver) {
                    dnaPool.dispose(currentDNA);
                    currentDNA = nextdna1;
                    continue;
                }

                if(_avatar.isDNACollectorUnlocked == false) { currentDNA = nextdna1; continue; }

                if(_avatar.isDNACollectorUnlocked) {
                    rgx = (int)currentDNA.x;
                    rgy = (int)currentDNA.y;
                    radius = currentDNA.collideRadius;
                    // Collection needs the DNA's collideWith to share a bit with the avatar's
                    // collideTypes, bit 16 in the avatar's collideWith, and overlapping circles.
                    if (((int) currentDNA.collideWith & (int) _avatar.collideTypes) > 0 && ((int) _avatar.collideWith & 16) > 0 && (playerCollider.radius + radius) * (playerCollider.radius + radius) > (currentx - rgx) * (currentx - rgx) + (currenty - rgy) * (currenty - rgy)) {
                        _avatar.gotDNA(currentDNA.dnaColorIndex);
                        dnaPool.dispose(currentDNA);

                    }
                }
                currentDNA = nextdna1;
            }
        }

        /// <summary>
        /// Returns finished effects to their pools and removes combo texts whose _phaseNum has
        /// reached 5. Each walk reads next before dispose.
        /// </summary>
        public void updateFXs() {

            int i, j;
            FX_Text fxtext;

            j = fxtextList.Count;
            for(i = j - 1; i > -1; i--) {
                fxtext = fxtextList[i];
                if(fxtext._phaseNum == 5) {
                    MCManager.clipList.Remove(fxtext);
                    fxtext.trueDestroy();
                    fxtextList.RemoveAt(i);
                }
            }

            FX_ExplosionWave fxewave, nextfxewave;
            for(fxewave = fxExplosionPool.head; fxewave != null; fxewave = nextfxewave) {
                nextfxewave = fxewave.next;
                if(fxewave.isOver) {
                    fxExplosionPool.dispose(fxewave);
                }
            }

            FX fx, nextfx;
            for(fx = fxPool.head; fx != null; fx = nextfx) {
                nextfx = fx.next;
                if(fx.isOver) {
                    fxPool.dispose(fx);
                }
            }

            FX_Sticky fxsticky, nextfxsticky;
            for(fxsticky = fxStickyPool.head; fxsticky != null; fxsticky = nextfxsticky) {
                nextfxsticky = fxsticky.next;
                if(fxsticky.isOver) {
                    fxStickyPool.dispose(fxsticky);
                }
            }
            for(fx = debrisPool.head; fx != null; fx = nextfx) {
                nextfx = fx.next;
                if(fx.isOver) {
                    debrisPool.dispose(fx);
                }
            }

            FX_EntityToAshes fxetoa, nextfxetoa;
            for(fxetoa = fxEntityToAshesPool.head; fxetoa != null; fxetoa = nextfxetoa) {
                nextfxetoa = fxetoa.next;
                if(fxetoa.isOver) {
                    fxEntityToAshesPool.dispose(fxetoa);
                }
            }

            FX_OneFrame fxoneframe, nextfxoneframe;
            for(fxoneframe = fxOneFramePool.head; fxoneframe != null; fxoneframe = nextfxoneframe) {
                nextfxoneframe = fxoneframe.next;
                if(fxoneframe.isOver) {
                    fxOneFramePool.dispose(fxoneframe);
                }
            }

        }

        /// <summary>
        /// Used by win: every pickup still alive triggers its effect where it stands, with the same
        /// FX as a normal pickup but no pickup sound, and goes back to the pool.
        /// </summary>
        private void grabAllBonuses() {
            int i;
            FX fx;

            PickUp pickup = pickUpPool.head;
            PickUp next;

            int currentx, currenty;
            while(pickup != null) {
                next = pickup.next;
                pickup.update();
                currentx = (int)pickup.x;
                currenty = (int)pickup.y;

                pickup.triggerEffect = true;
                _bonusManager.triggerEffect(pickup.type, currentx, currenty);
                fx = fxPool.create();
                fx.init("FX_pickUp",currentx, currenty, 0, 0, 0, 1);
                fx.z = Main.fxAdditiveDepth;
                for(i = 0; i < 10; ++i) {
                    fx = fxPool.create();
                    fx.init("FX_RedSpark", currentx, currenty, UnityEngine.Random.value * 2 - 1,
                            (UnityEngine.Random.value * 2 - 1),
                            (UnityEngine.Random.value * 2 + 2), 1);
                    fx.z = Main.fxAdditiveDepth;
                }
                pickUpPool.dispose(pickup);

                pickup = next;
            }
        }

        /// <summary>
        /// Steps the bonus manager, then each pickup: one overlapping the avatar whose collideTypes
        /// match the avatar's collideWith triggers, as does one whose triggerEffect was set
        /// elsewhere, with sound, effect and sparks. Pickups that trigger or report isOver go back
        /// to the pool.
        /// </summary>
        private void updateBonuses() {
            int i;
            FX fx;

            RoundCollider playerCollider = _avatar.roundColliders[0];// Replace by Avatar rounds colliders at some point
            int avatarX = (int)(_avatar.x + playerCollider.decal.x);
            int avatarY = (int)(_avatar.y + playerCollider.decal.y);

            _bonusManager.update();

            PickUp pickup = pickUpPool.head;
            PickUp next;

            int currentx, currenty, radius;
            while(pickup != null) {
                next = pickup.next;
                pickup.update();
                currentx = (int)pickup.x;
                currenty = (int)pickup.y;
                radius = pickup.collideRadius;

                if ((playerCollider.radius + radius) * (playerCollider.radius + radius) > (avatarX - currentx) * (avatarX - currentx) + (avatarY - currenty) * (avatarY - currenty) && ((int) pickup.collideTypes & (int) _avatar.collideWith) > 0) {
                    pickup.triggerEffect = true;
                }
                if(pickup.triggerEffect) {
                    Main.ROOT.soundManager.playBonus();
                    _bonusManager.triggerEffect(pickup.type, currentx, currenty);
                    fx = fxPool.create();
                    fx.init("FX_pickUp", currentx, currenty, 0, 0, 0, 1);
                    fx.z = Main.fxAdditiveDepth;
                    for(i = 0; i < 10; ++i) {
                        fx = fxPool.create();
                        fx.init("FX_RedSpark", currentx, currenty, (UnityEngine.Random.value * 2 - 1),
                                (UnityEngine.Random.value * 2 - 1),
                                (UnityEngine.Random.value * 2 + 2), 1);
                        fx.z = Main.fxAdditiveDepth;
                    }
                    pickUpPool.dispose(pickup);
                }
                if(pickup.isOver) {
                    pickUpPool.dispose(pickup);
                }

                pickup = next;
            }
        }

        /// <summary>
        /// Rails advance only while the puzzle runs and the level is not ending; projectiles keep
        /// flying either way. Each flying bead moves by its speed and is swept from its old to its
        /// new position through testZumaCollision.
        /// </summary>
        protected virtual void updatePuzzle() {
            int i, j;
            DNA_Puzzle puzzle;

            if (isPuzzleActive && _isEnding == false) {
                Rail rail;
                int l = _rails_array.Count;
                for(i = 0; i < l; ++i) {
                    rail = _rails_array[i];
                    rail.update();
                }
            }
            Vector3 rayDir = new Vector3(0, 0, 1);
            FX fx;

            // Walked from the end because testZumaCollision and the removals below take beads out
            // of projectiles.
            for(i = projectiles.Count - 1; i > -1; i--) {
                puzzle = projectiles[i];
                if(puzzle.isProjectileFlying) {
                    float initx = puzzle.x;
                    float inity = puzzle.y;
                    puzzle.x = puzzle.x + puzzle.projectileXspeed;
                    puzzle.y = puzzle.y + puzzle.projectileYspeed;

                    // A DNA_SHOOT_DAMAGES skill level above 0 adds two blue sparks per frame along
                    // the flight.
                    if(Main.ROOT.currentAvatarConfSet.skillLevels[SkillEnum.DNA_SHOOT_DAMAGES] > 0) {
                        for(j = 0; j < 2; ++j) {
                            fx = fxPool.create();
                            fx.init("FX_BlueSpark", puzzle.x, puzzle.y,
                              (UnityEngine.Random.value * 2 - 1),
                              (UnityEngine.Random.value * 2 - 1),
                              (UnityEngine.Random.value * 2), 0.99f);
                            fx.z = Main.fxAdditiveDepth;
                        }
                    }

                    testZumaCollision(puzzle, initx, inity, puzzle.x, puzzle.y);
                    // A bead put in a train, or taken by an interceptor and pooled, no longer flies.
                    if(!puzzle.isProjectileFlying) {
                        puzzle = null;
                    }

                    if(puzzle != null) {
                        GameObject target = null;
                        // Any physics hit on a collision layer destroys the bead with a burst of
                        // sparks. The return leaves updatePuzzle, so beads at lower indices wait
                        // until the next frame to move.
                        RaycastHit[] hits = Physics.RaycastAll(new Vector3(puzzle.clip.go.transform.position.x, puzzle.clip.go.transform.position.y, -100), rayDir);
                        foreach(RaycastHit hit in hits) {
                            target = hit.collider.transform.root.gameObject;

                            if((target.layer & Main.collisionLayerMask) > 0) {
                                for(int kk = 0; kk < 10; ++kk) {
                                    fx = fxPool.create();
                                    fx.init("FX_BlueSpark", puzzle.x, puzzle.y,
                   (UnityEngine.Random.value * 2 - 1),
                   (UnityEngine.Random.value * 2 - 1),
                   (UnityEngine.Random.value * 2 + 2), 1);
                                    fx.z = Main.fxAdditiveDepth;
                                }
                                billePool.dispose(puzzle);
                                projectiles.Remove(puzzle);
                                return;
                            }
                        }


                    }
                    // Beads leaving the level rectangle are returned to the pool, with no margin.
                    if(puzzle != null && (puzzle.x < 0 || puzzle.x > levelSize.x || puzzle.y < 0 || puzzle.y > levelSize.y)) {
                        billePool.dispose(puzzle);
                        projectiles.Remove(puzzle);
                    }
                }
            }
        }

        /// <summary>
        /// Dismantles the rails one bead per call: the first bead of the first non-empty train
        /// explodes, is removed, leaves a death FX and flare, red for a LevelRoundDefense and grey
        /// otherwise, and is returned to the pool before the method returns. updateEnd calls it
        /// every frame, so a rail of 40 beads empties in 40 frames.
        /// </summary>
        private void updateRailsDestruction() {
            if (isPuzzleActive) {
                Rail rail;
                int tmpL = _rails_array.Count;
                Train train;
                int tmpM = 0;
                DNA_Puzzle bille;
                int k = 0;
                int l = 0;
                FX fx;
                FX_OneFrame fxOne;
                for(int i = 0; i < tmpL; ++i) {
                    rail = _rails_array[i];
                    tmpM = rail.trains_array.Count;
                    for(int j = 0; j < tmpM; ++j) {
                        train = rail.trains_array[j];
                        l = train.billes_array.Count;
                        for(k = 0; k < l; ++k) {
                            fx = Main.ROOT.levelManager.fxPool.create();

                            bille = train.billes_array[k];
                            bille.explode();
                            train.billes_array.Remove(bille);
                            if(this is LevelRoundDefense) {
                                fx.init("dna_die", bille.x, bille.y, 0, 0, 0, 1);
                                fx.z = Main.fxAdditiveDepth;
                                fx.rotation = bille.clip.rotation;
                                fx.color = new Color(1, 0, 0.25f, 1);


                                fxOne = Main.ROOT.levelManager.fxOneFramePool.create();
                                fxOne.init("flares_orange", bille.x, bille.y, 2, 1, 30, 0, 0, 0, 0, 0.5f, 3, 0.1f, 0, 0, 1, 0f);
                            } else {
                                fx.init("dna_die", bille.x, bille.y, 0, 0, 0, 1);
                                fx.z = Main.fxAdditiveDepth;
                                fx.rotation = bille.clip.rotation;
                                fx.color = new Color(0.5f, 0.5f, 0.5f, 1);

                                fxOne = Main.ROOT.levelManager.fxOneFramePool.create();
                                fxOne.init("flares_darkBlue", bille.x, bille.y, 2, 1, 30, 0, 0, 0, 0, 0.5f, 2, 0.1f, 0, 0, 1, 0f);
                            }
                            billePool.dispose(bille);
                            return;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sweeps a bead from (p_x1, p_y1) to (p_x2, p_y2) against, in order, opponents, boss
        /// prefab obstacles, obstacle ships and the beads on the rails. It returns true only when
        /// the bead is inserted into a train; it returns false when nothing was hit, when a target
        /// took the bead, or when it only damaged opponents and flies on.
        /// </summary>
        protected bool testZumaCollision(DNA_Puzzle projectile, float p_x1, float p_y1, float p_x2, float p_y2) {
            if(projectile == null && Debug.isDebugBuild) {
                Debug.LogError("projectile is null");
            }
            float xF = p_x1;
            float yF = p_y1;
            float xT = p_x2;
            float yT = p_y2;
            float diffX = (xT - xF);
            float diffY = (yT - yF);
            // Slope of the move, used only by the insertion-point calculation below.
            float tanA = diffY / diffX;
            float diffFT = diffX * diffX + diffY * diffY;
            float diffD = (float)System.Math.Sqrt((double)diffFT);
            float collideX, collideY, t, d;
            int i = 0; int j = _opponentGroups.Count;
            bool isCollided = false;
            i = 0;
            List<OpponentShip> g;
            OpponentShip op;
            int ii, iii, opIndex;
            // Opponents are tested against a fixed distance of twice the bead radius from each
            // collider centre, not the collider's own radius.
            for(i = 0; i < j; ++i) {
                g = _opponentGroups[i];
                for(opIndex = g.Count - 1; opIndex > -1; opIndex--) {
                    op = g[opIndex];
                    if (op.roundColliders == null && Debug.isDebugBuild)
                    {
                        Debug.Log("no collider for : " + op.clip.go.name);
                    }
                    isCollided = false;
                    foreach (RoundCollider collider in op.roundColliders)
                    {
                        ii = (int)(op.x + collider.decal.x);
                        iii = (int)(op.y + collider.decal.y);
                        if (((int)projectile.collideWith & (int)op.collideTypes) > 0)
                        {
                            collideX = ii;
                            collideY = iii;
                            // Perpendicular distance from the collider centre to the line of
                            // motion; then the projection d must fall strictly inside the move, or
                            // the centre must lie close to the end point.
                            t = ((yF - collideY) * diffX - (xF - collideX) * diffY) / diffD;
                            t = (t) < 0 ? -(t) : t;
                            if (t < DNA_Puzzle.RADIUS * 2)
                            {
                                d = ((collideX - xF) * diffX + (collideY - yF) * diffY) / diffFT;
                                if (d > 0 && d < 1)
                                {
                                    isCollided = true;
                                    break;
                                }
                                else if ((collideX - xT) * (collideX - xT) + (collideY - yT) * (collideY - yT) < DNA_Puzzle.RADIUS * 2 * (DNA_Puzzle.RADIUS * 2))
                                {
                                    isCollided = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (isCollided == true)
                    {
                        // Opponents whose collideWith includes DNA_PROJECTILE catch the bead: a
                        // crash FX plays, interceptCube receives its colour, and the bead is
                        // disposed, ending the sweep.
                        if (((int)op.collideWith & (int)CollideType.DNA_PROJECTILE) > 0)
                        {
                            FX fxInit = fxPool.create();
                            fxInit.init("dna_cube_crash", p_x2, p_y2, 0, 0, 0, 1);
                            fxInit.z = Main.fxAdditiveDepth;
                            fxInit.rotation = projectile.clip.rotation;
                            fxInit.scaleX = 1.5f;
                            fxInit.scaleY = 1.5f;
                            op.interceptCube(projectile.couleur);
                            billePool.dispose(projectile);
                            projectiles.Remove(projectile);
                            return false;
                        }
                        else if (!op.invulnerable && !op.hitByDNA)
                        {
                            if (op is BossSack1)
                            {
                                FX debris = debrisPool.create();
                                float size = UnityEngine.Random.value * 5 + 1;
                                debris.init("FX_WhiteSplash", op.x, op.y, diffX, diffY, size, 1f);
                                debris.color = new Color(0, 0.5f, 1f);
                                debris.rotation = UnityEngine.Random.value * 360;
                                debris.z = Main.fxAdditiveDepth;
                            }

                            // Others take the bead's damage once: hitByDNA blocks further hits and
                            // hitByDNACount restarts, and the bead is not consumed, so it goes on
                            // to test the remaining targets.
                            op.resolveDamages(projectile.damages, op.x, op.y, false);
                            op.hitByDNA = true;
                            op.hitByDNACount = 0;
                            if (op.HP <= 0)
                            {
                                op.explodeSFX();
                                if (!op.canDepop)
                                {
                                    op.loot();
                                    op.destroy();
                                    loot(op);
                                    g.Remove(op);
                                }
                                else
                                {
                                    op.isDepop = true;
                                }
                            }
                        }
                    }

                }
            }
            // Boss prefab obstacles use the bead radius plus their own collider radius and consume
            // the bead on any hit; interceptCube is called only when their collideWith includes
            // DNA_PROJECTILE.
            foreach (PrefabEntity entity in prefabObstacles) {
                BossPrefabObstacle bossEntity = entity as BossPrefabObstacle;
                if(bossEntity == null || bossEntity.roundColliders == null) { continue; }
                isCollided = false;
                foreach(RoundCollider collider in bossEntity.roundColliders) {
                    ii = (int)(bossEntity.x + bossEntity.boss.x + collider.decal.x);
                    iii = (int)(bossEntity.y + bossEntity.boss.y + collider.decal.y);
                    float maxRadius = DNA_Puzzle.RADIUS + collider.radius;
                    if (((int) projectile.collideWith & (int) bossEntity.collideTypes) > 0) {
                        collideX = ii;
                        collideY = iii;
                        t = ((yF - collideY) * diffX - (xF - collideX) * diffY) / diffD;
                        t = (t) < 0 ? -(t) : t;
                        if (t < maxRadius) {
                            d = ((collideX - xF) * diffX + (collideY - yF) * diffY) / diffFT;
                            if (d > 0 && d < 1) {
                                isCollided = true;
                                break;
                            } else if ((collideX - xT) * (collideX - xT) + (collideY - yT) * (collideY - yT) < (maxRadius * maxRadius)) {
                                isCollided = true;
                                break;
                            }
                        }
                    }
                }

                if (isCollided) {
                    if (((int)bossEntity.collideWith & (int) CollideType.DNA_PROJECTILE) > 0) {
                        bossEntity.interceptCube(projectile.couleur);
                    }
                    FX fx = fxPool.create();
                    fx.init("dna_cube_crash", p_x2, p_y2, 0, 0, 0, 1);
                    fx.z = Main.fxAdditiveDepth;
                    fx.rotation = projectile.clip.rotation;
                    fx.scaleX = 1.5f;
                    fx.scaleY = 1.5f;
                    billePool.dispose(projectile);
                    projectiles.Remove(projectile);
                    return false;
                }
            }
            // Obstacle ships only catch beads when their collideWith includes DNA_PROJECTILE, and
            // only by an overlap at the end point rather than along the sweep.
            int obstacleListLength = obstacles.Count;
            for (int obstacleID = obstacleListLength - 1; obstacleID > -1; obstacleID--)
            {
                OpponentShip oppShip = obstacles[obstacleID];
                foreach (RoundCollider collider in oppShip.roundColliders)
                {
                    ii = (int)(oppShip.x + collider.decal.x);
                    iii = (int)(oppShip.y + collider.decal.y);
                    //Boss to DNA collision !
                    if ((oppShip.collideWith & CollideType.DNA_PROJECTILE) == CollideType.DNA_PROJECTILE && (collider.radius + DNA_Puzzle.RADIUS) * (collider.radius + DNA_Puzzle.RADIUS) > (ii - p_x2) * (ii - p_x2) + (iii - p_y2) * (iii - p_y2))
                    {
                        FX fxInit = fxPool.create();
                        fxInit.init("dna_cube_crash", p_x2, p_y2, 0, 0, 0, 1);
                        fxInit.z = Main.fxAdditiveDepth;
                        fxInit.rotation = projectile.clip.rotation;
                        fxInit.scaleX = 1.5f;
                        fxInit.scaleY = 1.5f;
                        oppShip.interceptCube(projectile.couleur);
                        billePool.dispose(projectile);
                        projectiles.Remove(projectile);
                        return false;
                    }

                }
            }

            // Every rail bead near the swept segment is collected with its squared distance from
            // the start and its indices; the nearest one receives the insertion.
            List<LevelManager.BilleCollisionData> goodBilles = new List<LevelManager.BilleCollisionData>();

            if (isPuzzleActive)
            {
                int length, length2, length3;
                Rail rail;
                Train train2;
                DNA_Puzzle bille;

                length = _rails_array.Count;
                for (int iOfRail = 0; iOfRail < length; ++iOfRail)
                {
                    rail = _rails_array[iOfRail];
                    length2 = rail.trains_array.Count;
                    for (int iOfTrain = 0; iOfTrain < length2; ++iOfTrain)
                    {
                        train2 = rail.trains_array[iOfTrain];
                        length3 = train2.billes_array.Count;
                        for (int iOfBille = 0; iOfBille < length3; ++iOfBille)
                        {
                            bille = train2.billes_array[iOfBille];
                            collideX = bille.x;
                            collideY = bille.y;
                            t = ((yF - collideY) * diffX - (xF - collideX) * diffY) / diffD;
                            t = (t) < 0 ? -(t) : t;
                            if (t < DNA_Puzzle.RADIUS * 2)
                            {
                                d = ((collideX - xF) * diffX + (collideY - yF) * diffY) / diffFT;
                                if (d > 0 && d < 1)
                                {
                                    float distance = (collideX - xF) * (collideX - xF) + (collideY - yF) * (collideY - yF);
                                    goodBilles.Add(new LevelManager.BilleCollisionData(bille, distance, iOfRail, iOfTrain, iOfBille));
                                }
                                else if ((collideX - xT) * (collideX - xT) + (collideY - yT) * (collideY - yT) < DNA_Puzzle.RADIUS * 2 * (DNA_Puzzle.RADIUS * 2))
                                {
                                    float distance = (collideX - xF) * (collideX - xF) + (collideY - yF) * (collideY - yF);
                                    goodBilles.Add(new LevelManager.BilleCollisionData(bille, distance, iOfRail, iOfTrain, iOfBille));
                                }
                            }
                        }
                    }
                }


                if (goodBilles.Count > 0)
                {
                    Main.ROOT.soundManager.playZumaCollide();
                    // Sorted by distance so index 0 is the first bead the projectile meets.
                    goodBilles.Sort(new BilleCollisionDataComparator());

                    float my_x1 = goodBilles[0].bille.x;
                    float my_y1 = goodBilles[0].bille.y;

                    //SOLUTION : http://cboard.cprogramming.com/game-programming/68973-collision-spheres-lines.html

                    float line = 1 + tanA * tanA;
                    // Solves for where the line of motion meets a circle of radius twice the bead
                    // radius around the nearest rail bead, as a x² + b x + c = 0 with a = 1 +
                    // tanA². Example: a horizontal shot from (0, 0), rail bead at (100, 0), bead
                    // radius 10: a = 1, b = -200, c = 9600, so x = 120 or 80.
                    float polL = -2 * (my_x1 + tanA * tanA * xF - tanA * yF + tanA * my_y1);
                    float polC = my_x1 * my_x1 + my_y1 * my_y1 + yF * yF + tanA * tanA * xF * xF - DNA_Puzzle.RADIUS * 2 * (DNA_Puzzle.RADIUS * 2) - 2 * tanA * xF * yF + 2 * my_y1 * tanA * xF - 2 * my_y1 * yF;
                    float sLinePT1 = (float)(-polL + System.Math.Sqrt(polL * polL - 4 * line * polC)) / (2 * line);
                    float oLinePT1 = tanA * (sLinePT1 - xF) + yF;
                    float sLinePT2 = (float)(-polL - System.Math.Sqrt(polL * polL - 4 * line * polC)) / (2 * line);
                    float oLinePT2 = tanA * (sLinePT2 - xF) + yF;

                    float dsm1 = (sLinePT1 - xF) * (sLinePT1 - xF) + (oLinePT1 - yF) * (oLinePT1 - yF);
                    float dsm2 = (sLinePT2 - xF) * (sLinePT2 - xF) + (oLinePT2 - yF) * (oLinePT2 - yF);

                    float insertionX, insertionY;



                    // The root nearer the shot's start is the entry point: 80 in the example
                    // above.
                    if (dsm1 < dsm2)
                    {
                        insertionX = sLinePT1;
                        insertionY = oLinePT1;
                    }
                    else
                    {
                        insertionX = sLinePT2;
                        insertionY = oLinePT2;
                    }

                    Rail rail_ = _rails_array[goodBilles[0].railIndex];
                    Train train = rail_.trains_array[goodBilles[0].trainIndex];

                    // Path index of the hit bead from the train's progression and the rail's
                    // spacing; the rail positions 20 steps on either side tell which neighbour the
                    // insertion point is closer to, and stepBack is true when it is closer to the
                    // next point.
                    int beginIndex = train.progression + rail_.ecartBille * goodBilles[0].billeIndex;
                    float before_point_x = rail_.getPosX(beginIndex - 20);
                    float before_point_y = rail_.getPosY(beginIndex - 20);
                    float next_point_x = rail_.getPosX(beginIndex + 20);
                    float next_point_y = rail_.getPosY(beginIndex + 20);
                    float d1 = (before_point_x - insertionX) * (before_point_x - insertionX) + (before_point_y - insertionY) * (before_point_y - insertionY);
                    float d2 = (next_point_x - insertionX) * (next_point_x - insertionX) + (next_point_y - insertionY) * (next_point_y - insertionY);

                    bool stepBack = d2 < d1;
                    // The bead now belongs to the train: it stops flying, loses its trail, opens,
                    // and leaves projectiles without going back to the pool.
                    rail_.addBilleToTrain(goodBilles[0].trainIndex, goodBilles[0].billeIndex, stepBack, projectile);
                    projectile.isProjectileFlying = false;
                    projectile.hideTrail();
                    projectile.openCube();

                    projectiles.Remove(projectile);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Stops only the first train of each rail by setting its speed to 0.
        /// </summary>
        public void pauseRails()
        {
            int i;
            int j = _rails_array.Count;

            for (i = 0; i < j; ++i)
            {
                if ((_rails_array[i] as Rail).trains_array.Count > 0)
                {
                    (_rails_array[i] as Rail).trains_array[0].speed = 0;
                }
            }
        }
        /// <summary>
        /// Snapshot of one candidate rail bead: its squared distance from the shot's start and its
        /// rail, train and bead indices, so the winner can be found again after sorting.
        /// </summary>
        private class BilleCollisionData
        {

            public DNA_Puzzle bille;
            public float distance;
            public int railIndex;
            public int trainIndex;
            public int billeIndex;

            public BilleCollisionData(DNA_Puzzle p_bille, float p_distance, int p_railIndex, int p_trainIndex, int p_billeIndex)
            {
                bille = p_bille;
                distance = p_distance;
                railIndex = p_railIndex;
                trainIndex = p_trainIndex;
                billeIndex = p_billeIndex;
            }

        }
        /// <summary>
        /// Orders candidates by distance. The difference is truncated to int, so squared distances
        /// less than 1 apart compare equal: 400.7 and 400.2 give 0.
        /// </summary>
        private class BilleCollisionDataComparator : IComparer<LevelManager.BilleCollisionData>
        {
            public int Compare(BilleCollisionData x, BilleCollisionData y)
            {
                return (int)(x.distance - y.distance);
            }

        }
        /// <summary>
        /// Fires a bead of the given colour from the avatar along its aim angle. With a =
        /// -aim_angle, the velocity works out to (speed * cos(aim), speed * sin(aim)): speed 20 at
        /// aim 0 gives (20, 0). Collision mask and damage come from the avatar, and a colourised
        /// trail clip is attached to the bead's clip.
        /// </summary>
        public void launchProjectile(DNA_Color p_DNAColor)
        {
            DNA_Puzzle projectile = billePool.create();
            projectiles.Add(projectile);
            projectile.init(p_DNAColor, DNA_Effect.NONE, _avatar.x, _avatar.y);
            projectile.closeCube();
            projectile.isProjectileFlying = true;
            float a = (float)(-_avatar.aim_angle);
            projectile.projectileXspeed = _avatar.projectileDNASpeed * (float)System.Math.Cos(a);
            projectile.projectileYspeed = -_avatar.projectileDNASpeed * (float)System.Math.Sin(a);
            projectile.collideWith = _avatar.projectileDNACollideWith;
            projectile.damages = _avatar.projectileDNADamages;

            projectile.trail = new MovieClip();
            projectile.trail.init("dna_trail_base");
            DNA_Puzzle.DNA_COLORIZE(projectile.trail, p_DNAColor);
            projectile.clip.addChild(projectile.trail);
            projectile.trail.x = 0;
            projectile.trail.y = 0;
            projectile.trail.z = 0;
            projectile.trail.scaleX = 2f;
            projectile.trail.scaleY = 1.5f;
            projectile.clip.rotation = a / Mathf.PI * 180;
        }
        /// <summary>
        /// Spawns a flying bead at a given point and velocity, without a trail and without setting
        /// a collision mask or damage here.
        /// </summary>
        public void popProjectileAt(DNA_Color p_DNAColor, float p_x, float p_y, float p_vx, float p_vy)
        {
            DNA_Puzzle projectile = billePool.create();
            projectiles.Add(projectile);
            projectile.init(p_DNAColor, DNA_Effect.NONE, p_x, p_y);
            projectile.closeCube();
            projectile.isProjectileFlying = true;
            projectile.projectileXspeed = p_vx;
            projectile.projectileYspeed = p_vy;
        }
        /// <summary>
        /// Clears the field at the end of a level. Pickups, snare zones, enemy plasma, both ray
        /// pools, free DNA, the avatar's carried DNA, border arrows and goals are removed;
        /// obstacles and opponents are killed and taken out of their lists unless flagged
        /// armageddonSurvivor, in which case they move to armageddonSurvivors. isArmageddonOn is
        /// true only while this runs.
        /// </summary>
        public void armageddon()
        {
            Main.ROOT.reticule.resetColor();

            isArmageddonOn = true;
            if(Debug.isDebugBuild) { Debug.Log("ARMAGEDDON!!"); }
            // Pickups are destroyed outright, which is why win triggers them with grabAllBonuses
            // first.
            pickUpPool.destroy();

            for(int snareIndex = snareZones.Count - 1; snareIndex > -1; snareIndex--) {
                snareZones[snareIndex].explode();
            }
            snareZones.Clear();

            foreach(OpponentShip obstacle in obstacles) {
                if (!obstacle.armageddonSurvivor) {
                    obstacle.HP = 0;
                    obstacle.destroy();
                } else {
                    armageddonSurvivors.Add(obstacle);
                }
            }
            obstacles.Clear();

            int i = 0, j = _opponentGroups.Count, ii;
            List<OpponentShip> opponentGroup;
            OpponentShip myOpponent;
            // Groups stay in _opponentGroups but end empty; group 0 is _bosses, so it is emptied
            // here too.
            for (i = 0; i < j; i++)
            {
                opponentGroup = _opponentGroups[i];
                for (ii = opponentGroup.Count - 1; ii > -1; ii--)
                {
                    myOpponent = opponentGroup[ii];
                    if (!myOpponent.armageddonSurvivor) {
                        myOpponent.HP = 0;
                        myOpponent.destroy();
                    } else {
                        armageddonSurvivors.Add(myOpponent);
                    }
                    opponentGroup.Remove(myOpponent);
                }
            }
            for(ii = _bosses.Count - 1; ii > -1; ii--) {
                myOpponent = _bosses[ii];
                if (!myOpponent.armageddonSurvivor) {
                    myOpponent.HP = 0;
                    myOpponent.destroy();
                } else {
                    armageddonSurvivors.Add(myOpponent);
                }
                _bosses.Remove(myOpponent);
            }

            Plasma plasma, nextplasma;
            for(plasma = opponentPlasmaPool.head; plasma != null; plasma = nextplasma) {
                nextplasma = plasma.next;
                plasma.explode();
                opponentPlasmaPool.dispose(plasma);
            }
            AvatarLaserRay avatarray, nextavatarray;
            for(avatarray = avatarRayPool.head; avatarray != null; avatarray = nextavatarray) {
                nextavatarray = avatarray.next;
                avatarRayPool.dispose(avatarray);
            }
            OpponentLaserRay opponentray, nextopponentray;
            for(opponentray = opponentRayPool.head; opponentray != null; opponentray = nextopponentray) {
                nextopponentray = opponentray.next;
                opponentRayPool.dispose(opponentray);
            }

            DNA dna, nextDNA;
            FX spark;
            // Each free DNA piece bursts into 20 blue sparks before being disposed.
            for(dna = dnaPool.head; dna != null; dna = nextDNA) {
                nextDNA = dna.next;
                for(i = 0; i < 20; ++i) {
                    spark = fxPool.create();
                    spark.init("FX_BlueSpark", dna.x, dna.y,
                                           (UnityEngine.Random.value * 2 - 1),
                                           (UnityEngine.Random.value * 2 - 1),
                                           (UnityEngine.Random.value * 3 + 1), 1);
                    spark.z = Main.fxAdditiveDepth;
                }
                dnaPool.dispose(dna);
            }

            if(_avatar.hasDNA) {
                _avatar.loseDNA();
            }
            for (i = borderScreenEntities.Count - 1; i > -1; --i) {
                borderScreenEntities[i].destroy();
                borderScreenEntities.RemoveAt(i);
            }
            borderScreenEntities.Clear();
            GoalManager.instance.clear();
            isArmageddonOn = false;
        }

        /// <summary>
        /// Loads only when lightmaps are enabled in the quality settings. The loaded texture is
        /// used as a MovieTexture and set looping, so the path has to name a movie texture.
        /// </summary>
        public void setLightMap(string p_lightmapPath)
        {
            if (QualityManager.instance.quality_settings.lightmaps)
            {
                _lightMap = Resources.Load(p_lightmapPath) as Texture;
                (_lightMap as UnityEngine.MovieTexture).loop = true;
                (_lightMap as UnityEngine.MovieTexture).Play();
            }
        }
        /// <summary>
        /// Steps the rim and specular fade once per call. Carrying DNA drives rimFade down: in the
        /// specular band it loses 10% per call, 2, 1.8, 1.62 ... 1.063, 0.957, snapping to 1 below
        /// 1.05 and handing over to RIMLIGHT, then falls toward 0 the same way, snapping below
        /// 0.05. Without DNA it rises: in the rim band by 10% of the gap to 2 until above 0.95,
        /// when it snaps to 1 and switches to SPECULAR_COLOR, then by 20% of the gap until above
        /// 1.95, when it snaps to 2.
        /// </summary>
        public void updateRimlight()
        {
            if (Main.ROOT.avatar.hasDNA)
            {
                if (this.rimFade > 0)
                {
                    if (this.rimState == rimFadeState.SPECULAR_COLOR)
                    {
                        this.rimFade *= 0.9f;
                        if (this.rimFade < 1.05f)
                            this.rimFade = 1;
                        // rimFade - 1 maps the specular band 1..2 onto a 0..1 blend between black
                        // and the mob's spec colour, and between each background material's ghost
                        // and base colour.
                        AssetManager.instance.mobMaterial.SetColor("_SpecColor", Color.Lerp(Color.black, AssetManager.instance.mobMaterialSpecColor, this.rimFade - 1));
                        int l = Main.ROOT.bg.bgMaterials.Count;
                        for (int i = 0; i < l; i++)
                        {
                            // On the way down only background materials with a _LightMap property
                            // are recoloured.
                            if (Main.ROOT.bg.bgMaterials[i].HasProperty("_LightMap"))
                            {
                                Material mat = Main.ROOT.bg.bgMaterials[i];
                                Color normal = Main.ROOT.bg.bgBaseColors[i];
                                Color ghost = Main.ROOT.bg.bgGhostColors[i];

                                mat.SetColor("_Color", Color.Lerp(ghost, normal, this.rimFade - 1));

                            }
                        }
                        Main.ROOT.bg.cam.camera.backgroundColor = Color.Lerp(Main.ROOT.bg.bgCamColorGhost, Main.ROOT.bg.bgCamColor, this.rimFade - 1);

                        if (this.rimFade == 1)
                        {
                            this.rimState = rimFadeState.RIMLIGHT;
                        }
                    }
                    else
                    {
                        this.rimFade *= 0.9f;
                        if (this.rimFade < 0.05f)
                            this.rimFade = 0;
                        // The four rim materials share one _mobFade value.
                        AssetManager.instance.rimAlphaMaterial.SetFloat("_mobFade", this.rimFade);
                        AssetManager.instance.rimOpaqueMaterial.SetFloat("_mobFade", this.rimFade);
                        AssetManager.instance.rimSackMaterial.SetFloat("_mobFade", this.rimFade);
                        AssetManager.instance.rimMuscleMaterial.SetFloat("_mobFade", this.rimFade);
                    }

                }
            }
            else
            {
                if (this.rimFade < 2)
                {
                    if (this.rimState == rimFadeState.RIMLIGHT)
                    {
                        // Example from 0: 0.2, 0.38, 0.542, 0.688, 0.819, 0.937, then 1.043, which
                        // is above 0.95 and snaps to 1.
                        this.rimFade += (2 - this.rimFade) * 0.1f;
                        if (this.rimFade > 0.95f)
                            this.rimFade = 1;
                        AssetManager.instance.rimAlphaMaterial.SetFloat("_mobFade", this.rimFade);
                        AssetManager.instance.rimOpaqueMaterial.SetFloat("_mobFade", this.rimFade);
                        AssetManager.instance.rimSackMaterial.SetFloat("_mobFade", this.rimFade);
                        AssetManager.instance.rimMuscleMaterial.SetFloat("_mobFade", this.rimFade);
                        if (this.rimFade == 1)
                        {
                            this.rimState = rimFadeState.SPECULAR_COLOR;
                        }
                    }
                    else
                    {
                        this.rimFade += (2 - this.rimFade) * 0.2f;
                        if (this.rimFade > 1.95f)
                            this.rimFade = 2;
                        AssetManager.instance.mobMaterial.SetColor("_SpecColor", Color.Lerp(Color.black, AssetManager.instance.mobMaterialSpecColor, this.rimFade - 1));

                        int l = Main.ROOT.bg.bgMaterials.Count;
                        for (int i = 0; i < l; i++)
                        {
                            Material mat = Main.ROOT.bg.bgMaterials[i];
                            Color normal = Main.ROOT.bg.bgBaseColors[i];
                            Color ghost = Main.ROOT.bg.bgGhostColors[i];

                            mat.SetColor("_Color", Color.Lerp(ghost, normal, this.rimFade - 1));
                        }
                        Main.ROOT.bg.cam.camera.backgroundColor = Color.Lerp(Main.ROOT.bg.bgCamColorGhost, Main.ROOT.bg.bgCamColor, this.rimFade - 1);
                    }

                }
            }
        }
    }
}
