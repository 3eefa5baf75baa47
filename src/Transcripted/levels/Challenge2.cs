/*
 * Runs a challenge level in which opponents keep respawning and the level ends when the avatar's
 * HP reaches zero, while threat triggers raise the difficulty. The constructor sets fixed
 * settings, loads the challenge config by level name and registers threat triggers that route into
 * setThreatLevel. setThreatLevel rewrites per-type caps, spawn periods, train speed and the
 * turret's firing script. initShoot builds one list per opponent type and registers each in
 * _opponentGroups, and updateScripting then tops the lists up on tick multiples and handles the
 * single enzyme's respawn delay. loot turns kills into DNA or pickups, and updateEndScripting
 * plays the game-over sequence.
 */
namespace Transcripted.levels
{
    using ZentaLix;
    using ZentaLix.Display;
    using System.Collections.Generic;
    using Transcripted;
    using Transcripted.config;
    using Transcripted.fxs;
    using Transcripted.gui;
    using Transcripted.pickUps;
    using Transcripted.puzzle;
    using Transcripted.scripting;
    using Transcripted.ships;
    using Transcripted.weapons;
    using UnityEngine;

    public class Challenge2 : LevelRound, IChallengeLevel
    {
        /// <summary>
        /// Each opponent type has a list of live ships, a cap (_max...) and a spawn period in
        /// ticks. updateScripting adds one ship when the tick count is a multiple of the period and
        /// the list is below the cap.
        /// </summary>
        private List<OpponentShip> _listBigBlob;
        private int _maxBigBlob;
        private int _periodBigBlob;

        private List<OpponentShip> _listOneEye;
        private int _maxOneEye;
        private int _periodOneEye;

        private List<OpponentShip> _listChasing;
        private int _maxChasing;
        private int _periodChasing;
        private float _speedChasing;

        private List<OpponentShip> _listSack;
        private int _maxSackBlob;
        private int _periodSack;

        private List<OpponentShip> _listCoward;
        private int _maxCoward;
        private int _periodCoward;

        private List<OpponentShip> _listMitosis;
        private int _maxMitosis;
        private int _periodMitosis;

        private List<OpponentShip> _listSticky;
        private int _maxSticky;
        private int _periodSticky;

        private List<OpponentShip> _listToxicBlob;
        private int _maxToxicBlob;
        private int _periodToxicBlob;

        private List<OpponentShip> _listToxicShooter;
        private int _maxToxicShooter;
        private int _periodToxicShooter;

        private List<OpponentShip> _listSuperShooter;
        private int _maxSuperShooter;
        private int _periodSuperShooter;

        private List<OpponentShip> _listDart;
        private int _maxDart;
        private int _periodDart;

        private List<OpponentShip> _listCrystal;
        private int _maxCrystal;
        private int _periodCrystal;

        private List<OpponentShip> _listProbe;
        private int _maxProbe;
        private int _periodProbe;

        private List<OpponentShip> _listSatMob;
        private int _maxSatMob;
        private int _periodSatMob;

        private List<OpponentShip> _listTurret;

        /// <summary>
        /// _enzymeDelayCounter counts ticks down after the enzyme is gone. _isEnzymeAlive records
        /// that one was spawned, so its disappearance from _listEnzyme is acted on once.
        /// </summary>
        private List<OpponentShip> _listEnzyme;
        private int _enzymeDelayDuration;
        private int _enzymeDelayCounter;
        private bool _isEnzymeAlive;

        private AvatarConfSet _levelAvatarConfSet;
        private int[] _scoreThreshold;

        public Challenge2()
            : base()
        {
            // Settings are assigned before init() runs, and _lvlName must be set before the config
            // lookup that uses it.
            _levelRadius = 800f;
            _baseViewSize = new Vector2(1600, 900);

            _lvlName = "Challenge2";
            isPuzzleActive = true;
            isLevelTimed = false;

            _path = new Path_Story22();
            _spaceBetween = _path.spaceBetween;
            _trainAcceleration = 0.1f;

            // Runs before initShoot creates the opponent lists; this works because case 0 does not
            // call setTurretLevel.
            setThreatLevel(0);

            _powerUpNumKills = new int[] { 10, 50, 100 };
            _hostilesDropRate = 0.80f;
            _noComboDropRate = 0f;
            _noComboDropTable = LevelManager.TABLE_A;

            avatarStartPos = new Vector2(400f, 400f);

            setLightMap("Lightmaps/Light_story3");

            init();

            // The config entry is chosen by _lvlName, and its avatar set and score thresholds are
            // returned through the IChallengeLevel members.
            var conf = ChallengeLevelConf.getConfForLevel(_lvlName);
            _levelAvatarConfSet = conf.levelAvatarConfSet;
            _scoreThreshold = conf.scoreThreshold;

            // Each trigger calls onThreatIncrease, whose argument selects a case of
            // setThreatLevel.
            threatManager.addThreatTrigger(100, new threatDelegate(onThreatIncrease), 0.5f);
            threatManager.addThreatTrigger(200, new threatDelegate(onThreatIncrease), 0.5f);
            threatManager.addThreatTrigger(300, new threatDelegate(onThreatIncrease), 0.5f);
            threatManager.addThreatTrigger(400, new threatDelegate(onThreatIncrease), 0.5f);
            threatManager.addThreatTrigger(500, new threatDelegate(onThreatIncrease), 0.5f);
            threatManager.addThreatTrigger(600, new threatDelegate(onThreatIncrease), 0.5f);
            threatManager.addThreatTrigger(700, new threatDelegate(onThreatIncrease), 0.5f);
            threatManager.addThreatTrigger(800, new threatDelegate(onThreatIncrease), 0.5f);
            threatManager.addThreatTrigger(900, new threatDelegate(onThreatIncrease), 0.5f);
            threatManager.addThreatTrigger(300, new threatDelegate(onThreatIncrease), 0.5f);

            _levelPlayList = SoundManager.chapter2PlayList;
        }

        void onThreatIncrease(int p_level)
        {
            setThreatLevel(p_level);
        }

        /// <summary>
        /// Case 0 assigns every tuning field, but cases 1 to 9 assign only some, so the rest keep
        /// their value from the previous call. For example, _periodBigBlob is set only in case 0
        /// and stays 2 at every level, and _maxSatMob, set to 1 in case 5, stays 1 afterwards.
        /// Cases 1 to 9 call setTurretLevel, which reads _listTurret[0], so they need initShoot to
        /// have run. Any other level leaves the tuning unchanged and spawns three sack blobs at
        /// once.
        /// </summary>
        void setThreatLevel(int p_level)
        {
            switch (p_level)
            {
                case 0:
                    _maxColorValue = 3;
                    _trainMaxSpeed = 3;
                    _completionDecrease = 0.01f;
                    _billeUnitCompletion = 10;
                    _billeBonusCompletion = 100;
                    _enzymeDelayDuration = 5;

                    _maxBigBlob = 10;
                    _periodBigBlob = 2;

                    _maxOneEye = 2;
                    _periodOneEye = 7;

                    _maxChasing = 2;
                    _periodChasing = 7;
                    _speedChasing = 1.1f;

                    _maxSackBlob = 0;
                    _periodSack = 60;

                    _maxCoward = 0;
                    _periodCoward = 60;

                    _maxSatMob = 0;
                    _periodSatMob = 60;

                    _maxMitosis = 0;
                    _periodMitosis = 60;

                    _maxSticky = 0;
                    _periodSticky = 60;

                    _maxToxicBlob = 0;
                    _periodToxicBlob = 60;

                    _maxToxicShooter = 0;
                    _periodToxicShooter = 60;

                    _maxSuperShooter = 0;
                    _periodSuperShooter = 60;

                    _maxDart = 0;
                    _periodDart = 60;

                    _maxCrystal = 0;
                    _periodCrystal = 60;

                    _maxProbe = 0;
                    _periodProbe = 60;
                    break;

                case 1:
                    _maxColorValue = 3;
                    _trainMaxSpeed = 4;
                    _enzymeDelayDuration = 7;

                    _maxBigBlob = 15;

                    _maxOneEye = 2;
                    _periodOneEye = 6;

                    _maxChasing = 2;
                    _periodChasing = 6;
                    _speedChasing = 1.2f;

                    setTurretLevel(1);
                    break;

                case 2:
                    _maxColorValue = 4;
                    _trainMaxSpeed = 5;
                    _enzymeDelayDuration = 10;

                    _maxBigBlob = 20;

                    _maxOneEye = 3;
                    _periodOneEye = 6;

                    _maxChasing = 2;
                    _periodChasing = 6;
                    _speedChasing = 1.3f;

                    _maxSackBlob = 1;
                    _periodSack = 20;

                    setTurretLevel(2);
                    break;

                case 3:
                    _maxColorValue = 4;
                    _trainMaxSpeed = 5;
                    _enzymeDelayDuration = 12;

                    _maxBigBlob = 20;

                    _maxOneEye = 3;
                    _periodOneEye = 5;

                    _maxChasing = 2;
                    _periodChasing = 6;
                    _speedChasing = 1.4f;

                    _maxSackBlob = 1;
                    _periodSack = 15;

                    setTurretLevel(3);
                    break;

                case 4:
                    _maxColorValue = 4;
                    _trainMaxSpeed = 6;
                    _enzymeDelayDuration = 14;

                    _maxBigBlob = 20;

                    _maxOneEye = 4;
                    _periodOneEye = 5;

                    _maxChasing = 2;
                    _periodChasing = 5;
                    _speedChasing = 1.5f;

                    // Cowards first get a nonzero cap here. With period 8 and cap 1, one coward
                    // can appear on a tick that is a multiple of 8 whenever none is alive.
                    _maxCoward = 1;
                    _periodCoward = 8;

                    _maxSackBlob = 1;
                    _periodSack = 10;

                    setTurretLevel(4);
                    break;

                case 5:
                    _maxColorValue = 5;
                    _trainMaxSpeed = 6;
                    _enzymeDelayDuration = 16;

                    _maxBigBlob = 20;

                    _maxOneEye = 4;
                    _periodOneEye = 4;

                    _maxChasing = 3;
                    _periodChasing = 4;
                    _speedChasing = 1.5f;

                    _maxCoward = 2;
                    _periodCoward = 8;
                    
                    _maxSackBlob = 2;
                    _periodSack = 10;

                    _maxSatMob = 1;
                    _periodSatMob = 60;

                    setTurretLevel(5);
                    break;

                case 6:
                    _maxColorValue = 5;
                    _trainMaxSpeed = 7;
                    _enzymeDelayDuration = 18;

                    _maxBigBlob = 15;

                    _maxOneEye = 3;
                    _periodOneEye = 4;

                    _maxChasing = 3;
                    _periodChasing = 4;
                    _speedChasing = 1.6f;

                    _maxCoward = 3;
                    _periodCoward = 6;
                    
                    _maxSackBlob = 2;
                    _periodSack = 10;

                    setTurretLevel(6);
                    break;

                case 7:
                    _maxColorValue = 5;
                    _trainMaxSpeed = 7;
                    _enzymeDelayDuration = 20;

                    _maxBigBlob = 15;

                    _maxOneEye = 3;
                    _periodOneEye = 3;

                    _maxChasing = 3;
                    _periodChasing = 3;
                    _speedChasing = 1.6f;

                    _maxCoward = 4;
                    _periodCoward = 5;
                    
                    _maxSackBlob = 2;
                    _periodSack = 8;

                    setTurretLevel(7);
                    break;

                case 8:
                    _maxColorValue = 5;
                    _trainMaxSpeed = 8;
                    _enzymeDelayDuration = 22;

                    _maxCoward = 5;
                    _periodCoward = 4;

                    _maxBigBlob = 15;

                    _maxOneEye = 2;
                    _periodOneEye = 2;

                    _maxChasing = 4;
                    _periodChasing = 3;
                    _speedChasing = 1.7f;

                    _maxSackBlob = 2;
                    // With period 80, sack blobs are considered only on ticks that are multiples
                    // of 80, far less often than the period of 8 used at levels 7 and 9.
                    _periodSack = 80;

                    setTurretLevel(8);
                    break;

                case 9:
                    _maxColorValue = 5;
                    _trainMaxSpeed = 8;
                    _enzymeDelayDuration = 25;

                    _maxCoward = 6;
                    _periodCoward = 3;

                    _maxBigBlob = 15;

                    _maxOneEye = 1;
                    _periodOneEye = 1;

                    _maxChasing = 4;
                    _periodChasing = 3;
                    _speedChasing = 1.8f;
                    
                    _maxSackBlob = 3;
                    _periodSack = 8;

                    setTurretLevel(9);
                    break;

                default:
                    spawnSackBlob();
                    spawnSackBlob();
                    spawnSackBlob();
                    break;
            }
        }

        protected override void initShoot()
        {
            base.initShoot();

            Main.ROOT.bg.setPrefab("DecorStory6");

            // Every list is recreated here, and updateScripting, loot and setTurretLevel all
            // depend on them existing.
            _listBigBlob = new List<OpponentShip>();
            _listOneEye = new List<OpponentShip>();
            _listChasing = new List<OpponentShip>();
            _listSack = new List<OpponentShip>();
            _listCoward = new List<OpponentShip>();
            _listTurret = new List<OpponentShip>();
            _listCrystal = new List<OpponentShip>();
            _listDart = new List<OpponentShip>();
            _listMitosis = new List<OpponentShip>();
            _listProbe = new List<OpponentShip>();
            _listSticky = new List<OpponentShip>();
            _listSuperShooter = new List<OpponentShip>();
            _listToxicBlob = new List<OpponentShip>();
            _listToxicShooter = new List<OpponentShip>();
            _listSatMob = new List<OpponentShip>();
            _listEnzyme = new List<OpponentShip>();

            _enzymeDelayCounter = 0;
            _isEnzymeAlive = false;

            // Registration order differs from creation order. Because the groups hold references
            // to these lists, ships spawned into a list later also appear in _opponentGroups.
            _opponentGroups.Add(_listBigBlob);
            _opponentGroups.Add(_listOneEye);
            _opponentGroups.Add(_listChasing);
            _opponentGroups.Add(_listSack);
            _opponentGroups.Add(_listCrystal);
            _opponentGroups.Add(_listDart);
            _opponentGroups.Add(_listMitosis);
            _opponentGroups.Add(_listProbe);
            _opponentGroups.Add(_listSticky);
            _opponentGroups.Add(_listSuperShooter);
            _opponentGroups.Add(_listToxicBlob);
            _opponentGroups.Add(_listToxicShooter);
            _opponentGroups.Add(_listCoward);
            _opponentGroups.Add(_listTurret);
            _opponentGroups.Add(_listEnzyme);
            _opponentGroups.Add(_listSatMob);

            // Ten big blobs fill the cap of 10 set by threat level 0, so periodic big blob
            // spawning starts only after one of them dies.
            for (int i = 0; i < 10; i++)
            {
                spawnBigBlob();
            }

            var p_o = spawnObstacle(new ObstacleLarge(), 820f, 70f);
            p_o.rotation = 180f;

            // setTurretLevel reads _listTurret[0], so the turret must be spawned first; level 0
            // gives it the opening spiral pattern.
            spawnOpponent(new TurretPlasma(), _listTurret, 800f, 800f);
            setTurretLevel(0);
        }

        /// <summary>
        /// The method always returns null, and any drop is created through the pickup or DNA pools.
        /// After the base call, kills made while _isPowerUpLoot is set drop nothing here. Otherwise
        /// a drop happens with probability hostilesDropRate, and 5% of those drops are a TABLE_A
        /// pickup while the rest are DNA. At a drop rate of 0.8, that gives a 4% chance of a pickup
        /// per kill.
        /// </summary>
        public override PickUp loot(OpponentShip p_opponentDestroyed)
        {
            base.loot(p_opponentDestroyed);

            if (_isPowerUpLoot)
            {
                return null;
            }

            // Hostile kills. Well, chances to have hostile drop.
            if (Random.value < hostilesDropRate)
            {
                if (Random.value < 0.05f)
                {
                    PickUp p_pickup = pickUpPool.create();
                    p_pickup.init(LevelManager.TABLE_A.draw(), p_opponentDestroyed.x, p_opponentDestroyed.y, 0, 0, true);
                }
                else
                {
                    DNA temp_dna = dnaPool.create();
                    // The 0.9999 factor keeps the product below _maxColorValue even when
                    // Random.value is 1, so the index runs from 1 to _maxColorValue. With 3
                    // colours, Random.value 0 gives index 1 and Random.value 1 gives 2.9997,
                    // truncated to 2 plus 1, which is 3. Index 0 of the colour array is never
                    // picked.
                    DNA_Color temp_color = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue((int)((Random.value * 0.9999f) * _maxColorValue) + 1);
                    temp_dna.init(p_opponentDestroyed.x, p_opponentDestroyed.y, temp_color, 0, 0);
                }
            }

            return null;
        }

        public override void update()
        {
            base.update();

            // Each time completion reaches the target, it restarts at 0 and awards 10000 score,
            // with a floating text shown 100 units above the avatar.
            if (completion >= LevelManager._completionTarget)
            {
                completion = 0;
                Main.ROOT.score += 10000;

                FX_Text s_fxText = new FX_Text();
                Main.ROOT.levelManager.fxtextList.Add(s_fxText);
                s_fxText.init("fxtxt_xp10", 1.5f);

                s_fxText.x = _avatar.x;
                s_fxText.y = _avatar.y - 100;

                Main.ROOT.soundManager.playFullBar();
            }

            // Reapplied every frame so a threat change to _trainMaxSpeed reaches the first rail
            // without any other hook.
            _rails_array[0].setMaxSpeed(_trainMaxSpeed);
        }

        protected override void updateScripting()
        {
            base.updateScripting();

            // List spawning
            if (_timeTicksCount % _periodBigBlob == 0)
            {
                if (_listBigBlob.Count < _maxBigBlob)
                {
                    spawnBigBlob();
                }
            }

            if (_timeTicksCount % _periodChasing == 0)
            {
                if (_listChasing.Count < _maxChasing)
                {
                    spawnChasingBlob();
                }
            }

            if (_timeTicksCount % _periodOneEye == 0)
            {
                if (_listOneEye.Count < _maxOneEye)
                {
                    spawnOneEyeBlob();
                }
            }

            if (_timeTicksCount % _periodSack == 0)
            {
                if (_listSack.Count < _maxSackBlob)
                {
                    spawnSackBlob();
                }
            }

            if (_timeTicksCount % _periodCoward == 0)
            {
                if (_listCoward.Count < _maxCoward)
                {
                    spawnCowardBlob();
                }
            }

            if (_timeTicksCount % _periodSatMob == 0)
            {
                if (_listSatMob.Count < _maxSatMob)
                {
                    spawnSatMob();
                }
            }

            // The decrement happens before the reset below, so the full delay is counted. With a
            // delay of 7, the enzyme found missing on tick t sets the counter to 7, and ticks t+1
            // to t+7 bring it down to 0. A new enzyme spawns on tick t+7.
            if (_enzymeDelayCounter > 0)
            {
                _enzymeDelayCounter--;
            }

            if (_isEnzymeAlive && _listEnzyme.Count == 0)
            {
                _isEnzymeAlive = false;
                _enzymeDelayCounter = _enzymeDelayDuration;
            }

            // At most one enzyme exists at a time, and none appears during the first five ticks.
            if (_timeTicksCount > 5 && _listEnzyme.Count < 1 && _enzymeDelayCounter == 0)
            {
                spawnOpponent(new Enzyme(1, 9999, 6, false), _listEnzyme, 800f, 1700f);
                _isEnzymeAlive = true;
            }
        }

        /// <summary>
        /// Returns an integer from 120 to 420 that is passed as the single placement argument to
        /// spawnOpponent; Random.value 0.5 gives 270.
        /// </summary>
        int getValidAngle()
        {
            return ((int)((Random.value) * 300 + 120));
        }

        void spawnBigBlob()
        {
            spawnOpponent(new BigBlob(), _listBigBlob, getValidAngle());
        }

        void spawnSatMob()
        {
            spawnOpponent(new SatMob(), _listSatMob, getValidAngle());
        }

        void spawnChasingBlob()
        {
            var temp_ship = spawnOpponent(new ChasingBlob(), _listChasing, getValidAngle());
            // The speed factor is applied once at spawn, so a later threat change does not affect
            // chasing blobs already alive.
            temp_ship.acceleration *= _speedChasing;
        }

        void spawnOneEyeBlob()
        {
            spawnOpponent(new OneEyeBlob(), _listOneEye, getValidAngle());
        }

        void spawnSackBlob()
        {
            spawnOpponent(new SackBlob(), _listSack, getValidAngle());
        }

        void spawnCowardBlob()
        {
            spawnOpponent(new CowardBlob(), _listCoward, getValidAngle());
        }

        /// <summary>
        /// Takes explicit coordinates instead of a value from getValidAngle.
        /// </summary>
        void spawnMitosis(float p_x, float p_y)
        {
            spawnOpponent(new MitosisBlob(), _listMitosis, p_x, p_y);
        }

        void spawnToxicShooter()
        {
            spawnOpponent(new ToxicShooter(), _listToxicShooter, getValidAngle());
        }

        void spawnToxicBlob()
        {
            spawnOpponent(new ToxicBlob(), _listToxicBlob, getValidAngle());
        }

        void spawnDart()
        {
            spawnOpponent(new Dart(), _listDart, getValidAngle());
        }

        void spawnSuperShooter()
        {
            spawnOpponent(new SuperShooter(), _listSuperShooter, getValidAngle());
        }

        void spawnCrystal()
        {
            spawnOpponent(new Crystal(), _listCrystal, getValidAngle());
        }

        void spawnProbe()
        {
            spawnOpponent(new BadProbe(), _listProbe, getValidAngle());
        }

        void spawnStickyBlob()
        {
            spawnOpponent(new StickyBlob(), _listSticky, getValidAngle());
        }

        /// <summary>
        /// Replaces a destroyed sack with three chasing blobs placed around it and pushed apart:
        /// two diagonally with speed 9, one upward on y with speed 12. They go into _listChasing
        /// without a cap check, so they can push the count past _maxChasing and hold back periodic
        /// chasing spawns until the count drops.
        /// </summary>
        protected override void onSackDestroyed(OpponentShip p_opponentDestroyed)
        {
            var temp_ship = spawnOpponent(new ChasingBlob(), _listChasing, p_opponentDestroyed.x + 20f, p_opponentDestroyed.y + 10f);
            temp_ship.acceleration *= _speedChasing;
            temp_ship.vx = 9;
            temp_ship.vy = 9;

            temp_ship = spawnOpponent(new ChasingBlob(), _listChasing, p_opponentDestroyed.x - 20f, p_opponentDestroyed.y + 10f);
            temp_ship.acceleration *= _speedChasing;
            temp_ship.vx = -9;
            temp_ship.vy = -9;

            temp_ship = spawnOpponent(new ChasingBlob(), _listChasing, p_opponentDestroyed.x, p_opponentDestroyed.y - 20f);
            temp_ship.acceleration *= _speedChasing;
            temp_ship.vy = -12;
        }

        /// <summary>
        /// Never reports a loss, so checkWin's test of HP being exactly 0 is the only end condition
        /// this class supplies.
        /// </summary>
        public override bool checkLoose()
        {
            return false;
        }

        public override bool checkWin()
        {
            return (_avatar.HP == 0);
        }

        protected override void updateEndScripting()
        {
            // Uses the same tick counter as play scripting. The popup and sound fire only on the
            // first call, and from the fourth call onward every call activates the overlay, starts
            // the fade to the score screen and stops the timer.
            _timeTicksCount++;

            if (_timeTicksCount == 1)
            {
                PopUpManager.instance.popMessage("POPUP_MESSAGE_GAME_OVER", 60);
                Main.ROOT.soundManager.playPopUpLoss();
            }

            if (_timeTicksCount >= 4)
            {
                Main.ROOT.menuOverlay.go.active = true;
                FadeManager.StartFade(new Color(0f, 0f, 0f, 0.7f), 1f, FadeManager.TARGET_GAME, Main.ROOT.ScreenScore);
                _lvlTimer.stop();
            }
        }

        /// <summary>
        /// Acts as a one-shot: the pending effect is returned once and reset to NONE, so each
        /// queued effect applies to a single spawn.
        /// </summary>
        public override DNA_Effect zumaSpawnEffect()
        {
            DNA_Effect temp_effect = next_DNA_Effect;
            next_DNA_Effect = DNA_Effect.NONE;

            return (temp_effect);
        }

        /// <summary>
        /// Builds a fresh action script of pop, 90-tick wait, spiral shooting, 90-tick wait and
        /// depop, and it replaces the turret's current actions. Across levels the spiral's third
        /// argument rises from 100 to 200 while the fourth falls from 250 to 120. Levels above 8 or
        /// below 0 fall through to the level 9 pattern. The turret must already be at
        /// _listTurret[0].
        /// </summary>
        void setTurretLevel(int p_level)
        {
            List<Action<OpponentShip>> p_actions = new List<Action<OpponentShip>>();
            p_actions.Add(new Pop("@loop", 300, 300));
            p_actions.Add(new Wait(90));

            switch (p_level)
            {
                case 0:
                    p_actions.Add(new Shoot_Turret_Pattern(new Shoot_Spiral(WeaponConfig.PLASMA4, 50000, 100, 250, 15, 4, 0, 0.005f)));
                    break;
                case 1:
                    p_actions.Add(new Shoot_Turret_Pattern(new Shoot_Spiral(WeaponConfig.PLASMA4, 50000, 110, 240, 15, 4, 0, 0.005f)));
                    break;
                case 2:
                    p_actions.Add(new Shoot_Turret_Pattern(new Shoot_Spiral(WeaponConfig.PLASMA4, 50000, 120, 230, 14, 5, 0, 0.005f)));
                    break;
                case 3:
                    p_actions.Add(new Shoot_Turret_Pattern(new Shoot_Spiral(WeaponConfig.PLASMA4, 50000, 130, 220, 14, 5, 0, 0.005f)));
                    break;
                case 4:
                    p_actions.Add(new Shoot_Turret_Pattern(new Shoot_Spiral(WeaponConfig.PLASMA4, 50000, 140, 210, 13, 6, 0, 0.005f)));
                    break;
                case 5:
                    p_actions.Add(new Shoot_Turret_Pattern(new Shoot_Spiral(WeaponConfig.PLASMA4, 50000, 150, 200, 13, 6, 0, 0.005f)));
                    break;
                case 6:
                    p_actions.Add(new Shoot_Turret_Pattern(new Shoot_Spiral(WeaponConfig.PLASMA4, 50000, 160, 180, 12, 7, 0, 0.005f)));
                    break;
                case 7:
                    p_actions.Add(new Shoot_Turret_Pattern(new Shoot_Spiral(WeaponConfig.PLASMA4, 50000, 170, 160, 12, 7, 0, 0.005f)));
                    break;
                case 8:
                    p_actions.Add(new Shoot_Turret_Pattern(new Shoot_Spiral(WeaponConfig.PLASMA4, 50000, 180, 140, 11, 7, 0, 0.005f)));
                    break;
                case 9:
                default:
                    p_actions.Add(new Shoot_Turret_Pattern(new Shoot_Spiral(WeaponConfig.PLASMA4, 50000, 200, 120, 10, 8, 0, 0.005f)));
                    break;
            }

            p_actions.Add(new Wait(90));
            p_actions.Add(new Depop("@close"));

            _listTurret[0].setActions(p_actions);
        }

        /// <summary>
        /// Nulls every opponent list, so updateScripting and setTurretLevel would throw until
        /// initShoot runs again.
        /// </summary>
        public override void clear()
        {
            base.clear();

            _listBigBlob = null;
            _listOneEye = null;
            _listSack = null;
            _listChasing = null;
            _listCrystal = null;
            _listDart = null;
            _listMitosis = null;
            _listProbe = null;
            _listSticky = null;
            _listSuperShooter = null;
            _listToxicBlob = null;
            _listToxicShooter = null;
            _listCoward = null;
            _listTurret = null;
            _listEnzyme = null;
            _listSatMob = null;
        }

        /// <summary>
        /// Fixed at 2; the other two IChallengeLevel members return the values loaded from the
        /// config in the constructor.
        /// </summary>
        int IChallengeLevel.challengeNum
        {
            get { return (2); }
        }

        AvatarConfSet IChallengeLevel.levelAvatarConfSet
        {
            get { return (_levelAvatarConfSet); }
        }

        int[] IChallengeLevel.scoreThreshold
        {
            get { return (_scoreThreshold); }
        }
    }
}
