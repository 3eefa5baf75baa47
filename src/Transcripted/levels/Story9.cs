/*
 * Defines one level: a round arena of radius 800 with the puzzle active, where blob opponents, a
 * laser turret and a recurring enzyme are spawned, tuned by the avatar's puzzle and shoot
 * difficulty. The constructor fills the level's tuning fields and then calls init. initShoot
 * registers five opponent lists in the level's group collection and places the starting obstacles
 * and enemies. updateScripting runs once per tick and uses _timeTicksCount to schedule dialogs,
 * turret fire and spawns, each one capped by the size of its list. loot turns destroyed hostiles
 * into rare pickups or DNA, and clear drops the list references after the base cleanup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Transcripted.scripting;
using Transcripted.ships;
using Transcripted.pickUps;
using Transcripted.puzzle;
using Transcripted.gui;
using Object = UnityEngine.Object;


namespace Transcripted.levels
{
    public class Story9 : LevelRound
    {
        /// <summary>
        /// initShoot also registers each of these lists in _opponentGroups, and updateScripting
        /// uses their Count to cap spawns.
        /// </summary>
        private List<OpponentShip> bigBlobList;
        private List<OpponentShip> cowardBlobList;
        private List<OpponentShip> chasingBlobList;
        private List<OpponentShip> turretList;
        private List<OpponentShip> enzymeList;

        /// <summary>
        /// Spawn caps set from the shoot difficulty; they stay 0 if the difficulty matches none of
        /// the cases.
        /// </summary>
        private int _maxCoward;
        private int _maxBigBlob;
        private int _maxChasing;

        /// <summary>
        /// Number of ticks to wait after an enzyme is gone before the next one may spawn;
        /// _enzymeDelayCounter counts it down.
        /// </summary>
        private int _enzymeDelayDuration;
        /// <summary>
        /// Raised when an enzyme spawns and lowered once its list is found empty, so each death is
        /// handled only once.
        /// </summary>
        private Boolean _isEnzymeAlive;
        private int _enzymeDelayCounter;

        public Boolean isEnzymeAlive { get { return _isEnzymeAlive; } }

        private bool dialog_1_ok = false;
        /// <summary>
        /// Limits the second dialog to the first enzyme death.
        /// </summary>
        private bool dialog_2_ok = false;

        public LootTable testLootTable = new LootTable(LootTableType.A);

        public Story9()
        {
            _levelRadius = 800f;
            _baseViewSize = new UnityEngine.Vector2(1600, 900);
            _lvlName = "Story9";

            isPuzzleActive = true;
            isLevelTimed = false;

            _path = new Path_Story9();
            _spaceBetween = _path.spaceBetween;
            _trainAcceleration = 0.05f;

            // Puzzle tuning: a harder setting raises the completion decrease and the train's top
            // speed and lengthens the enzyme respawn delay, while the colour count and the bonus
            // completion stay the same.
            switch (Main.ROOT.currentAvatarConfSet.puzzleDifficulty)
            {
                case config.DifficultySetting.EASY:
                    this._maxColorValue = 4;
                    this._completionDecrease = 0f;
                    this._billeUnitCompletion = 7;
                    this._billeBonusCompletion = 125;
                    this._enzymeDelayDuration = 5;
                    this._trainMaxSpeed = 3;
                    break;
                case config.DifficultySetting.MEDIUM:
                    this._maxColorValue = 4;
                    this._completionDecrease = 0.015f;
                    this._billeUnitCompletion = 6;
                    this._billeBonusCompletion = 125;
                    this._enzymeDelayDuration = 7;
                    this._trainMaxSpeed = 4;
                    break;
                case config.DifficultySetting.HARD:
                    this._maxColorValue = 4;
                    this._completionDecrease = 0.03f;
                    this._billeUnitCompletion = 6;
                    this._billeBonusCompletion = 125;
                    this._enzymeDelayDuration = 10;
                    this._trainMaxSpeed = 5;
                    break;
            }

            // Shoot difficulty only sets the caps on coward, big and chasing blobs.
            switch (Main.ROOT.currentAvatarConfSet.shootDifficulty)
            {
                case config.DifficultySetting.EASY:
                    this._maxCoward = 2;
                    this._maxBigBlob = 15;
                    this._maxChasing = 2;
                    break;
                case config.DifficultySetting.MEDIUM:
                    this._maxCoward = 3;
                    this._maxBigBlob = 20;
                    this._maxChasing = 4;
                    break;
                case config.DifficultySetting.HARD:
                    this._maxCoward = 5;
                    this._maxBigBlob = 25;
                    this._maxChasing = 8;
                    break;
            }

            _powerUpNumKills = new int[] { 5, 25, 50, 75 };
            _hostilesDropRate = 0.8f;
            _noComboDropRate = 0f;
            _noComboDropTable = LevelManager.TABLE_A;

            this.avatarStartPos = new UnityEngine.Vector2(800, 800);
            this.setLightMap("Lightmaps/Light_story3");

            this._levelPlayList = SoundManager.chapter2PlayList3;

            _enzymeDelayCounter = 0;
            _isEnzymeAlive = false;

            this.init();

            this.end_score_rewards = new System.Int32[] { 4000, 4000, 4000, 4000, 7500 };
        }

        override protected void initShoot()
        {
            base.initShoot();

            Main.ROOT.bg.setPrefab("DecorStory9");

            // Les groupes d'enemies
            this.bigBlobList = new List<OpponentShip>();
            this.chasingBlobList = new List<OpponentShip>();
            this.cowardBlobList = new List<OpponentShip>();
            this.turretList = new List<OpponentShip>();
            this.enzymeList = new List<OpponentShip>();

            // The same list objects that updateScripting counts are added to the base level's
            // _opponentGroups.
            this._opponentGroups.Add(this.bigBlobList);
            this._opponentGroups.Add(this.chasingBlobList);
            this._opponentGroups.Add(this.cowardBlobList);
            this._opponentGroups.Add(this.turretList);
            this._opponentGroups.Add(this.enzymeList);

            this.spawnObstacle(new ObstacleSquare1(), 835, 275);
            this.spawnObstacle(new ObstacleSquare1(), 835, 1325);

            // Five big blobs start at random angles from 0 to 359, since the integer overload of
            // Random.Range excludes its maximum.
            spawnOpponent(new BigBlob(), this.bigBlobList, UnityEngine.Random.Range(0, 360));
            spawnOpponent(new BigBlob(), this.bigBlobList, UnityEngine.Random.Range(0, 360));
            spawnOpponent(new BigBlob(), this.bigBlobList, UnityEngine.Random.Range(0, 360));
            spawnOpponent(new BigBlob(), this.bigBlobList, UnityEngine.Random.Range(0, 360));
            spawnOpponent(new BigBlob(), this.bigBlobList, UnityEngine.Random.Range(0, 360));

            // This is the only turret, so updateScripting reaches it as turretList[0] at tick 16.
            this.spawnOpponent(new TurretLaser(100, 150, -(float)Math.PI / 2f, false, (float)Math.PI, 0.004f, true), turretList, 1300, 800);
        }
        /// <summary>
        /// Returns null on every path; any drop is made as a side effect from the pools. After
        /// base.loot, a power-up drop ends the method. Otherwise a share of kills set by
        /// hostilesDropRate drops something at the wreck: 5% of those drops are a pickup drawn from
        /// table A, and the rest are DNA.
        /// </summary>
        override public Transcripted.pickUps.PickUp loot(Transcripted.ships.OpponentShip p_opponentDestroyed)
        {
            base.loot(p_opponentDestroyed);

            if (this._isPowerUpLoot)
                return null;

            if (UnityEngine.Random.value < this.hostilesDropRate)
            {
                if (UnityEngine.Random.value < 0.05f)
                {
                    PickUp pu = this.pickUpPool.create();
                    pu.init(LevelManager.TABLE_A.draw(), p_opponentDestroyed.x, p_opponentDestroyed.y, 0, 0, true);
                }
                else
                {
                    DNA dna = this.dnaPool.create();
                    // Maps Random.value in [0,1] to indexes 1 to _maxColorValue, so index 0 is
                    // never used; the 0.9999 factor keeps a value of exactly 1 from giving 5.
                    // Example with 4 colours: 0.5 gives (int)1.99998 = 1, plus 1, which is index
                    // 2.
                    DNA_Color color = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue((int)(UnityEngine.Random.value * 0.9999f * _maxColorValue) + 1);
                    dna.init(p_opponentDestroyed.x, p_opponentDestroyed.y, color, 0, 0);
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the queued effect and resets the queue to NONE, so each queued effect goes to
        /// exactly one spawn.
        /// </summary>
        public override DNA_Effect zumaSpawnEffect()
        {
            // recupere l'effet dans la pile
            DNA_Effect next = this.next_DNA_Effect;
            // indique le prochain effet
            this.next_DNA_Effect = DNA_Effect.NONE;
            // retourne l'effet 
            return next;
        }

        /// <summary>
        /// Runs once per tick; every rule keys off _timeTicksCount, so each modulo test fires at
        /// most once per matching tick.
        /// </summary>
        override protected void updateScripting()
        {
            base.updateScripting();

            // At tick 15 the laser turret hint and the first dialog play, and the turret starts
            // shooting one tick later.
            if (this._timeTicksCount == 15)
            {
                Main.ROOT.hintManager.testHint(HintNameEnum.LASER_TURRET);
                Main.ROOT.communicationManager.pop("Story9_1", 1);
                this.dialog_1_ok = true;
            }

            // On spawn de plus en plus de blob, mais pas plus que _maxBigBlob
            if (this._timeTicksCount % 3 == 0 && this.bigBlobList.Count < this._maxBigBlob)
            {
                spawnOpponent(new BigBlob(), this.bigBlobList, UnityEngine.Random.Range(0, 360));
            }

            // On ajoute un laser sur le moment du dialog
            if (this._timeTicksCount == 16)
            {
                turretList[0].commandShoot = true;
            }

            // Coward
            if (this._timeTicksCount % 12 == 0 && this.cowardBlobList.Count < this._maxCoward)
            {
                spawnOpponent(new CowardBlob(), this.cowardBlobList, UnityEngine.Random.Range(0, 360));
            }

            // Le chasing blob
            if (this._timeTicksCount % 10 == 0 && completion / LevelManager.completionTarget > 0.5)
            {
                if (Main.ROOT.currentAvatarConfSet.shootDifficulty == config.DifficultySetting.HARD)
                {
                    if (this.chasingBlobList.Count < this._maxChasing)
                    {
                        spawnOpponent(new ChasingBlob(), this.chasingBlobList, UnityEngine.Random.Range(0, 360));
                        spawnOpponent(new ChasingBlob(), this.chasingBlobList, UnityEngine.Random.Range(0, 360));
                    }
                }
                else
                {
                    if (this.chasingBlobList.Count < this._maxChasing)
                    {
                        spawnOpponent(new ChasingBlob(), this.chasingBlobList, UnityEngine.Random.Range(0, 360));
                    }
                }
            }

            // Les enzymes
            if (_enzymeDelayCounter > 0)
                _enzymeDelayCounter--;

            // When a spawned enzyme's list becomes empty, its death is handled once: the second
            // dialog plays the first time this happens, and the respawn delay starts.
            if (this._isEnzymeAlive && this.enzymeList.Count == 0)
            {
                _isEnzymeAlive = false;

                if (!dialog_2_ok)
                {
                    Main.ROOT.communicationManager.pop("Story9_2", 1);
                    this.dialog_2_ok = true;
                }
                // Set after this tick's decrement, so the full delay passes. Example on EASY: the
                // counter is 5 here, then 4, 3, 2, 1 and 0 on the next five ticks, and the enzyme
                // respawns on the fifth.
                _enzymeDelayCounter = _enzymeDelayDuration;
            }
            // At most one enzyme exists at a time, never before tick 6, always spawned at the same
            // fixed point.
            if (this._timeTicksCount > 5 && this.enzymeList.Count < 1 && _enzymeDelayCounter == 0)
            {
                this.spawnOpponent(new Enzyme(1, 7398, 6, false), this.enzymeList, 800, 1700);
                this._isEnzymeAlive = true;
            }

            // Evenements aleatoires: On rajouter un satellite
            if (this._timeTicksCount % 60 == 0)
            {
                // Every 60 ticks a satellite mob appears at a random angle.
                spawnSatMob(UnityEngine.Random.Range(0, 360));
            }
        }

        /// <summary>
        /// The base cleanup runs first, then the list references are dropped.
        /// </summary>
        override public void clear()
        {
            base.clear();
            this.bigBlobList = null;
            this.chasingBlobList = null;
            this.cowardBlobList = null;
            this.turretList = null;
            this.enzymeList = null;
        }
    }
}
