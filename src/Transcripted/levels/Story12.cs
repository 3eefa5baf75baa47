/*
 * Defines a puzzle-and-shooting level with timeLeft starting at 240, whose enemies spawn from
 * updateScripting on tick multiples and through a repeating four-phase cycle. The constructor
 * reads both difficulty settings into spawn caps and puzzle tuning. initShoot then builds the
 * per-type opponent lists, places three fixed obstacles and seeds ten big blobs. Each
 * updateScripting call spawns against those caps, drives the rail speed and suicide waves through
 * _currentPhase and _phaseCounter, and pops one-shot dialogs from completion ratio and remaining
 * time. loot turns destroyed enemies into DNA or pick-ups, and clear drops the lists, so initShoot
 * must run before updateScripting.
 */
using System.Collections.Generic;
using UnityEngine;
using Transcripted;
using Transcripted.bullets;
using Transcripted.ships;
using Transcripted.pickUps;
using Transcripted.puzzle;
using Transcripted.config;
using Transcripted.scripting;

namespace Transcripted.levels
{
	public class Story12 : LevelRoundDefense
	{
		/// <summary>
		/// Per-type opponent lists; initShoot registers each in _opponentGroups, and
		/// updateScripting compares its Count with the matching cap before spawning.
		/// </summary>
		private List<OpponentShip> bigBlobList;
		private List<OpponentShip> chasingBlobList;
		private List<OpponentShip> suicideList;
		private List<OpponentShip> stickyList1;
		private List<OpponentShip> stickyList2;
		/// <summary>
		/// Countdowns for the two sticky-blob slots; each moves only while its list is empty and is
		/// reset to 8 when a sticky spawns.
		/// </summary>
		private int _sticky1_coolDown;
		private int _sticky2_coolDown;
		
		public LootTable testLootTable = new LootTable(LootTableType.A);
		
		
		/// <summary>
		/// Caps come from shootDifficulty (chasing, big blob, sticky) and puzzleDifficulty
		/// (suicide); a setting outside EASY/MEDIUM/HARD matches no case and leaves them at 0.
		/// </summary>
		private int _maxChasing;
		private int _maxBigBlob;
		private int _maxSuicide;
		private int _maxSticky;
		
		/// <summary>
		/// _waveNum goes up by one each time the cycle wraps from phase 4 back to 1 and gates
		/// chasing-blob spawns; _phaseCounter counts updateScripting calls inside the current
		/// phase.
		/// </summary>
		private int _waveNum;
		private int _phaseCounter;
		private int _currentPhase;
		
		private int _phase1_duration;
		private int _phase2_duration;
		private int _phase3_duration;
		private int _phase4_duration;
		
		private bool dialog_1_ok;
		private bool dialog_2_ok;
		private bool dialog_3_ok;
		private bool dialog_4_ok;
		private bool dialog_5_ok;
		private bool dialog_6_ok;
		
		/// <summary>
		/// Set to true once the avatar is snared; nothing here sets it back.
		/// </summary>
		public bool hasWebCrossed;
		
		public Story12()
		{
			_levelRadius = 900;
			_baseViewSize= new Vector2(1800,1012);
			_lvlName = "Story12";
			isPuzzleActive = true;
			_path = new Path_Story12();
			_spaceBetween = _path.spaceBetween;
			_trainAcceleration = 0.5f;
			timeLeft = 240;
			
			// Across puzzle settings only unit completion (15/17/20) and the suicide cap differ;
			// color count, completion decrease and train speed are the same on each.
			DifficultySetting diff = Main.ROOT.currentAvatarConfSet.puzzleDifficulty;
			
			switch(diff)
			{
				case DifficultySetting.EASY: 
					_maxColorValue = 3;
					_completionDecrease = 0;
					_billeUnitCompletion = 15;
					_billeBonusCompletion = 0;
					_trainMaxSpeed = 1;
					
					_maxSuicide	 	= 10;
					break;
					
				case DifficultySetting.MEDIUM:	
					_maxColorValue 	= 3;
					_completionDecrease = 0;
					_billeUnitCompletion = 17;
					_billeBonusCompletion = 0;
					_trainMaxSpeed = 1;
					
					_maxSuicide	 	= 15;
					break;
					
				case DifficultySetting.HARD:	
					_maxColorValue = 3;
					_completionDecrease = 0;
					_billeUnitCompletion = 20;
					_billeBonusCompletion = 0;
					_trainMaxSpeed = 1;
					
					_maxSuicide	 = 15;
					break;
			}
			
			switch(Main.ROOT.currentAvatarConfSet.shootDifficulty)
			{
				case DifficultySetting.EASY: 	
					_maxChasing 	= 2;
					_maxBigBlob 	= 10;
					_maxSticky 		= 1;
					break;
					
				case DifficultySetting.MEDIUM:	
					_maxChasing 	= 3;
					_maxBigBlob	 	= 15;
					_maxSticky 		= 1;
					break;
				
				case DifficultySetting.HARD:	
					_maxChasing = 4;
					_maxBigBlob	 = 20;
					_maxSticky 	= 1;
					break;
			}
			
			_powerUpNumKills=new int[]{5,25,50};
			
			_hostilesDropRate = 0.8f;
			_noComboDropRate = 0;
			_noComboDropTable = LevelManager.TABLE_A;
			
			
			avatarStartPos = new Vector2(900,900);
			
			setLightMap("Lightmaps/Light_story3");
			
			_levelPlayList = SoundManager.chapter3PlayList;
			
			init();
			end_score_rewards = new int[]{4000,4000,4000,4000,7500};
		}
		
		protected override void initShoot(){
			base.initShoot();
			
			Main.ROOT.bg.setPrefab("DecorStory12");
			
			// Fresh lists are made on every initShoot call, so each run starts with empty groups.
			bigBlobList 		= new List<OpponentShip>();
			chasingBlobList 	= new List<OpponentShip>();
			suicideList 		= new List<OpponentShip>();
			stickyList1 		= new List<OpponentShip>();
			stickyList2 		= new List<OpponentShip>();
			
			_opponentGroups.Add(bigBlobList);
			_opponentGroups.Add(chasingBlobList);
			_opponentGroups.Add(suicideList);
			_opponentGroups.Add(stickyList1);			
			_opponentGroups.Add(stickyList2);			
			
			Obstacle o;
			
			o = spawnObstacle(new ObstacleLarge(), 300,300);
			o.rotation = -135;
			
			o = spawnObstacle(new ObstacleLarge(), 300,1500);
			o.rotation = -45;
			
			o = spawnObstacle(new ObstacleLarge(), 1750,900);
			o.rotation = 90;
			
			
			// The cycle starts at wave 1, phase 1 with counter 0; phase lengths count
			// updateScripting calls (traced in updateScripting).
			_waveNum = 1;
			_currentPhase = 1;
			_phaseCounter=0;
			_phase1_duration = 5;
			_phase2_duration = 5;
			_phase3_duration = 30;
			_phase4_duration = 20;
			_sticky1_coolDown = 8;
			_sticky2_coolDown = 8;
			// Seeds ten big blobs without checking _maxBigBlob; on EASY this already meets the cap
			// of 10, so the periodic spawner adds none until one dies.
			for(int i=0; i<10; i++)
			{
				spawnOpponent(new BigBlob(null), bigBlobList,getValidSpawnAngle());
			}
		}
			
		public override PickUp loot(OpponentShip p_opponentDestroyed)
		{
			base.loot(p_opponentDestroyed);
			
			// A destroyed Suicide always drops one DNA of its own color at its position and
			// returns before the power-up check and the drop roll.
			if(p_opponentDestroyed is Suicide)
			{
				DNA dna0 = dnaPool.create();
				
				DNA_Color color0 = (p_opponentDestroyed as Suicide).dna_color;
				
				dna0.init(p_opponentDestroyed.x,p_opponentDestroyed.y, color0,0,0);
				
				return null;
			}
			
			// When the base loot has flagged a power-up drop, no further drop is rolled.
			if(_isPowerUpLoot) return null;
			
			if(Random.value<hostilesDropRate)
			{
				// Of the kills that pass the drop roll, 5% give a TABLE_A pick-up and the rest
				// give DNA; with a drop rate of 0.8 that is 4% pick-ups and 76% DNA per kill.
				if(Random.value<0.05f)
					{
						PickUp drop = pickUpPool.create();
						drop.init(LevelManager.TABLE_A.draw(),p_opponentDestroyed.x,p_opponentDestroyed.y,0,0,true);
						
					}else
					{
						// Share of DNA that is white: all of it on EASY, 75% on MEDIUM, 50% on
						// HARD or any other setting.
						float whiteRate;
						switch(Main.ROOT.currentAvatarConfSet.puzzleDifficulty)
						{
							case DifficultySetting.EASY: 	whiteRate = 1; break;
							case DifficultySetting.MEDIUM:	whiteRate = 0.75f; break;
							case DifficultySetting.HARD:	whiteRate = 0.5f; break;
							default: whiteRate = 0.5f; break;
						}
						
						DNA dna = dnaPool.create();
						
						DNA_Color color;
						
						if(Random.value<whiteRate)
						{
							color = DNA_Color.WHITE;
						}else
						{				
							// Random.value lies in [0,1], so with _maxColorValue 3 the product is
							// at most 2.9997, truncates to 0..2, and +1 gives indexes 1..3; index
							// 0 is never drawn.
							color = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue((int)(Random.value*0.9999f*_maxColorValue)+1);
						}
						
						dna.init(p_opponentDestroyed.x,p_opponentDestroyed.y,color,0,0);
					}
				
			}
			
			// Drops are created through the pools, so the caller always receives null.
			return null;
		}
		
		/// <summary>
		/// Picks the marble color with the same 1.._maxColorValue index formula as loot, gives it
		/// no effect and counts it in spawnedBilleNum.
		/// </summary>
		public override DNA_Puzzle zumaSpawn(DNA_Color p_forbiddenColor, bool p_spawnedAtOrign){
			
			DNA_Color color = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue((int)(Random.value*0.9999f*_maxColorValue)+1);
			
			DNA_Puzzle b = billePool.create();
			
			b.init(color,DNA_Effect.NONE,0,0);
			spawnedBilleNum++;
			return b;
		}
		
		public override void update(){
			base.update();
			
			if(_avatar.isSnared)
			{
				hasWebCrossed = true;
			}
		}
		
		protected override void updateScripting(){
			base.updateScripting();
			
			// The float cast keeps the ratio fractional; each flag makes its dialog pop at most
			// once for this level object.
			if(dialog_2_ok==false && ((float)completion/LevelManager.completionTarget)>0.5f )
			{
				Main.ROOT.communicationManager.pop("Story11_2",1);
				dialog_2_ok = true;
			}
			
			if(dialog_3_ok==false && ((float)completion/LevelManager.completionTarget)>0.75f )
			{
				Main.ROOT.communicationManager.pop("Story11_3",1);
				dialog_3_ok = true;
			}
			
			// Both time dialogs can fire on the same call if timeLeft drops from above 60 to 30 or
			// below in one step.
			if(dialog_4_ok==false && timeLeft <= 60)
			{
				Main.ROOT.communicationManager.pop("Story11_4",1);
				dialog_4_ok = true;
			}
			
			if(dialog_5_ok==false && timeLeft <= 30)
			{
				Main.ROOT.communicationManager.pop("Story11_5",1);
				dialog_5_ok = true;
			}
			
			OpponentShip opp;
			
			// Even ticks add one big blob while the list is below _maxBigBlob.
			if(_timeTicksCount%2==0 && bigBlobList.Count < _maxBigBlob)
			{
				opp = spawnOpponent(new BigBlob(null), bigBlobList,getValidSpawnAngle());
			}
			
			// Sticky slot 1: while the list is empty, the cooldown counts 8 down to 0 over eight
			// calls, and the ninth call spawns a blob on a CrossLevelCurve path and re-arms at 8;
			// the countdown holds its value while a sticky is alive.
			if(stickyList1.Count == 0){
				if(_sticky1_coolDown == 0)
				{
					opp = spawnOpponent(new StickyBlob(null),stickyList1,getValidSpawnAngle());
					List<Action<OpponentShip>> action1 = new List<Action<OpponentShip>>();
					action1.Add(new CrossLevelCurve(-0.8f, -0.0023f, 1));
					opp.setActions(action1);
					_sticky1_coolDown = 8;
				}else{
					_sticky1_coolDown --;
				}
			}
			
			// A second sticky slot runs only on HARD shooting difficulty; its curve is picked at
			// random from two sets of values.
			if(Main.ROOT.currentAvatarConfSet.shootDifficulty == DifficultySetting.HARD && stickyList2.Count == 0){
				if(_sticky2_coolDown == 0)
				{
					opp = spawnOpponent(new StickyBlob(null),stickyList2,getValidSpawnAngle());
					List<Action<OpponentShip>> action2 = new List<Action<OpponentShip>>();
					if(Random.value>0.5f){
						action2.Add(new CrossLevelCurve(1.6f,  0.0005f,  1));
					}else{
						action2.Add(new CrossLevelCurve(-1.8f, 0.0005f,  1));
					}
					opp.setActions(action2);
					_sticky2_coolDown = 8;
				}else{
					_sticky2_coolDown --;
				}
			}
			
			// Chasing spawns rise with the wave: none in wave 1, one every 4th tick in wave 2, one
			// every 3rd in wave 3, two every 3rd from wave 4 on; the count is checked once before
			// the pair.
			if(_waveNum >= 4){
				if(_timeTicksCount%3==0 && chasingBlobList.Count<_maxChasing)
				{
					opp = spawnOpponent(new ChasingBlob(null), chasingBlobList,getValidSpawnAngle());
					opp = spawnOpponent(new ChasingBlob(null), chasingBlobList,getValidSpawnAngle());
				}
			}else if(_waveNum == 3){
				if(_timeTicksCount%3==0 && chasingBlobList.Count<_maxChasing)
				{
					opp = spawnOpponent(new ChasingBlob(null), chasingBlobList,getValidSpawnAngle());
				}
			}else if(_waveNum == 2){
				if(_timeTicksCount%4==0 && chasingBlobList.Count<_maxChasing)
				{
					opp = spawnOpponent(new ChasingBlob(null), chasingBlobList,getValidSpawnAngle());
				}
			}
			
			// _phaseCounter is incremented at the end of every call, including one that just reset
			// it, so the first phase 1 runs counters 0..6 and later phases start at 1. Phase 1
			// holds rail 0 at max speed 20, phase 2 (1..6) at 1, which phases 3 and 4 keep. Phase
			// 3 (1..30) spawns suicides while the counter is below 30, and phase 4 (1..21) is a
			// gap before _waveNum increments.
			if(_currentPhase == 1){
				_rails_array[0].setMaxSpeed(20);
				if(_phaseCounter>_phase1_duration){
					_currentPhase = 2;
					_phaseCounter = 0;
				}
			}else if(_currentPhase == 2){
				_rails_array[0].setMaxSpeed(1);
				if(_phaseCounter>_phase2_duration){
					_currentPhase = 3;
					_phaseCounter = 0;
				}
			}else if(_currentPhase == 3){
				if(_phaseCounter<_phase3_duration){
					// Each suicide gets a random puzzle color (index 1.._maxColorValue) and an
					// angle from 160 to 199, an arc getValidSpawnAngle never returns.
					if(_timeTicksCount%3==0 && suicideList.Count<_maxSuicide){
						DNA_Color color = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue((int)(Random.value*0.9999f*_maxColorValue)+1);
						opp = spawnOpponent(new Suicide(color, null),suicideList, Random.Range(160,200));
					}
				}else{
					_currentPhase = 4;
					_phaseCounter = 0;
				}
			}else if(_currentPhase == 4){
				if(_phaseCounter>_phase4_duration){
					_currentPhase = 1;
					_phaseCounter = 0;
					_waveNum ++;
				}
			}
			
			// Every 60th tick adds one sat mob.
			if(_timeTicksCount % 60 == 0)
			{
				spawnSatMob(getValidSpawnAngle());
			}
			_phaseCounter ++;
		}
		
		
		
		/// <summary>
		/// Picks one of two arcs with equal chance, 260..329 or 30..99, because Unity's integer
		/// Random.Range excludes its maximum.
		/// </summary>
		private int getValidSpawnAngle(){
			int spawnAngle;
			if(Random.value>0.5f){
				spawnAngle = Random.Range(260,330);
			}else{
				spawnAngle = Random.Range(30,100);
			}
			return spawnAngle;
		}
		
		/// <summary>
		/// After this the lists are null, so updateScripting must not run again until initShoot
		/// recreates them.
		/// </summary>
		public override void clear(){
			base.clear();
			
			bigBlobList 	= null;
			chasingBlobList	= null;
			suicideList 	= null;
			stickyList1 	= null;
			stickyList2 	= null;
		}
		
	}
}
