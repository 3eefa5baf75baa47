/*
 * Runs challenge round 3, which spawns enemy kinds around the arena and tunes their caps, spawn
 * periods, train speed and turret rotation through threat levels. The constructor applies threat
 * level 0 and registers the threat triggers. initShoot creates one list per enemy kind and places
 * ten BigBlobs, an obstacle, a switch and a laser turret. Each update handles the completion-bar
 * bonus and the switch-driven train slowdown, while updateScripting spawns enemies and the single
 * respawning Enzyme on tick periods. A threat level overwrites only some fields, so each level
 * builds on the values left by the levels before it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Transcripted.ships;
using Transcripted.puzzle;
using Transcripted.pickUps;
using Transcripted.fxs;

using ZentaLix.Display;

using Transcripted.config;
using Transcripted.gui;



namespace Transcripted.levels
{
    public class Challenge3 : LevelRound, IChallengeLevel
    {
		/// <summary>
		/// Each enemy kind has a live list, a cap on how many may be alive (_max…) and a spawn
		/// period in scripting ticks (_period…). A cap of 0 keeps a kind from spawning periodically
		/// whatever its period.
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
		/// <summary>
		/// Multiplier applied to each new ChasingBlob's acceleration, for example 1.1 at threat
		/// level 0.
		/// </summary>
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
		private List<OpponentShip> _listEnzyme;
		/// <summary>
		/// Ticks to wait after the last Enzyme disappears before another may spawn.
		/// _enzymeDelayCounter counts them down, and _isEnzymeAlive remembers that one existed so
		/// its disappearance is handled once.
		/// </summary>
		private Int32 _enzymeDelayDuration;
		private Int32 _enzymeDelayCounter;
		private Boolean _isEnzymeAlive;
		private List<OpponentShip> _listSwitch;
		private Switch _switch1;
		/// <summary>
		/// Switch state seen on the previous update, used to catch the off-to-on edge.
		/// </summary>
		private Boolean _previousState_switch1;
		/// <summary>
		/// Number of updates the train stays slowed after the switch fires; _trainSlowedSpeed is
		/// rail 0's max speed during that time, and _switchInhibDuration is handed to the Switch
		/// constructor.
		/// </summary>
		private Int32 _slowedDuration;
		private Int32 _switchInhibDuration;
		private Int32 _trainSlowedSpeed;
		private Int32 _slowedCounter;

		private AvatarConfSet _levelAvatarConfSet;
		private int[] _scoreThreshold;
		
		public Challenge3() : base()
        {
			this._levelRadius = 900;
			this._baseViewSize = new Vector2(1600, 900);
			this._lvlName = "Challenge3";
			this.isPuzzleActive = true;
			this.isLevelTimed = false;
            // _spaceBetween is read from the path on the next line, so the path must be assigned
            // first.
            this._path = new Path_Story18();
            this._spaceBetween = this._path.spaceBetween;
			this._trainAcceleration = 0.2f;
			this._switchInhibDuration = 150;
			this._slowedDuration = 300;
			this._trainSlowedSpeed = 3;
            // Level 0 is applied before init(); unlike levels 1 to 9 it does not call
            // setTurretLevel, which matters because the turret list does not exist until
            // initShoot.
            this.setThreatLevel(0);
            this._powerUpNumKills = new int[3]{10,50,100};
            this._hostilesDropRate = 0.8f;
			this._noComboDropRate = 0;
			this._noComboDropTable = LevelManager.TABLE_A;
            this.avatarStartPos = new Vector2(600, 600);
            this.setLightMap("Lightmaps/Light_story3");
			this.init();
			// The avatar configuration and score thresholds are looked up by _lvlName and exposed
			// through the IChallengeLevel members below.
			ChallengeLevelConf dataConf = ChallengeLevelConf.getConfForLevel(this._lvlName);
			_levelAvatarConfSet		= dataConf.levelAvatarConfSet;
			_scoreThreshold			= dataConf.scoreThreshold;
			
			// Triggers are registered every 150 threat points from 150 to 1350, with a second one
			// at 450; each one calls onThreatIncrease with the level it delivers.
			threatManager.addThreatTrigger(150, this.onThreatIncrease, .5f);
			threatManager.addThreatTrigger(300, this.onThreatIncrease, .5f);
			threatManager.addThreatTrigger(450, this.onThreatIncrease, .5f);
			threatManager.addThreatTrigger(600, this.onThreatIncrease, .5f);
			threatManager.addThreatTrigger(750, this.onThreatIncrease, .5f);
			threatManager.addThreatTrigger(900, this.onThreatIncrease, .5f);
			threatManager.addThreatTrigger(1050, this.onThreatIncrease, .5f);
			threatManager.addThreatTrigger(1200, this.onThreatIncrease, .5f);
			threatManager.addThreatTrigger(1350, this.onThreatIncrease, .5f);
			threatManager.addThreatTrigger(450, this.onThreatIncrease, .5f);

			this._levelPlayList = SoundManager.chapter3PlayList;
        }

        /// <summary>
        /// The challenge number is fixed at 3 for this level.
        /// </summary>
        Int32 IChallengeLevel.challengeNum { get { return 3; } }
        AvatarConfSet IChallengeLevel.levelAvatarConfSet { get { return this._levelAvatarConfSet; } }
        int[] IChallengeLevel.scoreThreshold { get { return this._scoreThreshold; } }

        void onThreatIncrease(int p_level) {
			setThreatLevel(p_level);
		}
		
		/// <summary>
		/// Case 0 sets every tuning field, but cases 1 to 9 overwrite only some of them. Values
		/// such as _periodBigBlob (2), _completionDecrease and the fields of unlisted kinds carry
		/// over from earlier levels. Cases 1 to 9 call setTurretLevel, which indexes _listTurret,
		/// so they need initShoot to have run.
		/// </summary>
		private void setThreatLevel(int p_level) {
			switch (p_level) {
				case 0:
					this._maxColorValue = 4;
					this._trainMaxSpeed = 5;
					this._completionDecrease = 0.02f;
					this._billeUnitCompletion = 10;
					this._billeBonusCompletion = 125;
					this._enzymeDelayDuration = 5;
					
					this._maxBigBlob = 10;
					this._periodBigBlob = 2;
					
					this._maxOneEye = 3;
					this._periodOneEye = 6;
					
					this._maxChasing = 2;
					this._periodChasing = 7;
					this._speedChasing = 1.1f;

					this._maxSackBlob = 0;
					this._periodSack = 60;
					
					this._maxCoward = 1;
					this._periodCoward = 8;

					this._maxSticky = 0;
					this._periodSticky = 60;
					
					this._maxSatMob = 0;
					this._periodSatMob = 60;
					
					this._maxMitosis = 0;
					this._periodMitosis = 60;
					
					this._maxToxicBlob = 0;
					this._periodToxicBlob = 60;
					
					this._maxToxicShooter = 0;
					this._periodToxicShooter = 60;
					
					this._maxSuperShooter = 0;
					this._periodSuperShooter = 60;
					
					this._maxDart = 0;
					this._periodDart = 60;
					
					this._maxCrystal = 0;
					this._periodCrystal = 60;
					
					this._maxProbe = 0;
					this._periodProbe = 60;
				break;
				
				
				case 1:
					this._maxColorValue = 4;
					this._trainMaxSpeed = 6;
					this._enzymeDelayDuration = 7;
					
					this._maxBigBlob = 15;
					
					
					this._maxOneEye = 3;
					this._periodOneEye = 5;
					
					this._maxChasing = 2;
					this._periodChasing = 6;
					this._speedChasing = 1.2f;

					this._maxCoward = 2;
					this._periodCoward = 8;
					
					setTurretLevel(1);
				break;
				
				case 2:
					this._maxColorValue = 4;
					this._trainMaxSpeed = 7;
					this._enzymeDelayDuration = 10;
					
					this._maxBigBlob = 20;
					
					
					
					this._maxOneEye = 3;
					this._periodOneEye = 5;
					
					this._maxChasing = 2;
					this._periodChasing = 5;
					this._speedChasing = 1.3f;

					this._maxCoward = 3;
					this._periodCoward = 7;
					
					this._maxSackBlob = 1;
					this._periodSack = 20;
					
					setTurretLevel(2);
				break;

				case 3:
					this._maxColorValue = 4;
					this._trainMaxSpeed = 8;
					this._enzymeDelayDuration = 12;
					
					this._maxBigBlob = 20;
					
					
					
					this._maxOneEye = 3;
					this._periodOneEye = 4;
					
					this._maxChasing = 3;
					this._periodChasing = 5;
					this._speedChasing = 1.4f;

					this._maxCoward = 3;
					this._periodCoward = 6;
					
					this._maxSackBlob = 1;
					this._periodSack = 15;

					this._maxSticky = 1;
					this._periodSticky = 30;
					
					setTurretLevel(3);
				break;
				
				case 4:
					this._maxColorValue = 4;
					this._trainMaxSpeed = 9;
					this._enzymeDelayDuration = 14;
					
					this._maxBigBlob = 20;
					

					
					this._maxOneEye = 4;
					this._periodOneEye = 3;
					
					this._maxChasing = 3;
					this._periodChasing = 5;
					this._speedChasing = 1.5f;

					this._maxCoward = 4;
					this._periodCoward = 6;
					
					this._maxSackBlob = 1;
					this._periodSack = 10;

					this._maxSticky = 1;
					this._periodSticky = 20;
					
					setTurretLevel(4);
				break;

				// This is the only level that raises the SatMob cap (to 1, with a 60-tick period);
				// later levels leave it unchanged.
				case 5:
					this._maxColorValue = 5;
					this._trainMaxSpeed = 10;
					this._enzymeDelayDuration = 16;
					
					this._maxBigBlob = 20;
					
					this._maxOneEye = 3;
					this._periodOneEye = 3;
					
					this._maxChasing = 3;
					this._periodChasing = 4;
					this._speedChasing = 1.5f;

					this._maxCoward = 4;
					this._periodCoward = 5;
					
					this._maxSackBlob = 2;
					this._periodSack = 10;

					this._maxSticky = 1;
					this._periodSticky = 15;

					this._maxSatMob = 1;
					this._periodSatMob = 60;
					
					
					setTurretLevel(5);
				break;
				
				case 6:
					this._maxColorValue = 5;
					this._trainMaxSpeed = 11;
					this._enzymeDelayDuration = 18;
					
					this._maxBigBlob = 15;
					
					this._maxOneEye = 2;
					this._periodOneEye = 2;
					
					this._maxChasing = 3;
					this._periodChasing = 4;
					this._speedChasing = 1.6f;

					this._maxCoward = 5;
					this._periodCoward = 5;
					
					this._maxSackBlob = 2;
					this._periodSack = 10;
					
					this._maxSticky = 1;
					this._periodSticky = 10;

					setTurretLevel(6);
				break;
				
				case 7:
					this._maxColorValue = 5;
					this._trainMaxSpeed = 12;
					this._enzymeDelayDuration = 20;
					
					this._maxBigBlob = 15;
					
					
					this._maxOneEye = 2;
					this._periodOneEye = 2;
					
					this._maxChasing = 4;
					this._periodChasing = 3;
					this._speedChasing = 1.6f;

					this._maxCoward = 5;
					this._periodCoward = 4;
					
					this._maxSackBlob = 2;
					this._periodSack = 8;
					
					this._maxSticky = 2;
					this._periodSticky = 10;
					
					setTurretLevel(7);
				break;
				
				case 8:
					this._maxColorValue = 5;
					this._trainMaxSpeed = 13;
					this._enzymeDelayDuration = 22;
					
					this._maxBigBlob = 15;
					
					this._maxOneEye = 2;
					this._periodOneEye = 1;
					
					this._maxChasing = 4;
					this._periodChasing = 3;
					this._speedChasing = 1.7f;

					this._maxCoward = 6;
					this._periodCoward = 4;
					
					this._maxSackBlob = 2;
					this._periodSack = 8;
					
					this._maxSticky = 2;
					this._periodSticky = 10;
					
					setTurretLevel(8);
				break;
				
				case 9:
					this._maxColorValue = 5;
					this._trainMaxSpeed = 14;
					this._enzymeDelayDuration = 25;
					
					this._maxBigBlob = 15;

					this._maxOneEye = 2;
					this._periodOneEye = 1;
					
					this._maxChasing = 4;
					this._periodChasing = 2;
					this._speedChasing = 1.8f;

					this._maxCoward = 6;
					this._periodCoward = 3;
					
					this._maxSackBlob = 2;
					this._periodSack = 8;
					
					this._maxSticky = 2;
					this._periodSticky = 10;

					setTurretLevel(9);
				break;

				// Level 10 and any other value change no tuning. Instead they spawn six SackBlobs
				// at once, each added to _listSack without checking _maxSackBlob.
				case 10:
				default:
					spawnSackBlob();
					spawnSackBlob();
					spawnSackBlob();
					spawnSackBlob();
					spawnSackBlob();
					spawnSackBlob();
				break;
			}
		}

		/// <summary>
		/// Selects the decor prefab, creates a fresh list per enemy kind, resets the Enzyme timer
		/// and registers every list in _opponentGroups.
		/// </summary>
		override protected void initShoot() {
			base.initShoot();

			Main.ROOT.bg.setPrefab("DecorStory15");
			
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
			_listSwitch = new List<OpponentShip>();
			

			_enzymeDelayCounter = 0;
			_isEnzymeAlive = false;
			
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

			_opponentGroups.Add(_listSwitch);

			// Ten BigBlobs match the level-0 cap, so the periodic BigBlob spawn stays idle until
			// some are destroyed.
			for (Int32 i = 0; i < 10; i++) {
				spawnBigBlob();
			}

			Obstacle obs2 = spawnObstacle(new ObstacleSquare1(), 1250, 450);
			obs2.rotation = 180;

			// The switch is kept in a field so update can poll isTriggerOn on every update.
			_switch1 = this.spawnOpponent(new Switch(_switchInhibDuration), _listSwitch, 1150,550) as Switch;
			_switch1.rotation = -45;


			this.spawnOpponent(new TurretLaser(100, 150, 0, true, (2*Mathf.PI), 0.004f, false), _listTurret, 800, 1000);
			// setTurretLevel reads _listTurret[0], so this call must follow the turret spawn
			// above.
			setTurretLevel(0);

			_previousState_switch1 = false;
		}
		
		
		/// <summary>
		/// The method always returns null; any drop is created through pickUpPool or dnaPool
		/// instead. If base.loot set _isPowerUpLoot, nothing else drops. Otherwise something drops
		/// with hostilesDropRate chance (0.8 here), and 5% of those drops are a pick-up drawn from
		/// TABLE_A (4% overall), with the rest being a DNA ball.
		/// </summary>
		override public PickUp loot(OpponentShip p_opponentDestroyed) {
			base.loot(p_opponentDestroyed);
			if (this._isPowerUpLoot) {
				return null;
			} else {
				if (UnityEngine.Random.value < this.hostilesDropRate) {
					if (UnityEngine.Random.value < 0.05f) {
						PickUp dnaCollect = pickUpPool.create();
						dnaCollect.init(LevelManager.TABLE_A.draw(), p_opponentDestroyed.x, p_opponentDestroyed.y, 0, 0, true);
					} else {
						DNA dnaCollect = dnaPool.create();
						// The index runs from 1 to _maxColorValue, never 0. With _maxColorValue 4
						// and Random.value 0.99, 0.99 × 0.9999 × 4 ≈ 3.96 truncates to 3, and
						// adding 1 gives 4; with Random.value 1, the 0.9999 factor still gives 3 +
						// 1 = 4.
						DNA_Color dnaColor = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue((Int32) (UnityEngine.Random.value * 0.9999f * this._maxColorValue) + 1);
						dnaCollect.init(p_opponentDestroyed.x, p_opponentDestroyed.y, dnaColor, 0f, 0f);
					}
				}
				return null;
			}
		}
		
		

		override public void update() {
			base.update();
			
			// When the completion bar reaches the target it is emptied, and the player gets 10000
			// score, a floating text 100 units above the avatar, 200 HP and the full-bar sound.
			if (this.completion >= LevelManager._completionTarget) {
				this.completion = 0f;
				
				Main.ROOT.score += 10000;
				
				FX_Text score = new FX_Text();
				Main.ROOT.levelManager.fxtextList.Add(score);
				score.init("fxtxt_xp10", 1.5f);
				score.x = this._avatar.x;
				score.y = this._avatar.y - 100;
				
				Main.ROOT.avatar.HP += 200;
				
				Main.ROOT.soundManager.playFullBar();
			}
			
			
			// On the switch's off-to-on edge the slowdown restarts for _slowedDuration (300)
			// updates. Holding the switch on does not extend it, because _previousState_switch1
			// stays true until the switch turns off.
			if (!this._previousState_switch1 && this._switch1.isTriggerOn) {
				_previousState_switch1 = true;
				this._slowedCounter = _slowedDuration;
			}
			if (!this._switch1.isTriggerOn) {
				this._previousState_switch1 = false;
			}
			
			// While the counter runs, rail 0 is capped at _trainSlowedSpeed (3). Afterwards the
			// current threat level's _trainMaxSpeed is reapplied on every update, so a raised
			// threat level takes effect right away.
			if (this._slowedCounter > 0) {
				this._slowedCounter--;
				this._rails_array[0].setMaxSpeed(this._trainSlowedSpeed);
			} else {
				this._rails_array[0].setMaxSpeed(this._trainMaxSpeed);
			}
		}
    
        override protected void updateScripting() {
			base.updateScripting();

			// A kind gets one new enemy on each tick divisible by its period while its live count
			// is under its cap. For example, period 2 with cap 10 adds a BigBlob every second tick
			// until ten are alive.
			if (_timeTicksCount % this._periodBigBlob == 0 && this._listBigBlob.Count < this._maxBigBlob) {this.spawnBigBlob();}
			if (_timeTicksCount % this._periodChasing == 0 && this._listChasing.Count < this._maxChasing) {this.spawnChasingBlob();}
			if (_timeTicksCount % this._periodOneEye == 0 && this._listOneEye.Count < this._maxOneEye) {this.spawnOneEyeBlob();}
			if (_timeTicksCount % this._periodSack == 0 && this._listSack.Count < this._maxSackBlob) {this.spawnSackBlob();}
			if (_timeTicksCount % this._periodCoward == 0 && this._listCoward.Count < this._maxCoward) {this.spawnCowardBlob();}
			if (_timeTicksCount % this._periodSatMob == 0 && this._listSatMob.Count < this._maxSatMob) {this.spawnSatMob();}
			if (_timeTicksCount % this._periodSticky == 0 && this._listSticky.Count < this._maxSticky) {this.spawnStickyBlob();}
			
			
			// The counter is decremented before the reset below. With a delay of 5, an Enzyme gone
			// at tick 20 sets the counter to 5, it reaches 0 at tick 25, and a new Enzyme spawns
			// that same tick.
			if (_enzymeDelayCounter > 0) {_enzymeDelayCounter--;}
			if (_isEnzymeAlive && _listEnzyme.Count == 0) {
				_isEnzymeAlive = false;
				_enzymeDelayCounter = this._enzymeDelayDuration;
			}
			
			// Spawns only after tick 5 and only while the list is empty, so this path keeps at
			// most one Enzyme alive.
			if (_timeTicksCount > 5 && _listEnzyme.Count < 1 && _enzymeDelayCounter == 0) {
				this.spawnOpponent(new Enzyme(1, 7999,6,false), _listEnzyme, 800,1700);
				_isEnzymeAlive = true;
			}
			

		}

        /// <summary>
        /// Random spawn angle from 120 to 420, used by every angle-based spawner below.
        /// </summary>
        int getValidAngle() {
            return (int)((UnityEngine.Random.value * 300) + 120);
        }
		
		void spawnBigBlob() {
			this.spawnOpponent(new BigBlob(), _listBigBlob, this.getValidAngle());
		}
		
		void spawnSatMob() {
			this.spawnOpponent(new SatMob(), _listSatMob, this.getValidAngle());
		}
		
		void spawnChasingBlob() {
			// The new blob's acceleration is scaled by the current threat level's _speedChasing.
			OpponentShip opponent = this.spawnOpponent(new ChasingBlob(), _listChasing, this.getValidAngle());
			opponent.acceleration *= _speedChasing;
		}
		
		void spawnOneEyeBlob() {
			this.spawnOpponent(new OneEyeBlob(), _listOneEye, this.getValidAngle());
		}
		
		void spawnSackBlob() {
			this.spawnOpponent(new SackBlob(), _listSack, this.getValidAngle());
		}
		
		void spawnCowardBlob() {
			this.spawnOpponent(new CowardBlob(), _listCoward, this.getValidAngle());
		}

		void spawnMitosis(float p_x, float p_y) {
			this.spawnOpponent(new MitosisBlob(null, 666, 666), _listMitosis, p_x, p_y);
		}

		void spawnToxicShooter() {
			this.spawnOpponent(new ToxicShooter(), _listToxicShooter, this.getValidAngle());
		}
		
		void spawnToxicBlob() {
			this.spawnOpponent(new ToxicBlob(), _listToxicBlob, this.getValidAngle());
		}

		void spawnDart() {
			this.spawnOpponent(new Dart(), _listDart, this.getValidAngle());
		}
		
		void spawnSuperShooter() {
			this.spawnOpponent(new SuperShooter(), _listSuperShooter, this.getValidAngle());
		}

		void spawnCrystal() {
			this.spawnOpponent(new Crystal(), _listCrystal, this.getValidAngle());
		}
		
		void spawnProbe() {
			this.spawnOpponent(new BadProbe(), _listProbe, this.getValidAngle());
		}

		void spawnStickyBlob() {
			this.spawnOpponent(new StickyBlob(), _listSticky, this.getValidAngle());
		}
        
        /// <summary>
        /// A destroyed sack splits into three Mitosis blobs placed at (+20, +10), (−20, +10) and
        /// (0, −20) from its position.
        /// </summary>
        protected override void onSackDestroyed(OpponentShip p_opponentDestroyed) {
			this.spawnOpponent(new MitosisBlob(null, 9, 9), _listMitosis, p_opponentDestroyed.x + 20, p_opponentDestroyed.y + 10);
			this.spawnOpponent(new MitosisBlob(null, -9, 9), _listMitosis, p_opponentDestroyed.x - 20, p_opponentDestroyed.y + 10);
			this.spawnOpponent(new MitosisBlob(null, 0, -12), _listMitosis, p_opponentDestroyed.x, p_opponentDestroyed.y - 20);
		}

        /// <summary>
        /// No loss condition is defined here; the round ends through checkWin.
        /// </summary>
        public override Boolean checkLoose() {
            return false;
		}

        /// <summary>
        /// Reports the round as won once the avatar's HP is exactly 0.
        /// </summary>
        public override Boolean checkWin() {
            return this._avatar.HP == 0;
		}

        /// <summary>
        /// Counts its own ticks after the round ends. Tick 1 shows the game-over popup and plays
        /// the loss sound; every call from tick 4 onward shows the menu overlay, starts the fade to
        /// the score screen and stops the level timer.
        /// </summary>
        override protected void updateEndScripting() {
			_timeTicksCount++;
			if (_timeTicksCount == 1) {
				PopUpManager.instance.popMessage("POPUP_MESSAGE_GAME_OVER", 60);
				
				Main.ROOT.soundManager.playPopUpLoss();
			}
			if (_timeTicksCount >= 4) {
				Main.ROOT.menuOverlay.go.active = true;
				FadeManager.StartFade(new Color(0, 0, 0, 0.7f), 1, FadeManager.TARGET_GAME, Main.ROOT.ScreenScore);
				
				_lvlTimer.stop();
			}
		}

		/// <summary>
		/// Hands out the pending DNA effect once and resets it to NONE, so each queued effect
		/// reaches a single spawn.
		/// </summary>
		override public DNA_Effect zumaSpawnEffect() {
			DNA_Effect effect = this.next_DNA_Effect;
			next_DNA_Effect = DNA_Effect.NONE;
			return effect;
		}
		
		/// <summary>
		/// Sets the turret's rotation speed to 0.004 + 0.001 × level, for example 0.009 at level 5;
		/// level 9 and any other value use 0.013. It requires a TurretLaser at _listTurret[0].
		/// </summary>
		void setTurretLevel(Int32 p_level) {
			switch (p_level) {
				case 0:
					(this._listTurret[0] as TurretLaser).setRotationSpeed(0.004f);
				break;
				
				case 1:
					(this._listTurret[0] as TurretLaser).setRotationSpeed(0.005f);
				break;
				
				case 2:
					(this._listTurret[0] as TurretLaser).setRotationSpeed(0.006f);
				break;
				
				case 3:
					(this._listTurret[0] as TurretLaser).setRotationSpeed(0.007f);
				break;
				
				case 4:
					(this._listTurret[0] as TurretLaser).setRotationSpeed(0.008f);
				break;
				
				case 5:
					(this._listTurret[0] as TurretLaser).setRotationSpeed(0.009f);
				break;
				
				case 6:
					(this._listTurret[0] as TurretLaser).setRotationSpeed(0.010f);
				break;
				
				case 7:
					(this._listTurret[0] as TurretLaser).setRotationSpeed(0.011f);
				break;
				
				case 8:
					(this._listTurret[0] as TurretLaser).setRotationSpeed(0.012f);
				break;
				
				case 9:
				default:
					(this._listTurret[0] as TurretLaser).setRotationSpeed(0.013f);
				break;
			}
		}
		
		

        /// <summary>
        /// Nulls the per-kind lists after base.clear, so initShoot must run again before update or
        /// updateScripting touch them.
        /// </summary>
        override public void clear() {
			base.clear();
			
			this._listBigBlob = null;
			this._listOneEye = null;
			this._listSack = null;
			this._listChasing = null;
			this._listCrystal = null;
			this._listDart = null;
			this._listMitosis = null;
			this._listProbe = null;
			this._listSticky = null;
			this._listSuperShooter = null;
			this._listToxicBlob = null;
			this._listToxicShooter = null;
			
			this._listCoward = null;
			this._listTurret = null;
			this._listEnzyme = null;

			this._listSatMob = null;
        }
    }
}
