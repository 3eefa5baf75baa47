/*
 * Sets up a puzzle-and-shooter level with no timer. Both difficulty settings are read in the
 * constructor: the puzzle one sets train speed, color count, completion values and the enzyme
 * respawn delay, and the shoot one sets the per-kind opponent caps. initShoot creates one list per
 * opponent kind and registers each in _opponentGroups, then seeds big blobs and a turret. Each
 * scripting tick then spawns opponents by tick modulo and by the completion ratio, keeps one
 * enzyme cycling with a delay after each death, and splits destroyed sacks into three mitosis
 * blobs. Kills drop either a power-up or a DNA piece.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZentaLix.Display;
using ZentaLix.DataS;
using UnityEngine;
using Transcripted.bullets;
using Transcripted.pickUps;
using Transcripted.ships;
using Transcripted.puzzle;
using Transcripted.fxs;
using Transcripted.gui;
using Transcripted.config;

namespace Transcripted.levels
{
	public class Story17 : LevelRound
	{
		/// <summary>
		/// Each list holds the opponents of one kind; the spawn helpers compare its Count with the
		/// matching _max field to cap that kind.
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
		
		int _maxBigBlob;
		int _maxChasing;
		int _maxOneEye;
		int _maxCoward;
		int _maxSackBlob;
		int _maxMitosis;
		int _maxToxicShooter;
		int _maxToxicBlob;
		int _maxSticky;
		
		/// <summary>
		/// _enzymeDelayCounter counts down script ticks after an enzyme dies. _isEnzymeAlive marks
		/// that one was spawned, so its disappearance from enzymeList starts the delay once.
		/// </summary>
		int _enzymeDelayDuration;
		int _enzymeDelayCounter;
		bool _isEnzymeAlive;
		
		/// <summary>
		/// Latched true the first time the avatar is poisoned; this class never clears it.
		/// </summary>
		public bool hasBeenPoisoned;
		
		public LootTable testLootTable = new LootTable(LootTableType.A);
		
		/*
		 * Constructor
		 */
		public Story17() : base()
		{
			_levelRadius = 800;
			_baseViewSize = new Vector2(1600,900);
			
			_lvlName = "Story17";
			isPuzzleActive = true;
			isLevelTimed = false;

			_path = new Path_Story4();

			_spaceBetween = _path.spaceBetween;
			_trainAcceleration = 1f;
			
			DifficultySetting _puzzleDificulty = Main.ROOT.currentAvatarConfSet.puzzleDifficulty;
			switch (_puzzleDificulty)
			{
			    case DifficultySetting.EASY:
				    _trainMaxSpeed = 2;
				    _maxColorValue = 4;
				    _completionDecrease = 0f;
			        _billeUnitCompletion = 12;
				    _billeBonusCompletion = 125;
				    // Harder puzzle settings give a longer pause before the enzyme returns: 5, 7
				    // or 10 script ticks.
				    _enzymeDelayDuration = 5;
				    break;
				case DifficultySetting.MEDIUM:
				    _trainMaxSpeed = 3;
				    _maxColorValue = 4;
				    _completionDecrease = 0.015f;
			        _billeUnitCompletion = 10;
				    _billeBonusCompletion = 125;
					_enzymeDelayDuration = 7;
					break;
				case DifficultySetting.HARD:
				    _trainMaxSpeed = 4;
				    _maxColorValue = 5;
				    _completionDecrease = 0.03f;
			        _billeUnitCompletion = 8;
				    _billeBonusCompletion = 125;
					_enzymeDelayDuration = 10;
					break;
			}
			
			DifficultySetting _shootDifficulty = Main.ROOT.currentAvatarConfSet.shootDifficulty;
			switch (_shootDifficulty)
			{
			    case DifficultySetting.EASY:
			    	_maxToxicShooter = 2;
			    	_maxSticky = 0;
			    	_maxOneEye = 2;
			    	_maxCoward = 2;
			    	_maxToxicShooter = 2;
			    	_maxChasing = 3;
			    	_maxMitosis = 1;
			    	_maxBigBlob = 15;
					_maxToxicBlob = 2;
			    	_maxSackBlob = 1;
					break;
				case DifficultySetting.MEDIUM:
			    	_maxToxicShooter = 3;
			    	_maxSticky = 1;
			    	_maxOneEye = 2;
			    	_maxCoward = 2;
			    	// This later assignment replaces the 3 set just above, so MEDIUM keeps toxic
			    	// shooters at 2.
			    	_maxToxicShooter = 2;
			    	_maxChasing = 5;
			    	_maxMitosis = 2;
			    	_maxBigBlob = 20;
					_maxToxicBlob = 3;
			    	_maxSackBlob = 2;
					break;
				case DifficultySetting.HARD:
			    	_maxToxicShooter = 3;
			    	_maxSticky = 2;
			    	_maxOneEye = 3;
			    	_maxCoward = 3;
			    	// This later assignment replaces the 3 set just above, so HARD keeps toxic
			    	// shooters at 4.
			    	_maxToxicShooter = 4;
			    	_maxChasing = 7;
			    	_maxMitosis = 5;
			    	_maxBigBlob = 20;
					_maxToxicBlob = 4;
			    	_maxSackBlob = 3;
					break;
			}
			
			_powerUpNumKills = new int[]{5, 25, 50, 75};
			_hostilesDropRate = 0.8f;
			_noComboDropRate = 0.0f;
	        _noComboDropTable = LevelManager.TABLE_A;

			avatarStartPos = new Vector2(450,450);
			setLightMap("Lightmaps/Light_story3");
            _levelPlayList = SoundManager.chapter4PlayList2;

            _enzymeDelayCounter = 0;
            _isEnzymeAlive = false;


			init();
			
			end_score_rewards = new int[]{ 5000 , 5000 , 5000 , 5000 , 7500 };
		} // end Story 17()
		
		/*
		 * InitShoot
		 */
		protected override void initShoot()
		{
			base.initShoot();
			
			Main.ROOT.bg.setPrefab("DecorStory17");
																	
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
            
            // The big blob cap is 15 or 20 at every shoot difficulty, so starting from an empty
            // list all 15 calls pass the cap check.
            for(int i=0; i<15; i++)
			{
				spawnBigBlob();
			}
			
			toxinRedPool = new Pool<SplashToxinRed>(10,10);
			
			spawnOpponent( new TurretToxin(), turretList, 250 , 800);
			
		}
		
		public override PickUp loot(OpponentShip p_opponentDestroyed)
		{
			base.loot(p_opponentDestroyed);			
			
			// When the base loot call has produced a power-up, this level adds no drop of its own.
			if(_isPowerUpLoot) return null;

			// Two rolls: a drop happens below hostilesDropRate, and 5% of those drops are a
			// TABLE_A power-up while the rest are DNA.
			if (UnityEngine.Random.value < hostilesDropRate)
			{
                if (UnityEngine.Random.value < 0.05f) //taux de loot d'un power up
                {
                    PickUp p = pickUpPool.create();
                    p.init(LevelManager.TABLE_A.draw(), p_opponentDestroyed.x, p_opponentDestroyed.y, 0, 0, true);
                }
                else
                {
                    DNA d = dnaPool.create();
                    // The color index goes from 1 to _maxColorValue and never reaches 0. For
                    // example, with _maxColorValue 4 and a roll of 1.0 the product is 3.9996,
                    // truncated to 3, plus 1 gives 4; the 0.9999 factor keeps it from reaching 5.
                    DNA_Color c = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue((int)(UnityEngine.Random.value * 0.9999f * _maxColorValue) + 1);
                    d.init(p_opponentDestroyed.x, p_opponentDestroyed.y, c, 0, 0);
                }
            }
			// Returns null on every path; drops are created through the pools instead.
			return null;
		}
		
		public override DNA_Effect zumaSpawnEffect()
		{
			// A queued effect is used for one spawn only, then the queue is cleared.
			DNA_Effect effect = next_DNA_Effect;
			next_DNA_Effect = DNA_Effect.NONE;
			
			if(effect == DNA_Effect.NONE)
			{
				// With nothing queued, each ball whose spawnedBilleNum is a multiple of 30, 0
				// included, is toxic; otherwise 1 in 100 is unstable.
				if(spawnedBilleNum % 30 == 0)
				{
					effect = DNA_Effect.TOXIC;
				}
				else if(UnityEngine.Random.value < 0.01f)
				{
					effect = DNA_Effect.UNSTABLE;
				}
			}
			
			return effect;
		}
		
		public override void update()
		{
			base.update();
			if(_avatar.isPoisoned)
			{
				hasBeenPoisoned = true;
			}
		}
		
		/*
		 * Level loop remaining the same
		 */
		protected override void updateScripting()
		{
			base.updateScripting();
            
            // Every even tick, one toxic blob and one big blob are tried, each subject to its own
            // cap.
            if( _timeTicksCount % 2 == 0 )
            {
				spawnToxicBlob();
				spawnBigBlob();
            }	
            
			// Spawn waves depend on the completion ratio. For example, at tick 30 with 80%
			// completion, the toxic and big blobs, the chasing blob, the coward blob and the sack
			// blob are all tried, since 30 is divisible by 2, 6, 10 and 30.
			if( ( completion / LevelManager.completionTarget ) > 0.25f && _timeTicksCount % 6 == 0 )
			{
				spawnChasingBlob();
			}
			
			if( _timeTicksCount %10 == 0 )
			{
				if(completion/LevelManager.completionTarget < 0.5f)
				{
					spawnOneEyeBlob();
				}else{
					spawnCowardBlob();
				}
			}
			
			if( completion/LevelManager.completionTarget > 0.75f && _timeTicksCount % 30 == 0 )
			{
				spawnSackBlob();
			}
			
			// The decrement comes before the death check, so the full delay elapses. With a delay
			// of 5 set at tick T, the counter reaches 0 at T+5 and a new enzyme spawns on that
			// same tick.
			if( _enzymeDelayCounter > 0 )
            {

                _enzymeDelayCounter--;
            }

            if (_isEnzymeAlive && enzymeList.Count == 0)
            {
                _isEnzymeAlive = false;
                _enzymeDelayCounter = _enzymeDelayDuration;
            }

            // An enzyme spawns only after tick 5, when none is present and no delay is running.
            if (_timeTicksCount > 5 && enzymeList.Count == 0 && _enzymeDelayCounter == 0)
            {
                spawnOpponent(new Enzyme(1, 7499, 8, false), enzymeList, 900f, 900f);
                _isEnzymeAlive = true;
            }
			
			
            
			if( _timeTicksCount % 60 == 0 )
			{
				// Every 60 ticks a sat mob spawns at a random whole angle from 0 to 359.
				spawnSatMob(UnityEngine.Random.Range(0,360));
			}		

		}
		
        public override void clear()
        {
        	base.clear();
        	
        	// Lists are dropped after the base clear has run.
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
        }	
		
		/*
		 * SPAWN
		 */
		private void spawnBigBlob()
		{
			// Random.value can be 1.0, so the spawn angle ranges from 0 to 360 inclusive; the same
			// holds for the helpers below.
			if(bigBlobList.Count < _maxBigBlob)
			spawnOpponent( new BigBlob(null), bigBlobList, (int)(UnityEngine.Random.value*360));
		}
		
		private void spawnChasingBlob()
		{
			if(chasingBlobList.Count < _maxChasing)
			spawnOpponent( new ChasingBlob(null), chasingBlobList, (int)(UnityEngine.Random.value*360));
		}
		
		private void spawnOneEyeBlob()
		{
			if(oneEyeBlobList.Count < _maxOneEye)
			spawnOpponent( new OneEyeBlob(null),oneEyeBlobList , (int)(UnityEngine.Random.value*360));
		}
		
		
		private void spawnCowardBlob()
		{
			if(cowardBlobList.Count < _maxCoward)
			spawnOpponent( new CowardBlob(), cowardBlobList, (int)(UnityEngine.Random.value*360));
		}
		
		private void spawnSackBlob()
		{
			if(sackBlobList.Count < _maxSackBlob)
			spawnOpponent( new SackBlob(null), sackBlobList, (int)(UnityEngine.Random.value*360));
		}
		
		private void spawnMitosis(float p_x, float p_y)
		{
			if( mitosisList.Count < _maxMitosis )
			spawnOpponent(new MitosisBlob(null,666,666),mitosisList,p_x,p_y);
		}
		
		private void spawnToxicShooter()
		{
			if(toxicShooterList.Count < _maxToxicShooter)
			spawnOpponent( new ToxicShooter(null), toxicShooterList, (int)(UnityEngine.Random.value*360));
		}
		
		private void spawnToxicBlob()
		{
			if(toxicBlobList.Count < _maxToxicBlob)
			spawnOpponent( new ToxicBlob(null), toxicBlobList, (int)(UnityEngine.Random.value*360));
		}
		
		private void spawnStickyBlob()
		{
			if(stickyBlobList.Count < _maxSticky)
			spawnOpponent( new StickyBlob(null), stickyBlobList, (int)(UnityEngine.Random.value*360));
		}
		
		/*
		 * SACK BLOB spawn 3 SPAWNERs
		 */
		protected override void onSackDestroyed(OpponentShip p_opponentDestroyed)
        {
        	
			// The three mitosis blobs appear right-below, left-below and above the destroyed sack.
			// These calls skip the _maxMitosis check that spawnMitosis applies.
			spawnOpponent( new MitosisBlob(null,9,9), mitosisList, (p_opponentDestroyed.x+20), (p_opponentDestroyed.y+10));
			spawnOpponent( new MitosisBlob(null,-9,9), mitosisList, (p_opponentDestroyed.x-20), (p_opponentDestroyed.y+10));
            spawnOpponent( new MitosisBlob(null,0,-12), mitosisList, p_opponentDestroyed.x, (p_opponentDestroyed.y-20));
        }
		
	}
}
