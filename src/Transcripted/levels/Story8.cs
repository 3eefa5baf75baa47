/*
 * Runs a puzzle-and-shooting level that has no time limit. The constructor sets puzzle tuning and
 * enemy caps from the avatar's two difficulty settings, then calls init. initShoot creates four
 * opponent lists and registers them in _opponentGroups. updateScripting tops each list up on fixed
 * tick multiples, while loot and onSackDestroyed add drops and extra enemies. sackBlobSpawned and
 * sackBlobList together let update detect that a SackBlob has been killed.
 */
using System;
using System.Collections.Generic;


using ZentaLix;
using ZentaLix.Display.GUI;
using ZentaLix.Display;

using UnityEngine;

using Transcripted;

using Transcripted.config;
using Transcripted.ships;
using Transcripted.pickUps;


using Transcripted.puzzle;

namespace Transcripted.levels
{

	public class Story8 : LevelRound
	{
		List<OpponentShip> bigBlobList;
		List<OpponentShip> oneEyeBlobList;
		List<OpponentShip> chasingBlobList;
		List<OpponentShip> sackBlobList;

		/// <summary>
		/// Caps per opponent list, set from shootDifficulty; updateScripting spawns only while a
		/// list's count is below its cap.
		/// </summary>
		int _maxOneEye;
		int _maxBigBlob;
		int _maxChasing;
		int _maxSackBlob;

		/// <summary>
		/// Counts every SackBlob that updateScripting spawns. It is never decreased, unlike
		/// sackBlobList.
		/// </summary>
		int sackBlobSpawned;
		public bool sackBlobKilled;

		public LootTable testLootTable = new LootTable(LootTableType.A);
		
		public Story8()
		{
			_levelRadius = 800f;
			_baseViewSize = new Vector2(1600, 900);
			_lvlName = "Story8";
			
			isPuzzleActive = true;
			isLevelTimed = false;
		
			_path = new Path_Story4 ();			

			_spaceBetween = _path.spaceBetween;
			_trainAcceleration = 0.05f;
			// This switch has no default case, so any other difficulty value leaves these tuning
			// fields unassigned here.
			switch (Main.ROOT.currentAvatarConfSet.puzzleDifficulty)
			{
				case DifficultySetting.EASY:
				_maxColorValue = 4;
				_completionDecrease = 0f;
				_billeUnitCompletion = 12;
				_billeBonusCompletion = 70;
				_trainMaxSpeed = 3;
				break;
			
				case DifficultySetting.MEDIUM:
				_maxColorValue = 4;
				_completionDecrease = 0.035f;
				_billeUnitCompletion = 10;
				_billeBonusCompletion = 60;
				_trainMaxSpeed = 4;
				break;

				case DifficultySetting.HARD:
				_maxColorValue = 4;
				_completionDecrease = 0.075f;
				_billeUnitCompletion = 10;
				_billeBonusCompletion = 60;
				_trainMaxSpeed = 5;
				break;
			}
		
			// This switch also has no default case; for any other value the caps stay 0 and
			// updateScripting adds no BigBlob, SackBlob, OneEyeBlob or ChasingBlob.
			switch (Main.ROOT.currentAvatarConfSet.shootDifficulty)
			{
				case DifficultySetting.EASY:
				
				_maxOneEye = 2;
				_maxBigBlob = 20;
				_maxSackBlob = 3;
				_maxChasing = 1;
				
				break;
				
				case DifficultySetting.MEDIUM:
				
				_maxOneEye = 3;
				_maxBigBlob = 20;
				_maxSackBlob = 5;
				_maxChasing = 3;
				
				break;
				
				case DifficultySetting.HARD:
				
				_maxOneEye = 4;
				_maxBigBlob = 30;
				_maxSackBlob = 8;
				_maxChasing = 6;
				
				break;
			}

			_powerUpNumKills = new int[]{5, 25, 50, 75};
			_hostilesDropRate = 0.8f;
			_noComboDropRate = 0f;
			_noComboDropTable = LevelManager.TABLE_A;

			avatarStartPos = new Vector2(700f, 800f);
			
			setLightMap("Lightmaps/Light_story3");
			
			_levelPlayList = Transcripted.SoundManager.chapter2PlayList3;
			this.init();
			
			end_score_rewards = new int[] { 2500, 2500, 2500, 2500, 4000 };

		}
		protected override void initShoot()
		{
			base.initShoot();

			Main.ROOT.bg.setPrefab("DecorStory8");

			//Opponent Groups
			bigBlobList = new List<OpponentShip>();
			chasingBlobList = new List<OpponentShip>();
			oneEyeBlobList = new List<OpponentShip>();
			sackBlobList = new List<OpponentShip>();
			
			_opponentGroups.Add(bigBlobList);
			_opponentGroups.Add(chasingBlobList);
			_opponentGroups.Add(oneEyeBlobList);
			_opponentGroups.Add(sackBlobList);
			
			//InitSpawns
			spawnObstacle(new ObstacleSquare1(), 450, 800);
			
			// Five BigBlobs are seeded at random integer angles from 0 to 359, because the integer
			// Range excludes its upper bound.
			spawnOpponent(new BigBlob(), bigBlobList, UnityEngine.Random.Range(0, 360));
			spawnOpponent(new BigBlob(), bigBlobList, UnityEngine.Random.Range(0, 360));
			spawnOpponent(new BigBlob(), bigBlobList, UnityEngine.Random.Range(0, 360));
			spawnOpponent(new BigBlob(), bigBlobList, UnityEngine.Random.Range(0, 360));
			spawnOpponent(new BigBlob(), bigBlobList, UnityEngine.Random.Range(0, 360));
	
		}
		public override Transcripted.pickUps.PickUp loot(OpponentShip p_opponentDestroyed)
		{
			base.loot(p_opponentDestroyed);
						
			// Checked after base.loot runs; when it is set, this method adds no drop of its own.
			if (_isPowerUpLoot) return null;
			
			if (UnityEngine.Random.value < hostilesDropRate)
			{
				// Of the drops that pass the first roll, 5% draw an item from table A and the rest
				// drop DNA.
				if (UnityEngine.Random.value < 0.05f)
				{
					PickUp pu = pickUpPool.create();
					pu.init(LevelManager.TABLE_A.draw(), p_opponentDestroyed.x, p_opponentDestroyed.y, 0, 0, true);
				}
				else
				{
					DNA dna = dnaPool.create();
					// Random.value × 0.9999 × 4 is at most 3.9996, so the truncated index is 0 to
					// 3, and the +1 makes it 1 to 4, so element 0 is never drawn. For example, a
					// value of 0.6 gives 2.39976, then 2, then index 3.
					var color = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue((int)(UnityEngine.Random.value * 0.9999f * _maxColorValue) + 1);
					dna.init(p_opponentDestroyed.x, p_opponentDestroyed.y, color, 0, 0);
				}
			}
			
			// Drops are created through the pools, not returned.
			return null;
		} 
		public override DNA_Effect zumaSpawnEffect()
		{
		
			if (_timeTicksCount < 5) return DNA_Effect.NONE; // Don't spawn effect on startup
			switch (Main.ROOT.currentAvatarConfSet.puzzleDifficulty)
			{
			case DifficultySetting.EASY:
				// Only every 25th, 30th or 40th spawned bille, depending on difficulty, carries
				// COMPLETION.
				if (spawnedBilleNum % 25 == 0) return DNA_Effect.COMPLETION;
				return DNA_Effect.NONE; 
			case DifficultySetting.MEDIUM:
				if (spawnedBilleNum % 30 == 0) return DNA_Effect.COMPLETION;
				return DNA_Effect.NONE;
			case DifficultySetting.HARD:
				if (spawnedBilleNum % 40 == 0) return DNA_Effect.COMPLETION;
				return DNA_Effect.NONE;
			}
			
			
			return DNA_Effect.NONE;
		}
		public override void update()
		{
			base.update();
			// A spawned total above the current list size means at least one SackBlob has left the
			// list. For example, 3 spawned with 2 listed sets the flag, and nothing here resets
			// it.
			if (sackBlobSpawned > sackBlobList.Count)
			{
				
				sackBlobKilled = true;
			}
		}
		protected override void updateScripting()
		{
			base.updateScripting();

			// Every second tick adds one BigBlob until the cap is reached.
			if (_timeTicksCount % 2 == 0 && bigBlobList.Count < _maxBigBlob) {

				spawnOpponent(new BigBlob(), bigBlobList, UnityEngine.Random.Range(0, 360));

			}
			// The tick must be above 10, so the first SackBlob appears at tick 12 and later ones
			// every 6 ticks while below the cap.
			if (_timeTicksCount % 6 == 0 && _timeTicksCount > 10 && sackBlobList.Count < _maxSackBlob) {
				
				spawnOpponent(new SackBlob(), sackBlobList, UnityEngine.Random.Range(0, 360));
				sackBlobSpawned +=1;
				
			}	
			if (_timeTicksCount % 10 == 0 && oneEyeBlobList.Count < _maxOneEye) {

				spawnOpponent(new OneEyeBlob(), oneEyeBlobList, UnityEngine.Random.Range(0, 360));
	
			}
			// Two ChasingBlobs spawn after a single cap check, so the count can end one above
			// _maxChasing. With 5 of 6, for example, it becomes 7.
			if(_timeTicksCount % 10 == 0 && Main.ROOT.currentAvatarConfSet.shootDifficulty == DifficultySetting.HARD && completion/LevelManager.completionTarget > 0.5f && chasingBlobList.Count < _maxChasing) {
				
				spawnOpponent(new ChasingBlob(), chasingBlobList, UnityEngine.Random.Range(0, 360));
				spawnOpponent(new ChasingBlob(), chasingBlobList, UnityEngine.Random.Range(0, 360));

			}
			// Every 60th tick, spawnSatMob is called at a random angle, independent of all caps.
			if(_timeTicksCount % 60 == 0) {

				spawnSatMob(UnityEngine.Random.Range(0, 360));

			}
		}
		public override void clear()
		{
			base.clear();
			
			// The lists are nulled here, so initShoot must rebuild them before update or
			// updateScripting runs again.
			bigBlobList = null;
			chasingBlobList = null;	
			oneEyeBlobList = null;	
			sackBlobList = null;						

		}
		protected override void onSackDestroyed(OpponentShip p_opponentDestroyed)
		{
			OpponentShip os;
			// Enemies spawn at the dead sack's position with initial velocities and bypass the
			// caps. EASY sends two ChasingBlobs sideways at ±7. MEDIUM sends a ChasingBlob upward
			// at -12 plus a OneEyeBlob and a ChasingBlob on opposite diagonals. HARD uses
			// OneEyeBlobs on both diagonals. Any other value spawns nothing.
			switch (Main.ROOT.currentAvatarConfSet.shootDifficulty)
			{
				default:
				break;
				
				case DifficultySetting.EASY:
				
				os = spawnOpponent(new ChasingBlob(), chasingBlobList, p_opponentDestroyed.x + 10, p_opponentDestroyed.y);
				os.vx = 7;

				os = spawnOpponent(new ChasingBlob(), chasingBlobList, p_opponentDestroyed.x - 10, p_opponentDestroyed.y);
				os.vx = -7;
				
				break;
				
				case DifficultySetting.MEDIUM:
				
				os = spawnOpponent(new ChasingBlob(), chasingBlobList, p_opponentDestroyed.x, p_opponentDestroyed.y - 20);
				os.vy = -12;
				
				os = spawnOpponent(new OneEyeBlob(), oneEyeBlobList, p_opponentDestroyed.x + 10, p_opponentDestroyed.y);
				os.vx = 9;
				os.vy = 9;
				
				os = spawnOpponent(new ChasingBlob(), chasingBlobList, p_opponentDestroyed.x - 10, p_opponentDestroyed.y);
				os.vx = -9;				
				os.vy = -9;
				
				break;
				
				case DifficultySetting.HARD:
				
				os = spawnOpponent(new ChasingBlob(), chasingBlobList, p_opponentDestroyed.x, p_opponentDestroyed.y - 20);
				os.vy = -12;
				
				os = spawnOpponent(new OneEyeBlob(), oneEyeBlobList, p_opponentDestroyed.x + 10, p_opponentDestroyed.y);
				os.vx = 9;
				os.vy = 9;
				
				os = spawnOpponent(new OneEyeBlob(), oneEyeBlobList, p_opponentDestroyed.x - 10, p_opponentDestroyed.y);
				os.vx = -9;
				os.vy = -9;
				
				break;
			}

		}
	}
}
