/*
 * Sets up and scripts a timed puzzle-and-shooting level on a 900-radius arena, starting with 300
 * on the clock and tuned by the avatar's puzzle and shooting difficulty. initShoot places
 * obstacles, a turret and the first BigBlobs, then starts a four-phase cycle that each
 * updateScripting call advances: the first rail runs fast, then slow, then Suicide enemies stream
 * in, then a pause before the cycle repeats. updateScripting also tops up blob groups to their
 * caps and pops dialogs at completion and time thresholds. loot turns kills into DNA or pick-ups,
 * and zumaSpawn creates the puzzle balls.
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
	public class Story13 : LevelRoundDefense
	{		
		
		List<OpponentShip> bigBlobList;
		List<OpponentShip> mitosisList;
		List<OpponentShip> suicideList;
		List<OpponentShip> turretList;
		
		private int _maxMitosis;
		private int _maxBigBlob;
		private int _maxSuicide;
		
		int _waveNum;
	
		/// <summary>
		/// Counts updateScripting calls inside the current phase; every transition resets it to 0
		/// and the same call then increments it, so a new phase first sees 1.
		/// </summary>
		int _phaseCounter;
		int _currentPhase;
		int _phase1_duration;
		int _phase2_duration;
		int _phase3_duration;
		int _phase4_duration;
		
		/// <summary>
		/// One flag per dialog, so each message pops at most once per run of the level.
		/// </summary>
		bool dialog_1_ok, dialog_2_ok, dialog_3_ok, dialog_4_ok, dialog_5_ok, dialog_6_ok;

		public LootTable testLootTable = new LootTable(LootTableType.A);

		public	Story13() : base()
		{
			_levelRadius = 900.0f;
			_baseViewSize = new Vector2(1800, 1012);
			_lvlName = "Story13";
			isPuzzleActive = true;
			_path = new Path_Story13();
			_spaceBetween = _path.spaceBetween;
			_trainAcceleration = 0.5f;
			
			timeLeft = 300;

			// Puzzle difficulty only changes _billeUnitCompletion here (12, 14 or 16); the other
			// values are the same for all three settings.
			switch(Main.ROOT.currentAvatarConfSet.puzzleDifficulty)
			{
				case DifficultySetting.EASY: 
					_maxColorValue = 4;
					_completionDecrease = 0.0f;
					_billeUnitCompletion = 12; 
					_billeBonusCompletion = 0;
					_trainMaxSpeed = 1;
					_maxSuicide = 10;
				break;
				
				case DifficultySetting.MEDIUM: 					
					_maxColorValue = 4;
					_completionDecrease = 0.0f;
					_billeUnitCompletion = 14;
					_billeBonusCompletion = 0;
					_trainMaxSpeed = 1;
					_maxSuicide = 10;
				break;
				
				case DifficultySetting.HARD: 
					_maxColorValue = 4;
					_completionDecrease = 0.0f;
					_billeUnitCompletion = 16; 
					_billeBonusCompletion = 0;
					_trainMaxSpeed = 1;
					_maxSuicide = 10;
				break;
			}
			
			// Shooting difficulty sets the cap on live MitosisBlobs (2, 4 or 7); the BigBlob cap
			// stays 25.
			switch(Main.ROOT.currentAvatarConfSet.shootDifficulty)
			{
				case DifficultySetting.EASY: 
					_maxMitosis = 2;
					_maxBigBlob = 25;
				break;
				
				case DifficultySetting.MEDIUM: 					
					_maxMitosis = 4;
					_maxBigBlob = 25;
				break;
				
				case DifficultySetting.HARD: 
					_maxMitosis = 7; 
					_maxBigBlob = 25;
				break;
			}

			_powerUpNumKills = new int[] { 5, 25, 50 };

			// hostiles drop rates
			_hostilesDropRate = 0.8f;
			_noComboDropRate = 0.0f;
			
			// default combo drop table
			_noComboDropTable = LevelManager.TABLE_A;

			avatarStartPos = new Vector2(900.0f, 900.0f);
			
			// lightmap
			setLightMap("Lightmaps/Light_story3");
			
			_levelPlayList = SoundManager.chapter3PlayList;
			// Every tuning field above is assigned before init() runs; end_score_rewards is set
			// after it.
			init();
			end_score_rewards = new int[] {4000, 4000, 4000, 4000, 7500}; // story level completion reward			
		}

		protected override void initShoot()
		{
			base.initShoot();
			Main.ROOT.bg.setPrefab("DecorStory13");
			bigBlobList		= new List<OpponentShip>(); _opponentGroups.Add(bigBlobList);
			mitosisList		= new List<OpponentShip>(); _opponentGroups.Add(mitosisList);
			suicideList 	= new List<OpponentShip>(); _opponentGroups.Add(suicideList);
			turretList 		= new List<OpponentShip>(); _opponentGroups.Add(turretList);
			Obstacle o = spawnObstacle(new ObstacleLarge(), 800, 50); o.rotation = -170;
			o = spawnObstacle(new ObstacleLarge(), 300, 1500); o.rotation = -45;
			
			o = spawnObstacle(new ObstacleSquare1(), 1550, 925);
			
			// The phase cycle is reset here, so each initShoot restarts at wave 1, phase 1, with
			// durations counted in updateScripting calls.
			_waveNum = 1;
			
			_currentPhase = 1;
			_phaseCounter = 0;
			_phase1_duration = 5;
			_phase2_duration = 5;
			_phase3_duration = 30;
			_phase4_duration = 15;
			
			spawnOpponent(new TurretPlasma(), turretList, 300, 900);

			// Ten BigBlobs start on the field; updateScripting then adds one every second tick
			// until the group reaches _maxBigBlob.
			for(int i = 0; i < 10; i++) { spawnOpponent(new BigBlob(), bigBlobList, getValidSpawnAngle()); }
		}
		
		/// <summary>
		/// Always returns null; drops are created directly from the DNA and pick-up pools instead
		/// of being returned.
		/// </summary>
		public override PickUp loot(OpponentShip p_opponentDestroyed)
		{
			base.loot(p_opponentDestroyed);
			// A destroyed Suicide always leaves DNA of its own color, ignoring the power-up check
			// and the drop roll.
			if (p_opponentDestroyed is Suicide)
			{
				DNA dna = dnaPool.create();
				DNA_Color col = ((Suicide)p_opponentDestroyed).dna_color;
				dna.init(p_opponentDestroyed.x, p_opponentDestroyed.y, col, 0, 0);
				
				return null;
			}
			else 
			if (_isPowerUpLoot) return null;
			else
			{
				// Other kills drop nothing during power-up loot; otherwise a passed drop roll
				// gives a 5% chance of a TABLE_A pick-up and DNA the rest of the time.
				if (UnityEngine.Random.value < hostilesDropRate)
				{
					if (UnityEngine.Random.value < 0.05f)
					{
					
						PickUp un = pickUpPool.create();
						un.init(LevelManager.TABLE_A.draw(), p_opponentDestroyed.x, p_opponentDestroyed.y, 0.0f, 0.0f, true);
														
					}
					else
					{
										
						float p_defaultChance;

						// The white-DNA chance falls with puzzle difficulty: on MEDIUM, 75% of
						// these drops are white and 25% take a random puzzle color.
						switch (Main.ROOT.currentAvatarConfSet.puzzleDifficulty)
						{
							case DifficultySetting.EASY:
								p_defaultChance = 1.00f;
								break;
							case DifficultySetting.MEDIUM:
								p_defaultChance = 0.75f;
								break;
							case DifficultySetting.HARD:
								p_defaultChance = 0.50f;
								break;
							default:
								p_defaultChance = 0.50f;
								break;
						}

						DNA dna = dnaPool.create();
						DNA_Color col;
						if ( UnityEngine.Random.value < p_defaultChance )
						{
							col = DNA_Color.WHITE;
						}
						else
						{
							// The index runs 1 to _maxColorValue: with 4, the largest product is
							// 3.9996, truncated to 3, plus 1 gives 4, so entry 0 of the array is
							// never picked.
							col = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue( (int)(UnityEngine.Random.value * 0.9999f * _maxColorValue) + 1);
						}
						dna.init(p_opponentDestroyed.x, p_opponentDestroyed.y, col, 0, 0);
						
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// Draws a color with the same 1-to-_maxColorValue index rule as the drops, takes a ball
		/// from billePool with no effect and counts it in spawnedBilleNum.
		/// </summary>
		public override DNA_Puzzle zumaSpawn(DNA_Color p_forbiddenColor, bool p_spawnedAtOrign)
		{
			DNA_Color col = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue( (int)(UnityEngine.Random.value * 0.9999f * _maxColorValue) + 1);
			
			DNA_Puzzle bille = billePool.create();
			bille.init(col, DNA_Effect.NONE, 0, 0);
			spawnedBilleNum++;
			return bille;
		}
		
		protected override void updateScripting()
		{
			base.updateScripting();
			
			// The float cast keeps the ratio from being integer division: 60 against a target of
			// 100 gives 0.6 and pops the first completion dialog.
			if(dialog_2_ok == false && ((float)completion/LevelManager.completionTarget) > 0.5f) { Main.ROOT.communicationManager.pop("Story11_2", 1); dialog_2_ok = true;}
			if(dialog_3_ok == false && ((float)completion/LevelManager.completionTarget) > 0.75f) { Main.ROOT.communicationManager.pop("Story11_3", 1); dialog_3_ok = true;}
			if(dialog_4_ok == false && timeLeft <= 60) { Main.ROOT.communicationManager.pop("Story11_4", 1); dialog_4_ok = true;}
			if(dialog_5_ok == false && timeLeft <= 30) { Main.ROOT.communicationManager.pop("Story11_5", 1); dialog_5_ok = true;}
			
			// Spawns key off _timeTicksCount while the phases below key off calls; a tick
			// divisible by 6 tries both a BigBlob and a MitosisBlob.
			if(_timeTicksCount%2 == 0 && bigBlobList.Count < _maxBigBlob) { spawnOpponent(new BigBlob(), bigBlobList, getValidSpawnAngle()); }
			if(_timeTicksCount%3 == 0 && mitosisList.Count < _maxMitosis) { spawnOpponent(new MitosisBlob(null,666,666), mitosisList, getValidSpawnAngle());
				
			}
			
			// Phase 1 forces the first rail's max speed to 20; with duration 5 it holds for
			// counter values 0 to 6 before switching.
			if(_currentPhase == 1) {
				_rails_array[0].setMaxSpeed(20);
				if(_phaseCounter > _phase1_duration) { _currentPhase = 2; _phaseCounter = 0; }
			}
			else if(_currentPhase == 2) {
				// Phase 2 drops the rail to 1; phases 3 and 4 never set it, so the slow speed
				// holds until phase 1 returns.
				_rails_array[0].setMaxSpeed(1);
				if(_phaseCounter > _phase2_duration) { _currentPhase = 3; _phaseCounter = 0; }
			}
			else if(_currentPhase == 3) {
				// Phase 3 feeds Suicides while the counter is below 30, each on a tick divisible
				// by 3 and only while fewer than _maxSuicide are alive.
				if(_phaseCounter < _phase3_duration) {
					if(_timeTicksCount%3 == 0 && suicideList.Count < _maxSuicide)
					{
						DNA_Color col = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue( (int)(UnityEngine.Random.value * 0.9999f * _maxColorValue) + 1);
						// Random.Range with ints excludes the upper bound, so this angle is 170 to
						// 189.
						spawnOpponent(new Suicide(col), suicideList, UnityEngine.Random.Range(170, 190));
					}
				}
				else
				{
					_currentPhase = 4;
					_phaseCounter = 0;
				}
			}
			else if(_currentPhase == 4) {
				// Phase 4 only waits; finishing it returns to phase 1 and counts a new wave.
				if(_phaseCounter > _phase4_duration) { _currentPhase = 1; _phaseCounter = 0; _waveNum++;}
			}
			
			_phaseCounter++;
			// Every 60th tick also calls spawnSatMob at one of the two allowed angle bands.
			if(_timeTicksCount%60 == 0) spawnSatMob(getValidSpawnAngle());
		}
		
		/// <summary>
		/// Picks one of two bands with even odds: 270 to 309 or 20 to 59, as Random.Range excludes
		/// its upper int bound.
		/// </summary>
		private int getValidSpawnAngle()
		{
			int rand;
			if (UnityEngine.Random.value > 0.5f)
				rand = UnityEngine.Random.Range(270,310);
			else
				rand = (UnityEngine.Random.Range(20,60));
			
			return rand;
		}
		
		/// <summary>
		/// The group references are nulled after base.clear, so updateScripting would fail on
		/// bigBlobList.Count until initShoot rebuilds them.
		/// </summary>
		public override void clear ()
		{
			base.clear ();
			bigBlobList				= null;
			mitosisList				= null;
			suicideList 			= null;
			turretList 				= null;
		}
	}
}
