/*
 * Sets up and runs a level round with three enemy types. The constructor reads puzzle and shoot
 * difficulty, then calls init(). initShoot places one obstacle and five big blobs, and
 * updateScripting then adds big, one-eye and chasing blobs on tick intervals. Chasing blobs wait
 * until puzzle completion passes a threshold that gets lower as shoot difficulty rises. The puzzle
 * inserts COMPLETION beads at intervals that grow with puzzle difficulty. clear nulls the lists,
 * so the scripting relies on initShoot having run since.
 */
namespace Transcripted.levels {
	using ZentaLix.Display;
	using System.Collections.Generic;
	using Transcripted.config;
	using Transcripted.puzzle;
	using Transcripted.pickUps;
	using Transcripted.ships;
	using UnityEngine;

	public class Story4 : LevelRound {
		/*-------------
		 * -- PROPS --
		 * -----------*/
		private List<OpponentShip> bigBlobList;
		private List<OpponentShip> oneEyeBlobList;
		private List<OpponentShip> chasingBlobList;

		//PUZZLE
		private int _maxOneEye;
		private int _maxBigBlob;
		private int _maxChasing;

		//-- FIRST CRITICAL CUBE --
		private bool firstCriticalCube;

		public LootTable testLootTable = new LootTable(LootTableType.A);

		//-----------------------
		//-- GETTERS / SETTERS --
		//-----------------------

		/*---------------
		 * -- METHODS --
		 * -------------*/
		public Story4() {
			_levelRadius = 800.0f;
			_baseViewSize = new Vector2(1600, 900);
			_lvlName = "Story4";
			isPuzzleActive = true;
			isLevelTimed = false;
			_path = new Path_Story4();
			_spaceBetween = _path.spaceBetween;
			_trainAcceleration = 0.05f;
			switch(Main.ROOT.currentAvatarConfSet.puzzleDifficulty) {
				case DifficultySetting.EASY:
					//PUZZLE
					_maxColorValue = 3;
					_completionDecrease = 0.0f;
					_billeUnitCompletion = 12;
					_billeBonusCompletion = 70;
					_trainMaxSpeed = 4;
					break;

				case DifficultySetting.MEDIUM:
					//PUZZLE
					_maxColorValue = 3;
					_completionDecrease = 0.025f;
					_billeUnitCompletion = 10;
					_billeBonusCompletion = 60;
					_trainMaxSpeed = 4;
					break;

				case DifficultySetting.HARD:
					//PUZZLE
					_maxColorValue = 4;
					_completionDecrease = 0.05f;
					_billeUnitCompletion = 10;
					_billeBonusCompletion = 60;
					_trainMaxSpeed = 5;
					break;
			}
			switch(Main.ROOT.currentAvatarConfSet.shootDifficulty) {
				case DifficultySetting.EASY:
					_maxOneEye = 1;
					_maxBigBlob = 20;
					_maxChasing = 2;
					break;

				case DifficultySetting.MEDIUM:
					_maxOneEye = 2;
					_maxBigBlob = 30;
					_maxChasing = 4;
					break;

				case DifficultySetting.HARD:
					_maxOneEye = 5;
					_maxBigBlob = 50;
					_maxChasing = 8;
					break;
			}
			_powerUpNumKills = new int[3] { 5, 25, 50 };
			_hostilesDropRate = 0.8f;
			_noComboDropRate = 0.0f;
			_noComboDropTable = LevelManager.TABLE_A;
			avatarStartPos = new Vector2(600, 800);
			setLightMap("Lightmaps/Light_story3");
			init();
			end_score_rewards = new int[5]{2000, 2000, 2000, 2000, 4000};
		}

		protected override void initShoot() {
			base.initShoot();//init here bg, list, path
			Main.ROOT.bg.setPrefab("DecorStory4");
			bigBlobList = new List<OpponentShip>();
			chasingBlobList = new List<OpponentShip>();
			oneEyeBlobList = new List<OpponentShip>();
			_opponentGroups.Add(bigBlobList);
			_opponentGroups.Add(chasingBlobList);
			_opponentGroups.Add(oneEyeBlobList);
			spawnObstacle(new ObstacleSquare1(), 300, 800);
			// The five opening big blobs skip the _maxBigBlob check; Random.Range with int
			// arguments yields 0 to 359.
			spawnOpponent(new BigBlob(), bigBlobList, Random.Range(0, 360));
			spawnOpponent(new BigBlob(), bigBlobList, Random.Range(0, 360));
			spawnOpponent(new BigBlob(), bigBlobList, Random.Range(0, 360));
			spawnOpponent(new BigBlob(), bigBlobList, Random.Range(0, 360));
			spawnOpponent(new BigBlob(), bigBlobList, Random.Range(0, 360));
		}

		/// <summary>
		/// base.loot runs first, and nothing drops when _isPowerUpLoot is set. Otherwise there is a
		/// hostilesDropRate chance of a drop: 5% of the time a table-A pickup, else a DNA bead with
		/// color index 1 to _maxColorValue. The result is null every time.
		/// </summary>
		public override PickUp loot(OpponentShip p_opponentDestroyed) {
			base.loot(p_opponentDestroyed);
			if(_isPowerUpLoot)return null;
			if(Random.value < hostilesDropRate) {
				if(Random.value < 0.05f) {
					PickUp pickup = pickUpPool.create();
					pickup.init(LevelManager.TABLE_A.draw(), p_opponentDestroyed.x, p_opponentDestroyed.y); 
				} else {
					DNA dna = dnaPool.create();
					DNA_Color color = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue((int)(Random.value * 0.9999f * _maxColorValue) + 1);
					dna.init(p_opponentDestroyed.x, p_opponentDestroyed.y, color);
				}
			}
			return null;
		}

		/// <summary>
		/// No effects are given during the first 5 ticks. After that, beads whose spawnedBilleNum
		/// is a multiple of 25, 30 or 40 (EASY, MEDIUM, HARD) carry COMPLETION, for example beads
		/// 25, 50 and 75 on EASY. Every other bead, and any other difficulty value, gets NONE.
		/// </summary>
		public override DNA_Effect zumaSpawnEffect() {
			if(_timeTicksCount < 5)return DNA_Effect.NONE;
			if(Main.ROOT.currentAvatarConfSet.puzzleDifficulty == DifficultySetting.EASY) {
				if(spawnedBilleNum % 25 == 0) {
					firstCriticalCube = true;
					return DNA_Effect.COMPLETION;
				} else {
					return DNA_Effect.NONE;
				}
			} else if(Main.ROOT.currentAvatarConfSet.puzzleDifficulty == DifficultySetting.MEDIUM) {
				if(spawnedBilleNum % 30 == 0) {
					firstCriticalCube = true;
					return DNA_Effect.COMPLETION;
				} else {
					return DNA_Effect.NONE;
				}
			} else if(Main.ROOT.currentAvatarConfSet.puzzleDifficulty == DifficultySetting.HARD) {
				if(spawnedBilleNum % 40 == 0) {
					firstCriticalCube = true;
					return DNA_Effect.COMPLETION;
				} else {
					return DNA_Effect.NONE;
				}
			}
			return DNA_Effect.NONE;
		}

		//(override)
		protected override void updateScripting() {
			base.updateScripting();

			// Big blobs every 2nd tick and one-eye blobs every 10th, each only while below its
			// cap.
			if(_timeTicksCount % 2 == 0 && bigBlobList.Count < _maxBigBlob) {
				spawnOpponent(new BigBlob(), bigBlobList, Random.Range(0, 360));
			}

			if(_timeTicksCount % 10 == 0 && oneEyeBlobList.Count < _maxOneEye) {
				spawnOpponent(new OneEyeBlob(), oneEyeBlobList, Random.Range(0, 360));
			}

			// Chasing blobs come every 10th tick once completion / completionTarget exceeds 0.50,
			// 0.33 or 0.25 for EASY, MEDIUM or HARD shoot difficulty. The cap is checked once and
			// then two blobs are added, so on EASY (cap 2) the count goes from 0 straight to 2.
			if(_timeTicksCount % 10 == 0 ) {
				if(
					(Main.ROOT.currentAvatarConfSet.shootDifficulty == DifficultySetting.EASY && (completion / LevelManager.completionTarget > 0.50f)) 
					|| (Main.ROOT.currentAvatarConfSet.shootDifficulty == DifficultySetting.MEDIUM && (completion / LevelManager.completionTarget > 0.33f))
					 || (Main.ROOT.currentAvatarConfSet.shootDifficulty == DifficultySetting.HARD && (completion / LevelManager.completionTarget > 0.25f))
				){
					if(chasingBlobList.Count < _maxChasing) {
						spawnOpponent(new ChasingBlob(), chasingBlobList, Random.Range(0, 360));
						spawnOpponent(new ChasingBlob(), chasingBlobList, Random.Range(0, 360));
					}
				}
			}
		}

		//(override)
		public override void clear() {
			// The lists are nulled after base.clear; updateScripting dereferences them, so it must
			// not run again before initShoot rebuilds them.
			base.clear();
			bigBlobList			= null;
			chasingBlobList		= null;
			oneEyeBlobList		= null;
		}

	}
}
