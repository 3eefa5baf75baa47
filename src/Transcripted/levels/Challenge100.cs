/*
 * An endless challenge level whose opponent spawning escalates with threat level. The constructor
 * sets up geometry, path and drop rates, loads the challenge conf and registers threat triggers
 * that feed setThreatLevel. initShoot builds the per-kind opponent lists, seeds ten big blobs and
 * the alien boss, and then applies threat level 0. From there, updateScripting spawns opponents on
 * a tick schedule using the current caps and periods. update wakes the boss once completion passes
 * 250 and pays a score bonus each time completion reaches the target. loot turns destroyed
 * opponents into pickups or DNA.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZentaLix.Display;
using Transcripted.puzzle;
using Transcripted.ships;
using Transcripted.pickUps;
using Transcripted.bullets;
using Transcripted.gui;
using Transcripted.fxs;
using Transcripted.config;


namespace Transcripted.levels
{
	public class Challenge100:LevelRound, IChallengeLevel
	{
		/// <summary>
		/// Each opponent kind has its own list, a cap (_max…) and a spawn period in script ticks
		/// (_period…).
		/// </summary>
		private List<OpponentShip> _listBigBlob;
		private int _maxBigBlob, _periodBigBlob;
		private List<OpponentShip> _listOneEye;
		private int _maxOneEye, _periodOneEye;
		private List<OpponentShip> _listChasing;
		private int _maxChasing, _periodChasing;
		private float _speedChasing;
		private List<OpponentShip> _listSack;
		private int _maxSackBlob, _periodSack;
		private List<OpponentShip> _listCoward;
		private int _maxCoward, _periodCoward;
		private List<OpponentShip> _listMitosis;
		private int _maxMitosis, _periodMitosis;
		private List<OpponentShip> _listSticky;
		private int _maxSticky, _periodSticky;
		private List<OpponentShip> _listToxicBlob;
		private int _maxToxicBlob, _periodToxicBlob;
		private List<OpponentShip> _listToxicShooter;
		private int _maxToxicShooter, _periodToxicShooter;
		private List<OpponentShip> _listSuperShooter;
		private int _maxSuperShooter, _periodSuperShooter;
		private List<OpponentShip> _listDart;
		private int _maxDart, _periodDart;
		private List<OpponentShip> _listCrystal;
		private int _maxCrystal, _periodCrystal;
		private List<OpponentShip> _listProbe;
		private int _maxProbe, _periodProbe;
		private Boss_Alien boss;
		private bool bossAwakened;
		private AvatarConfSet _levelAvatarConfSet;
		private int[] _scoreThreshold;

		public Challenge100() : base()
		{
			// init() runs before the conf lookup and the threat triggers; the conf supplies the
			// avatar set and score thresholds that IChallengeLevel exposes.
			_levelRadius = 1100.0f;
			_baseViewSize = new Vector2(1900f, 1069f);
			_lvlName = "Challenge100";
			isPuzzleActive = true;
			isLevelTimed = false;

			_path = new Path_Story25();
			
			_spaceBetween = _path.spaceBetween;

			
			_trainAcceleration = 0.1f;
			
			_powerUpNumKills = new int[3] {10, 50, 100  };
			
			_hostilesDropRate = 0.8f;
			_noComboDropRate = 0.0f;
			_noComboDropTable = LevelManager.TABLE_A;

			avatarStartPos = new Vector2(1100.0f, 1800.0f);
			setLightMap("Lightmaps/Light_story5");
			
			init();
			
			ChallengeLevelConf conf = ChallengeLevelConf.getConfForLevel(_lvlName);
			_levelAvatarConfSet = conf.levelAvatarConfSet;
			_scoreThreshold = conf.scoreThreshold;

			// Each trigger calls onThreatIncrease with the level value the threat manager passes,
			// and setThreatLevel maps that value to spawn settings.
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
			
			_levelPlayList = SoundManager.chapter1PlayList;
		}
		
		private void onThreatIncrease(int p_level)
		{
			setThreatLevel(p_level);
		}
		
		private void setThreatLevel(int p_level)
		{
			
			// Level 0 sets every cap, period and rate. Later levels change only some fields and
			// leave the rest at their level-0 values, so _periodBigBlob stays 2 and the unlisted
			// kinds stay capped at 0. Each period stays non-zero, which the modulo in
			// updateScripting depends on.
			switch(p_level)
			{
			case 0:
				_maxColorValue = 3;
				
				_trainMaxSpeed = 3;
				_completionDecrease = 0.01f;
				
				_billeUnitCompletion = 10;
				_billeBonusCompletion = 0;
				
				_maxBigBlob = 20;
				_periodBigBlob = 2;
				
				
				_maxOneEye = 0;
				_periodOneEye = 60;
				
				_maxChasing = 0;
				_periodChasing = 60;
				_speedChasing = 1f;

				_maxSackBlob = 0;
				_periodSack = 60;
				
				_maxCoward = 0;
				_periodCoward = 60;
				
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

				boss.threatLevel = 0;
				
				break;
			// Levels 1 to 9 adjust the big blob cap, raise the one-eye and chasing caps, shorten
			// their periods and scale chaser acceleration; level 9 allows 10 chasers, one every 2
			// ticks, at 2x acceleration.
			case 1:
				Main.ROOT.hintManager.testHint(HintNameEnum.CHALLENGE1);
				_maxColorValue = 3;
				
				_trainMaxSpeed = 4;
				
				_maxBigBlob = 25;
				
				
				_maxOneEye = 2;
				_periodOneEye = 8;

				_maxChasing = 1;
				_periodChasing = 8;
				_speedChasing = 1f;

				boss.threatLevel = 1;
				
				break;
				
			case 2:
				_maxColorValue = 4;
				
				_trainMaxSpeed = 5;
				
				_maxBigBlob = 30;
				
				_maxOneEye = 2;
				_periodOneEye = 7;

				_maxChasing = 2;
				_periodChasing = 7;
				_speedChasing = 1.1f;
				boss.threatLevel = 2;
				break;
				
				
				
			case 3:
				_maxColorValue = 4;
				
				_trainMaxSpeed = 5;
				
				_maxBigBlob = 30;
				
				
				_maxOneEye = 3;
				_periodOneEye = 6;

				_maxChasing = 3;
				_periodChasing = 6;
				_speedChasing = 1.2f;
				
				boss.threatLevel = 3;
				break;
				
				
				
			case 4:
				_maxColorValue = 4;
				
				_trainMaxSpeed = 6;
				
				_maxBigBlob = 30;
				
				_maxOneEye = 3;
				_periodOneEye = 5;

				_maxChasing = 4;
				_periodChasing = 5;
				_speedChasing = 1.3f;
				
				boss.threatLevel = 4;
				break;
				
				
				
			case 5:
				_maxColorValue = 5;
				
				_trainMaxSpeed = 6;
				
				_maxBigBlob = 30;
				
				_maxOneEye = 4;
				_periodOneEye = 4;

				_maxChasing = 5;
				_periodChasing = 4;
				_speedChasing = 1.4f;
				
				boss.threatLevel = 5;
				break;
				
				
				
			case 6:
				_maxColorValue = 5;
				
				_trainMaxSpeed = 7;
				
				_maxBigBlob = 25;
				
				_maxOneEye = 4;
				_periodOneEye = 3;
				
				_maxChasing = 6;
				_periodChasing = 3;
				_speedChasing = 1.5f;
				boss.threatLevel = 6;
				break;
				
				
				
			case 7:
				_maxColorValue = 5;
				
				_trainMaxSpeed = 7;
				
				_maxBigBlob = 25;
				
				_maxOneEye = 5;
				_periodOneEye = 3;
				
				_maxChasing = 7;
				_periodChasing = 3;
				_speedChasing = 1.6f;
				boss.threatLevel = 7;
				break;
				
			case 8:
				_maxColorValue = 5;
				
				_trainMaxSpeed = 8;
				
				_maxBigBlob = 25;
				
				_maxOneEye = 5;
				_periodOneEye = 2;

				_maxChasing = 8;
				_periodChasing = 2;
				_speedChasing = 1.8f;

				boss.threatLevel = 8;
				break;
				
			case 9:
				_maxColorValue = 5;
				
				_trainMaxSpeed = 8;
				_maxBigBlob = 20;
				
				_maxOneEye = 6;
				_periodOneEye = 2;

				_maxChasing = 10;
				_periodChasing = 2;
				_speedChasing = 2f;
				boss.threatLevel = 9;
				break;
				
			// Any level with no case of its own adds four sack blobs on each call instead of
			// changing settings.
			default:
				spawnSackBlob();
				spawnSackBlob();
				spawnSackBlob();
				spawnSackBlob();

				boss.threatLevel = 10;
				break;
				
			}
		}
		
		//////////////////////////
		// INIT                 //
		//////////////////////////
		
		protected override void initShoot()
		{
			base.initShoot();
			
			Main.ROOT.bg.setPrefab("DecorStory5");
			
			
			_listBigBlob = new List<OpponentShip>();
			_listOneEye = new List<OpponentShip>();
			_listChasing = new List<OpponentShip>();
			_listSack = new List<OpponentShip>();
			_listCrystal = new List<OpponentShip>();
			_listDart = new List<OpponentShip>();
			_listMitosis = new List<OpponentShip>();
			_listProbe = new List<OpponentShip>();
			_listSticky = new List<OpponentShip>();
			_listSuperShooter = new List<OpponentShip>();
			_listToxicBlob = new List<OpponentShip>();
			_listToxicShooter = new List<OpponentShip>();
			_listCoward = new List<OpponentShip>();
			
			// Each list object is also added to _opponentGroups, so the base class's group
			// collection holds the same lists.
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
			
			
			for(int i=0; i<10; i++)
			{
				spawnBigBlob();
			}
			bossAwakened = false;
			// The boss must exist before setThreatLevel(0) below, because every case writes
			// boss.threatLevel.
			boss = spawnBoss(new Boss_Alien(), 1100.0f, 900.0f) as Boss_Alien;
			bulletsIgnoreList = new List<BaseEntity>();
			for(int i=0; i<boss.ignoreList.Count; i++)
			{
				bulletsIgnoreList.Add(boss.ignoreList[i]);
			}
			
			
			setThreatLevel(0);
		}
		
		//////////////////////////
		// LOOT                 //
		//////////////////////////
		
		override public PickUp loot(OpponentShip p_opponentDestroyed)
		{
			// base.loot runs first, and when it sets _isPowerUpLoot nothing else drops. Otherwise,
			// with chance hostilesDropRate, 5% of drops are a TABLE_A pickup and the rest are DNA.
			// Drops are created through the pools, so the method returns null in every case.
			base.loot(p_opponentDestroyed);
			if(_isPowerUpLoot)
			{
				return null;
			}
			
			if(UnityEngine.Random.value < hostilesDropRate)
			{
				if(UnityEngine.Random.value < 0.05f)
				{
					var pickUp = pickUpPool.create();
					pickUp.init(LevelManager.TABLE_A.draw(), p_opponentDestroyed.x, p_opponentDestroyed.y);
				}
				else
				{
					var dna = dnaPool.create();
					// The index runs from 1 to _maxColorValue: with 3, a random value of 0.9999
					// gives int(2.9997) + 1 = 3 and 0 gives 1, so index 0 is never drawn.
					var color = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue((int)(UnityEngine.Random.value * 0.9999f * _maxColorValue) + 1);
					dna.init(p_opponentDestroyed.x, p_opponentDestroyed.y, color);
				}
			}
			
			return null;
		}
		
		//////////////////////////
		// UPDATE               //
		//////////////////////////
		public override void update()
		{
			base.update();
			
			// bossAwakened makes this a one-time step, so the hint and the state change happen
			// only once after completion passes 250.
			if(!bossAwakened && completion > 250)
			{
				Main.ROOT.hintManager.testHint(HintNameEnum.CHALLENGE_ALIEN);
				boss.currentState = Boss_Alien.AlienBossState.isFighting;
				bossAwakened = true;
			}
			
			if(completion >= LevelManager._completionTarget)
			{
				// Reaching the target resets completion to 0, sends the boss back to recentering
				// and awards 10000 points with a text effect 100 units above the avatar, so the
				// bar can fill again and again.
				boss.currentState =  Boss_Alien.AlienBossState.isRecentering;
				
				Main.ROOT.hintManager.testHint(HintNameEnum.CHALLENGE2);
				completion = 0;
				Main.ROOT.score += 10000;
				FX_Text fxText = new FX_Text();
				Main.ROOT.levelManager.fxtextList.Add(fxText);
				fxText.init("fxtxt_xp10", 1.5f);
				fxText.x = _avatar.x;
				fxText.y = _avatar.y - 100;
				Main.ROOT.soundManager.playFullBar();
			}

			// The cap is reapplied every frame, so a threat change to _trainMaxSpeed takes effect
			// on the next update.
			_rails_array[0].setMaxSpeed(_trainMaxSpeed);
		}
		
		protected override void updateScripting()
		{
			base.updateScripting();
			
			if(_timeTicksCount == 5)
			{
				Main.ROOT.hintManager.testHint(HintNameEnum.GAMEPLAY_BASICS);
			}
			if(completion > 10)
			{
				Main.ROOT.hintManager.testHint(HintNameEnum.PROGRESS_BAR);
			}
			
			// A kind spawns on ticks divisible by its period while its list is under its cap; at
			// level 1, a chaser may appear at tick 8, 16 and so on, but only while none is alive.
			// Only these three kinds are scheduled here.
			if(_timeTicksCount % _periodBigBlob == 0 && _listBigBlob.Count < _maxBigBlob)
			{
				spawnBigBlob();
			}
			if(_timeTicksCount % _periodChasing == 0 && _listChasing.Count < _maxChasing)
			{
				spawnChasingBlob();
			}
			if(_timeTicksCount % _periodOneEye == 0 && _listOneEye.Count < _maxOneEye)
			{
				spawnOneEyeBlob();
			}
		}
		
		
		private int getValidAngle()
		{
			// Returns a whole number of degrees from 0 to 359.
			return (int) (UnityEngine.Random.value * 360);
		}
		
		
		private void spawnBigBlob()
		{
			spawnOpponent(new BigBlob(), _listBigBlob, getValidAngle());
		}
		
		private void spawnChasingBlob()
		{
			var entity = spawnOpponent(new ChasingBlob(), _listChasing, getValidAngle());
			// Scales chaser acceleration by the current threat level's _speedChasing.
			entity.acceleration *= _speedChasing;
		}
		
		private void spawnOneEyeBlob()
		{
			spawnOpponent(new OneEyeBlob(), _listOneEye, getValidAngle());
		}
		
		private void spawnSackBlob()
		{
			spawnOpponent(new SackBlob(), _listSack, getValidAngle());
		}
		
		private void spawnCowardBlob()
		{
			spawnOpponent(new CowardBlob(), _listCoward, getValidAngle());
		}
		
		private void spawnMitosis(float p_x, float p_y)
		{
			spawnOpponent(new MitosisBlob(), _listMitosis, p_x, p_y);
		}
		
		private void spawnToxicShooter()
		{
			spawnOpponent(new ToxicShooter(), _listToxicShooter, getValidAngle());
		}
		
		private void spawnToxicBlob()
		{
			spawnOpponent(new ToxicBlob(), _listToxicBlob, getValidAngle());
		}
		
		private void spawnDart()
		{
			spawnOpponent(new Dart(), _listDart, getValidAngle());
		}
		
		private void spawnSuperShooter()
		{
			spawnOpponent(new SuperShooter(), _listSuperShooter, getValidAngle());
		}
		
		private void spawnCrystal()
		{
			spawnOpponent(new Crystal(), _listCrystal, getValidAngle());
		}
		
		private void spawnProbe()
		{
			spawnOpponent(new BadProbe(), _listProbe, getValidAngle());
		}
		
		private void spawnStickyBlob()
		{
			spawnOpponent(new StickyBlob(), _listSticky, getValidAngle());
		}
		
		
		override protected void onSackDestroyed(OpponentShip p_opponentDestroyed)
		{
			// A destroyed sack splits into three chasers placed around its position and pushed in
			// different directions, each with threat-scaled acceleration.
			var entity = spawnOpponent(new ChasingBlob(), _listChasing, p_opponentDestroyed.x + 20, p_opponentDestroyed.y + 10);
			entity.vx = 9f;
			entity.vy = 9f;
			entity.acceleration *= _speedChasing;
			
			entity = spawnOpponent(new ChasingBlob(), _listChasing, p_opponentDestroyed.x - 20, p_opponentDestroyed.y + 10);
			entity.acceleration *= _speedChasing;
			entity.vx = -9f;
			entity.vy = -9f;

			entity = spawnOpponent(new ChasingBlob(), _listChasing, p_opponentDestroyed.x, p_opponentDestroyed.y - 20);
			entity.acceleration *= _speedChasing;
			entity.vy = -12f;
		}
		
		public override bool checkLoose()
		{
			// This level never reports a loss; checkWin is true exactly when the avatar's HP is 0.
			return false;
		}
		
		public override bool checkWin()
		{
			return _avatar.HP == 0;
		}
		
		protected override void updateEndScripting() 
		{
			// Counts ticks after the level ends: tick 1 shows the game-over popup and sound, and
			// every call from tick 4 on shows the menu overlay, starts the fade to the score
			// screen and stops the timer.
			_timeTicksCount++;
			
			if(_timeTicksCount == 1)
			{
				PopUpManager.instance.popMessage("POPUP_MESSAGE_GAME_OVER", 60);
				Main.ROOT.soundManager.playPopUpLoss();
			}
			
			if(_timeTicksCount >= 4)
			{
				Main.ROOT.menuOverlay.go.active = true;
				
				FadeManager.StartFade(new Color(0f, 0f, 0f, 0.7f), 1.0f, FadeManager.TARGET_GAME, Main.ROOT.ScreenScore);
				
				_lvlTimer.stop();
			}
		}

		public override void clear()
		{
			// Drops the references after base.clear; initShoot creates the lists and boss again.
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
			boss = null;
		}
		
		#region IChallengeLevel implementation
		/// <summary>
		/// These are explicit interface members: the challenge number is fixed at 100, and the
		/// other two return the conf values loaded in the constructor.
		/// </summary>
		int IChallengeLevel.challengeNum {
			get { return 100; }
		}
		
		AvatarConfSet IChallengeLevel.levelAvatarConfSet {
			get { return _levelAvatarConfSet; }
		}
		
		int[] IChallengeLevel.scoreThreshold {
			get { return _scoreThreshold; }
		}
		#endregion
	}
}
