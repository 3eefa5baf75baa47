/*
 * Runs an endless challenge round on a single rail path. The constructor sets geometry, rail
 * tuning and the threat triggers, and setThreatLevel rewrites spawn caps, spawn periods and train
 * speed as threat rises. initShoot creates one opponent list per enemy kind, registers every list
 * with _opponentGroups, and seeds big blobs, two obstacles and two switches. Each scripting tick
 * spawns a kind when the tick count is a multiple of its period and its list is under its cap, and
 * respawns the single enzyme after a delay. Each update turns a full completion bar into score and
 * HP, and slows the train while a switch press is still counting down.
 */
using System;
using System.Collections.Generic;
using ZentaLix.DataS;
using ZentaLix.Display;
using Transcripted.bullets;
using Transcripted.config;
using Transcripted.gui;
using Transcripted.ships;
using Transcripted.puzzle;
using Transcripted.pickUps;
using Transcripted.scripting;
using Transcripted.fxs;
using UnityEngine;

namespace Transcripted.levels
{
	/// <summary>
	/// Challenge number 4 of IChallengeLevel, exposing the avatar set and score thresholds read
	/// from ChallengeLevelConf in the constructor.
	/// </summary>
	public class Challenge4:LevelRound, IChallengeLevel
	{
		/// <summary>
		/// Each enemy kind has a list passed to spawnOpponent, a cap and a spawn period in
		/// scripting ticks; updateScripting spawns one of that kind only while the list Count is
		/// below the cap, so a cap of 0 turns the kind off.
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
		/// Factor applied to each new ChasingBlob's acceleration, from 1.1 at threat 0 up to 1.8 at
		/// threat 9.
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
		/// _enzymeDelayDuration is the wait in scripting ticks after the enzyme list empties,
		/// _enzymeDelayCounter counts it down, and _isEnzymeAlive records that an enzyme was
		/// spawned so its disappearance is handled once.
		/// </summary>
		private int _enzymeDelayDuration;
		private int _enzymeDelayCounter;
		private bool _isEnzymeAlive;
		
		private List<OpponentShip> _listSwitch;
		private Switch _switch1;
		private Switch _switch2;
		/// <summary>
		/// Last seen trigger state of each switch, so a press restarts the slowdown only on its
		/// rising edge.
		/// </summary>
		private bool _previousState_switch1;
		private bool _previousState_switch2;
		/// <summary>
		/// Slowdown length in update calls; _slowedCounter counts it down and rail 0 is held at
		/// _trainSlowedSpeed meanwhile.
		/// </summary>
		private int _slowedDuration;
		private int _switchInhibDuration;
		private int _trainSlowedSpeed;
		private int _slowedCounter;
		private AvatarConfSet _levelAvatarConfSet;
		private int[] _scoreThreshold;

		public Challenge4()
		{
			_levelRadius = 900;
			_baseViewSize = new Vector2(1600, 900);
			_lvlName = "Challenge4";
			
			isPuzzleActive = true;
			isLevelTimed = false;
			
			_path = new Path_Story19();
			_spaceBetween = _path.spaceBetween;
			
			_trainAcceleration = 0.2f;
			_switchInhibDuration = 150;
			_slowedDuration = 300;
			_trainSlowedSpeed = 3;
			
			// Threat 0 is the only case that assigns every cap, every period, the completion
			// values and the SatMob, Coward, Mitosis, SuperShooter, Dart, Crystal and Probe
			// settings. Later cases change only some of these fields. Every period set here must
			// stay nonzero, because updateScripting uses it as a modulo divisor.
			setThreatLevel(0);
			
			_powerUpNumKills = new int[]{10, 50, 100};
			
			_hostilesDropRate = 0.8f;
			_noComboDropRate = 0f;
			_noComboDropTable = LevelManager.TABLE_A;
			avatarStartPos = new Vector2(600, 600);
			
			setLightMap("Lightmaps/Light_story3");
			init();
			
			// Looked up by _lvlName, so the configuration found depends on the name set above.
			ChallengeLevelConf conf = ChallengeLevelConf.getConfForLevel( _lvlName );
			
			_levelAvatarConfSet = conf.levelAvatarConfSet;
			_scoreThreshold = conf.scoreThreshold;
			
			// Each registered threshold calls onThreatIncrease, which passes the level it receives
			// straight to setThreatLevel.
			threatManager.addThreatTrigger(200, onThreatIncrease, 0.5f);
			threatManager.addThreatTrigger(400, onThreatIncrease, 0.5f);
			threatManager.addThreatTrigger(600, onThreatIncrease, 0.5f);
			threatManager.addThreatTrigger(800, onThreatIncrease, 0.5f);
			threatManager.addThreatTrigger(900, onThreatIncrease, 0.5f);
			threatManager.addThreatTrigger(1000, onThreatIncrease, 0.5f);
			threatManager.addThreatTrigger(1100, onThreatIncrease, 0.5f);
			threatManager.addThreatTrigger(1200, onThreatIncrease, 0.5f);
			threatManager.addThreatTrigger(1300, onThreatIncrease, 0.5f);
			threatManager.addThreatTrigger(400, onThreatIncrease, 0.5f);
			
			_levelPlayList = SoundManager.chapter4PlayList;
		}
		
		private void onThreatIncrease(int p_level)
		{
			setThreatLevel(p_level);
		}
		
		private void setThreatLevel(int p_level)
		{
			// Cases 1 to 9 overwrite only some fields. The BigBlob and ToxicBlob periods, the
			// completion values and the SatMob settings keep whatever an earlier call set. For
			// example, once level 5 sets _maxSatMob to 1, levels 6 to 9 leave it at 1.
			switch(p_level)
			{
				case 0:
					_maxColorValue = 4;					
					_trainMaxSpeed = 5;
					_completionDecrease = 0.030f;
					_billeUnitCompletion = 10;
					_billeBonusCompletion = 150;
					_enzymeDelayDuration = 5;
					
					_maxBigBlob = 10;
					_periodBigBlob = 2;
					
					_maxToxicBlob = 5;
					_periodToxicBlob = 8;
					
					_maxOneEye = 3;
					_periodOneEye = 6;
					
					_maxToxicShooter = 0;
					_periodToxicShooter = 60;
					
					_maxChasing = 2;
					_periodChasing = 7;
					_speedChasing = 1.1f;
					
					_maxSackBlob = 0;
					_periodSack = 60;
					
					_maxSticky = 0;
					_periodSticky = 60;
					
					_maxSatMob = 0;
					_periodSatMob = 60;
				
					_maxCoward = 0;
					_periodCoward = 60;
					
					_maxMitosis = 0;
					_periodMitosis = 60;
					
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
					_maxColorValue = 4;
					_trainMaxSpeed = 6;
					_enzymeDelayDuration = 7;
					
					_maxBigBlob = 10;
					
					_maxToxicBlob = 5;
					
					_maxOneEye = 3;
					_periodOneEye = 5;
					
					_maxToxicShooter = 0;
					_periodToxicShooter = 60;
					
					_maxChasing = 2;
					_periodChasing = 6;
					_speedChasing = 1.2f;
					
					_maxSackBlob = 0;
					_periodSack = 60;
					
					_maxSticky = 0;
					_periodSticky = 60;
					
					setTurretLevel(1);
				break;
				
				case 2:
					_maxColorValue = 4;
					_trainMaxSpeed = 7;
					_enzymeDelayDuration = 10;
					
					_maxBigBlob = 9;
					
					_maxToxicBlob = 6;
					
					_maxOneEye = 3;
					_periodOneEye = 5;
					
					_maxToxicShooter = 1;
					_periodToxicShooter = 10;
					
					_maxChasing = 2;
					_periodChasing = 5;
					_speedChasing = 1.3f;
					
					_maxSackBlob = 1;
					_periodSack = 20;
					
					_maxSticky = 0;
					_periodSticky = 60;
					
					setTurretLevel(2);
				break;
				
				case 3:
					_maxColorValue = 4;
					_trainMaxSpeed = 8;
					_enzymeDelayDuration = 12;
					
					_maxBigBlob = 9;
					
					_maxToxicBlob = 6;
					
					_maxOneEye = 3;
					_periodOneEye = 4;
					
					_maxToxicShooter = 1;
					_periodToxicShooter = 9;
					
					_maxChasing = 3;
					_periodChasing = 5;
					_speedChasing = 1.4f;
					
					_maxSackBlob = 1;
					_periodSack = 15;
					
					_maxSticky = 1;
					_periodSticky = 30;
					
					setTurretLevel(3);
				break;
				
				case 4:
					_maxColorValue = 4;
					_trainMaxSpeed = 9;
					_enzymeDelayDuration = 14;
					
					_maxBigBlob = 8;
					
					_maxToxicBlob = 7;
					
					_maxOneEye = 3;
					_periodOneEye = 4;
					
					_maxToxicShooter = 2;
					_periodToxicShooter = 8;
					
					_maxChasing = 3;
					_periodChasing = 5;
					_speedChasing = 1.5f;
					
					_maxSackBlob = 1;
					_periodSack = 10;
					
					_maxSticky = 1;
					_periodSticky = 20;
					
					setTurretLevel(4);
				break;
				
				case 5:
					_maxColorValue = 5;
					_trainMaxSpeed = 10;
					_enzymeDelayDuration = 16;
					
					_maxBigBlob = 8;
					
					_maxToxicBlob = 7;
					
					_maxOneEye = 3;
					_periodOneEye = 3;
					
					_maxToxicShooter = 2;
					_periodToxicShooter = 7;
					
					_maxChasing = 3;
					_periodChasing = 4;
					_speedChasing = 1.5f;
					
					_maxSackBlob = 2;
					_periodSack = 10;
					
					_maxSticky = 1;
					_periodSticky = 15;
					
					_maxSatMob = 1;
					_periodSatMob = 60;
					
					setTurretLevel(5);
				break;
				
				case 6:
					_maxColorValue = 5;
					_trainMaxSpeed = 11;
					_enzymeDelayDuration = 18;
					
					_maxBigBlob = 7;
					
					_maxToxicBlob = 8;
					
					_maxOneEye = 2;
					_periodOneEye = 2;
					
					_maxToxicShooter = 3;
					_periodToxicShooter = 6;
					
					_maxChasing = 3;
					_periodChasing = 4;
					_speedChasing = 1.6f;
					
					_maxSackBlob = 2;
					_periodSack = 10;
					
					_maxSticky = 1;
					_periodSticky = 10;
					
					setTurretLevel(6);
				break;
				
				case 7:
					_maxColorValue = 5;
					_trainMaxSpeed = 12;
					_enzymeDelayDuration = 20;
					
					_maxBigBlob = 7;
					
					_maxToxicBlob = 8;
					
					_maxOneEye = 2;
					_periodOneEye = 2;
					
					_maxToxicShooter = 4;
					_periodToxicShooter = 6;
					
					_maxChasing = 4;
					_periodChasing = 3;
					_speedChasing = 1.6f;
					
					_maxSackBlob = 2;
					_periodSack = 8;
					
					_maxSticky = 2;
					_periodSticky = 10;
					
					setTurretLevel(7);
				break;
				
				case 8:
					_maxColorValue = 5;
					_trainMaxSpeed = 13;
					_enzymeDelayDuration = 22;
					
					_maxBigBlob = 6;
					
					_maxToxicBlob = 9;
					
					_maxOneEye = 1;
					_periodOneEye = 1;
					
					_maxToxicShooter = 6;
					_periodToxicShooter = 5;
					
					_maxChasing = 4;
					_periodChasing = 3;
					_speedChasing = 1.7f;
					
					_maxSackBlob = 2;
					_periodSack = 8;
					
					_maxSticky = 2;
					_periodSticky = 10;
					
					setTurretLevel(8);
				break;
				
				case 9:
					_maxColorValue = 5;
					_trainMaxSpeed = 14;
					_enzymeDelayDuration = 25;
					
					_maxBigBlob = 6;
					
					_maxToxicBlob = 9;
					
					_maxOneEye = 1;
					_periodOneEye = 1;
					
					_maxToxicShooter = 6;
					_periodToxicShooter = 4;
					
					_maxChasing = 4;
					_periodChasing = 2;
					_speedChasing = 1.8f;
					
					_maxSackBlob = 3;
					_periodSack = 8;
					
					_maxSticky = 2;
					_periodSticky = 10;
					
					setTurretLevel(9);
				break;
				
				// Any level outside 0 to 9 keeps the current tuning. It spawns six sack blobs at
				// once, and these calls do not check _maxSackBlob.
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
		
		protected override void initShoot()
		{
			base.initShoot();
			
			Main.ROOT.bg.setPrefab("DecorStory19");
			
			// New lists for every kind; they must exist before the spawns below and before
			// updateScripting reads their Count.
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
			// Cleared so the first enzyme can appear as soon as the tick count passes 5.
			_enzymeDelayCounter = 0;
			_isEnzymeAlive = false;
			
			// All seventeen lists created above, the switch list included, are added to
			// _opponentGroups.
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
			
			int i;
			// Ten initial big blobs match the threat-0 cap of 10.
			for(i=0;i<10;i++)
			{
				spawnBigBlob();
			}
			
			toxinRedPool = new Pool<SplashToxinRed>(30, 30);
			
			/* obstacles */
			spawnObstacle(new ObstacleSquare1(), 470, 470);
			spawnObstacle(new ObstacleSquare2(), 1330, 1330);
			
			// control pad
			_switch1 = spawnOpponent(new Switch(_switchInhibDuration), _listSwitch, 600, 600) as Switch;
			_switch1.rotation = 45;
			_switch2 = spawnOpponent(new Switch(_switchInhibDuration), _listSwitch, 1200, 1200) as Switch;
			_switch2.rotation = -135;
			
			// Starting at false makes a switch that is already triggered count as a fresh press on
			// the first update.
			_previousState_switch1 = false;
			_previousState_switch2 = false;
		}
		
		/// <summary>
		/// Always returns null; drops are created directly from the pickup and DNA pools. The base
		/// result is discarded, and nothing drops when base.loot has set _isPowerUpLoot.
		/// </summary>
		public override PickUp loot(OpponentShip p_opponentDestroyed)
		{
			base.loot(p_opponentDestroyed);
			
			if(_isPowerUpLoot) return null;
			
			if(UnityEngine.Random.value < hostilesDropRate)
			{
				// Of the kills that pass the hostilesDropRate roll, about 5% drop a pickup drawn
				// from TABLE_A and the rest drop DNA.
				if(UnityEngine.Random.value < 0.05f)
				{
					PickUp p = pickUpPool.create();
					p.init(LevelManager.TABLE_A.draw(), p_opponentDestroyed.x, p_opponentDestroyed.y, 0, 0, true);
				}
				else
				{
					DNA d = dnaPool.create();
					// Picks colour index 1 to _maxColorValue, skipping index 0; the 0.9999 factor
					// stops a Random.value of exactly 1 from reaching _maxColorValue + 1. Example
					// with max 4: value 0.99 gives 3.96, cast to 3, plus 1 gives index 4.
					DNA_Color c = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue((int)(UnityEngine.Random.value * 0.9999f * _maxColorValue) + 1);
					d.init(p_opponentDestroyed.x, p_opponentDestroyed.y, c, 0, 0);
				}
			}
			return null;
		}
		
		public override void update()
		{
			base.update();
			
			// Completion is reset first, so the 10000 score, the 200 HP, the text effect 100 units
			// above the avatar and the sound are given once per filled bar.
			if(completion>=LevelManager._completionTarget)
			{
				completion = 0;
				Main.ROOT.score+=10000;
				FX_Text fxText = new FX_Text();
				Main.ROOT.levelManager.fxtextList.Add(fxText);
				fxText.init("fxtxt_xp10", 1.5f);
				((Object2D)fxText).x = _avatar.x;
				((Object2D)fxText).y = _avatar.y - 100;

				Main.ROOT.avatar.HP += 200;
				Main.ROOT.soundManager.playFullBar();
			}
			
			
			// switch update
			if(!_previousState_switch1 && _switch1.isTriggerOn)
			{
				// Rising edge of switch 1: record it and restart the slowdown, so holding the
				// switch on does not keep refreshing the counter.
				_previousState_switch1 = true;
				_slowedCounter = _slowedDuration;
			}
			if(!_previousState_switch2 && _switch2.isTriggerOn)
			{
				_previousState_switch2 = true;
				_slowedCounter = _slowedDuration;
			}
			
			// Clearing the flag when a switch turns off lets its next press trigger again.
			if(!_switch1.isTriggerOn)
			{
				_previousState_switch1 = false;
			}
			if(!_switch2.isTriggerOn)
			{
				_previousState_switch2 = false;
			}
			
			// train slowed
			if(_slowedCounter>0)
			{
				// Applied on every update. Rail 0 stays capped at _trainSlowedSpeed for
				// _slowedDuration updates after the last press, then returns to the current threat
				// level's _trainMaxSpeed.
				_slowedCounter--;
				_rails_array[0].setMaxSpeed(_trainSlowedSpeed);
			}
			else
			{
				_rails_array[0].setMaxSpeed(_trainMaxSpeed);
			}
			
		}
		
		protected override void updateScripting()
		{
			base.updateScripting();
			
			/* spawning of opponents */
			
			if(_timeTicksCount % _periodBigBlob == 0 && _listBigBlob.Count < _maxBigBlob)
			{
				// Example with _periodBigBlob 2 and cap 10: on even ticks one big blob spawns if
				// fewer than 10 are listed, and odd ticks spawn none.
				spawnBigBlob();
			}
			
			if(_timeTicksCount % _periodToxicBlob == 0 && _listToxicBlob.Count < _maxToxicBlob)
			{
				spawnToxicBlob();
			}
			
			if(_timeTicksCount % _periodChasing == 0 && _listChasing.Count < _maxChasing)
			{
				spawnChasingBlob();
			}
			
			if(_timeTicksCount % _periodOneEye == 0 && _listOneEye.Count < _maxOneEye)
			{
				spawnOneEyeBlob();
			}
			
			if(_timeTicksCount % _periodToxicShooter == 0 && _listToxicShooter.Count < _maxToxicShooter)
			{
				spawnToxicShooter();
			}
			
			if(_timeTicksCount % _periodSack == 0 && _listSack.Count < _maxSackBlob)
			{
				spawnSackBlob();
			}
			
			if(_timeTicksCount % _periodSatMob == 0 && _listSatMob.Count < _maxSatMob)
			{
				spawnSatMob();
			}
			
			if(_timeTicksCount % _periodSticky == 0 && _listSticky.Count < _maxSticky)
			{
				spawnStickyBlob();
			}
			
			// enzyme
			
			if(_enzymeDelayCounter > 0)
			{
				_enzymeDelayCounter--;
			}
			
			if(_isEnzymeAlive && _listEnzyme.Count == 0)
			{
				// The enzyme list emptied after a spawn, so the respawn delay starts here, once
				// per enzyme.
				_isEnzymeAlive = false;
				_enzymeDelayCounter = _enzymeDelayDuration;
			}
			
			if(_timeTicksCount > 5 && _listEnzyme.Count < 1 && _enzymeDelayCounter == 0)
			{
				// Example at threat 0 with a delay of 5: the tick that notices the empty list sets
				// the counter to 5. The next five ticks count it down to 0, and the fifth of them
				// spawns a new enzyme at (800, 1700), because the decrement runs before this
				// check. No enzyme appears before tick 6.
				spawnOpponent(new Enzyme(1, 7999, 6, false), _listEnzyme, 800, 1700);
				_isEnzymeAlive = true;
			}
			
		}
		
		private int getValidAngle()
		{
			// Returns an int from 120 to 420, since Random.value lies in 0..1 inclusive; every
			// angle-based spawn in this class draws from this range.
			return (int)(300*UnityEngine.Random.value + 120);
		}
		
		private void spawnBigBlob()
		{
			spawnOpponent(new BigBlob(null), _listBigBlob, getValidAngle());
		}
		
		private void spawnSatMob()
		{
			spawnOpponent(new SatMob(null), _listSatMob, getValidAngle());
		}
		
		private void spawnChasingBlob()
		{
			OpponentShip c = spawnOpponent(new ChasingBlob(null), _listChasing, getValidAngle());
			// Scales the new blob's acceleration by the threat factor, for example 1.5 at threat 4
			// or 5.
			c.acceleration *= _speedChasing;
		}
		

		
		private void spawnOneEyeBlob()
		{
			spawnOpponent(new OneEyeBlob(null), _listOneEye, getValidAngle());
		}
		
		private void spawnSackBlob()
		{
			spawnOpponent(new SackBlob(null), _listSack, getValidAngle());
		}

		
		private void spawnCowardBlob()
		{
			spawnOpponent(new CowardBlob(), _listCoward, getValidAngle());
		}
		
		private void spawnMitosis(float p_x, float p_y)
		{
			spawnOpponent(new MitosisBlob(null, 666, 666), _listMitosis, p_x, p_y);
		}
		
		private void spawnToxicShooter()
		{
			spawnOpponent(new ToxicShooter(null), _listToxicShooter, getValidAngle());
		}

		private void spawnToxicBlob()
		{
			spawnOpponent(new ToxicBlob(null), _listToxicBlob, getValidAngle());
		}
		
		private void spawnDart()
		{
			spawnOpponent(new Dart(null), _listDart, getValidAngle());
		}
		
		private void spawnSuperShooter()
		{
			spawnOpponent(new SuperShooter(null), _listSuperShooter, getValidAngle());
		}
		
		private void spawnCrystal()
		{
			spawnOpponent(new Crystal(null), _listCrystal, getValidAngle());
		}
		
		private void spawnProbe()
		{
			spawnOpponent(new BadProbe(null), _listProbe, getValidAngle());
		}
		
		private void spawnStickyBlob()
		{
			spawnOpponent(new StickyBlob(null), _listSticky, getValidAngle());
		}
		
		protected override void onSackDestroyed(OpponentShip p_opponentDestroyed)
		{
			// Replaces a destroyed sack with three mitosis blobs, placed to its right, to its left
			// and above it. The signs of the two numbers given to each blob match the direction of
			// its offset.
			spawnOpponent(new MitosisBlob(null, 9, 9), _listMitosis, p_opponentDestroyed.x + 20, p_opponentDestroyed.y + 10);
			spawnOpponent(new MitosisBlob(null, -9, 9), _listMitosis, p_opponentDestroyed.x - 20, p_opponentDestroyed.y + 10);
			spawnOpponent(new MitosisBlob(null, 0, -12), _listMitosis, p_opponentDestroyed.x, p_opponentDestroyed.y - 20);
		}
		
		public override bool checkLoose()
		{
			return false;
		}
		public override bool checkWin()
		{
			// checkLoose always returns false, and the round counts as finished when the avatar's
			// HP equals 0.
			return(_avatar.HP == 0);
		}
		
		protected override void updateEndScripting()
		{
			// Counts its own ticks. Tick 1 shows the game-over popup and loss sound once. From
			// tick 4 on, every call opens the menu overlay, starts a black 0.7-alpha fade toward
			// the score screen and stops the level timer.
			_timeTicksCount++;
			if(_timeTicksCount == 1)
			{
				PopUpManager.instance.popMessage("POPUP_MESSAGE_GAME_OVER", 60, null);
				Main.ROOT.soundManager.playPopUpLoss();
			}
			
			
			if(_timeTicksCount >= 4)
			{
				Main.ROOT.menuOverlay.go.active = true;
				FadeManager.StartFade(new Color(0, 0, 0, 0.7f), 1, FadeManager.TARGET_GAME, Main.ROOT.ScreenScore);
				_lvlTimer.stop();
			}
		}
		
		public override DNA_Effect zumaSpawnEffect()
		{
			// A pending effect is used once and then cleared. With none pending, a ball whose
			// spawnedBilleNum is a multiple of 80 (0, 80, 160...) becomes TOXIC.
			DNA_Effect effect = next_DNA_Effect;
			next_DNA_Effect = DNA_Effect.NONE;
			if(effect == DNA_Effect.NONE && spawnedBilleNum % 80 == 0)
			{
				effect = DNA_Effect.TOXIC;
			}
			return effect;
		}
		
		private void setTurretLevel(int p_level)
		{
		}
		

		public override void clear()
		{
			base.clear();
			
			// Drops the per-kind lists after base.clear; initShoot creates them again.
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

		/**
		 * === IChallengeLevel ===
		 */
		int IChallengeLevel.challengeNum
		{
			get { return 4; }
		}

		AvatarConfSet IChallengeLevel.levelAvatarConfSet
		{
			get { return _levelAvatarConfSet; }
		}

		int[] IChallengeLevel.scoreThreshold
		{
			get { return _scoreThreshold; }
		}
	}
}
