/*
 * Scripts a circular level. The constructor picks puzzle and shooting tuning from the two
 * difficulty settings of the current avatar configuration, then calls init so the 800 radius
 * drives the centre and frame. initShoot fills three opponent lists and places an obstacle, five
 * big blobs and two turrets. updateScripting, keyed on _timeTicksCount, tops up big blobs, adds
 * chasing blobs once puzzle completion passes a difficulty threshold, adds a sat mob every 60
 * ticks and pops two dialogs. Loot drops either a rare pick-up or a DNA bead, and zumaSpawnEffect
 * marks periodic beads as completion bonuses.
 */
using System.Collections.Generic;
using UnityEngine;
using Transcripted.config;
using Transcripted.pickUps;
using Transcripted.puzzle;
using Transcripted.ships;

namespace Transcripted.levels
{
	/**
	 * just some circular lvl
	 */
	public class Story6 : LevelRound
	{
		public LootTable testLootTable = new LootTable( LootTableType.A );
		private int _maxBigBlob;
		private int _maxChasing;
		private List<OpponentShip> bigBlobList;
		private List<OpponentShip> chasingBlobList;
		private List<OpponentShip> turretList;
		private bool dialog_1_ok;
		private bool dialog_2_ok;
		
		public Story6()
		{
			_levelRadius = 800;
			_baseViewSize = new Vector2( 1600, 900 );
			_lvlName = "Story6";
			isPuzzleActive = true;
			isLevelTimed = false;
			_path = new Path_Story6();
			_spaceBetween = _path.spaceBetween;
			_trainAcceleration = 0.05f;
			
			switch( Main.ROOT.currentAvatarConfSet.puzzleDifficulty )
			{
				case DifficultySetting.EASY :
					_maxColorValue = 3;
					_completionDecrease = 0;
					_billeUnitCompletion = 12;
					_billeBonusCompletion = 70;
					_trainMaxSpeed = 3;
				break;
				case DifficultySetting.MEDIUM :
					_maxColorValue = 4;
					_completionDecrease = 0.025f;
					_billeUnitCompletion = 10;
					_billeBonusCompletion = 60;
					_trainMaxSpeed = 3;
				break;
				case DifficultySetting.HARD :
					_maxColorValue = 4;
					_completionDecrease = 0.05f;
					_billeUnitCompletion = 10;
					_billeBonusCompletion = 60;
					_trainMaxSpeed = 4;
				break;
			}
			
			// Without a matching case both caps stay 0, so updateScripting spawns no extra big or
			// chasing blobs.
			switch( Main.ROOT.currentAvatarConfSet.shootDifficulty )
			{
				case DifficultySetting.EASY :
					_maxBigBlob = 15;
					_maxChasing = 2;
				break;
				case DifficultySetting.MEDIUM :
					_maxBigBlob = 20;
					_maxChasing = 3;
				break;
				case DifficultySetting.HARD :
					_maxBigBlob = 25;
					_maxChasing = 4;
				break;
			}
			
			_powerUpNumKills = new int[] { 5, 25, 50 };
			
			_hostilesDropRate = 0.8f;
			_noComboDropRate = 0.0f;
			_noComboDropTable = TABLE_A;
			avatarStartPos = new Vector2( 300, 300 );
			setLightMap( "Lightmaps/Light_story3" );
			_levelPlayList = SoundManager.chapter2PlayList;
			// init runs after _levelRadius is set to 800, so the centre becomes (800, 800) and the
			// size (1600, 1600).
			init();
			
			end_score_rewards = new int[] { 2500, 2500, 2500, 2500, 4000 };
		}
		
		
		protected override void initShoot()
		{
			base.initShoot();
			Main.ROOT.bg.setPrefab( "DecorStory6" );
			bigBlobList = new List<OpponentShip>();
			chasingBlobList = new List<OpponentShip>();
			turretList = new List<OpponentShip>();
			_opponentGroups.Add( bigBlobList );
			_opponentGroups.Add( chasingBlobList );
			_opponentGroups.Add( turretList );
			spawnObstacle( new ObstacleSquare1(), 250, 800 );
			spawnOpponent( new BigBlob( null ), bigBlobList, Random.Range( 0, 360 ) );
			spawnOpponent( new BigBlob( null ), bigBlobList, Random.Range( 0, 360 ) );
			spawnOpponent( new BigBlob( null ), bigBlobList, Random.Range( 0, 360 ) );
			spawnOpponent( new BigBlob( null ), bigBlobList, Random.Range( 0, 360 ) );
			spawnOpponent( new BigBlob( null ), bigBlobList, Random.Range( 0, 360 ) );
			// These two turrets are the first two entries of turretList, and updateScripting reads
			// turretList[0] and [1] for the second dialog.
			spawnOpponent( new TurretPlasma( null ), turretList, 1100f, 1350f );
			spawnOpponent( new TurretPlasma( null ), turretList, 1100f, 250f );
		}
		
		
		public override PickUp loot( OpponentShip p_opponentDestroyed )
		{
			base.loot( p_opponentDestroyed );
			// When the base call produced a power-up loot, nothing else drops.
			if ( _isPowerUpLoot )
			{
				return null;
			}
			
			if ( Random.value < hostilesDropRate )
			{
				// Of the drops that pass hostilesDropRate (0.8), 5% are a pick-up drawn from
				// TABLE_A. The pick-up is placed in the world, not returned.
				if (Random.value < 0.05f) {
					PickUp pwup = pickUpPool.create();
					pwup.init( TABLE_A.draw(), p_opponentDestroyed.x, p_opponentDestroyed.y, 0f, 0f, true );
				} else {
					DNA dna = dnaPool.create();
					// The index runs from 1 to _maxColorValue. With 4 colours, Random.value 0.99
					// gives 0.99*0.9999*4 = 3.96, truncated to 3, plus 1 = 4. The 0.9999 factor
					// keeps a Random.value of 1.0 from reaching 5.
					DNA_Color color = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue( (int)(Random.value*0.9999f*_maxColorValue)+1 );
					dna.init( p_opponentDestroyed.x, p_opponentDestroyed.y, color, 0f, 0f );
				}
			}
			return null;
		}
		
		public override DNA_Effect zumaSpawnEffect()
		{
			// No bonus beads appear during the first 5 ticks. After that, a bead is a completion
			// bonus when spawnedBilleNum is a multiple of 25, 30 or 40 for easy, medium and hard:
			// on easy, bead 50 qualifies and bead 51 does not.
			if( _timeTicksCount < 5 ){
				return DNA_Effect.NONE;
			}
			
			if ( Main.ROOT.currentAvatarConfSet.puzzleDifficulty == DifficultySetting.EASY )
			{
				if( spawnedBilleNum % 25 == 0 )
				{
					return DNA_Effect.COMPLETION;
				}
				return DNA_Effect.NONE;
			}
			if ( Main.ROOT.currentAvatarConfSet.puzzleDifficulty == DifficultySetting.MEDIUM )
			{
				if( spawnedBilleNum % 30 == 0 )
				{
					return DNA_Effect.COMPLETION;
				}
				return DNA_Effect.NONE;
			}
			if ( Main.ROOT.currentAvatarConfSet.puzzleDifficulty == DifficultySetting.HARD )
			{
				if( spawnedBilleNum % 40 == 0 )
				{
					return DNA_Effect.COMPLETION;
				}
				return DNA_Effect.NONE;
			}
			return DNA_Effect.NONE;
		}
		
		
		protected override void updateScripting()
		{
			base.updateScripting();
			
			
			if( _timeTicksCount == 13 )
			{
				Main.ROOT.communicationManager.pop( "Story6_1", 1 );
				dialog_1_ok = true;
			}
			// Pops once, after tick 11, when either turret has been removed.
			if( !dialog_2_ok ) 
			{
				if( _timeTicksCount > 11 )
					if( turretList[0].isDepop || turretList[1].isDepop )
					{
						Main.ROOT.communicationManager.pop( "Story6_2", 1 );
						dialog_2_ok = true;
					}
			}
			
			// Every even tick adds one big blob while the list holds fewer than _maxBigBlob.
			if ( _timeTicksCount % 2 == 0 )
				if( bigBlobList.Count < _maxBigBlob )
					spawnOpponent( new BigBlob( null ), bigBlobList, Random.Range( 0, 360 ) );
			
			if( _timeTicksCount % 7 == 0 )
			{
				// && binds tighter than ||, so each difficulty is paired with its own threshold.
				// On medium, a completion ratio of 0.4 passes 0.33, and a chasing blob spawns if
				// fewer than 3 exist.
				if ( Main.ROOT.currentAvatarConfSet.shootDifficulty == DifficultySetting.EASY && completion / LevelManager.completionTarget > 0.5f ||
					 Main.ROOT.currentAvatarConfSet.shootDifficulty == DifficultySetting.MEDIUM && completion / LevelManager.completionTarget > 0.33f ||
					 Main.ROOT.currentAvatarConfSet.shootDifficulty == DifficultySetting.HARD && completion / LevelManager.completionTarget > 0.25f )
					if( chasingBlobList.Count < _maxChasing )
						spawnOpponent( new ChasingBlob( null ), chasingBlobList, Random.Range( 0, 360 ) );
			}
			
			// Sat mobs have no cap: one spawns every 60 ticks.
			if( _timeTicksCount % 60 == 0 )
				spawnSatMob( Random.Range( 0, 360 ) );
			
		}
		
		public override void clear()
		{
			base.clear();
			bigBlobList = null;
			chasingBlobList = null;
			turretList = null;
		}
	}
}
