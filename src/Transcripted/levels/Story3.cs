/*
 * Sets up an untimed puzzle-and-shooter level on Path_Story3. The constructor takes puzzle values
 * and opponent caps from the two difficulty settings. initShoot registers three opponent lists and
 * places two obstacles. Each scripting tick then tops up big and chasing blobs, plus one-eyed
 * blobs on HARD past half completion, and shows a hint once.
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
	public class Story3 : LevelRound
	{
		List<OpponentShip> bigBlobList;
		List<OpponentShip> oneEyeBlobList;
		List<OpponentShip> chasingBlobList;

		int _maxOneEye;
		int _maxBigBlob;
		int _maxChasing;

		public LootTable testLootTable = new LootTable(LootTableType.A);

		/*
		 * Constructor
		 */
		public Story3()
			: base()
		{
			_levelRadius = 800;
			_baseViewSize = new Vector2(1600, 900);

			_lvlName = "Story3";
			isPuzzleActive = true;
			isLevelTimed = false;

			_path = new Path_Story3();

			_spaceBetween = _path.spaceBetween;
			_trainAcceleration = 0.05f;
			
			// Every puzzle difficulty uses three colors and no bonus completion; harder settings
			// raise the completion decrease and, on HARD, the train speed.
			DifficultySetting _puzzleDificulty = Main.ROOT.currentAvatarConfSet.puzzleDifficulty;
			switch (_puzzleDificulty)
			{
			    case DifficultySetting.EASY:
					_maxColorValue = 3;
			        _completionDecrease = 0.0f;
			        _billeUnitCompletion = 15;
				    _billeBonusCompletion = 0;
				    _trainMaxSpeed = 4;
					break;
				case DifficultySetting.MEDIUM:
				    _maxColorValue = 3;
				    _completionDecrease = 0.035f;
			        _billeUnitCompletion = 12;
				    _billeBonusCompletion = 0;
				    _trainMaxSpeed = 4;				            
					break;
				case DifficultySetting.HARD:
				    _maxColorValue = 3;
				    _completionDecrease = 0.07f;
			        _billeUnitCompletion = 12;
				    _billeBonusCompletion = 0;
				    _trainMaxSpeed = 5;
					break;
			}
			
			DifficultySetting _shootDifficulty = Main.ROOT.currentAvatarConfSet.shootDifficulty;
			switch (_shootDifficulty)
			{
			    case DifficultySetting.EASY:
					// One-eyed blobs stay at 0 except on HARD, which matches the HARD-only test in
					// updateScripting.
					_maxOneEye = 0;
					_maxBigBlob = 15;
					_maxChasing = 2;
					break;
				case DifficultySetting.MEDIUM:
					_maxOneEye = 0;
					_maxChasing = 5;
					_maxBigBlob = 25;
					break;
				case DifficultySetting.HARD:
					_maxOneEye = 3;
					_maxChasing = 8;
					_maxBigBlob = 40;
					break;
			}
			
			_powerUpNumKills = new int[]{5, 25, 50};
            _hostilesDropRate = 0.8f;
			_noComboDropRate = 0.0f;
	        _noComboDropTable = LevelManager.TABLE_A;
			
			avatarStartPos = new Vector2(800, 800);
			
			setLightMap("Lightmaps/Light_story3");

			init();
			
			end_score_rewards = new int[]{1000,1000,1000,1000,2000};
		}
		
		/*
		 * InitShoot
		 */
		protected override void initShoot()
		{
			base.initShoot();
			
			Main.ROOT.bg.setPrefab("DecorStory3");
									
			bigBlobList = new List<OpponentShip>();
			oneEyeBlobList = new List<OpponentShip>();
			chasingBlobList = new List<OpponentShip>();
			
			_opponentGroups.Add(bigBlobList);
			_opponentGroups.Add(oneEyeBlobList);
			_opponentGroups.Add(chasingBlobList);

			// The two obstacles sit 450 px on either side of x 800, the avatar's starting x.
			spawnObstacle( new ObstacleSquare1(), 350, 800 );
			spawnObstacle( new ObstacleSquare2(), 1250, 800 );
		}
		
		public override PickUp loot(OpponentShip p_opponentDestroyed)
		{
			base.loot(p_opponentDestroyed);
			
			// No extra drop when the base loot call has produced a power-up.
			if(_isPowerUpLoot) return null;
			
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
                    // With _maxColorValue fixed at 3, the color index is 1, 2 or 3.
                    DNA_Color c = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue((int)(UnityEngine.Random.value * 0.9999f * _maxColorValue) + 1);
                    d.init(p_opponentDestroyed.x, p_opponentDestroyed.y, c, 0, 0);	            
	            }
	        }

			return null;
		}
		
		/*
		 * Level loop remaining the same
		 */
		protected override void updateScripting()
		{
			base.updateScripting();
			
			// The hint is tested only on tick 10.
			if( _timeTicksCount == 10 )
			{
				Main.ROOT.hintManager.testHint(HintNameEnum.CUBE_ADVANCED2);
			}
			
			// Random.Range with int bounds excludes the upper one, so angles run from 0 to 359.
			if(_timeTicksCount % 2 == 0 && bigBlobList.Count < _maxBigBlob )
			{
				spawnOpponent( new BigBlob(null), bigBlobList, UnityEngine.Random.Range(0,360));
			}
			
			if(_timeTicksCount % 4 == 0 && chasingBlobList.Count < _maxChasing )
			{
				spawnOpponent( new ChasingBlob(null), chasingBlobList, UnityEngine.Random.Range(0,360));
			}
			
			// Requires HARD shooting and more than half completion; it is checked every 5 ticks
			// and capped at 3.
			if( Main.ROOT.currentAvatarConfSet.shootDifficulty == DifficultySetting.HARD && completion/LevelManager.completionTarget > 0.5f && _timeTicksCount %5 == 0 && oneEyeBlobList.Count < _maxOneEye)
			{
				spawnOpponent( new OneEyeBlob(null), oneEyeBlobList, UnityEngine.Random.Range(0,360));
			}
		}
		
		public override void clear()
		{
			base.clear();
			
			// Lists are dropped after the base clear has run.
			this.bigBlobList = null;
			this.oneEyeBlobList = null;
		}
	}
}
