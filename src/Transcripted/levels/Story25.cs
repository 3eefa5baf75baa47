/*
 * Sets up and runs one level round with a central sphere, three satellites, three hack zones
 * placed on the satellites, a DNA train on its own path, and waves of opponents. The constructor
 * reads the puzzle and shoot difficulty settings to choose train speeds, completion rules and a
 * cap for each opponent kind, then calls init. initShoot creates one list per opponent kind,
 * registers the lists in the shared opponent groups and places the fixed objects. Each update
 * counts the hack zones the avatar holds, which switches satellites off and lowers the train's
 * maximum speed, while updateScripting spawns opponents on tick intervals gated by the caps, by
 * completion and by that count. After a win or a loss, updateEndScripting plays a short timed
 * sequence that ends in the score screen or game over.
 */
namespace Transcripted.levels {
    
    
    public class Story25 : Transcripted.levels.LevelRound {
        
        /// <summary>
        /// Number of updates left before the next burst of arcs after the win. It counts down only
        /// while _isWon is set, so the first burst comes on the 11th update after winning, and each
        /// burst resets it to a random value.
        /// </summary>
        private int finalExplosionDelay = 10;
        
        /// <summary>
        /// Each list holds the opponents of one kind; initShoot creates them and adds them to
        /// _opponentGroups, and each spawn helper compares its list's Count against the matching
        /// _max cap.
        /// </summary>
        private System.Collections.Generic.List<Transcripted.ships.OpponentShip> bigBlobList;
        
        private System.Collections.Generic.List<Transcripted.ships.OpponentShip> chasingBlobList;
        
        private System.Collections.Generic.List<Transcripted.ships.OpponentShip> oneEyeBlobList;
        
        private System.Collections.Generic.List<Transcripted.ships.OpponentShip> cowardBlobList;
        
        private System.Collections.Generic.List<Transcripted.ships.OpponentShip> sackBlobList;
        
        private System.Collections.Generic.List<Transcripted.ships.OpponentShip> mitosisList;

        private System.Collections.Generic.List<Transcripted.ships.OpponentShip> toxicBlobList;

        private System.Collections.Generic.List<Transcripted.ships.OpponentShip> toxicShooterList;
        
        private System.Collections.Generic.List<Transcripted.ships.OpponentShip> enzymeList;
        
        private System.Collections.Generic.List<Transcripted.ships.OpponentShip> turretList;
        
        private System.Collections.Generic.List<Transcripted.ships.OpponentShip> stickyBlobList;
        
        private System.Collections.Generic.List<Transcripted.ships.OpponentShip> dartList;
        
        private System.Collections.Generic.List<Transcripted.ships.OpponentShip> crystalList;
        
        private System.Collections.Generic.List<Transcripted.ships.OpponentShip> superShooterlList;
        
        private System.Collections.Generic.List<Transcripted.ships.OpponentShip> hackerList;
        
        private System.Collections.Generic.List<Transcripted.ships.OpponentShip> probeList;
        
        /// <summary>
        /// Caps per kind, set from shoot difficulty. A spawn helper adds nothing once its list
        /// holds this many, so a cap of 0 means that helper never spawns its kind.
        /// </summary>
        private int _maxBigBlob;
        
        private int _maxChasing;
        
        private int _maxOneEye;
        
        private int _maxCoward;
        
        private int _maxSackBlob;

        private int _maxMitosis;

        private int _maxToxicShooter;

        private int _maxToxicBlob;
        
        private int _maxSticky;
        
        private int _maxDart;
        
        private int _maxCrystal;
        
        private int _maxSuperShooter;
        
        private int _maxHacker;
        
        private int _maxProbe;
        
        /// <summary>
        /// After the enzyme dies, _enzymeDelayCounter counts down from _enzymeDelayDuration before
        /// the enzyme can return; _isEnzymeAlive lets updateScripting see each death once.
        /// </summary>
        private int _enzymeDelayDuration;
        
        private int _enzymeDelayCounter;
        
        private bool _isEnzymeAlive;
        
        /// <summary>
        /// The sphere and its satellites are fixed prefabs placed in initShoot; each satellite
        /// shares its coordinates with one hack zone.
        /// </summary>
        private Transcripted.ships.AI_Sphere sphere;
        
        private Transcripted.ships.AI_Sphere_Sat sphere_sat1;
        
        private Transcripted.ships.AI_Sphere_Sat sphere_sat2;
        
        private Transcripted.ships.AI_Sphere_Sat sphere_sat3;
        
        private Transcripted.ships.HackZone hz_B;
        
        private Transcripted.ships.HackZone hz_L;
        
        private Transcripted.ships.HackZone hz_R;
        
        /// <summary>
        /// Recounted from zero in every update, then read both for the train speed choice and for
        /// hacker spawning in updateScripting.
        /// </summary>
        private int controlledHackZones;
        
        /// <summary>
        /// Train maximum speeds for 0, 1, 2 and 3 held hack zones, fastest first; on MEDIUM these
        /// are 12, 9, 6 and 3.
        /// </summary>
        private int speed0;
        
        private int speed1;
        
        private int speed2;
        
        private int speed3;
        
        public bool avatarFireEMP;
        
        public Transcripted.levels.LootTable testLootTable = new Transcripted.levels.LootTable(Transcripted.levels.LootTableType.A);
        
        public Story25() : 
                base() {
            this._levelRadius = 1100;
            this._baseViewSize = new UnityEngine.Vector2(1900, 1069);
            this._lvlName = "Story25";
            this.isPuzzleActive = true;
            this.isLevelTimed = false;
            this._path = new Transcripted.puzzle.Path_Story25();
            this._spaceBetween = this._path.spaceBetween;
            this._trainAcceleration = 1f;
            // Puzzle difficulty sets the train speeds, the colour count and the completion rules:
            // HARD adds a fifth colour, and harder settings lower completion per unit, raise the
            // completion decrease and lengthen the enzyme respawn delay.
            Transcripted.config.DifficultySetting df = Transcripted.Main.ROOT.currentAvatarConfSet.puzzleDifficulty;
            switch (df) {
                case Transcripted.config.DifficultySetting.EASY:
                    this.speed0 = 8;
                    this.speed1 = 6;
                    this.speed2 = 4;
                    this.speed3 = 2;
                    this._maxColorValue = 4;
                    this._completionDecrease = 0;
                    this._billeUnitCompletion = 12;
                    this._billeBonusCompletion = 150;
                    this._enzymeDelayDuration = 5;
                    break;
                case Transcripted.config.DifficultySetting.MEDIUM:
                    this.speed0 = 12;
                    this.speed1 = 9;
                    this.speed2 = 6;
                    this.speed3 = 3;
                    this._maxColorValue = 4;
                    this._completionDecrease = 0.01f;
                    this._billeUnitCompletion = 10;
                    this._billeBonusCompletion = 150;
                    this._enzymeDelayDuration = 8;
                    break;
                case Transcripted.config.DifficultySetting.HARD:
                    this.speed0 = 16;
                    this.speed1 = 12;
                    this.speed2 = 8;
                    this.speed3 = 4;
                    this._maxColorValue = 5;
                    this._completionDecrease = 0.02f;
                    this._billeUnitCompletion = 8;
                    this._billeBonusCompletion = 150;
                    this._enzymeDelayDuration = 11;
                    break;
            }
            // The train starts at the speed for no held zones; update replaces it every frame from
            // the hack zone count.
            this._trainMaxSpeed = this.speed0;
            // Shoot difficulty sets only the caps; spawn timing is fixed in updateScripting.
            switch (Transcripted.Main.ROOT.currentAvatarConfSet.shootDifficulty) {
                case Transcripted.config.DifficultySetting.EASY:
                    this._maxToxicShooter = 0;
                    this._maxSticky = 0;
                    this._maxOneEye = 0;
                    this._maxCoward = 0;
                    this._maxSuperShooter = 2;
                    this._maxToxicShooter = 0;
                    this._maxChasing = 0;
                    this._maxMitosis = 0;
                    this._maxBigBlob = 20;
                    this._maxToxicBlob = 3;
                    this._maxSackBlob = 0;
                    this._maxDart = 4;
                    this._maxCrystal = 2;
                    this._maxHacker = 2;
                    this._maxProbe = 2;
                    break;
                case Transcripted.config.DifficultySetting.MEDIUM:
                    this._maxToxicShooter = 0;
                    this._maxSticky = 0;
                    this._maxOneEye = 0;
                    this._maxCoward = 0;
                    this._maxSuperShooter = 3;
                    this._maxToxicShooter = 0;
                    this._maxChasing = 0;
                    this._maxMitosis = 0;
                    this._maxBigBlob = 18;
                    this._maxToxicBlob = 4;
                    this._maxSackBlob = 1;
                    this._maxDart = 5;
                    this._maxCrystal = 3;
                    this._maxHacker = 2;
                    this._maxProbe = 3;
                    break;
                case Transcripted.config.DifficultySetting.HARD:
                    this._maxToxicShooter = 0;
                    this._maxSticky = 1;
                    this._maxOneEye = 0;
                    this._maxCoward = 0;
                    this._maxSuperShooter = 4;
                    this._maxToxicShooter = 0;
                    this._maxChasing = 0;
                    this._maxMitosis = 0;
                    this._maxBigBlob = 20;
                    this._maxToxicBlob = 6;
                    this._maxSackBlob = 2;
                    this._maxDart = 6;
                    this._maxCrystal = 3;
                    this._maxHacker = 3;
                    this._maxProbe = 4;
                    break;
            }
            this._powerUpNumKills = new int[] {
                    5,
                    25,
                    50,
                    75};
            this._hostilesDropRate = 0.9f;
            this._noComboDropRate = 0f;
            this._noComboDropTable = Transcripted.levels.LevelManager.TABLE_A;
            this.avatarStartPos = new UnityEngine.Vector2(600, 600);
            this.setLightMap("Lightmaps/Light_story3");
            this._levelPlayList = Transcripted.SoundManager.boss5PlayList;
            this._enzymeDelayCounter = 0;
            this._isEnzymeAlive = false;
            this.init();
            base.end_score_rewards = new int[] {
                    10000,
                    10000,
                    10000,
                    10000,
                    10000};
        }
        
        protected override void initShoot() {
            // base.initShoot runs first, and the lists must exist before the 15 initial spawns
            // below, since each spawn helper reads its list's Count.
            base.initShoot();
            Transcripted.Main.ROOT.bg.setPrefab("DecorStory25");
            this.bigBlobList = new System.Collections.Generic.List<Transcripted.ships.OpponentShip>();
            this.chasingBlobList = new System.Collections.Generic.List<Transcripted.ships.OpponentShip>();
            this.enzymeList = new System.Collections.Generic.List<Transcripted.ships.OpponentShip>();
            this.oneEyeBlobList = new System.Collections.Generic.List<Transcripted.ships.OpponentShip>();
            this.toxicShooterList = new System.Collections.Generic.List<Transcripted.ships.OpponentShip>();
            this.turretList = new System.Collections.Generic.List<Transcripted.ships.OpponentShip>();
            this.toxicBlobList = new System.Collections.Generic.List<Transcripted.ships.OpponentShip>();
            this.cowardBlobList = new System.Collections.Generic.List<Transcripted.ships.OpponentShip>();
            this.sackBlobList = new System.Collections.Generic.List<Transcripted.ships.OpponentShip>();
            this.mitosisList = new System.Collections.Generic.List<Transcripted.ships.OpponentShip>();
            this.stickyBlobList = new System.Collections.Generic.List<Transcripted.ships.OpponentShip>();
            this.dartList = new System.Collections.Generic.List<Transcripted.ships.OpponentShip>();
            this.crystalList = new System.Collections.Generic.List<Transcripted.ships.OpponentShip>();
            this.superShooterlList = new System.Collections.Generic.List<Transcripted.ships.OpponentShip>();
            this.hackerList = new System.Collections.Generic.List<Transcripted.ships.OpponentShip>();
            this.probeList = new System.Collections.Generic.List<Transcripted.ships.OpponentShip>();
            this._opponentGroups.Add(this.bigBlobList);
            this._opponentGroups.Add(this.chasingBlobList);
            this._opponentGroups.Add(this.oneEyeBlobList);
            this._opponentGroups.Add(this.cowardBlobList);
            this._opponentGroups.Add(this.sackBlobList);
            this._opponentGroups.Add(this.mitosisList);
            this._opponentGroups.Add(this.enzymeList);
            this._opponentGroups.Add(this.toxicShooterList);
            this._opponentGroups.Add(this.turretList);
            this._opponentGroups.Add(this.toxicBlobList);
            this._opponentGroups.Add(this.stickyBlobList);
            this._opponentGroups.Add(this.dartList);
            this._opponentGroups.Add(this.crystalList);
            this._opponentGroups.Add(this.superShooterlList);
            this._opponentGroups.Add(this.hackerList);
            this._opponentGroups.Add(this.probeList);
            // Starts the round with 15 big blobs; the big blob cap is at least 18 on every
            // difficulty, so all 15 spawn.
            for (int i = 0; (i < 15); i++) {
                this.spawnBigBlob();
            }
            this.toxinRedPool = new ZentaLix.DataS.Pool<Transcripted.bullets.SplashToxinRed>(10, 10);
            this.sphere = this.addPrefab<Transcripted.ships.AI_Sphere>();
            this.sphere.x = 1100;
            this.sphere.y = 1025;
            this.sphere_sat1 = this.addPrefab<Transcripted.ships.AI_Sphere_Sat>();
            this.sphere_sat1.x = 775;
            this.sphere_sat1.y = 700;
            this.sphere_sat2 = this.addPrefab<Transcripted.ships.AI_Sphere_Sat>();
            this.sphere_sat2.x = 1425;
            this.sphere_sat2.y = 700;
            this.sphere_sat3 = this.addPrefab<Transcripted.ships.AI_Sphere_Sat>();
            this.sphere_sat3.x = 1100;
            this.sphere_sat3.y = 1450;
            // Each hack zone sits on one satellite, hz_B on sphere_sat3, hz_L on sphere_sat1 and
            // hz_R on sphere_sat2, which is how update pairs them.
            this.hz_B = this.spawnHackZone(new Transcripted.ships.HackZone(150, 1, 2, 0.25f), 1100, 1450);
            this.hz_L = this.spawnHackZone(new Transcripted.ships.HackZone(150, 1, 2, 0.25f), 775, 700);
            this.hz_R = this.spawnHackZone(new Transcripted.ships.HackZone(150, 1, 2, 0.25f), 1425, 700);
            this.controlledHackZones = 0;
        }
        
        public override Transcripted.pickUps.PickUp loot(Transcripted.ships.OpponentShip p_opponentDestroyed) {
            // The base loot always runs, but this override always returns null; any drop is made
            // through the pools' create calls, and nothing drops while _isPowerUpLoot is set.
            base.loot(p_opponentDestroyed);
            if (this._isPowerUpLoot) {
                return null;
            }
            // If hostilesDropRate is 0.9, a kill gives a TABLE_A pick-up 4.5 percent of the time
            // (0.9 times 0.05) and a DNA colour 85.5 percent of the time.
            if ((UnityEngine.Random.value < this.hostilesDropRate)) {
                if ((UnityEngine.Random.value < 0.05f)) {
                    Transcripted.pickUps.PickUp pickUp = this.pickUpPool.create();
                    pickUp.init(Transcripted.levels.LevelManager.TABLE_A.draw(), p_opponentDestroyed.x, p_opponentDestroyed.y, 0, 0, true);
                }
                else {
                    Transcripted.pickUps.DNA pickUp = this.dnaPool.create();
                    // The index runs from 1 to _maxColorValue: with 4 colours and a Random.value
                    // of 1, 0.9999 times 4 is about 3.9996, which truncates to 3, plus 1 gives 4.
                    // The 0.9999 keeps the product below _maxColorValue, and entry 0 is never
                    // drawn.
                    Transcripted.puzzle.DNA_Color dna = ((Transcripted.puzzle.DNA_Color)(Transcripted.puzzle.DNA_Puzzle.DNA_Color_Array.GetValue((((int)(((UnityEngine.Random.value * 0.9999f) 
                                * this._maxColorValue)) 
                                + 1)))));
                    pickUp.init(p_opponentDestroyed.x, p_opponentDestroyed.y, dna, 0, 0);
                }
            }
            return null;
        }
        
        public override Transcripted.puzzle.DNA_Effect zumaSpawnEffect() {
            // A queued next_DNA_Effect takes priority and is cleared, so it applies to one spawn
            // only.
            Transcripted.puzzle.DNA_Effect @return = this.next_DNA_Effect;
            this.next_DNA_Effect = Transcripted.puzzle.DNA_Effect.NONE;
            if ((@return == Transcripted.puzzle.DNA_Effect.NONE)) {
                // Otherwise every count that is a multiple of 50, including 0, gives a toxic
                // spawn, and other spawns have a 2.5 percent chance of being unstable.
                if (((this.spawnedBilleNum % 50) 
                            == 0)) {
                    @return = Transcripted.puzzle.DNA_Effect.TOXIC;
                }
                else if ((UnityEngine.Random.value < 0.025f)) {
                    @return = Transcripted.puzzle.DNA_Effect.UNSTABLE;
                }
            }
            return @return;
        }
        
        public override void update() {
            base.update();
            // Each zone the avatar holds switches its satellite off and adds one to the count. A
            // zone not held keeps its satellite active and, with a 10 percent chance per update,
            // spawns an arc effect offset from the sphere toward that satellite.
            this.controlledHackZones = 0;
            if ((this.hz_B.isControlledBy == Transcripted.ships.HackZoneState.AVATAR)) {
                this.controlledHackZones++;
                this.sphere_sat3.setStateActive(false);
            }
            else {
                this.sphere_sat3.setStateActive(true);
                if ((UnityEngine.Random.value > 0.9f)) {
                    string fx_nameB = "";
                    // Random.Range with ints excludes the upper bound, so rand is 1, 2 or 3 and
                    // one of the three arc names is always chosen.
                    int rand = UnityEngine.Random.Range(1, 4);
                    switch (rand) {
                        case 1:
                            fx_nameB = "dna_arc1";
                            break;
                        case 2:
                            fx_nameB = "dna_arc2";
                            break;
                        case 3:
                            fx_nameB = "dna_arc3";
                            break;
                    }
                    Transcripted.fxs.FX fx_B = Transcripted.Main.ROOT.levelManager.fxPool.create();
                    fx_B.init(fx_nameB, this.sphere.x, (this.sphere.y + 150), 0, 0, 0, 1);
                    fx_B.rotation = -90;
                    fx_B.scaleY = 1.5f;
                    fx_B.scaleX = 2;
                }
            }
            if ((this.hz_L.isControlledBy == Transcripted.ships.HackZoneState.AVATAR)) {
                this.controlledHackZones++;
                this.sphere_sat1.setStateActive(false);
            }
            else {
                this.sphere_sat1.setStateActive(true);
                if ((UnityEngine.Random.value > 0.9f)) {
                    string fx_nameL = "";
                    int rand = UnityEngine.Random.Range(1, 4);
                    switch (rand) {
                        case 1:
                            fx_nameL = "dna_arc1";
                            break;
                        case 2:
                            fx_nameL = "dna_arc2";
                            break;
                        case 3:
                            fx_nameL = "dna_arc3";
                            break;
                    }
                    Transcripted.fxs.FX fx_L = Transcripted.Main.ROOT.levelManager.fxPool.create();
                    fx_L.init(fx_nameL, (this.sphere.x - 90), (this.sphere.y - 120), 0, 0, 0, 1);
                    fx_L.rotation = 135;
                    fx_L.scaleY = 1.5f;
                    fx_L.scaleX = 2.25f;
                }
            }
            if ((this.hz_R.isControlledBy == Transcripted.ships.HackZoneState.AVATAR)) {
                this.controlledHackZones++;
                this.sphere_sat2.setStateActive(false);
            }
            else {
                this.sphere_sat2.setStateActive(true);
                if ((UnityEngine.Random.value > 0.9f)) {
                    string fx_nameR = "";
                    int rand = UnityEngine.Random.Range(1, 4);
                    switch (rand) {
                        case 1:
                            fx_nameR = "dna_arc1";
                            break;
                        case 2:
                            fx_nameR = "dna_arc2";
                            break;
                        case 3:
                            fx_nameR = "dna_arc3";
                            break;
                    }
                    Transcripted.fxs.FX fx_R = Transcripted.Main.ROOT.levelManager.fxPool.create();
                    fx_R.init(fx_nameR, (this.sphere.x + 90), (this.sphere.y - 120), 0, 0, 0, 1);
                    fx_R.rotation = 45;
                    fx_R.scaleY = 1.5f;
                    fx_R.scaleX = 2.25f;
                }
            }
            // More held zones mean a slower train: on HARD the maximum goes from 16 with no zone
            // held down to 4 with all three.
            switch (this.controlledHackZones) {
                case 3:
                    this._rails_array[0].setMaxSpeed(this.speed3);
                    break;
                case 2:
                    this._rails_array[0].setMaxSpeed(this.speed2);
                    break;
                case 1:
                    this._rails_array[0].setMaxSpeed(this.speed1);
                    break;
                default:
                    this._rails_array[0].setMaxSpeed(this.speed0);
                    break;
            }
            // After the win, pairs of arcs burst at random points on a ring of radius 50 to 150
            // around (1100, 1000).
            if (this._isWon) {
                if ((this.finalExplosionDelay <= 0)) {
                    float arc_angle = ((UnityEngine.Random.value * 3.1415927f) * 2f);
                    float arc_radius = (((UnityEngine.Random.value * 100)) + 50);
                    float arc_X = (1100 
                            + (((float)(System.Math.Cos(arc_angle)) 
                                * arc_radius)));
                    float arc_Y = (1000 
                            - (((float)(System.Math.Sin(arc_angle)) 
                                * arc_radius)));
                    Transcripted.fxs.FX_OneFrame arc_fx = Transcripted.Main.ROOT.fxOneFramePool.create();
                    int rand = UnityEngine.Random.Range(1, 8);
                    // The angle is converted to degrees using 3.14 and shifted by 90 for the
                    // effect's rotation; Random.Range(1, 8) picks FX_BigArc1 through FX_BigArc7.
                    arc_fx.init(("FX_BigArc" + rand), arc_X, arc_Y, 1, 1, 4, 0, 0, 0, (((arc_angle / 3.14f) * 180) - 90), 1, 1, 1, 0, 0, 1, 0);
                    arc_fx = Transcripted.Main.ROOT.fxOneFramePool.create();
                    rand = UnityEngine.Random.Range(1, 8);
                    arc_fx.init(("FX_BigArc" + rand), arc_X, arc_Y, 4, 1, 5, 0, 0, 0, (((arc_angle / 3.14f) * 180) - 90), 1, 1, 1, 0, 0, 1, 0);
                    // The next burst waits 1 to 4 updates, or 5 when Random.value returns exactly
                    // 1.
                    this.finalExplosionDelay = ((int)((UnityEngine.Random.value * 4)) + 1);
                }
                else {
                    this.finalExplosionDelay--;
                }
            }
        }
        
        public override void win() {
            base.win();
            Transcripted.Main.ROOT.soundManager.playBoss2Death();
            Transcripted.Main.ROOT.startScreenShake(10, 1, 1, 120);
        }
        
        /// <summary>
        /// The tick counter drives a fixed sequence. On a loss the failure popup appears at tick 4
        /// and game over follows from tick 7. On a win the sphere dies with two blue flares at tick
        /// 2, the success popup appears at tick 4, and from tick 7 the overlay shows and a fade
        /// leads to the score screen.
        /// </summary>
        protected override void updateEndScripting() {
            this._timeTicksCount++;
            if ((this._isWon == false)) {
                if ((this._timeTicksCount == 4)) {
                    Transcripted.gui.PopUpManager.instance.popMessage("POPUP_MESSAGE_SAMPLE_FAILED", 60);
                    Transcripted.Main.ROOT.soundManager.playPopUpLoss();
                }
                // The test is >= rather than ==, so these end steps run again on any later call.
                if ((this._timeTicksCount >= 7)) {
                    this.isPlaying = false;
                    this._lvlTimer.stop();
                    Transcripted.Main.ROOT.GameOver();
                }
            }
            else {
                if ((this._timeTicksCount == 2)) {
                    this.sphere.isDead = true;
                    Transcripted.fxs.FX_OneFrame fx = Transcripted.Main.ROOT.fxOneFramePool.create();
                    fx.init("MCE_HugeFlare", this.sphere.x, this.sphere.y, 5, 1, 40, 0, 0, 0, 0, 1, 8, 4, 0, 0, 1, 0);
                    fx.color = new UnityEngine.Color(0.2f, 0.2f, 1);
                    fx = Transcripted.Main.ROOT.fxOneFramePool.create();
                    fx.init("MCE_HugeFlare", this.sphere.x, this.sphere.y, 40, 1, 40, 0, 0, 0, 0, 1, 5, 2, 0, 0, 1, 0);
                    fx.color = new UnityEngine.Color(0.2f, 0.2f, 1);
                }
                if ((this._timeTicksCount == 4)) {
                    Transcripted.gui.PopUpManager.instance.popMessage("POPUP_MESSAGE_SAMPLE_COMPLETE", 60);
                    Transcripted.Main.ROOT.soundManager.playPopUpWin();
                }
                if ((this._timeTicksCount >= 7)) {
                    Transcripted.Main.ROOT.menuOverlay.go.active = true;
                    // Fades to black at 0.7 alpha and hands ScreenScore to FadeManager as the
                    // callback.
                    FadeManager.StartFade(new UnityEngine.Color(0.0f, 0.0f, 0.0f, 0.7f), 1, FadeManager.TARGET_GAME, new SimpleDelegate(Transcripted.Main.ROOT.ScreenScore));
                    this._lvlTimer.stop();
                }
            }
        }
        
        protected override void updateScripting() {
            base.updateScripting();
            // Each interval test takes the tick count modulo a period, so tick 0 passes every test
            // at once: big blobs spawn every 2 ticks, probes and darts every 10, and super
            // shooters and crystals every 30.
            if (((this._timeTicksCount % 2) 
                        == 0)) {
                this.spawnBigBlob();
            }
            if (((this._timeTicksCount % 10) 
                        == 0)) {
                this.spawnProbe();
            }
            if (((this._timeTicksCount % 30) 
                        == 0)) {
                this.spawnSuperShooter();
            }
            if (((this._timeTicksCount % 30) 
                        == 0)) {
                this.spawnCrystal();
            }
            if (((this._timeTicksCount % 10) 
                        == 0)) {
                this.spawnDart();
            }
            // Later kinds open up as completion rises: sticky blobs every 30 ticks above 25
            // percent of completionTarget, toxic blobs every 10 above 50 percent, and sack blobs
            // every 10 above 75 percent.
            if ((((this.completion / Transcripted.levels.LevelManager.completionTarget) 
                        > 0.25) 
                        && ((this._timeTicksCount % 30) 
                        == 0))) {
                this.spawnStickyBlob();
            }
            if ((((this.completion / Transcripted.levels.LevelManager.completionTarget) 
                        > 0.5) 
                        && ((this._timeTicksCount % 10) 
                        == 0))) {
                this.spawnToxicBlob();
            }
            if ((((this.completion / Transcripted.levels.LevelManager.completionTarget) 
                        > 0.75) 
                        && ((this._timeTicksCount % 10) 
                        == 0))) {
                this.spawnSackBlob();
            }
            // Holding more hack zones brings hackers more often, every 45 ticks with one zone, 30
            // with two and 15 with three, still limited by _maxHacker.
            if ((this.controlledHackZones > 0)) {
                if (((this.controlledHackZones == 1) 
                            && ((this._timeTicksCount % 45) 
                            == 0))) {
                    this.spawnHacker();
                }
                if (((this.controlledHackZones == 2) 
                            && ((this._timeTicksCount % 30) 
                            == 0))) {
                    this.spawnHacker();
                }
                if (((this.controlledHackZones == 3) 
                            && ((this._timeTicksCount % 15) 
                            == 0))) {
                    this.spawnHacker();
                }
            }
            // The decrement comes before the death check, so a death sets the full delay and the
            // counter reaches 0 that many ticks later: on EASY, a death seen at tick T gives a new
            // enzyme at tick T+5.
            if ((this._enzymeDelayCounter > 0)) {
                this._enzymeDelayCounter--;
            }
            if (this._isEnzymeAlive && (this.enzymeList.Count == 0)) {
                this._isEnzymeAlive = false;
                this._enzymeDelayCounter = this._enzymeDelayDuration;
            }
            // Only one enzyme exists at a time, none appears in the first 5 ticks, and it always
            // spawns at the fixed point (900, 900).
            if (((this._timeTicksCount > 5) 
                        && ((this.enzymeList.Count == 0) 
                        && (this._enzymeDelayCounter == 0)))) {
                this.spawnOpponent(new Transcripted.ships.Enzyme(1, 11999, 8, false), this.enzymeList, 900, 900);
                this._isEnzymeAlive = true;
            }
            // spawnSatMob is called every 60 ticks with a random angle.
            if (((this._timeTicksCount % 60) 
                        == 0)) {
                this.spawnSatMob(this.getValidAngle());
            }
        }
        
        public override void clear() {
            // After clear the lists are null, so the spawn helpers and updateScripting must not
            // run again until initShoot rebuilds them.
            base.clear();
            this.bigBlobList = null;
            this.chasingBlobList = null;
            this.enzymeList = null;
            this.oneEyeBlobList = null;
            this.toxicShooterList = null;
            this.turretList = null;
            this.toxicBlobList = null;
            this.cowardBlobList = null;
            this.sackBlobList = null;
            this.mitosisList = null;
            this.stickyBlobList = null;
            this.superShooterlList = null;
            this.dartList = null;
            this.crystalList = null;
            this.hackerList = null;
            this.probeList = null;
        }
        
        /// <summary>
        /// Whole degrees from 0 to 359, or 360 when Random.value returns exactly 1.
        /// </summary>
        private int getValidAngle() {
            return ((int)((UnityEngine.Random.value * 360)));
        }
        
        /// <summary>
        /// Each spawn helper follows this pattern: it spawns only while its list is below its cap,
        /// at a random angle passed to spawnOpponent.
        /// </summary>
        private void spawnProbe() {
            if ((this.probeList.Count < this._maxProbe)) {
                this.spawnOpponent(new Transcripted.ships.BadProbe(null), this.probeList, this.getValidAngle());
            }
        }
        
        private void spawnBigBlob() {
            if ((this.bigBlobList.Count < this._maxBigBlob)) {
                this.spawnOpponent(new Transcripted.ships.BigBlob(null), this.bigBlobList, this.getValidAngle());
            }
        }
        
        private void spawnChasingBlob() {
            if ((this.chasingBlobList.Count < this._maxChasing)) {
                this.spawnOpponent(new Transcripted.ships.ChasingBlob(null), this.chasingBlobList, this.getValidAngle());
            }
        }
        
        private void spawnOneEyeBlob() {
            if ((this.oneEyeBlobList.Count < this._maxOneEye)) {
                this.spawnOpponent(new Transcripted.ships.OneEyeBlob(null), this.oneEyeBlobList, this.getValidAngle());
            }
        }
        
        private void spawnCowardBlob() {
            if ((this.cowardBlobList.Count < this._maxCoward)) {
                this.spawnOpponent(new Transcripted.ships.CowardBlob(), this.cowardBlobList, this.getValidAngle());
            }
        }
        
        private void spawnSackBlob() {
            if ((this.sackBlobList.Count < this._maxSackBlob)) {
                this.spawnOpponent(new Transcripted.ships.SackBlob(null), this.sackBlobList, this.getValidAngle());
            }
        }
        
        /// <summary>
        /// Spawns at the position given by the caller, limited by _maxMitosis, which is 0 on every
        /// difficulty, so this helper never spawns.
        /// </summary>
        private void spawnMitosis(float p_x, float p_y) {
            if ((this.mitosisList.Count < this._maxMitosis)) {
                this.spawnOpponent(new Transcripted.ships.MitosisBlob(null, 666, 666), this.mitosisList, p_x, p_y);
            }
        }
        
        private void spawnToxicShooter() {
            if ((this.toxicShooterList.Count < this._maxToxicShooter)) {
                this.spawnOpponent(new Transcripted.ships.ToxicShooter(null), this.toxicShooterList, this.getValidAngle());
            }
        }
        
        private void spawnToxicBlob() {
            if ((this.toxicBlobList.Count < this._maxToxicBlob)) {
                this.spawnOpponent(new Transcripted.ships.ToxicBlob(null), this.toxicBlobList, this.getValidAngle());
            }
        }
        
        private void spawnDart() {
            if ((this.dartList.Count < this._maxDart)) {
                this.spawnOpponent(new Transcripted.ships.Dart(null), this.dartList, this.getValidAngle());
            }
        }
        
        private void spawnSuperShooter() {
            if ((this.superShooterlList.Count < this._maxSuperShooter)) {
                this.spawnOpponent(new Transcripted.ships.SuperShooter(null), this.superShooterlList, this.getValidAngle());
            }
        }
        
        private void spawnCrystal() {
            if ((this.crystalList.Count < this._maxCrystal)) {
                this.spawnOpponent(new Transcripted.ships.Crystal(null), this.crystalList, this.getValidAngle());
            }
        }
        
        private void spawnHacker() {
            if ((this.hackerList.Count < this._maxHacker)) {
                this.spawnOpponent(new Transcripted.ships.HackerBlob(null), this.hackerList, this.getValidAngle());
            }
        }
        
        private void spawnStickyBlob() {
            if ((this.stickyBlobList.Count < this._maxSticky)) {
                // The sticky blob is the only kind here that gets its own action list after
                // spawning, which relies on spawnOpponent returning the new ship.
                Transcripted.ships.OpponentShip _stickyBlob = this.spawnOpponent(new Transcripted.ships.StickyBlob(null), this.stickyBlobList, this.getValidAngle());
                _stickyBlob.setActions(new System.Collections.Generic.List<Transcripted.scripting.Action<Transcripted.ships.OpponentShip>>() {
                            new Transcripted.scripting.CrossLevelCurveRandom(0.002f, 1)});
            }
        }
        
        /// <summary>
        /// A destroyed sack splits into three mitosis blobs around its position: two 20 to either
        /// side and 10 down in y, and one 20 up in y. These calls skip the _maxMitosis check, so
        /// the blobs appear even though that cap is 0.
        /// </summary>
        protected override void onSackDestroyed(Transcripted.ships.OpponentShip p_opponentDestroyed) {
            this.spawnOpponent(new Transcripted.ships.MitosisBlob(null, 9, 9), this.mitosisList, (p_opponentDestroyed.x + 20), (p_opponentDestroyed.y + 10));
            this.spawnOpponent(new Transcripted.ships.MitosisBlob(null, -9, 9), this.mitosisList, (p_opponentDestroyed.x - 20), (p_opponentDestroyed.y + 10));
            this.spawnOpponent(new Transcripted.ships.MitosisBlob(null, 0, -12), this.mitosisList, p_opponentDestroyed.x, (p_opponentDestroyed.y - 20));
        }
    }
}
