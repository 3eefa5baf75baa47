/*
 * Runs a boss-rush level on a circular arena of radius 900, with enemies circling the point (900,
 * 900). The constructor sets the puzzle colour and completion settings, plus a cap for each enemy
 * type, from the avatar's two difficulty settings. initShoot then creates one list per enemy type
 * and registers each in the shared opponent groups. Each updateScripting call tops up enemies
 * toward their caps on tick multiples, and counts down a delay whenever no boss is alive before
 * launching the next of three boss waves. loot turns boss kills into completion and may otherwise
 * drop a pickup or a DNA piece, while clear releases the lists.
 */
using System.Collections.Generic;
using Transcripted.pickUps;
using Transcripted.puzzle;
using Transcripted.scripting;
using Transcripted.ships;
using Transcripted.config;
using UnityEngine;

namespace Transcripted.levels {
    public class Story15 : LevelRound {

        /// <summary>
        /// Each list holds the live opponents of one type. initShoot creates them and adds them to
        /// _opponentGroups, and every spawn helper compares its list's Count with the matching cap
        /// below.
        /// </summary>
        private List<OpponentShip> bigBlobList;
        private List<OpponentShip> chasingBlobList;
        private List<OpponentShip> oneEyeBlobList;
        private List<OpponentShip> sackBlobList;
        private List<OpponentShip> stickyList;            
        private List<OpponentShip> mitosisList;

        /// <summary>
        /// Per-type caps are set from shootDifficulty in the constructor. A spawn helper adds one
        /// opponent per call, and only while its list is below the cap. A cap of 0, as _maxSticky
        /// has on EASY, means that type never spawns from the timer.
        /// </summary>
        private int _maxBigBlob;
        private int _maxSackBlob;
        private int _maxSticky;
        private int _maxOneEye;
        private int _maxMitosis;
        private int _maxChasing;

        /// <summary>
        /// Index of the last boss wave launched: 0 before any wave, then 1 to 3. updateScripting
        /// has no branch past 3, so once wave 3 is cleared no more bosses come.
        /// </summary>
        private int bossWaveNum;
        /// <summary>
        /// Number of updateScripting calls to wait, with no boss alive, before the next wave
        /// starts. It is reset to 10 after every launch attempt.
        /// </summary>
        private int bossDelayCount;
        private bool dialog_1_ok = false;
        private bool dialog_2_ok = false;
        private bool dialog_3_ok = false;
        
        public LootTable testLootTable = new LootTable(LootTableType.A);

        public Story15 ()
        {
            _levelRadius = 900;
            _baseViewSize = new Vector2 (1800, 1012);

            _lvlName = "Story15";     
            isPuzzleActive = false;                                 // Puzzle Stuff
            isLevelTimed = false;

            // HARD adds a fifth DNA colour and the largest _completionDecrease, while EASY has no
            // decrease at all.
            switch (Main.ROOT.currentAvatarConfSet.puzzleDifficulty) 
            {
                case DifficultySetting.EASY:
                    _maxColorValue =    4;
                    _completionDecrease = 0.000f;
                    _billeUnitCompletion = 9;
                    _billeBonusCompletion = 125;
                    break;

                case DifficultySetting.MEDIUM:
                    _maxColorValue =    4;
                    _completionDecrease = 0.015f;
                    _billeUnitCompletion = 7;
                    _billeBonusCompletion = 125;
                    break;

                 case DifficultySetting.HARD:
                    _maxColorValue =    5;
                    _completionDecrease = 0.030f;
                    _billeUnitCompletion = 6;
                    _billeBonusCompletion = 125;
                    break;
               
            }


            // Enemy caps grow with shoot difficulty. For example, MEDIUM allows 25 big blobs, 3
            // chasing blobs and 4 mitosis blobs at once.
            switch (Main.ROOT.currentAvatarConfSet.shootDifficulty) 
            {
                case DifficultySetting.EASY:
                    _maxOneEye = 2;
                    _maxSticky = 0;
                    _maxSackBlob = 1;
                    _maxChasing = 2;
                    _maxBigBlob = 20;           
                    _maxMitosis = 2;                                                    
                    break;
                case DifficultySetting.MEDIUM:
                    _maxOneEye = 3;
                    _maxSticky = 1;
                    _maxSackBlob = 2;
                    _maxChasing = 3;
                    _maxBigBlob = 25;           
                    _maxMitosis = 4;                                                    
                    break;
                case DifficultySetting.HARD:
                    _maxOneEye = 4;
                    _maxSticky = 2;
                    _maxSackBlob = 4;
                    _maxChasing = 5;
                    _maxBigBlob = 30;           
                    _maxMitosis = 6;                                                    
                    break;
            }

            _powerUpNumKills = new int[] { 5, 25, 50, 75 };                                     // kills required to get next power up

            _hostilesDropRate = .4f;
            _noComboDropRate = 0.0f;
            _noComboDropTable = LevelManager.TABLE_A;

            avatarStartPos = new Vector2 (600, 600);

            setLightMap("Lightmaps/Light_story3");

            _levelPlayList = SoundManager.boss3PlayList;
            init ();
            end_score_rewards = new int[] { 10000, 10000, 10000, 10000, 10000 };

        }

        /// <summary>
        /// Runs base setup first, then builds the six type lists fresh and registers them in
        /// _opponentGroups in this order. The lists must exist before updateScripting or
        /// onSackDestroyed uses them. An obstacle is placed at the arena centre (900, 900), and the
        /// boss countdown starts at 10.
        /// </summary>
        protected override void initShoot () {
            base.initShoot ();

            Main.ROOT.bg.setPrefab ("DecorStory15");

            sackBlobList = new List<OpponentShip>();
            chasingBlobList = new List<OpponentShip>();
            bigBlobList = new List<OpponentShip>();
            stickyList = new List<OpponentShip>();
            oneEyeBlobList = new List<OpponentShip>();
            mitosisList = new List<OpponentShip>();

            _opponentGroups.Add (bigBlobList);
            _opponentGroups.Add (chasingBlobList);
            _opponentGroups.Add (stickyList);
            _opponentGroups.Add (oneEyeBlobList);
            _opponentGroups.Add (sackBlobList);
            _opponentGroups.Add (mitosisList);

            spawnObstacle (new ObstacleSquare1(), 900f, 900);
            bossWaveNum = 0;
            bossDelayCount = 10;
        }

        /// <summary>
        /// Boss kills shake the screen and add 125 to completion before the regular drop logic
        /// runs. The base call decides on a power-up, and if it set _isPowerUpLoot nothing else
        /// drops. Otherwise, with chance hostilesDropRate (0.4 here), 5% of drops are a pickup
        /// drawn from TABLE_A and the rest are a DNA piece. The method returns null on every path,
        /// so drops are created here through the pools rather than handed back.
        /// </summary>
        public override PickUp loot (OpponentShip p_opponentDestroyed) {
            if (p_opponentDestroyed is Boss) {
                Main.ROOT.startScreenShake (5, 1, 1, 30);
                completion += 125;
            }

            //drop powerUp if appropriate
            base.loot(p_opponentDestroyed);

            //maybe drop something
            if (_isPowerUpLoot) {
                return null;
            }

            if (UnityEngine.Random.value < this.hostilesDropRate) {
                if (UnityEngine.Random.value < .05f) {
                    PickUp pickUp = pickUpPool.create ();
                    pickUp.init (LevelManager.TABLE_A.draw (), p_opponentDestroyed.x, p_opponentDestroyed.y, 0, 0, true);
                } else {
                    DNA dna = dnaPool.create ();
                     // value * 0.9999 * _maxColorValue stays below _maxColorValue, so after
                     // truncation and +1 the index lies in 1.._maxColorValue. With 4 colours,
                     // value 0.99 gives (int)3.96 + 1 = 4, and value 0.1 gives 0 + 1 = 1. Index 0
                     // of the array is never picked.
                     DNA_Color dna_col = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue((int)(UnityEngine.Random.value * 0.9999f * (this._maxColorValue))+1);    
                    dna.init(p_opponentDestroyed.x, p_opponentDestroyed.y, dna_col, 0, 0);
                }
            }
            return null;
        }
        public override void update () {
            base.update ();
        }
        /// <summary>
        /// Runs once per scripted step, after the base logic. Every spawn below is gated on a
        /// multiple of _timeTicksCount or on the boss state.
        /// </summary>
        protected override void updateScripting () {
            base.updateScripting ();

            if (_timeTicksCount % 10 == 0)
            {
                // Each sticky blob gets an entry angle from 0 to 359 and a CrossLevelCurveRandom
                // path. One is added on each tenth tick until the cap is reached.
                if(this.stickyList.Count < this._maxSticky)
                {
                    OpponentShip sticky = spawnOpponent (new StickyBlob (null), stickyList,(int)(UnityEngine.Random.value*360));
                    List<Action<OpponentShip>> actions = new List<Action<OpponentShip>> ();
                    actions.Add (new CrossLevelCurveRandom (.003f, 1f));
                    sticky.setActions (actions);
                }
            }

            // The countdown runs only while no boss is alive. With bossDelayCount at 10, ten calls
            // bring it to 0, and the eleventh launches the wave for the current bossWaveNum and
            // resets the delay. After wave 3 the reset still happens, but nothing spawns.
            if(this._bosses.Count == 0) // Start the next boss
            {
                if(this.bossDelayCount > 0)
                {
                    bossDelayCount --;
                }
                else
                {
                    if(this.bossWaveNum == 0)
                    {
                        spawnBossWave1();
                        this.bossWaveNum = 1;
                    }
                    else if(this.bossWaveNum == 1)
                    {
                        spawnBossWave2();
                        this.bossWaveNum = 2;
                    }
                    else if(this.bossWaveNum == 2)
                    {
                        spawnBossWave3();
                        this.bossWaveNum = 3;
                    }
                    bossDelayCount = 10;
                }
            }


            
            if(_timeTicksCount%10 == 0)                 //Sack Blob
            {
                spawnSackBlob();
            }

            //Always spawn Bigblobs
            if (_timeTicksCount % 5 == 0)                // Big Blob
            {
                spawnBigBlob();
                // Waves 1 and 2 add support enemies only when a single boss remains: one-eye
                // shooters in wave 1 and chasing blobs in wave 2.
                if(this.bossWaveNum == 1 && this._bosses.Count > 0 && this._bosses.Count == 1)
                {
                    spawnShooter();
                }
                if(this.bossWaveNum == 2 && this._bosses.Count > 0 && this._bosses.Count == 1)
                {
                     spawnChasing();
                }

                // In wave 3, more enemy types join as bosses fall. Below 4 bosses it adds
                // shooters, below 3 also chasing blobs, and below 2 also mitosis blobs, each still
                // held to its cap. Once all bosses are dead, none of these spawn.
                if(this.bossWaveNum == 3 && this._bosses.Count > 0)
                {
                    if(this._bosses.Count < 4)
                    {
                        spawnShooter();
                    }
                    if(this._bosses.Count < 3)
                    {
                        spawnChasing();
                    }
                    if(this._bosses.Count < 2)
                    {
                        spawnMitosis();
                    }
                }
                
               
            }

            // Satellites spawn every sixtieth tick at an integer angle from 0 to 359, with no cap
            // checked here.
            if (_timeTicksCount % 60 == 0)           // Ongoing satellites
            {
                spawnSatMob(UnityEngine.Random.Range(0,360));            
            }
        }

        /// <summary>
        /// Base clear runs first, then the type lists are released. initShoot must run again before
        /// the spawn helpers are used.
        /// </summary>
        public override void clear () {
            base.clear ();

            this.bigBlobList = null;
            this.chasingBlobList = null;
            this.mitosisList = null;
            this.oneEyeBlobList = null;
            this.sackBlobList = null;
            this.stickyList = null;
        }

        


        /// <summary>
        /// Both wave 1 bosses are laser mid-bosses placed straight above and below the centre, 980
        /// units out at y -80 and y 1880. Only their shoot pattern changes with difficulty: TRACK
        /// on HARD, ORBIT_CENTER on MEDIUM, and AIM_CENTER otherwise. The "Story15_1" message is
        /// then popped through communicationManager.
        /// </summary>
        private void spawnBossWave1()
        {
            Boss boss;
            if(Main.ROOT.currentAvatarConfSet.shootDifficulty == DifficultySetting.HARD)
            {
                boss = spawnBoss (new MidBossLaser (Boss.MOVE_TYPE.CIRCLE, Boss.SHOOT_TYPE.TRACK), 900, -80);
                boss.acceleration = 0.1f;
                boss = spawnBoss (new MidBossLaser (Boss.MOVE_TYPE.CIRCLE, Boss.SHOOT_TYPE.TRACK), 900, 1880);
                boss.acceleration = 0.1f;
            }
            else if(Main.ROOT.currentAvatarConfSet.shootDifficulty == DifficultySetting.MEDIUM)
            {
                boss = spawnBoss (new MidBossLaser (Boss.MOVE_TYPE.CIRCLE, Boss.SHOOT_TYPE.ORBIT_CENTER), 900, -80);
                boss.acceleration = 0.1f;
                boss = spawnBoss (new MidBossLaser (Boss.MOVE_TYPE.CIRCLE, Boss.SHOOT_TYPE.ORBIT_CENTER), 900, 1880);
                boss.acceleration = 0.1f;
            }
            else
            {
                boss = spawnBoss (new MidBossLaser (Boss.MOVE_TYPE.CIRCLE, Boss.SHOOT_TYPE.AIM_CENTER), 900, -80);
                boss.acceleration = 0.1f;
                boss = spawnBoss (new MidBossLaser (Boss.MOVE_TYPE.CIRCLE, Boss.SHOOT_TYPE.AIM_CENTER), 900, 1880);
                boss.acceleration = 0.1f;
            }
            Main.ROOT.communicationManager.pop("Story15_1", 1);
            dialog_1_ok = true;

        }

        /// <summary>
        /// Wave 2 uses two plasma mid-bosses at the same top and bottom spots. They fire ZIGZAG on
        /// HARD and SPIRAL on every other setting, and the wave then pops "Story15_2".
        /// </summary>
        private void spawnBossWave2()
        {

            Boss boss;
            if(Main.ROOT.currentAvatarConfSet.shootDifficulty == DifficultySetting.HARD)
            {
                boss = spawnBoss (new MidBossPlasma (Boss.MOVE_TYPE.CIRCLE, Boss.SHOOT_TYPE.ZIGZAG), 900, -80);
                boss.acceleration = 0.1f;
                boss = spawnBoss (new MidBossPlasma (Boss.MOVE_TYPE.CIRCLE, Boss.SHOOT_TYPE.ZIGZAG), 900, 1880);
                boss.acceleration = 0.1f;
            }
            else
            {
                boss = spawnBoss (new MidBossPlasma (Boss.MOVE_TYPE.CIRCLE, Boss.SHOOT_TYPE.SPIRAL), 900, -80);
                boss.acceleration = 0.1f;
                boss = spawnBoss (new MidBossPlasma (Boss.MOVE_TYPE.CIRCLE, Boss.SHOOT_TYPE.SPIRAL), 900, 1880);
                boss.acceleration = 0.1f;
            }
            Main.ROOT.communicationManager.pop("Story15_2", 1);
            dialog_1_ok = true;

        }
        /// <summary>
        /// Wave 3 adds two more bosses left and right of the centre at x -150 and x 1950, 1050
        /// units out. HARD uses four spiral plasma bosses. MEDIUM and EASY keep laser bosses at top
        /// and bottom with wave 1's patterns, plus spiral plasma bosses on the sides.
        /// </summary>
        private void spawnBossWave3()
        {

            Boss boss;
            if(Main.ROOT.currentAvatarConfSet.shootDifficulty == DifficultySetting.HARD)
            {
                boss = spawnBoss (new MidBossPlasma (Boss.MOVE_TYPE.CIRCLE, Boss.SHOOT_TYPE.SPIRAL), 900, -80);
                boss.acceleration = 0.1f;
                boss = spawnBoss (new MidBossPlasma (Boss.MOVE_TYPE.CIRCLE, Boss.SHOOT_TYPE.SPIRAL), 900, 1880);
                boss.acceleration = 0.1f;
                boss = spawnBoss (new MidBossPlasma (Boss.MOVE_TYPE.CIRCLE, Boss.SHOOT_TYPE.SPIRAL), -150, 900);
                boss.acceleration = 0.1f;
                boss = spawnBoss (new MidBossPlasma (Boss.MOVE_TYPE.CIRCLE, Boss.SHOOT_TYPE.SPIRAL), 1950, 900);
                boss.acceleration = 0.1f;
            }
            else if(Main.ROOT.currentAvatarConfSet.shootDifficulty == DifficultySetting.MEDIUM)
            {
                boss = spawnBoss (new MidBossLaser (Boss.MOVE_TYPE.CIRCLE, Boss.SHOOT_TYPE.ORBIT_CENTER), 900, -80);
                boss.acceleration = 0.1f;
                boss = spawnBoss (new MidBossLaser (Boss.MOVE_TYPE.CIRCLE, Boss.SHOOT_TYPE.ORBIT_CENTER), 900, 1880);
                boss.acceleration = 0.1f;
                boss = spawnBoss (new MidBossPlasma (Boss.MOVE_TYPE.CIRCLE, Boss.SHOOT_TYPE.SPIRAL), -150, 900);
                boss.acceleration = 0.1f;
                boss = spawnBoss (new MidBossPlasma (Boss.MOVE_TYPE.CIRCLE, Boss.SHOOT_TYPE.SPIRAL), 1950, 900);
                boss.acceleration = 0.1f;
            }
            else
            {
                boss = spawnBoss (new MidBossLaser (Boss.MOVE_TYPE.CIRCLE, Boss.SHOOT_TYPE.AIM_CENTER), 900, -80);
                boss.acceleration = 0.1f;
                boss = spawnBoss (new MidBossLaser (Boss.MOVE_TYPE.CIRCLE, Boss.SHOOT_TYPE.AIM_CENTER), 900, 1880);
                boss.acceleration = 0.1f;
                boss = spawnBoss (new MidBossPlasma (Boss.MOVE_TYPE.CIRCLE, Boss.SHOOT_TYPE.SPIRAL), -150, 900);
                boss.acceleration = 0.1f;
                boss = spawnBoss (new MidBossPlasma (Boss.MOVE_TYPE.CIRCLE, Boss.SHOOT_TYPE.SPIRAL), 1950, 900);
                boss.acceleration = 0.1f;
            }
            Main.ROOT.communicationManager.pop("Story15_3", 1);
            dialog_1_ok = true;
        }

        /// <summary>
        /// Big blobs circle the centre (900, 900) at a speed drawn from [2, 4). The
        /// ActionsCollection uses NEVER, so the movement keeps going, and the entry angle is 0 to
        /// 359.
        /// </summary>
        private void spawnBigBlob() {
			if (bigBlobList.Count < this._maxBigBlob) {
				List<Action<OpponentShip>> actionsAry = new List<Action<OpponentShip>> ();
				float speed = 2 + (UnityEngine.Random.value * 2);
				actionsAry.Add (new MoveCircle (new Vector2 (900f, 900), 180f, 860f, speed));
				ActionsCollection<OpponentShip> actions = new ActionsCollection<OpponentShip> (actionsAry, ActionCollectionDoneType.NEVER);
				spawnOpponent (new BigBlob (actions), bigBlobList,(int)(UnityEngine.Random.value*360));
			}
		}

        /// <summary>
        /// Uses the same circling setup as big blobs but is held to _maxSackBlob. Destroying a sack
        /// blob triggers onSackDestroyed.
        /// </summary>
        private void spawnSackBlob() {
			if (sackBlobList.Count < this._maxSackBlob) {
				List<Action<OpponentShip>> actionsAry = new List<Action<OpponentShip>> ();
				float speed = 2 + (UnityEngine.Random.value * 2);
				actionsAry.Add (new MoveCircle (new Vector2 (900f, 900), 180f, 860f, speed));
				ActionsCollection<OpponentShip> actions = new ActionsCollection<OpponentShip> (actionsAry, ActionCollectionDoneType.NEVER);
                spawnOpponent (new SackBlob (actions), sackBlobList, (int)(UnityEngine.Random.value*360));
			}
		}

        /// <summary>
        /// Mitosis, shooter and chasing blobs get no action list here and enter at an angle from
        /// Random.Range(0,360), which is 0 to 359.
        /// </summary>
        private void spawnMitosis() {
			if (mitosisList.Count < this._maxMitosis) {
				spawnOpponent (new MitosisBlob (null,666,666), mitosisList, UnityEngine.Random.Range(0,360));
			}
		}

        private void spawnShooter() {
			if (oneEyeBlobList.Count < this._maxOneEye) {
				spawnOpponent (new OneEyeBlob (null), oneEyeBlobList,UnityEngine.Random.Range(0,360));
			}
		}

        private void spawnChasing() {
			if (chasingBlobList.Count < this._maxChasing) {
				spawnOpponent (new ChasingBlob (null), chasingBlobList,UnityEngine.Random.Range(0,360));
			}
		}

        /// <summary>
        /// A destroyed sack releases three chasing blobs. Two appear 20 units to each side and 10
        /// along +y, launched with velocity (9, 9) and (-9, 9). The third appears 20 units along -y
        /// with vy -12. These ignore _maxChasing, so chasingBlobList can exceed the cap, and
        /// spawnChasing then adds none until the count drops below it.
        /// </summary>
        override protected void onSackDestroyed (OpponentShip p_opponentDestroyed) {
            OpponentShip spawnShip = spawnOpponent (new ChasingBlob (null), chasingBlobList, p_opponentDestroyed.x+20, p_opponentDestroyed.y + 10);
            spawnShip.vx = 9;
            spawnShip.vy = 9;
            spawnShip = spawnOpponent (new ChasingBlob (null), chasingBlobList, p_opponentDestroyed.x-20, p_opponentDestroyed.y + 10);
            spawnShip.vx = -9;
            spawnShip.vy = 9;
            spawnShip = spawnOpponent (new ChasingBlob (null), chasingBlobList, p_opponentDestroyed.x, p_opponentDestroyed.y - 20);
            spawnShip.vy = -12;
            
        }
    }
}
