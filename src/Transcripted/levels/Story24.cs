/*
 * Sets up and scripts an untimed puzzle-and-shooting level on a 900-radius arena, tuned by the
 * avatar's puzzle and shooting difficulty. initShoot registers fourteen enemy groups and a switch
 * group, then spawns BigBlobs, two obstacles and two Switches. update polls those Switches each
 * frame and slows the first rail for a set number of updates after either turns on.
 * updateScripting spawns capped enemies on tick multiples, adds sticky and toxic blobs as
 * completion rises, and keeps one Enzyme alive with a delay between respawns. zumaSpawnEffect
 * marks some balls toxic or unstable, and loot turns kills into DNA or pick-ups.
 */
using System.Collections.Generic;
using ZentaLix.DataS;
using UnityEngine;
using Transcripted.bullets;
using Transcripted.puzzle;
using Transcripted.ships;
using Transcripted.config;
using Transcripted.pickUps;

namespace Transcripted.levels
{
	public class Story24 : LevelRound
	{
		
		/// <summary>
		/// Each list is added to _opponentGroups in initShoot and holds the live enemies of one
		/// kind; the spawn helpers compare its Count with the matching cap.
		/// </summary>
		List<OpponentShip> bigBlobList;
		List<OpponentShip> chasingBlobList;
		List<OpponentShip> oneEyeBlobList;
		List<OpponentShip> cowardBlobList;
		List<OpponentShip> sackBlobList;
		List<OpponentShip> mitosisList;
		List<OpponentShip> toxicBlobList;
		List<OpponentShip> toxicShooterList;
		List<OpponentShip> enzymeList;
		List<OpponentShip> turretList;
		List<OpponentShip> stickyBlobList;
		List<OpponentShip> dartList;
		List<OpponentShip> crystalList;
		List<OpponentShip> superShooterlList;

		
		/// <summary>
		/// Caps per enemy kind, set from shooting difficulty; a cap of 0 makes the matching spawn
		/// helper do nothing.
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

		List<OpponentShip> switchList;
		Switch _switch1;
		Switch _switch2;
		/// <summary>
		/// Switch state seen on the previous update, so the level reacts only to an off-to-on
		/// change, not to every frame a switch stays on.
		/// </summary>
		bool _previousState_switch1;
		bool _previousState_switch2;

		/// <summary>
		/// _slowedCounter counts down once per update; while above 0 the first rail is held at
		/// _slowedTrainSpeed, otherwise at _fastTrainSpeed.
		/// </summary>
		int _slowedDuration;
		int _switchInhibDuration;
		int _slowedTrainSpeed;
		int _fastTrainSpeed;
		int _slowedCounter;
		
		/// <summary>
		/// _enzymeDelayCounter counts updateScripting calls between an Enzyme dying and the next
		/// one appearing; _isEnzymeAlive lets that death be noticed only once.
		/// </summary>
		int _enzymeDelayDuration;
		int _enzymeDelayCounter;
		bool _isEnzymeAlive;
		
		public LootTable testLootTable = new LootTable(LootTableType.A);

		public	Story24() : base()
		{
			_levelRadius = 900.0f;
			_baseViewSize = new Vector2(1600, 900);
			_lvlName = "Story24";
			isPuzzleActive = true;
			isLevelTimed = false;
			_path = new Path_Story24();
			_spaceBetween = _path.spaceBetween;
			_trainAcceleration = 1f;

			// Harder puzzle settings inhibit the switches longer (150, 300, 400), raise both train
			// speeds, add a completion decrease, lower completion per ball and lengthen the Enzyme
			// respawn delay.
			switch(Main.ROOT.currentAvatarConfSet.puzzleDifficulty)
			{
				case DifficultySetting.EASY: 
					_switchInhibDuration = 150;
					_slowedDuration = 500;
					_fastTrainSpeed = 5;
					_slowedTrainSpeed = 2;

					_maxColorValue = 4;
					_completionDecrease = 0.0f;
					_billeUnitCompletion = 11; 
					_billeBonusCompletion = 110;
					_enzymeDelayDuration = 5;
				break;
				
				case DifficultySetting.MEDIUM: 
					_switchInhibDuration = 300;
					_slowedDuration = 500;
					_fastTrainSpeed = 6;
					_slowedTrainSpeed = 3;

					_maxColorValue = 4;
					_completionDecrease = 0.01f;
					_billeUnitCompletion = 9;
					_billeBonusCompletion = 100;
					_enzymeDelayDuration = 8;
				break;
				
				case DifficultySetting.HARD: 
					_switchInhibDuration = 400;
					_slowedDuration = 500;
					_fastTrainSpeed = 7;
					_slowedTrainSpeed = 3;

					// HARD allows five ball colors, so drawn color indexes run 1 to 5.
					_maxColorValue = 5;
					_completionDecrease = 0.02f;
					_billeUnitCompletion = 7; 
					_billeBonusCompletion = 90;
					_enzymeDelayDuration = 11;
				break;
			}
			
			// The train starts at the fast speed; update then moves the first rail between the two
			// speeds.
			_trainMaxSpeed = _fastTrainSpeed;
			
			_previousState_switch1 = false;
			_previousState_switch2 = false;

			// Sticky and toxic blobs get a nonzero cap only on HARD (1 and 6), so their
			// completion-driven spawns do nothing on EASY and MEDIUM; chasing, coward, sack,
			// mitosis and toxic shooter caps are 0 on every setting.
			switch(Main.ROOT.currentAvatarConfSet.shootDifficulty)
			{
				case DifficultySetting.EASY: _maxToxicShooter = 0; _maxSticky = 0; _maxOneEye = 3; _maxCoward = 0; _maxSuperShooter = 1;
					_maxToxicShooter = 0; _maxChasing = 0; _maxMitosis = 0; _maxBigBlob = 20; _maxToxicBlob = 0; _maxSackBlob = 0; _maxDart = 5; _maxCrystal = 2;
				break;
				
				case DifficultySetting.MEDIUM: _maxToxicShooter = 0; _maxSticky = 0; _maxOneEye = 2; _maxCoward = 0; _maxSuperShooter = 2;
					_maxToxicShooter = 0; _maxChasing = 0; _maxMitosis = 0; _maxBigBlob = 18; _maxToxicBlob = 0; _maxSackBlob = 0; _maxDart = 7; _maxCrystal = 3;
				break;
				
				case DifficultySetting.HARD: _maxToxicShooter = 0; _maxSticky = 1; _maxOneEye = 2; _maxCoward = 0; _maxSuperShooter = 2;
					_maxToxicShooter = 0; _maxChasing = 0; _maxMitosis = 0; _maxBigBlob = 20; _maxToxicBlob = 6; _maxSackBlob = 0; _maxDart = 6; _maxCrystal = 3;
				break;
			}

			_powerUpNumKills = new int[] {5, 25, 50, 75};

			// hostiles drop rates
			_hostilesDropRate = 0.9f;
			_noComboDropRate = 0.0f;
			
			// default combo drop table
			_noComboDropTable = LevelManager.TABLE_A;

			avatarStartPos = new Vector2(600.0f, 600.0f);
			
			// lightmap
			setLightMap("Lightmaps/Light_story3");
			
			_levelPlayList = SoundManager.chapter5PlayList;
			
			_enzymeDelayCounter = 0;
			_isEnzymeAlive = false;
			
			// All fields are set before init(); the score rewards follow it.
			init();
			end_score_rewards = new int[] {7500, 7500, 7500, 7500, 10000};
		}

		protected override void initShoot()
		{
			base.initShoot();
			Main.ROOT.bg.setPrefab("DecorStory22");
			bigBlobList		= new List<OpponentShip>(); _opponentGroups.Add(bigBlobList);
			chasingBlobList	= new List<OpponentShip>(); _opponentGroups.Add(chasingBlobList);
			oneEyeBlobList 	= new List<OpponentShip>(); _opponentGroups.Add(oneEyeBlobList);
			cowardBlobList 	= new List<OpponentShip>(); _opponentGroups.Add(cowardBlobList);
			sackBlobList 	= new List<OpponentShip>(); _opponentGroups.Add(sackBlobList);
			mitosisList 	= new List<OpponentShip>(); _opponentGroups.Add(mitosisList);
			enzymeList		= new List<OpponentShip>(); _opponentGroups.Add(enzymeList);
			toxicShooterList= new List<OpponentShip>(); _opponentGroups.Add(toxicShooterList);
			turretList 		= new List<OpponentShip>(); _opponentGroups.Add(turretList);
			toxicBlobList 	= new List<OpponentShip>(); _opponentGroups.Add(toxicBlobList);
			stickyBlobList 	= new List<OpponentShip>(); _opponentGroups.Add(stickyBlobList);
			dartList 		= new List<OpponentShip>(); _opponentGroups.Add(dartList);
			crystalList 	= new List<OpponentShip>(); _opponentGroups.Add(crystalList);
			superShooterlList 	= new List<OpponentShip>(); _opponentGroups.Add(superShooterlList);
			
			// These go through spawnBigBlob, so the cap applies, but every setting's cap is at
			// least 18, so all fifteen appear.
			for(int i = 0; i < 15; i++) { spawnBigBlob(); }
			toxinRedPool = new Pool<SplashToxinRed>(10, 10);
			spawnObstacle(new ObstacleSquare1(), 700, 1000);
			spawnObstacle(new ObstacleSquare2(), 1100, 800);
			
			// Each Switch gets _switchInhibDuration from puzzle difficulty and is kept in a field
			// for update to poll.
			switchList 	= new List<OpponentShip>(); _opponentGroups.Add(switchList);
			// The as cast yields null if spawnOpponent returns something else, and update reads
			// both switches without a check, so these must succeed before update runs.
			_switch1 = (spawnOpponent(new Switch(_switchInhibDuration), switchList, 820, 1120) as Switch);
							_switch1.rotation = 45;
			_switch2 = (spawnOpponent(new Switch(_switchInhibDuration), switchList, 1015, 715) as Switch);
							_switch2.rotation = -135;
		}
		
		/// <summary>
		/// Always returns null; drops go straight to the pools. Without pending power-up loot, a
		/// passed drop roll gives a 5% TABLE_A pick-up and otherwise DNA of a random puzzle color,
		/// never forced white.
		/// </summary>
		public override PickUp loot(OpponentShip p_opponentDestroyed)
		{
			base.loot(p_opponentDestroyed);
			
			if (_isPowerUpLoot) return null;
			else
			{
				
				if (UnityEngine.Random.value < hostilesDropRate)
				{
					if (UnityEngine.Random.value < 0.05f)
					{
						
						PickUp un = pickUpPool.create();
						un.init(LevelManager.TABLE_A.draw(), p_opponentDestroyed.x, p_opponentDestroyed.y, 0.0f, 0.0f, true);
					}
					else
					{
			
						DNA dna = dnaPool.create();
						// The index runs 1 to _maxColorValue: on HARD with 5, the largest product
						// is 4.9995, truncated to 4, plus 1 gives 5.
						DNA_Color col = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue( (int)(UnityEngine.Random.value * 0.9999f * _maxColorValue) + 1);
						dna.init(p_opponentDestroyed.x, p_opponentDestroyed.y, col, 0, 0);
						
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// A queued next_DNA_Effect wins and is consumed, so it applies to one ball only.
		/// </summary>
		public override DNA_Effect zumaSpawnEffect ()
		{
			DNA_Effect ef = next_DNA_Effect;
			next_DNA_Effect = DNA_Effect.NONE;
			// With nothing queued, a ball is toxic whenever spawnedBilleNum is a multiple of 45
			// (0, 45, 90 and so on); otherwise it has a 2.5% chance of being unstable.
			if(ef == DNA_Effect.NONE) {
				if(spawnedBilleNum%45 == 0) ef = DNA_Effect.TOXIC;
				else if(UnityEngine.Random.value < 0.025f) ef = DNA_Effect.UNSTABLE;
			}
			return ef;
		}
		
		/// <summary>
		/// Runs every update after base.update rather than on scripting ticks; it needs initShoot
		/// to have created both switches.
		/// </summary>
		public override void update()
		{
			base.update ();
			// An off-to-on change on either switch restarts the full slow period even if one is
			// running: on EASY that is 500 updates at speed 2 before returning to 5.
			if(_previousState_switch1 == false && _switch1.isTriggerOn == true) { _previousState_switch1 = true; _slowedCounter = _slowedDuration; }
			if(_previousState_switch2 == false && _switch2.isTriggerOn == true) { _previousState_switch2 = true; _slowedCounter = _slowedDuration; }
			// Clearing the flag once a switch is off lets its next activation count again.
			if(_switch1.isTriggerOn == false) _previousState_switch1 = false;
			if(_switch2.isTriggerOn == false) _previousState_switch2 = false;
			if(_slowedCounter > 0) {
				_slowedCounter--;
				_rails_array[0].setMaxSpeed(_slowedTrainSpeed);
			}
			else {
				_rails_array[0].setMaxSpeed(_fastTrainSpeed);
			}
		}
		
		protected override void updateScripting()
		{
			base.updateScripting();
			
			// Every even tick tries a StickyBlob and a BigBlob, every 15th a SuperShooter, every
			// 20th a Crystal and every 8th a Dart, each only below its cap.
			if(_timeTicksCount%2 == 0) spawnStickyBlob();
			if(_timeTicksCount%2 == 0) spawnBigBlob();
			if(_timeTicksCount%15 == 0) spawnSuperShooter();
			if(_timeTicksCount%20 == 0) spawnCrystal();
			if(_timeTicksCount%8 == 0) spawnDart();
			
			// Past 25% completion an extra sticky attempt comes every 30th tick; past 50%, a
			// ToxicBlob attempt every 10th. The float cast avoids integer division.
			if((float)completion/LevelManager.completionTarget > 0.25f && _timeTicksCount%30 == 0) spawnStickyBlob();
			if((float)completion/LevelManager.completionTarget > 0.5f && _timeTicksCount%10 == 0) spawnToxicBlob();
			// The delay is decremented before the death check, so on EASY (delay 5) the
			// replacement Enzyme spawns on the fifth call after the death is seen.
			if(_enzymeDelayCounter > 0) _enzymeDelayCounter--;
			// Arms the delay once per Enzyme, since _isEnzymeAlive is cleared in the same step.
			if(_isEnzymeAlive && enzymeList.Count == 0) { _isEnzymeAlive = false; _enzymeDelayCounter = _enzymeDelayDuration; }
			// No Enzyme appears in the first five ticks; after that one spawns at (900, 900)
			// whenever none is alive and the delay has run out.
			if(_timeTicksCount > 5 && enzymeList.Count == 0 && _enzymeDelayCounter == 0) { spawnOpponent(new Enzyme(1, 7999, 8, false), enzymeList, 900, 900); _isEnzymeAlive = true; }
			
			// Every 60th tick calls spawnSatMob with a fully random angle.
			if(_timeTicksCount%60 == 0) spawnSatMob(getValidAngle());
		}
		
		/// <summary>
		/// The group references are nulled after base.clear, so updateScripting would fail on them
		/// until initShoot runs again.
		/// </summary>
		public override void clear ()
		{
			base.clear ();
			bigBlobList				= null;
			chasingBlobList			= null;
			enzymeList 				= null;
			oneEyeBlobList			= null;
			toxicShooterList		= null;
			turretList 				= null;
			toxicBlobList 			= null;
			cowardBlobList 			= null;
			sackBlobList 			= null;
			mitosisList				= null;
			stickyBlobList 			= null;
			superShooterlList 		= null;
			dartList 				= null;
			crystalList 			= null;
			switchList 				= null;
		}
		
		/// <summary>
		/// Random.value runs 0 to 1 inclusive, so the result is 0 to 359, or 360 only when the
		/// value is exactly 1.
		/// </summary>
		private int getValidAngle()
		{
			return (int)(UnityEngine.Random.value*360);
		}
		
		/// <summary>
		/// Each spawn helper adds one enemy of its kind at a random angle only while its list is
		/// below the cap, so repeated calls on one tick cannot exceed it.
		/// </summary>
		private void spawnBigBlob()
		{
			if(bigBlobList.Count < _maxBigBlob) spawnOpponent(new BigBlob(), bigBlobList, getValidAngle());
		}
		
		private void spawnChasingBlob()
		{
			if(chasingBlobList.Count < _maxChasing) spawnOpponent(new ChasingBlob(), chasingBlobList, getValidAngle());
		}
		
		private void spawnOneEyeBlob()
		{
			if(oneEyeBlobList.Count < _maxOneEye) spawnOpponent(new OneEyeBlob(), oneEyeBlobList, getValidAngle());
		}
		
		private void spawnCowardBlob()
		{
			if(cowardBlobList.Count < _maxCoward) spawnOpponent(new CowardBlob(), cowardBlobList, getValidAngle());
		}
		
		private void spawnSackBlob()
		{
			if(sackBlobList.Count < _maxSackBlob) spawnOpponent(new SackBlob(), sackBlobList, getValidAngle());
		}
		
		/// <summary>
		/// Unlike the other helpers, this one places the blob at the given coordinates rather than
		/// at an angle.
		/// </summary>
		private void spawnMitosis(float p_x, float p_y)
		{
			if(mitosisList.Count < _maxMitosis) spawnOpponent(new MitosisBlob(null,666,666), mitosisList, p_x, p_y);
		}
		
		private void spawnToxicShooter()
		{
			if(toxicShooterList.Count < _maxToxicShooter) spawnOpponent(new ToxicShooter(), toxicShooterList, getValidAngle());
		}
		
		private void spawnToxicBlob()
		{
			if(toxicBlobList.Count < _maxToxicBlob) spawnOpponent(new ToxicBlob(), toxicBlobList, getValidAngle());
		}
		
		private void spawnDart()
		{
			if(dartList.Count < _maxDart) spawnOpponent(new Dart(), dartList, getValidAngle());
		}
		
		private void spawnSuperShooter()
		{
			if(superShooterlList.Count < _maxSuperShooter) spawnOpponent(new SuperShooter(), superShooterlList, getValidAngle());
		}
		
		private void spawnCrystal()
		{
			if(crystalList.Count < _maxCrystal) spawnOpponent(new Crystal(), crystalList, getValidAngle());
		}
		
		private void spawnStickyBlob()
		{
			if(stickyBlobList.Count < _maxSticky) spawnOpponent(new StickyBlob(), stickyBlobList, getValidAngle());
		}
		
		/// <summary>
		/// A destroyed sack splits into three MitosisBlobs at offsets (+20, +10), (-20, +10) and
		/// (0, -20) from it; these spawn directly and are not checked against _maxMitosis.
		/// </summary>
		protected override void onSackDestroyed(OpponentShip p_opponentDestroyed)
		{
			spawnOpponent(new MitosisBlob(null,9,9), mitosisList, p_opponentDestroyed.x + 20, p_opponentDestroyed.y + 10);
			spawnOpponent(new MitosisBlob(null,-9,9), mitosisList, p_opponentDestroyed.x - 20, p_opponentDestroyed.y + 10);
			spawnOpponent(new MitosisBlob(null,0,-12), mitosisList, p_opponentDestroyed.x, p_opponentDestroyed.y - 20);
		}
	}
}
