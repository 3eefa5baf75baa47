/*
 * Runs a challenge level in which a train of colored balls moves along a rail while enemy waves
 * spawn around the player, and the round ends only when the avatar's health reaches zero. The
 * constructor fixes the geometry and timings, applies threat level 0 and registers threat triggers
 * whose callbacks retune spawn caps, spawn periods and train speed through setThreatLevel.
 * initShoot creates one list per enemy kind, registers each with the base opponent groups, and
 * places obstacles and two switches. Each update rewards a full completion bar and slows the train
 * after a switch turns on, while updateScripting spawns enemies on tick multiples up to each
 * kind's cap.
 */
using System;
using System.Collections.Generic;

using ZentaLix.Display;

using UnityEngine;

using Transcripted.bullets;
using Transcripted.config;
using Transcripted.fxs;
using Transcripted.gui;
using Transcripted.pickUps;
using Transcripted.ships;
using Transcripted.puzzle;

namespace Transcripted.levels
{
	using Object2D = ZentaLix.Display.Object2D;
	
	public class Challenge5 : LevelRound, IChallengeLevel
	{
		/// <summary>
		/// Each enemy kind has a list of its spawned opponents, a cap on how many may be in that
		/// list, and a period: updateScripting spawns one when the tick count is a multiple of the
		/// period and the list is below the cap.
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
		private List<OpponentShip> _listEnzyme;
		/// <summary>
		/// The enzyme respawns on its own timer: the duration is set per threat level, the counter
		/// counts down in ticks, and the flag records that an enzyme was spawned so its
		/// disappearance can be noticed.
		/// </summary>
		private int _enzymeDelayDuration;
		private int _enzymeDelayCounter;
		private bool _isEnzymeAlive;

		private List<OpponentShip> _listSwitch;
		private Switch _switch1;
		private Switch _switch2;
		/// <summary>
		/// Last seen trigger state of each switch, so that only a change from off to on restarts
		/// the slowdown.
		/// </summary>
		private bool _previousState_switch1;
		private bool _previousState_switch2;

		/// <summary>
		/// A switch activation holds the first rail at the slowed speed for the slowed duration,
		/// counted in update calls; the inhibit duration is passed to each Switch when it is built.
		/// </summary>
		private int _slowedDuration;
		private int _switchInhibDuration;
		private int _trainSlowedSpeed;
		private int _slowedCounter;

		private AvatarConfSet _levelAvatarConfSet;
		/// <summary>
		/// Filled from the challenge configuration after init and exposed only through
		/// IChallengeLevel.
		/// </summary>
		private int[] _scoreThreshold;

		public Challenge5() : base()
		{
			_levelRadius = 900f;
			_baseViewSize = new Vector2(1600f, 900f);

			_lvlName = "Challenge5";

			isPuzzleActive = true;
			isLevelTimed = false;

			_path = new Path_Story21();

			_spaceBetween = _path.spaceBetween;
			_trainAcceleration = 0.2f;
			_switchInhibDuration = 150;
			_slowedDuration = 300;
			// With these values a switch activation limits the train to speed 2 for 300 updates.
			_trainSlowedSpeed = 2;

			// Applied before init so every max and period field has a value, and every period is
			// nonzero, before updateScripting divides by them.
			setThreatLevel(0);

			_powerUpNumKills = new int[3] {10,50,100};

			_hostilesDropRate = 0.8f;
			_noComboDropRate = 0f;
			_noComboDropTable = LevelManager.TABLE_A;

			avatarStartPos = new Vector2(600f , 600f);

			setLightMap("Lightmaps/Light_story3");

			init();

			// Looked up by the level name set above, so the name and the challenge configuration
			// must match.
			ChallengeLevelConf challengeLevelConf;
			challengeLevelConf = ChallengeLevelConf.getConfForLevel(_lvlName);
			_levelAvatarConfSet = challengeLevelConf.levelAvatarConfSet;
			_scoreThreshold = challengeLevelConf.scoreThreshold;

			// Each trigger routes to onThreatIncrease, which passes its level on to
			// setThreatLevel; the threshold 400 is registered twice.
			threatManager.addThreatTrigger( 200, onThreatIncrease, 0.5f );
			threatManager.addThreatTrigger( 400, onThreatIncrease, 0.5f );
			threatManager.addThreatTrigger( 600, onThreatIncrease, 0.5f );
			threatManager.addThreatTrigger( 800, onThreatIncrease, 0.5f );
			threatManager.addThreatTrigger( 900, onThreatIncrease, 0.5f );
			threatManager.addThreatTrigger( 1000, onThreatIncrease, 0.5f );
			threatManager.addThreatTrigger( 1100, onThreatIncrease, 0.5f );
			threatManager.addThreatTrigger( 1200, onThreatIncrease, 0.5f );
			threatManager.addThreatTrigger( 1300, onThreatIncrease, 0.5f );
			threatManager.addThreatTrigger( 400, onThreatIncrease, 0.5f );

			_levelPlayList = SoundManager.chapter5PlayList;
		}
		
		/// <summary>
		/// Callback for the threat triggers; it only forwards the level.
		/// </summary>
		private void onThreatIncrease( int p_level )
		{
			setThreatLevel(p_level);
		}
		/// <summary>
		/// Level 0 assigns every tuning field, and levels 1 to 9 overwrite only some of them, so
		/// the others keep earlier values; for example _maxSatMob becomes 1 at level 5 and stays 1
		/// through level 9. A max of 0 disables a kind, since a list count is never below 0. Any
		/// level outside 0 to 9 leaves the tuning as it is and spawns six sack blobs instead.
		/// </summary>
		private void setThreatLevel(int p_level)
		{
			switch (p_level)
			{
			case 0:			
				_maxColorValue =4;
				_trainMaxSpeed = 3;
				_completionDecrease = 0.03f;
				_billeUnitCompletion = 12;
				_billeBonusCompletion = 200;
				_enzymeDelayDuration = 5;
				_maxBigBlob = 12; _periodBigBlob = 2;
				_maxToxicBlob = 3; _periodToxicBlob = 8;
				_maxOneEye = 3; _periodOneEye = 6;
				_maxDart = 3; _periodDart = 10;
				_maxSuperShooter = 0; _periodSuperShooter = 60;
				_maxCrystal = 0; _periodCrystal = 60;
				_maxSticky= 0; _periodSticky= 60;
				_maxProbe = 1; _periodProbe = 15;
				_maxSatMob = 0; _periodSatMob = 60;

				_maxSackBlob = 0; _periodSack = 60;
				_maxToxicShooter = 0; _periodToxicShooter = 60;
				_maxCoward = 0; _periodCoward = 60;
				_maxMitosis = 0; _periodMitosis = 60;
				_maxChasing = 0; _periodChasing = 60; _speedChasing = 1.1f;

				break;
			case 1:
				_maxColorValue =4;
				_trainMaxSpeed = 4;
				_enzymeDelayDuration = 7;
				_maxBigBlob = 12; _periodBigBlob = 2;
				_maxToxicBlob = 3; _periodToxicBlob = 8;
				_maxOneEye = 3;  _periodOneEye = 5;
				_maxDart = 4; _periodDart = 9;
				_maxSuperShooter = 0; _periodSuperShooter = 60;
				_maxCrystal = 0; _periodCrystal = 60;
				_maxSticky= 0; _periodSticky= 60;
				_maxProbe = 1; _periodProbe = 15;
				
				break;
			case 2:
				_maxColorValue =4;
				_trainMaxSpeed = 5;
				_enzymeDelayDuration = 10;
				_maxBigBlob = 11; _periodBigBlob = 2;
				_maxToxicBlob = 4;  _periodToxicBlob = 8;
				_maxOneEye = 3; _periodOneEye = 5;
				_maxDart = 4; _periodDart = 8;
				_maxSuperShooter = 1; _periodSuperShooter = 15;
				_maxCrystal = 1; _periodCrystal = 20;
				_maxSticky= 0; _periodSticky= 60;
				_maxProbe = 1; _periodProbe = 15;
				
				break;
			case 3:
				_maxColorValue =4;
				_trainMaxSpeed = 6;
				_enzymeDelayDuration = 12;
				_maxBigBlob = 11; _periodBigBlob = 2;
				_maxToxicBlob = 4; _periodToxicBlob = 8;
				_maxOneEye = 3; _periodOneEye = 4;
				_maxDart = 5; _periodDart = 8;
				_maxSuperShooter = 1; _periodSuperShooter = 14;
				_maxCrystal = 1; _periodCrystal = 15;
				_maxSticky= 1; _periodSticky= 30;
				_maxProbe = 2; _periodProbe = 14;
				
				break;
			case 4:
				_maxColorValue = 4;
				_trainMaxSpeed = 7;
				_enzymeDelayDuration = 14;
				_maxBigBlob = 10; _periodBigBlob = 2;
				_maxToxicBlob = 5; _periodToxicBlob = 8;
				_maxOneEye = 3; _periodOneEye = 4;
				_maxDart = 5; _periodDart = 8;
				_maxSuperShooter = 2; _periodSuperShooter = 8;
				_maxCrystal = 1; _periodCrystal = 15;
				_maxSticky= 1; _periodSticky= 20;
				_maxProbe = 2; _periodProbe = 13;
				
				break;
			case 5:
				_maxColorValue = 5;
				_trainMaxSpeed = 8;
				_enzymeDelayDuration = 16;
				_maxBigBlob = 10; _periodBigBlob = 2;
				_maxToxicBlob = 5; _periodToxicBlob = 8;
				_maxOneEye = 3; _periodOneEye = 3;
				_maxDart = 6; _periodDart = 7;
				_maxSuperShooter = 2; _periodSuperShooter = 12;
				_maxCrystal = 2; _periodCrystal = 15;
				_maxSticky= 1; _periodSticky= 15;
				_maxProbe = 2; _periodProbe = 13;
				_maxSatMob = 1; _periodSatMob = 60;

				break;
			case 6:
				_maxColorValue =5;
				_trainMaxSpeed =9;
				_enzymeDelayDuration = 18;
				_maxBigBlob = 9; _periodBigBlob = 2;
				_maxToxicBlob = 6; _periodToxicBlob = 8;
				_maxOneEye = 2; _periodOneEye = 2;
				_maxDart = 6; _periodDart = 7;
				_maxSuperShooter = 3; _periodSuperShooter = 11;
				_maxCrystal = 2; _periodCrystal = 10;
				_maxSticky= 1; _periodSticky= 10;
				_maxProbe = 3; _periodProbe = 13;
				
				break;
			case 7:
				_maxColorValue = 5;
				_trainMaxSpeed = 10;
				_enzymeDelayDuration = 20;
				_maxBigBlob = 9; _periodBigBlob = 2;
				_maxToxicBlob = 6; _periodToxicBlob = 8;
				_maxOneEye = 1; _periodOneEye = 2;
				_maxDart = 7; _periodDart = 6;
				_maxSuperShooter = 3; _periodSuperShooter = 11;
				_maxCrystal = 3; _periodCrystal = 8;
				_maxSticky= 2; _periodSticky= 10;
				_maxProbe = 3; _periodProbe = 12;
				
				break;
			case 8:
				_maxColorValue = 5;
				_trainMaxSpeed = 11;
				_enzymeDelayDuration = 22;
				_maxBigBlob = 8; _periodBigBlob = 2;
				_maxToxicBlob = 7; _periodToxicBlob = 8;
				_maxOneEye = 1; _periodOneEye = 1;
				_maxDart = 7; _periodDart = 6;
				_maxSuperShooter = 4; _periodSuperShooter = 10;
				_maxCrystal = 3; _periodCrystal = 8;
				_maxSticky= 2; _periodSticky= 10;
				_maxProbe = 3; _periodProbe = 12;
				
				break;
			case 9:
				_maxColorValue =5;
				_trainMaxSpeed = 12;
				_enzymeDelayDuration = 25;
				_maxBigBlob =8 ; _periodBigBlob = 2;
				_maxToxicBlob = 7; _periodToxicBlob = 8;
				_maxOneEye = 1; _periodOneEye = 1;
				_maxDart = 8; _periodDart = 5;
				_maxSuperShooter = 5; _periodSuperShooter = 9;
				_maxCrystal = 4; _periodCrystal = 8;
				_maxSticky= 2; _periodSticky= 10;
				_maxProbe = 4; _periodProbe = 12;
				
				break;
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
		/// The lists must exist before anything is spawned into them, and each is added to
		/// _opponentGroups so the base level handles the opponents it holds.
		/// </summary>
		protected override void initShoot()
		{
			base.initShoot();

			Main.ROOT.bg.setPrefab ("DecorStory21");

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
			
			// The level starts with ten big blobs; with a cap of 12 at level 0, updateScripting
			// adds at most two more.
			for (int i = 0; i < 10; i++) {
				spawnBigBlob();
			}
			
			toxinRedPool = new ZentaLix.DataS.Pool<SplashToxinRed>(30, 30);

			spawnObstacle( new ObstacleSquare1() , 870f , 570f );
			spawnObstacle( new ObstacleSquare2() , 930f , 1230f );
			// Both switches are kept in fields because update polls their trigger state every
			// frame.
			_switch1 = spawnOpponent( new Switch(_switchInhibDuration) , _listSwitch , 1020f , 670f ) as Switch;
			_switch1.rotation = 55;
			_switch2 = spawnOpponent( new Switch(_switchInhibDuration) , _listSwitch , 780f , 1150f ) as Switch;
			_switch2.rotation = -125;
			_previousState_switch1 = false;
			_previousState_switch2 = false;
		}
		
		/// <summary>
		/// The base class runs first; when it has chosen a power-up drop, nothing else drops.
		/// Otherwise, with probability hostilesDropRate, a drop is made: 5 percent of drops are a
		/// pickup drawn from TABLE_A and the rest are a DNA ball. The pickup and the ball come from
		/// pools and are placed in the world by their init calls, so the method returns null in
		/// every case.
		/// </summary>
		public override PickUp loot(OpponentShip p_opponentDestroyed)
		{
			base.loot(p_opponentDestroyed);
			if (_isPowerUpLoot)
				return null;
			
			if (UnityEngine.Random.value < hostilesDropRate) 
			{
				if(UnityEngine.Random.value < 0.05f)
				{
					PickUp pickUp = pickUpPool.create();
					pickUp.init(LevelManager.TABLE_A.draw(),
					            p_opponentDestroyed.x,
					            p_opponentDestroyed.y,
					            0, 0, true);
				}
				else
				{
					DNA billeColor = dnaPool.create();
					DNA_Color color;
					if(UnityEngine.Random.value > 0.95f)
					{

						color = DNA_Color.WHITE;
					}
					else
					{
						// Unity's Random.value can return 1.0, and the 0.9999 factor keeps the
						// product below _maxColorValue. With _maxColorValue 4 the index stays
						// between 1 and 4: a roll of 0.5 gives 1.9998, truncated to 1, plus 1
						// gives 2, and a roll of 1.0 gives 3.9996, which yields index 4. Index 0
						// is never chosen here.
						color = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue((int)(UnityEngine.Random.value * 0.9999f * _maxColorValue) + 1);
					}

					billeColor.init (p_opponentDestroyed.x, p_opponentDestroyed.y, color, 0 , 0);
				}
			}
			return null;
		}
		
		public override void update()
		{
			base.update ();

			// A full bar resets completion to 0 and grants 10000 score and 400 HP, with a text
			// effect shown 100 units above the avatar.
			if(completion>=LevelManager._completionTarget)
			{
				completion = 0;

				Main.ROOT.score += 10000;
				
				FX_Text fx_txt = new FX_Text ();
				Main.ROOT.levelManager.fxtextList.Add (fx_txt);
				fx_txt.init ("fxtxt_xp10", 1.5f);
				fx_txt.x = _avatar.x;
				fx_txt.y = _avatar.y - 100;

				Main.ROOT.avatar.HP += 400;
				
				Main.ROOT.soundManager.playFullBar();
			}

			// Only an off-to-on change restarts the slowdown, so a switch that stays on does not
			// extend it. Both switches share one counter, so a second activation restarts it at
			// the full 300 updates.
			if( (!_previousState_switch1) && (_switch1.isTriggerOn ) )
			{
				_previousState_switch1 = true;
				_slowedCounter = _slowedDuration;
			}
			if( (!_previousState_switch2) && (_switch2.isTriggerOn ) )
			{
				_previousState_switch2 = true;
				_slowedCounter = _slowedDuration;
			}

			// The remembered state clears once a switch turns off, which lets its next activation
			// count as a new edge.
			if(!_switch1.isTriggerOn)
			{
				_previousState_switch1 = false;
			}
			if(!_switch2.isTriggerOn)
			{
				_previousState_switch2 = false;
			}
			// The limit is set again on every update, so when the counter runs out, the rail
			// returns to the current threat level's _trainMaxSpeed.
			if(_slowedCounter>0)
			{
				_slowedCounter-=1;
				_rails_array[0].setMaxSpeed( _trainSlowedSpeed );
			}
			else
			{
				_rails_array[0].setMaxSpeed( _trainMaxSpeed );
			}

		}
		
		protected override void updateScripting()
		{
			base.updateScripting();
			// For example, with _periodDart 10 and _maxDart 3, a dart is added at ticks 0, 10, 20
			// and so on, but only while fewer than three darts are in the list.
			if((_timeTicksCount%_periodBigBlob==0)&&(_listBigBlob.Count<_maxBigBlob))spawnBigBlob();
			if((_timeTicksCount%_periodToxicBlob==0)&&(_listToxicBlob.Count<_maxToxicBlob))spawnToxicBlob();
			if((_timeTicksCount%_periodOneEye==0)&&(_listOneEye.Count<_maxOneEye))spawnOneEyeBlob();
			if((_timeTicksCount%_periodSticky==0)&&(_listSticky.Count<_maxSticky))spawnStickyBlob();
			if((_timeTicksCount%_periodDart==0)&&(_listDart.Count<_maxDart))spawnDart();
			if((_timeTicksCount%_periodSuperShooter==0)&&(_listSuperShooter.Count<_maxSuperShooter))spawnSuperShooter();
			if((_timeTicksCount%_periodCrystal==0)&&(_listCrystal.Count<_maxCrystal))spawnCrystal();
			if((_timeTicksCount%_periodProbe==0)&&(_listProbe.Count<_maxProbe))spawnProbe();
			if ((_timeTicksCount % _periodSatMob == 0) && (_listSatMob.Count < _maxSatMob))spawnSatMob();
			
			// The countdown runs before the death check, so a delay set on this tick starts
			// decreasing on the next one.
			if (_enzymeDelayCounter > 0) 
				_enzymeDelayCounter--;
			
			// An enzyme was spawned and its list is now empty, so the respawn delay of
			// _enzymeDelayDuration ticks begins.
			if(_isEnzymeAlive && _listEnzyme.Count == 0)
			{
				_isEnzymeAlive = false;
				_enzymeDelayCounter = _enzymeDelayDuration;
			}
			// At most one enzyme exists at a time; it appears at a fixed point once the tick count
			// passes 5 and the delay has run out.
			if (_timeTicksCount > 5 && _listEnzyme.Count < 1 && _enzymeDelayCounter == 0) {
				spawnOpponent (new Enzyme (1, 11999, 6 ,false), _listEnzyme, 800f, 1700f);
				_isEnzymeAlive = true;
			}
		}
		
		/// <summary>
		/// Returns a whole number from 120 to 420 inclusive, used as the angle argument of
		/// spawnOpponent.
		/// </summary>
		private int getValidAngle() {
			return (int)(UnityEngine.Random.value * 300f + 120f);
		}
		private void spawnBigBlob() {
			spawnOpponent (new BigBlob (), _listBigBlob, getValidAngle ());
		}
		
		private void spawnSatMob()
		{
			spawnOpponent( new SatMob() , _listSatMob , getValidAngle() );
		}
		
		private void spawnChasingBlob() {
			OpponentShip a = spawnOpponent( new ChasingBlob() , _listChasing , getValidAngle() );
			// At level 0, _speedChasing is 1.1, which raises the blob's acceleration by 10
			// percent.
			a.acceleration *= _speedChasing;
		}
		
		private void spawnOneEyeBlob() {
			spawnOpponent (new OneEyeBlob (), _listOneEye, getValidAngle());
		}

		private void spawnSackBlob() {
			spawnOpponent (new SackBlob (), _listSack, getValidAngle());
		}

		private void spawnCowardBlob() {
			spawnOpponent (new CowardBlob (), _listCoward, getValidAngle());
		}

		private void spawnMitosis(float p_x, float p_y) {
			spawnOpponent (new MitosisBlob (null, 666, 666), _listMitosis, p_x, p_y);
		}
		
		private void spawnToxicShooter() {
			spawnOpponent (new ToxicShooter (), _listToxicShooter, getValidAngle());
		}
		
		private void spawnToxicBlob() {
			spawnOpponent (new ToxicBlob (), _listToxicBlob, getValidAngle());
		}
		
		private void spawnDart() {
			spawnOpponent (new Dart (), _listDart, getValidAngle());
		}
		
		private void spawnSuperShooter() {
			spawnOpponent (new SuperShooter (), _listSuperShooter, getValidAngle());
		}
		
		private void spawnCrystal() {
			spawnOpponent (new Crystal (), _listCrystal, getValidAngle());
		}
		
		private void spawnProbe() {
			spawnOpponent (new BadProbe (), _listProbe, getValidAngle());
		}
		
		private void spawnStickyBlob() {
			spawnOpponent (new StickyBlob (), _listSticky, getValidAngle());
		}
		
		/// <summary>
		/// A destroyed sack splits into three mitosis blobs, placed to its right, left and below,
		/// with constructor values that mirror each other in x for the first two.
		/// </summary>
		protected override void onSackDestroyed(OpponentShip p_opponentDestroyed)
		{
			spawnOpponent (new MitosisBlob (null, 9, 9), _listMitosis, p_opponentDestroyed.x + 20, p_opponentDestroyed.y + 10);
			spawnOpponent (new MitosisBlob (null, -9, 9), _listMitosis, p_opponentDestroyed.x - 20, p_opponentDestroyed.y + 10);
			spawnOpponent (new MitosisBlob (null, 0, -12), _listMitosis, p_opponentDestroyed.x, p_opponentDestroyed.y - 20);
		}

		/// <summary>
		/// This level never reports a loss through checkLoose; its end is signaled only through
		/// checkWin.
		/// </summary>
		public override bool checkLoose ()
		{
			return false;
		}
		
		/// <summary>
		/// The round ends as soon as the avatar's HP is exactly zero.
		/// </summary>
		public override bool checkWin()
		{
			return _avatar.HP == 0f;
		}
		
		/// <summary>
		/// On the first end tick the game-over message and loss sound play once; from the fourth
		/// tick on, each call shows the menu overlay, starts the fade to the score screen and stops
		/// the level timer.
		/// </summary>
		protected override void updateEndScripting()
		{
			_timeTicksCount ++;
			if(_timeTicksCount == 1) {
				PopUpManager.instance.popMessage("POPUP_MESSAGE_GAME_OVER" , 60 , null );
				Main.ROOT.soundManager.playPopUpLoss();
			}
			if (_timeTicksCount >= 4) {
				Main.ROOT.menuOverlay.go.active = true;
				FadeManager.StartFade(new Color(0, 0, 0, 0.7f), 1f, FadeManager.TARGET_GAME,  Main.ROOT.ScreenScore);	
				_lvlTimer.stop();
			}
		}
		
		/// <summary>
		/// A pending effect is used once and cleared. Without one, a ball is toxic whenever
		/// spawnedBilleNum is a multiple of 80, for example at 0, 80 and 160.
		/// </summary>
		public override DNA_Effect zumaSpawnEffect() {
			DNA_Effect a = next_DNA_Effect;
			next_DNA_Effect = DNA_Effect.NONE;
			if( a == DNA_Effect.NONE )
			{
				if(spawnedBilleNum%80==0)a=DNA_Effect.TOXIC;
			}
			return a;
		}

		private void setTurretLevel(int p_level)
		{
		}

		/// <summary>
		/// Each opponent list is dropped after the base class has cleared the level.
		/// </summary>
		public override void clear()
		{
			base.clear ();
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

		#region IChallengeLevel Members

		int IChallengeLevel.challengeNum
		{
			// This level's challenge number is fixed at 5.
			get { return 5; }
		}

		AvatarConfSet IChallengeLevel.levelAvatarConfSet
		{
			get { return _levelAvatarConfSet; }
		}

		int[] IChallengeLevel.scoreThreshold
		{
			get { return _scoreThreshold; }
		}

		#endregion
	}
}
