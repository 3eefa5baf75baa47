/*
 * Defines an untimed puzzle-and-shooting level whose enemies spawn from updateScripting on tick
 * multiples, each type capped by a limit read from shootDifficulty. The constructor also sets
 * puzzle tuning and the enzyme respawn delay from puzzleDifficulty. initShoot then creates and
 * registers fourteen opponent lists, seeds big blobs and places two fixed toxin turrets. Each
 * updateScripting call changes the spawn mix by completion ratio and keeps one enzyme at
 * (900,900), waiting a delay after each death. loot turns kills into DNA or pick-ups, and a
 * destroyed sack splits into three mitosis blobs.
 */
using System.Collections.Generic;
using UnityEngine;
using Transcripted;
using Transcripted.bullets;
using Transcripted.ships;
using Transcripted.pickUps;
using Transcripted.puzzle;
using Transcripted.config;
using ZentaLix.DataS;

namespace Transcripted.levels
{
	public class Story23 : LevelRound
	{
		/// <summary>
		/// One list per opponent type; initShoot creates them and registers them in
		/// _opponentGroups, and each spawn helper compares a list's Count with its cap.
		/// </summary>
		private List<OpponentShip> bigBlobList;
		private List<OpponentShip> chasingBlobList;
		private List<OpponentShip> oneEyeBlobList;
		private List<OpponentShip> cowardBlobList;
		private List<OpponentShip> sackBlobList;
		private List<OpponentShip> mitosisList;
		private List<OpponentShip> toxicBlobList;
		private List<OpponentShip> toxicShooterList;
		private List<OpponentShip> enzymeList;
		private List<OpponentShip> turretList;
		private List<OpponentShip> stickyBlobList;
		private List<OpponentShip> dartList;
		private List<OpponentShip> crystalList;
		private List<OpponentShip> superShooterlList;
		
		public LootTable testLootTable = new LootTable(LootTableType.A);
		
		
		/// <summary>
		/// Per-type caps; a difficulty outside the three cases leaves them all at 0, and a cap of 0
		/// turns the matching spawn helper into a no-op.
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
		/// <summary>
		/// _enzymeDelayDuration is the wait, in updateScripting calls, before a dead enzyme is
		/// replaced; _enzymeDelayCounter counts that wait down.
		/// </summary>
		private int _enzymeDelayDuration;
		private int _enzymeDelayCounter;
		
		/// <summary>
		/// True from an enzyme spawn until updateScripting sees that enzymeList is empty.
		/// </summary>
		private bool _isEnzymeAlive;
		
		
		public Story23()
		{
			_levelRadius = 900;
			_baseViewSize= new Vector2(1600,900);
			_lvlName = "Story23";
			isPuzzleActive = true;
			isLevelTimed = false;
			_path = new Path_Story19();
			_spaceBetween = _path.spaceBetween;
			_trainAcceleration = 1;
			
			DifficultySetting diff = Main.ROOT.currentAvatarConfSet.puzzleDifficulty;
			
			// Harder puzzle settings raise train speed and color count, add completion decrease,
			// lower completion per marble and bonus, and lengthen the enzyme delay (5, 7, 10).
			switch(diff)
			{
				case DifficultySetting.EASY: 	
					_trainMaxSpeed = 2;
					_maxColorValue = 4;
					_completionDecrease = 0;
					_billeUnitCompletion = 11;
					_billeBonusCompletion = 100;
					_enzymeDelayDuration = 5;
					break;
					
				case DifficultySetting.MEDIUM:	
					_trainMaxSpeed = 3;
					_maxColorValue    = 5;
					_completionDecrease = 0.01f;
					_billeUnitCompletion = 9;
					_billeBonusCompletion = 90;
					_enzymeDelayDuration = 7;
					break;
					
				case DifficultySetting.HARD:	
					_trainMaxSpeed = 4;
					_maxColorValue     = 5;
					_completionDecrease = 0.02f;
					_billeUnitCompletion = 7;
					_billeBonusCompletion = 80;
					_enzymeDelayDuration = 10;
					break;
			}
			
			// Only the big blob, one-eye, super shooter, sticky, dart and crystal caps are above
			// 0; chasing, coward, sack, mitosis, toxic blob and toxic shooter stay 0 on every
			// setting.
			switch(Main.ROOT.currentAvatarConfSet.shootDifficulty)
			{
				case DifficultySetting.EASY: 
					_maxToxicShooter= 0;
					_maxSticky 		= 1;
					_maxOneEye = 3;
					_maxCoward = 0;
					_maxSuperShooter = 1;
					_maxToxicShooter = 0;
					_maxChasing 	= 0;
					_maxMitosis 	= 0;
					_maxBigBlob 	= 20;
					_maxToxicBlob 	= 0;
					_maxSackBlob 	= 0;
					_maxDart 		= 5;
					_maxCrystal 	= 2;
					break; 
				case DifficultySetting.MEDIUM:	
					_maxToxicShooter= 0;
					_maxSticky 		= 1;
					_maxOneEye = 2;
					_maxCoward = 0;
					_maxSuperShooter = 2;
					_maxToxicShooter = 0;
					_maxChasing 	= 0;
					_maxMitosis 	= 0;
					_maxBigBlob 	= 18;
					_maxToxicBlob 	= 0;
					_maxSackBlob 	= 0;
					_maxDart 		= 7;
					_maxCrystal 	= 3;
					break;
					
				case DifficultySetting.HARD:	
					_maxToxicShooter= 0;
					_maxSticky 		= 2;
					_maxOneEye = 2;
					_maxCoward = 0;
					_maxSuperShooter = 3;
					_maxToxicShooter = 0;
					_maxChasing = 0;
					_maxMitosis = 0;
					_maxBigBlob = 15;
					_maxToxicBlob = 0;
					_maxSackBlob = 0;
					_maxDart = 10;
					_maxCrystal = 4;
					break;
			}
			
			_powerUpNumKills=new int[]{5,25,50,75};
			
			_hostilesDropRate = 0.9f;
			_noComboDropRate = 0;
			_noComboDropTable = LevelManager.TABLE_A;
			
			
			avatarStartPos = new Vector2(600,600);
			
			setLightMap("Lightmaps/Light_story3");
			
			_levelPlayList = SoundManager.chapter5PlayList;
			// The enzyme is not alive at the start and there is no delay, so the first one waits
			// only for the tick check in updateScripting.
			_enzymeDelayCounter = 0;
			_isEnzymeAlive = false;
			
			init();
			end_score_rewards = new int[]{7500,7500,7500,7500,10000};
		}
		
		protected override void initShoot(){
			base.initShoot();
			Main.ROOT.bg.setPrefab("DecorStory23");
			
			bigBlobList 		= new List<OpponentShip>();
			chasingBlobList 	= new List<OpponentShip>();
			enzymeList 			= new List<OpponentShip>();
			oneEyeBlobList 		= new List<OpponentShip>();
			toxicShooterList 	= new List<OpponentShip>();
			turretList 			= new List<OpponentShip>();
			toxicBlobList 		= new List<OpponentShip>();
			cowardBlobList 		= new List<OpponentShip>();
			sackBlobList 		= new List<OpponentShip>();
			mitosisList 		= new List<OpponentShip>();
			stickyBlobList		= new List<OpponentShip>();
			dartList 			= new List<OpponentShip>();
			crystalList 		= new List<OpponentShip>();
			superShooterlList	= new List<OpponentShip>();
		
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
			_opponentGroups.Add(dartList);
			_opponentGroups.Add(crystalList);
			_opponentGroups.Add(superShooterlList);
			
			// Seeds through the capped helper; on HARD the cap of 15 is reached right away, while
			// EASY and MEDIUM still have room.
			for(int i = 0;i < 15;i++){
				spawnBigBlob();
			}
			
			toxinRedPool = new Pool<SplashToxinRed>(10,10);
			// Two turrets at fixed coordinates, placed through the position overload and not
			// limited by any cap.
			spawnOpponent(new TurretToxin(), turretList,900,300);
			spawnOpponent(new TurretToxin(), turretList,900,1500);
		}
		
		public override PickUp loot(OpponentShip p_opponentDestroyed)
		{
			// After the power-up check, every kill goes through the same roll; DNA colors use
			// indexes 1.._maxColorValue, so 1..4 on EASY and 1..5 on the other settings.
			base.loot(p_opponentDestroyed);
			if(_isPowerUpLoot) return null;
			
			if(Random.value<hostilesDropRate)
			{
				// Of successful rolls, 5% give a TABLE_A pick-up and the rest give DNA.
				if(Random.value<0.05f)
					{
						PickUp drop = pickUpPool.create();
						drop.init(LevelManager.TABLE_A.draw(),p_opponentDestroyed.x,p_opponentDestroyed.y,0,0,true);
						
					}else
					{
						DNA dna = dnaPool.create();
						DNA_Color color = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue((int)(Random.value*0.9999f*_maxColorValue)+1);
						
						dna.init(p_opponentDestroyed.x,p_opponentDestroyed.y,color,0,0);
					}
				
			}
			
			return null;
		}
		
		/// <summary>
		/// A queued next_DNA_Effect is used once and cleared; otherwise a marble whose
		/// spawnedBilleNum is a multiple of 45 (0, 45, 90...) is TOXIC, and any other has a 2.5%
		/// chance to be UNSTABLE.
		/// </summary>
		public override DNA_Effect zumaSpawnEffect(){
			DNA_Effect effect = next_DNA_Effect;
			next_DNA_Effect = DNA_Effect.NONE;
			
			if(effect == DNA_Effect.NONE){
				if(spawnedBilleNum%45 == 0){
					effect = DNA_Effect.TOXIC;
				}else if(Random.value < 0.025f){
					effect = DNA_Effect.UNSTABLE;
				}
			}
			return effect;
		}
		
		public override void update(){
			base.update();
		}
		
		protected override void updateScripting(){
			base.updateScripting();
			
			// Every 3rd tick tries one big blob; every 20th tick makes two tries each for one-eye
			// and super shooter, so up to two of each per burst, within their caps.
			if(_timeTicksCount%3==0){
				spawnBigBlob();
			}
			
			if(_timeTicksCount%20==0){
				for(int i=0; i< 2; i++){
					spawnOneEyeBlob();
					spawnSuperShooter();
				}
			}
			
			// Past 25% completion, every 30th tick tries one sticky blob.
			if(completion/LevelManager.completionTarget>0.25f && _timeTicksCount%30==0){
				spawnStickyBlob();
			}
			
			
			// Past half completion, darts stop and every 30th tick makes three crystal tries;
			// before that, every 6th tick tries one dart.
			if(completion/LevelManager.completionTarget>0.5f){
				if(_timeTicksCount%30==0){
					
					for(int j=0; j< 3; j++){
						spawnCrystal();
					}
				}
			}else{
				if(_timeTicksCount%6==0){
					spawnDart();
				}
			}
			// When the alive enzyme's list empties, the counter is set to the delay in that same
			// call, after the decrement, so nothing spawns then; later calls count it down, and
			// the call that reaches 0 spawns. With EASY's 5, the new enzyme appears on the fifth
			// call after the death is noticed. The first enzyme needs _timeTicksCount above 5.
			if(_enzymeDelayCounter > 0){
				_enzymeDelayCounter --;
			}
			if(_isEnzymeAlive && enzymeList.Count == 0){
				_isEnzymeAlive = false;
				_enzymeDelayCounter = _enzymeDelayDuration;
			}
			if(_timeTicksCount > 5 && enzymeList.Count == 0 && _enzymeDelayCounter == 0){
				spawnOpponent(new Enzyme(1,7999,8,false),enzymeList,900,900);
				_isEnzymeAlive = true;
			}
			
			// Every 60th tick adds a sat mob at a uniform angle.
			if(_timeTicksCount % 60 == 0)
			{
				spawnSatMob(getValidAngle());
			}
		}
		/// <summary>
		/// After this every list is null; updateScripting and onSackDestroyed use them, so
		/// initShoot must run again first.
		/// </summary>
		public override void clear(){
			base.clear();
			
			bigBlobList 		= null;
			chasingBlobList		= null;
			enzymeList 			= null;
			oneEyeBlobList		= null;
			toxicShooterList	= null;
			turretList			= null;
			toxicBlobList		= null;
			cowardBlobList		= null;
			sackBlobList		= null;
			mitosisList			= null;
			stickyBlobList		= null;
			superShooterlList	= null;
			dartList			= null;
			crystalList			= null;
		}
		
		/// <summary>
		/// Returns a uniform angle from 0 to 360; Random.value can return 1, which gives 360.
		/// </summary>
		private int getValidAngle(){
			return (int)(Random.value*360);
		}
		
		/// <summary>
		/// Each spawn helper adds at most one opponent, only while its list is below the cap, at a
		/// uniform angle.
		/// </summary>
		private void spawnBigBlob(){
			if(bigBlobList.Count < _maxBigBlob){
				spawnOpponent(new BigBlob(null), bigBlobList,getValidAngle());
			}
		}
		private void spawnChasingBlob(){
			if(chasingBlobList.Count < _maxChasing){
				spawnOpponent(new ChasingBlob(null), chasingBlobList,getValidAngle());
			}
		}
		private void spawnOneEyeBlob(){
			if(oneEyeBlobList.Count < _maxOneEye){
				spawnOpponent(new OneEyeBlob(null), oneEyeBlobList,getValidAngle());
			}
		}
		private void spawnCowardBlob(){
			if(cowardBlobList.Count < _maxCoward){
				spawnOpponent(new CowardBlob(), cowardBlobList,getValidAngle());
			}
		}
		private void spawnSackBlob(){
			if(sackBlobList.Count < _maxSackBlob){
				spawnOpponent(new SackBlob(null), sackBlobList,getValidAngle());
			}
		}
		/// <summary>
		/// Spawns at the given point instead of at an angle.
		/// </summary>
		private void spawnMitosis(float p_x, float p_y){
			if(mitosisList.Count < _maxMitosis){
				spawnOpponent(new MitosisBlob(null,666,666), mitosisList,p_x,p_y);
			}
		}
		private void spawnToxicShooter(){
			if(toxicShooterList.Count < _maxToxicShooter){
				spawnOpponent(new ToxicShooter(null), toxicShooterList,getValidAngle());
			}
		}
		private void spawnToxicBlob(){
			if(toxicBlobList.Count < _maxToxicBlob){
				spawnOpponent(new ToxicBlob(null), toxicBlobList,getValidAngle());
			}
		}
		private void spawnDart(){
			if(dartList.Count < _maxDart){
				spawnOpponent(new Dart(null), dartList,getValidAngle());
			}
		}
		private void spawnSuperShooter(){
			if(superShooterlList.Count < _maxSuperShooter){
				spawnOpponent(new SuperShooter(null), superShooterlList,getValidAngle());
			}
		}
		private void spawnCrystal(){
			if(crystalList.Count < _maxCrystal){
				spawnOpponent(new Crystal(null), crystalList,getValidAngle());
			}
		}
		private void spawnStickyBlob(){
			if(stickyBlobList.Count < _maxSticky){
				spawnOpponent(new StickyBlob(null), stickyBlobList,getValidAngle());
			}
		}
		
		/// <summary>
		/// Spawns three MitosisBlobs around the sack's position at offsets (+20,+10), (-20,+10) and
		/// (0,-20), each with its own pair of constructor values, without checking _maxMitosis.
		/// </summary>
		protected override void onSackDestroyed(OpponentShip p_opponentDestroyed)
		{
			spawnOpponent(new MitosisBlob(null,9,9), mitosisList,p_opponentDestroyed.x+20,p_opponentDestroyed.y+10);
			spawnOpponent(new MitosisBlob(null,-9,9), mitosisList,p_opponentDestroyed.x-20,p_opponentDestroyed.y+10);
			spawnOpponent(new MitosisBlob(null,0,-12), mitosisList,p_opponentDestroyed.x,p_opponentDestroyed.y-20);
		}
	}
}
