/*
 * Runs one puzzle-and-shooter level: the constructor picks puzzle and spawn settings from the
 * avatar's two difficulty settings, and initShoot builds the opponent lists, the two obstacles and
 * two switches. The engine then drives update, which turns each switch activation into a timed
 * slowdown of the first rail, and updateScripting, which spawns opponents by tick count and
 * completion share and respawns a central enzyme after a delay. loot and zumaSpawnEffect feed
 * drops and bead effects back into the puzzle. Each spawn helper needs initShoot to have run first
 * and clear to not yet have run, because they read lists that clear sets to null.
 */
using System.Collections.Generic;
using ZentaLix.DataS;
using Transcripted.bullets;
using Transcripted.config;
using Transcripted.pickUps;
using Transcripted.puzzle;
using Transcripted.ships;
using UnityEngine;

namespace Transcripted.levels
{
    // Les Blobs: Le BigBlob // ToxicBlob
    // ToxicShooter // Coward // OneEye
    // Vitesse modérée
    public class Story19 : LevelRound
    {
        public LootTable testLootTable = new LootTable(LootTableType.A);

        #region PROPERTIES
        // LIST
        private List<OpponentShip> bigBlobList;
        /// <summary>
        /// Each list tracks one opponent kind, so its Count can be compared with the matching cap
        /// below; initShoot also registers every list in _opponentGroups.
        /// </summary>
        private List<OpponentShip> chasingBlobList;
        private List<OpponentShip> oneEyeBlobList;
        private List<OpponentShip> cowardBlobList;
        private List<OpponentShip> sackBlobList;
        private List<OpponentShip> mitosisList;
        private List<OpponentShip> toxicBlobList;
        private List<OpponentShip> toxicShooterList;
        private List<OpponentShip> enzymeList;
        private List<OpponentShip> turretList;
        private List<OpponentShip> stickyBlobList;

        // SPAWN
        private int _maxBigBlob;
        private int _maxChasing;
        private int _maxOneEye;
        private int _maxCoward;
        private int _maxSackBlob;
        private int _maxMitosis;
        private int _maxToxicShooter;
        private int _maxToxicBlob;
        private int _maxSticky;

        // SWITCH & SLOW DOWN
        private List<OpponentShip> switchList;
        /// <summary>
        /// Two switches placed by initShoot; hitting either one slows the train for _slowedDuration
        /// update calls.
        /// </summary>
        private Switch _switch1;
        private Switch _switch2;
        /// <summary>
        /// The state each switch had on the last update call, so that only an off-to-on change
        /// restarts the slowdown.
        /// </summary>
        private bool _previousState_switch1;
        private bool _previousState_switch2;
        private int _slowedDuration;
        private int _switchInhibDuration;
        private int _slowedTrainSpeed;
        private int _fastTrainSpeed;
        /// <summary>
        /// Update calls left at the slow speed; zero means the rail runs at _fastTrainSpeed.
        /// </summary>
        private int _slowedCounter;

        // SHOOT ENZYME
        private int _enzymeDelayDuration;
        /// <summary>
        /// Scripting ticks left before a new enzyme may spawn after the previous one is gone.
        /// </summary>
        private int _enzymeDelayCounter;
        /// <summary>
        /// Set when an enzyme is spawned and cleared once enzymeList is empty again, which starts
        /// the respawn delay.
        /// </summary>
        private bool _isEnzymeAlive;
        #endregion PROPERTIES


        // Constructor
        public Story19()
        {
            // BASIC LEVEL PARAMETERS
            _levelRadius = 900f;
            _baseViewSize = new Vector2(1600f, 900f);
            _lvlName = "Story19";
            isPuzzleActive = true;
            isLevelTimed = false;

            // PUZZLE STUFF
            _path = new Path_Story19();
            _spaceBetween = _path.spaceBetween;

            _trainAcceleration = 1f;
            // Puzzle difficulty raises the switch inhibit time, both train speeds, the completion
            // decrease and the enzyme delay, and lowers the completion each bead gives; for
            // example EASY slows the train from 5 to 2 and HARD from 8 to 4.
            switch (Main.ROOT.currentAvatarConfSet.puzzleDifficulty)
            {
                case DifficultySetting.EASY:
                    _switchInhibDuration = 150;
                    _slowedDuration = 500;
                    _fastTrainSpeed = 5;
                    _slowedTrainSpeed = 2;
                    _maxColorValue = 4;
                    _completionDecrease = 0f;
                    _billeUnitCompletion = 14;
                    _billeBonusCompletion = 125;
                    _enzymeDelayDuration = 5;
                    break;
                case DifficultySetting.MEDIUM:
                    _switchInhibDuration = 300;
                    _slowedDuration = 500;
                    _fastTrainSpeed = 6;
                    _slowedTrainSpeed = 3;
                    _maxColorValue = 4;
                    _completionDecrease = 0.01f;
                    _billeUnitCompletion = 11;
                    _billeBonusCompletion = 125;
                    _enzymeDelayDuration = 7;
                    break;
                case DifficultySetting.HARD:
                    _switchInhibDuration = 400;
                    _slowedDuration = 500;
                    _fastTrainSpeed = 8;
                    _slowedTrainSpeed = 4;
                    _trainMaxSpeed = 6;
                    _maxColorValue = 5;
                    _completionDecrease = 0.02f;
                    _billeUnitCompletion = 8;
                    _billeBonusCompletion = 125;
                    _enzymeDelayDuration = 10;
                    break;
            }

            // Whatever a case set before, _trainMaxSpeed ends equal to the fast speed that update
            // restores when no slowdown is active.
            _trainMaxSpeed = _fastTrainSpeed;
            _previousState_switch1 = false;
            _previousState_switch2 = false;

            // OPPONENT SPAWN PARAM
            switch (Main.ROOT.currentAvatarConfSet.shootDifficulty)
            {
                // Shoot difficulty only sets the per-kind caps the spawn helpers check; a cap of
                // 0, as for sticky blobs on EASY, means that kind never spawns.
                case DifficultySetting.EASY:
                    _maxToxicShooter = 2;
                    _maxSticky = 0;
                    _maxOneEye = 2;
                    _maxCoward = 2;
                    _maxToxicShooter = 2;
                    _maxChasing = 3;
                    _maxMitosis = 1;
                    _maxBigBlob = 20;
                    _maxToxicBlob = 4;
                    _maxSackBlob = 2;
                    break;
                case DifficultySetting.MEDIUM:
                    _maxToxicShooter = 3;
                    _maxSticky = 1;
                    _maxOneEye = 3;
                    _maxCoward = 3;
                    _maxToxicShooter = 3;
                    _maxChasing = 5;
                    _maxMitosis = 2;
                    _maxBigBlob = 20;
                    _maxToxicBlob = 6;
                    _maxSackBlob = 3;
                    break;
                case DifficultySetting.HARD:
                    _maxToxicShooter = 5;
                    _maxSticky = 2;
                    _maxOneEye = 4;
                    _maxCoward = 4;
                    _maxToxicShooter = 4;
                    _maxChasing = 7;
                    _maxMitosis = 5;
                    _maxBigBlob = 20;
                    _maxToxicBlob = 8;
                    _maxSackBlob = 5;
                    break;
            }

            _powerUpNumKills = new int[] { 5, 25, 50, 75 };

            _hostilesDropRate = 0.8f;
            _noComboDropRate = 0f;
            _noComboDropTable = LevelManager.TABLE_A;

            // AVATAR'S START POINT
            avatarStartPos = new Vector2(600f, 600f);

            //SET LIGHTMAP
            setLightMap("Lightmaps/Light_story3");

            //SET NICE MUSIC
            _levelPlayList = SoundManager.chapter4PlayList3;

            // SHOOT ENZYME
            _enzymeDelayCounter = 0;
            _isEnzymeAlive = false;

            // INIT
            init();

            //END OF LEVEL REWARD POINTS
            end_score_rewards = new int[] { 7500, 7500, 7500, 7500, 10000 };
        }

        protected override void initShoot()
        {
            base.initShoot();

            Main.ROOT.bg.setPrefab("DecorStory19");

            // The lists are created here rather than in the constructor, so they exist only from
            // initShoot until clear.
            bigBlobList = new List<OpponentShip>();
            chasingBlobList = new List<OpponentShip>();
            enzymeList = new List<OpponentShip>();
            oneEyeBlobList = new List<OpponentShip>();
            toxicShooterList = new List<OpponentShip>();
            turretList = new List<OpponentShip>();
            toxicBlobList = new List<OpponentShip>();
            cowardBlobList = new List<OpponentShip>();
            sackBlobList = new List<OpponentShip>();
            mitosisList = new List<OpponentShip>();
            stickyBlobList = new List<OpponentShip>();

            _opponentGroups.Add(bigBlobList);
            _opponentGroups.Add(chasingBlobList);
            _opponentGroups.Add(oneEyeBlobList);
            _opponentGroups.Add(cowardBlobList);
            _opponentGroups.Add(sackBlobList);
            _opponentGroups.Add(mitosisList);
            _opponentGroups.Add(enzymeList);
            _opponentGroups.Add(toxicShooterList);
            _opponentGroups.Add(turretList);
            _opponentGroups.Add(toxicBlobList);
            _opponentGroups.Add(stickyBlobList);

            // Starts the round with 15 big blobs, still under the cap of 20 set for every
            // difficulty, so the scripting can add more later.
            for (int i = 0; i < 15; i++)
            {
                spawnBigBlob();
            }

            toxinRedPool = new Pool<SplashToxinRed>(10, 10);

            // Both obstacles and both switches lie on the diagonal and are mirrored about (900,
            // 900): 470 + 1330 and 600 + 1200 both give 1800.
            spawnObstacle(new ObstacleSquare1(), 470f, 470f);
            spawnObstacle(new ObstacleSquare2(), 1330f, 1330f);

            switchList = new List<OpponentShip>();
            _opponentGroups.Add(switchList);

            // The first switch sits at the avatar's start point (600, 600); the rotations 45 and
            // -135 point the two switches in opposite directions.
            _switch1 = spawnOpponent(new Switch(_switchInhibDuration), switchList, 600f, 600f) as Switch;
            _switch1.rotation = 45f;

            _switch2 = spawnOpponent(new Switch(_switchInhibDuration), switchList, 1200f, 1200f) as Switch;
            _switch2.rotation = -135f;
        }

        public override PickUp loot(OpponentShip p_opponentDestroyed)
        {
            base.loot(p_opponentDestroyed);

            // if PowerUp, no loot but variable update
            if (_isPowerUpLoot == true) return null;

            // A kill gives nothing when the first roll fails; when it passes, 5% of drops are a
            // pickup drawn from table A and the rest are DNA beads.
            if (Random.value < hostilesDropRate)
            {

                // loot
                if (Random.value < 0.05f)
                {
                    PickUp lLoot = pickUpPool.create();
                    lLoot.init(LevelManager.TABLE_A.draw(), p_opponentDestroyed.x, p_opponentDestroyed.y);
                }
                //loot
                else
                {
                    DNA dna = dnaPool.create();
                    // Index is 1 to _maxColorValue, never 0: with _maxColorValue 4, Random.value
                    // 1.0 gives 3.9996, truncated to 3, plus 1 is 4, and 0 gives 1; the 0.9999
                    // factor keeps Unity's inclusive upper bound from giving 5.
                    DNA_Color randColor = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue((int)(Random.value * 0.9999f * _maxColorValue) + 1);
                    dna.init(p_opponentDestroyed.x, p_opponentDestroyed.y, randColor);
                }
            }

            // no loot
            return null;
        }

        public override DNA_Effect zumaSpawnEffect()
        {
            // A pending effect in next_DNA_Effect is used once and reset, so it wins over the
            // rules below for exactly one bead.
            DNA_Effect RETURN_VAL = next_DNA_Effect;
            next_DNA_Effect = DNA_Effect.NONE;

            if (RETURN_VAL == DNA_Effect.NONE)
            {
                //each 30 billes you have a toxic instead of a normal DNA
                if (spawnedBilleNum % 30 == 0)
                {
                    RETURN_VAL = DNA_Effect.TOXIC;
                }
                else
                {
                    if (Random.value < 0.025f)
                    {
                        RETURN_VAL = DNA_Effect.UNSTABLE;
                    }
                }
            }
            return RETURN_VAL;
        }

        public override void update()
        {
            base.update();

            // trigger true
            if (_previousState_switch1 == false && _switch1.isTriggerOn == true)
            {
                _previousState_switch1 = true;
                _slowedCounter = _slowedDuration;
            }

            if (_previousState_switch2 == false && _switch2.isTriggerOn == true)
            {
                _previousState_switch2 = true;
                _slowedCounter = _slowedDuration;
            }

            // trigger false
            if (_switch1.isTriggerOn == false)
            {
                _previousState_switch1 = false;
            }

            if (_switch2.isTriggerOn == false)
            {
                _previousState_switch2 = false;
            }

            // train Speed
            if (_slowedCounter > 0)
            {
                _slowedCounter--;
                _rails_array[0].setMaxSpeed(_slowedTrainSpeed);

            }
            else
            {
                _rails_array[0].setMaxSpeed(_fastTrainSpeed);
            }
        }

        protected override void updateScripting()
        {
            base.updateScripting();

            // Tick 0 also passes these modulo tests, so every kind listed here may spawn on the
            // first scripting tick.
            if (_timeTicksCount % 2 == 0)
            {
                spawnToxicBlob();
                spawnBigBlob();
            }

            if (_timeTicksCount % 5 == 0)
            {
                spawnChasingBlob();
            }

            // Above 25% completion one extra kind spawns every 15 ticks, picked by completion: at
            // 60% it is a coward blob, above 75% a toxic shooter.
            if (completion / LevelManager.completionTarget > 0.25f)
            {
                if (_timeTicksCount % 15 == 0)
                {
                    if (completion / LevelManager.completionTarget > 0.75f)
                    {
                        spawnToxicShooter();
                    }
                    else if (completion / LevelManager.completionTarget > 0.50f)
                    {
                        spawnCowardBlob();
                    }
                    else
                    {
                        spawnOneEyeBlob();
                    }
                }
            }

            if (completion / LevelManager.completionTarget > 0.50f)
            {
                if (_timeTicksCount % 30 == 0)
                {
                    spawnSackBlob();
                }
            }

            // Enzyme
            if (_enzymeDelayCounter > 0)
            {
                _enzymeDelayCounter--;
            }

            if (_isEnzymeAlive == true && enzymeList.Count == 0)
            {
                _isEnzymeAlive = false;
                _enzymeDelayCounter = _enzymeDelayDuration;
            }

            // An enzyme spawns at the level centre (900, 900) only after tick 5, when none is
            // alive and the delay has run out.
            if (_timeTicksCount > 5)
            {
                if (enzymeList.Count == 0 && _enzymeDelayCounter == 0)
                {
                    spawnOpponent(new Enzyme(1, 7999, 8, false), enzymeList, 900f, 900f);
                    _isEnzymeAlive = true;

                }
            }

            // if time elapsed
            if (_timeTicksCount % 60 == 0)
            {
                // Random.Range with int bounds excludes the maximum, so the angle is 0 to 359.
                spawnSatMob(Random.Range(0, 360));
            }

        }


        public override void clear()
        {

            // Lists are nulled after base.clear runs; any spawn helper called afterwards would
            // dereference a null list.
            base.clear();

            bigBlobList = null;
            chasingBlobList = null;
            enzymeList = null;
            oneEyeBlobList = null;
            toxicShooterList = null;
            turretList = null;
            toxicBlobList = null;
            cowardBlobList = null;
            sackBlobList = null;
            mitosisList = null;
            stickyBlobList = null;
            switchList = null;
        }


        private void spawnBigBlob()
        {
            // Spawns at an angle of 0 to 360 only while the list is below its cap, so a call at
            // the cap does nothing; the helpers below follow the same pattern.
            if (bigBlobList.Count < _maxBigBlob) //if max number of ship not spawned
            {
                spawnOpponent(new BigBlob(), bigBlobList, (int)(Random.value * 360f)); //spawn ship
            }
        }

        private void spawnChasingBlob()
        {
            if (chasingBlobList.Count < _maxChasing) //if max number of ship not spawned
            {
                spawnOpponent(new ChasingBlob(), chasingBlobList, (int)(Random.value * 360f)); //spawn ship
            }
        }

        private void spawnOneEyeBlob()
        {
            if (oneEyeBlobList.Count < _maxOneEye) //if max number of ship not spawned
            {
                spawnOpponent(new OneEyeBlob(), oneEyeBlobList, (int)(Random.value * 360f)); //spawn ship
            }
        }

        private void spawnCowardBlob()
        {
            if (cowardBlobList.Count < _maxCoward) //if max number of ship not spawned
            {
                spawnOpponent(new CowardBlob(), cowardBlobList, (int)(Random.value * 360f)); //spawn ship
            }
        }

        private void spawnSackBlob()
        {
            if (sackBlobList.Count < _maxSackBlob) //if max number of ship not spawned
            {
                spawnOpponent(new SackBlob(), sackBlobList, (int)(Random.value * 360f)); //spawn ship
            }
        }

        private void spawnMitosis(float p_x, float p_y)
        {
            if (mitosisList.Count < _maxMitosis) //if max number of ship not spawned
            {
                spawnOpponent(new MitosisBlob(null, 666f, 666f), mitosisList, p_x, p_y); //spawn ship
            }
        }

        private void spawnToxicShooter()
        {
            if (toxicShooterList.Count < _maxToxicShooter) //if max number of ship not spawned
            {
                spawnOpponent(new ToxicShooter(), toxicShooterList, (int)(Random.value * 360f)); //spawn ship
            }
        }

        private void spawnToxicBlob()
        {
            if (toxicBlobList.Count < _maxToxicBlob) //if max number of ship not spawned
            {
                spawnOpponent(new ToxicBlob(), toxicBlobList, (int)(Random.value * 360f)); //spawn ship
            }
        }

        private void spawnStickyBlob()
        {
            if (stickyBlobList.Count < _maxSticky) //if max number of ship not spawned
            {
                spawnOpponent(new StickyBlob(), stickyBlobList, (int)(Random.value * 360f)); //spawn ship
            }
        }

        protected override void onSackDestroyed(OpponentShip p_opponentDestroyed)
        {
            // Splits a destroyed sack into three mitosis blobs, each offset from the sack in
            // roughly the direction of its own argument pair; these calls do not check
            // _maxMitosis.
            spawnOpponent(new MitosisBlob(null, 9f, 9f), mitosisList, p_opponentDestroyed.x + 20f, p_opponentDestroyed.y + 10f);
            spawnOpponent(new MitosisBlob(null, -9f, 9f), mitosisList, p_opponentDestroyed.x - 20f, p_opponentDestroyed.y + 10f);
            spawnOpponent(new MitosisBlob(null, 0f, -12f), mitosisList, p_opponentDestroyed.x, p_opponentDestroyed.y - 20f);
        }
    }
}
