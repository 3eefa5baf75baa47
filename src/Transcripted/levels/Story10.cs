/*
 * Runs a story level built around a central nerve center fed by four axones. The player captures
 * four hack zones, one between the centre and each axone, and while all four are held the level's
 * completion climbs each scripting tick. The constructor picks enemy caps and the hacker cooldown
 * from the avatar's puzzle and shoot difficulty, and initShoot places the props and creates the
 * opponent lists. Each frame, update recounts controlledHackZones, and updateScripting reads that
 * count to pop goals and dialogs, spawn enemies, add completion and move levelState through four
 * stages. After a win, update keeps spawning arc effects and updateEndScripting ends the round a
 * few ticks later.
 */
using UnityEngine;
using System.Collections.Generic;
using ZentaLix.Display;

using Transcripted.config;
using Transcripted.ships;
using Transcripted.puzzle;
using Transcripted.scripting;
using Transcripted.fxs;
using Transcripted.pickUps;
using Transcripted.gui;

namespace Transcripted.levels
{
	public class Story10 : LevelRound
	{
		
		/// <summary>
		/// Stage of the fight, advanced in updateScripting when completion passes 12.5%, 50% and
		/// 75% of LevelManager.completionTarget; each step gives the nerve center a new shoot
		/// pattern.
		/// </summary>
		private enum NerveCenterState
		{
			STAGE0,
			STAGE1,
			STAGE2,
			STAGE3
		}

		
		// OpponentGroups
		private List<OpponentShip> cowardList; 
		/// <summary>
		/// Created in initShoot and registered in _opponentGroups; each Count is compared with its
		/// _max cap before a spawn.
		/// </summary>
		private List<OpponentShip> chasingBlobList; 
		private List<OpponentShip> hackerList;
		
		// max
		private int _maxSackBlob;
		/// <summary>
		/// Caps on live opponents per list: _maxChasing and _maxCoward come from shoot difficulty,
		/// _maxHacker from puzzle difficulty.
		/// </summary>
		private int _maxChasing;
		private int _maxCoward;
		private int _maxHacker;
		/// <summary>
		/// Used as a modulus on _timeTicksCount, so at 7 on HARD a hacker spawn check passes on
		/// ticks 7, 14, 21 and so on.
		/// </summary>
		private int _hackerCoolDown;
		
		
		
		// stage vars
		private int finalExplosionDelay = 10;
		
		// level props
		private Axone axone_T;
		/// <summary>
		/// Axones sit on the four sides of the nerve center; each is lit only while the hack zone
		/// on its side is held by the avatar.
		/// </summary>
		private Axone axone_B;
		private Axone axone_L;
		private Axone axone_R;
		private HackZone hz_T;
		private HackZone hz_B;
		private HackZone hz_L;
		private HackZone hz_R;
		/// <summary>
		/// Recounted from zero every frame in update; the value 4 means every zone is held, which
		/// drives completion, goals, sparks and dialog 2.
		/// </summary>
		private int controlledHackZones;
		private NerveCenter nerveCenter;
		private NerveCenterState levelState;
		
		// dialog stuff
		private bool dialog_1_ok;
		/// <summary>
		/// Dialogs 1 and 2 pop only while their flag is false, and they set it when they do so they
		/// fire once.
		/// </summary>
		private bool dialog_2_ok;
		private bool dialog_3_ok;
		private bool dialog_4_ok;
		private bool dialog_5_ok;
		private bool dialog_6_ok;
		
		public LootTable testLootTable = new LootTable(LootTableType.A);
		
		public Story10()
		{
			
			_levelRadius = 900;
			_baseViewSize = new Vector2(1800,1012);
			_lvlName = "Story10";
			isPuzzleActive = false;
			isLevelTimed = false;
			DifficultySetting difficulty = Main.ROOT.currentAvatarConfSet.puzzleDifficulty;

			// Puzzle difficulty sets the hacker cap and cooldown, while _billeUnitCompletion is 10
			// on all three settings; any other value leaves these fields at zero.
			switch (difficulty)
			{
				case DifficultySetting.EASY :
					_billeUnitCompletion = 10;
					_maxHacker = 1;
					_hackerCoolDown = 10;
				break;
				
				case DifficultySetting.MEDIUM :
					_billeUnitCompletion = 10;
					_maxHacker = 2; 
					_hackerCoolDown = 9;
				break;
				
				case DifficultySetting.HARD :
					_billeUnitCompletion = 10;
					_maxHacker = 4;
					_hackerCoolDown = 7;
				break;
			}
			
			// Shoot difficulty sets the chasing and coward caps; only HARD allows a coward blob.
			switch(Main.ROOT.currentAvatarConfSet.shootDifficulty)
			{
				case DifficultySetting.EASY :
					_maxChasing = 4;
					_maxCoward = 0;
				break;
				
				case DifficultySetting.MEDIUM :
					_maxChasing = 6;
					_maxCoward = 0;
				break;
			
				case DifficultySetting.HARD :
					_maxChasing = 8;
					_maxCoward = 1;
				break;
			}
			
			_powerUpNumKills = new int[]{1, 5, 25, 50};
			_hostilesDropRate = .9f;
			_noComboDropRate = 0;
			_noComboDropTable = LevelManager.TABLE_A;
			avatarStartPos = new Vector2(1200, 900);
			setLightMap("Lightmaps/Light_story3");
			_levelPlayList = SoundManager.boss2PlayList; 
			
			init();
			end_score_rewards = new int[] {7500,7500,7500,7500,10000};
		}
		
		protected override void initShoot()
		{
			base.initShoot();

			Main.ROOT.bg.setPrefab("DecorStory10");
			
			// The lists are built fresh on each initShoot and added to _opponentGroups in this
			// order; clear() drops them again.
			chasingBlobList  = new List<OpponentShip>();
			cowardList = new List<OpponentShip>();
			hackerList = new List<OpponentShip>();
			
			_opponentGroups.Add(chasingBlobList);
			_opponentGroups.Add(cowardList);
			_opponentGroups.Add(hackerList);
			
			// level props
			axone_B = addPrefab<Transcripted.ships.Axone>();
			// Axones go on the four sides of (900,900), rotated 0, 90, -90 and 180 degrees for
			// bottom, right, left and top.
			axone_B.x = 900;
			axone_B.y = 1510;

			axone_R = addPrefab<Transcripted.ships.Axone>();
			axone_R.x = 1660;
			axone_R.y = 900;
			axone_R.setRotation(90);
			
			axone_L = addPrefab<Transcripted.ships.Axone>();
			axone_L.x = 140;
			axone_L.y = 900;
			axone_L.setRotation(-90);

			axone_T = addPrefab<Transcripted.ships.Axone>();
			axone_T.x = 900;
			axone_T.y = 290;
			axone_T.setRotation(180);
			
			nerveCenter = addPrefab<Transcripted.ships.NerveCenter>();
			nerveCenter.x = 900;
			nerveCenter.y = 900;			
			
			// Each hack zone lies on the line from the centre to one axone, e.g. the top zone at
			// y=520 between the nerve center at y=900 and the top axone at y=290.
			hz_T = spawnHackZone(new HackZone(150,1,2,.25f), 900,520);
			hz_B = spawnHackZone(new HackZone(150,1,2,.25f), 900,1280);
			hz_L = spawnHackZone(new HackZone(150,1,2,.25f), 350,900);
			hz_R = spawnHackZone(new HackZone(150,1,2,.25f), 1450,900);
			// These resets let a new round start at STAGE0 with no zones counted and no dialog
			// shown.
			controlledHackZones = 0;
			
			dialog_1_ok = false;
			dialog_2_ok = false;
			dialog_3_ok = false;
			dialog_4_ok = false;
			dialog_5_ok = false;
			dialog_6_ok = false;
			
			levelState = NerveCenterState.STAGE0;
			
		}
		
		
		/// <summary>
		/// Drops come straight from the pickup and DNA pools, so the method returns null in every
		/// case; when the base call marks a power-up loot, nothing else drops.
		/// </summary>
		public override PickUp loot(OpponentShip p_opponentDestroyed)
		{
			base.loot(p_opponentDestroyed);
			if(_isPowerUpLoot){
				return null;
			}
			
			// A drop happens with the hostilesDropRate chance; 5% of those are a pickup drawn from
			// TABLE_A and the rest are DNA.
			if(Random.value < hostilesDropRate)
			{
				// 5% des loots sont encore des weapons / boosters
				if(Random.value < .05f){
					PickUp pickUp = pickUpPool.create();
					pickUp.init(LevelManager.TABLE_A.draw(),p_opponentDestroyed.x,p_opponentDestroyed.y,0,0,true);
				}else{
					DNA dna = dnaPool.create();
					// The index is (int)(Random.value * _maxColorValue * .9999) + 1, so with
					// _maxColorValue 4 it spans 1 to 4: slot 0 is never picked, and the .9999
					// keeps a Random.value of 1 from reaching 5.
					DNA_Color dna_color = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue((int) ((Random.value*_maxColorValue * .9999f) + 1));
					dna.init(p_opponentDestroyed.x, p_opponentDestroyed.y, dna_color, 0, 0);
				}
			}
			
			return null;
		}
		
		
		// -- update
		public override void update()
		{
			base.update();
			
			// Each branch below adds one for a zone the avatar holds, lights that axone and, with
			// a 25% chance per frame, emits a neuro light effect jittered up to 40 units along the
			// axone.
			controlledHackZones = 0;
			
			if(hz_B.isControlledBy == HackZoneState.AVATAR)
			{	
				controlledHackZones++;
				axone_B.setLight(true);
				if(Random.value > .75f)
				{
					FX_OneFrame fx = fxOneFramePool.create();
					fx.init("MCE_neuroLight",axone_B.x + Random.value * 80 - 40,axone_B.y,1,1,180,(Random.value*2-1),-6, 3,0,1,1,1,0,0,Random.value*.5f+.25f,0);
					fx.z = axone_B.z + .1f;
				}
			}else
			{
				axone_B.setLight(false);
			}
			
			if(hz_L.isControlledBy == HackZoneState.AVATAR)
			{	controlledHackZones++;
				axone_L.setLight(true);
				if(Random.value > .75f)
				{
					FX_OneFrame fx = fxOneFramePool.create();
					fx.init("MCE_neuroLight",axone_L.x,axone_L.y + Random.value * 80 - 40,1,1,180,6,(Random.value*2-1), 4,0,1,1,1,0,0,Random.value*.5f+.25f,0);
					fx.z = axone_B.z + .1f;
				}
			}else
			{
				axone_L.setLight(false);
			}
			
			if(hz_R.isControlledBy == HackZoneState.AVATAR)
			{
				controlledHackZones++;
				axone_R.setLight(true);
				if(Random.value > .75f)
				{
					FX_OneFrame fx = fxOneFramePool.create();
					fx.init("MCE_neuroLight",axone_R.x,axone_R.y + Random.value * 80 - 40,1,1,180,-6,(Random.value*2-1), 4,0,1,1,1,0,0,Random.value*.5f+.25f,0);
					fx.z = axone_B.z + .1f;
				}
			}else
			{
				axone_R.setLight(false);
			}
			
			if(hz_T.isControlledBy == HackZoneState.AVATAR)
			{	
				controlledHackZones++;
				axone_T.setLight(true);
				if(Random.value > .75f)
				{
					FX_OneFrame fx = fxOneFramePool.create();
					fx.init("MCE_neuroLight",axone_T.x + Random.value * 80 - 40,axone_T.y,1,1,180,(Random.value*2-1),6, 3,0,1,1,1,0,0,Random.value*.5f+.25f,0);
					fx.z = axone_B.z + .1f;
				}
			}else
			{
				axone_T.setLight(false);
			}
			
			// The nerve center gets the full 0 to 4 count only after all four zones are checked.
			nerveCenter.setActivationLevel(controlledHackZones);
			
			 
			 
			// sparks
			if(levelState == NerveCenterState.STAGE0 && controlledHackZones == 4)
			{
				if(completion/LevelManager.completionTarget > .025f)
				{
					float pChance = (completion/LevelManager.completionTarget - .025f) * 10;
					if(Random.value < pChance)
					{
						FX fx = Main.ROOT.levelManager.fxPool.create();
						// Particles start 125 to 250 units from the center at a random angle, with
						// vx, vy pointing back at it; the same angle in degrees becomes their
						// rotation.
						float distance = (Random.value * .5f + .5f) * 250;
						float angle = Random.value * Mathf.PI * 2;
						float x = nerveCenter.x + Mathf.Cos(angle) * distance;
						float y = nerveCenter.y - Mathf.Sin(angle) * distance;
						// step runs from 1 to 10 and sets the starting frame; the divisor 21 -
						// step runs from 20 to 11, e.g. distance 200 with step 10 gives about
						// 18.2.
						int step = (int)(Random.value * .9999f * 10) + 1;
						float vx = nerveCenter.x - x;
						float vy = nerveCenter.y - y;
						fx.init("FX_ChargeParticle",x,y,vx,vy,distance / (21 - step),1);
						fx.z = Main.fxAdditiveDepth;
						fx.gotoAndPlay(step);
						fx.rotation = angle /Mathf.PI * 180;
						
					}
				}
			}
			
			
			// Lance les petits explosions si gagnées
			if(_isWon)
			{
				// The counter starts at 10; after each pair of arcs it is reset to
				// (int)(Random.value * 6) + 1, which is 1 to 6 frames, or 7 only when Random.value
				// returns exactly 1.
				if(finalExplosionDelay <= 0)
				{
					
					float angle = Random.value * Mathf.PI * 2;
					// Arcs land 50 to 100 units from a point shifted +10 on both axes from the
					// nerve center.
					float distance = Random.value * 50 + 50;

					float arcX = nerveCenter.x + 10 + (float)System.Math.Cos((double)angle) * distance;
					float arcY = nerveCenter.y + 10 - (float)System.Math.Sin((double)angle) * distance;
					
					FX_OneFrame arc = Main.ROOT.fxOneFramePool.create();
					// Random.Range with int arguments excludes its upper bound, so the asset
					// suffix is 1 to 7.
					int rand = (Random.Range(1,8));
					arc.init("FX_BigArc"+rand.ToString(), arcX, arcY, 1, 1, 4, 0, 0, 0, angle/(float)3.14*180 - 90, 1, 1,1, 0,0,1,0);
					
					arc = Main.ROOT.fxOneFramePool.create();
					rand = (Random.Range(1,8));
					arc.init("FX_BigArc"+rand.ToString(), arcX , arcY, 4, 1, 5, 0, 0, 0, angle/(float)3.14*180-90, 1, 1, 1,0,0,1,0);
					
					
					finalExplosionDelay = (int)(Random.value * 6) + 1;
					
				}
				else
				{
					finalExplosionDelay--;
				}
			}			
			
		}
		
		// -- on Win
		public override void win()
		{
			// The win shakes the screen, plays the death sound and puts two blue flares on the
			// nerve center, then gives the nerve center a list holding only a Wait_Prefab(300).
			base.win();
			Main.ROOT.soundManager.playBoss2Death();
			Main.ROOT.startScreenShake(6,1,1,120);
			
			FX_OneFrame fx = Main.ROOT.fxOneFramePool.create();
			fx.init("MCE_HugeFlare", nerveCenter.x, nerveCenter.y,5,1,40, 0, 0, 0, 0, 1,4,2.0f,0,0,1,0);
			fx.color = new Color(.2f,.2f,1);
			
			fx = Main.ROOT.fxOneFramePool.create();
			fx.init("MCE_HugeFlare", nerveCenter.x, nerveCenter.y,40,1,40, 0, 0, 0, 0, 1,3,2.0f,0,0,1,0);
			fx.color = new Color(.2f,.2f,1);
			
			List<Action<PrefabEntity>> actions = new List<Action<PrefabEntity>>();
			actions.Add(new Wait_Prefab(300));
			nerveCenter.setActions(actions);
			
		}
		
		// -- end
		protected override void updateEndScripting()
		{
			// On tick 3 the loss or win popup and sound play. From tick 6 on, the loss branch
			// stops play and calls GameOver, and the win branch shows the menu overlay and fades
			// to the score screen.
			_timeTicksCount++;
			
			if(!_isWon)
			{
				if(_timeTicksCount == 3)
				{
					PopUpManager.instance.popMessage("POPUP_MESSAGE_SAMPLE_FAILED",60);
					Main.ROOT.soundManager.playPopUpLoss();
				}
				
				if(_timeTicksCount >= 6){
					isPlaying = false;
					_lvlTimer.stop();
					Main.ROOT.GameOver();
				}
			}
			else
			{
				if(_timeTicksCount == 3)
				{
					PopUpManager.instance.popMessage("POPUP_MESSAGE_SAMPLE_COMPLETE",60);
					Main.ROOT.soundManager.playPopUpWin();
				}
				
				if(_timeTicksCount >= 6)
				{
					Main.ROOT.menuOverlay.go.active = true;
					FadeManager.StartFade(new Color(0,0,0,.7f), 1, FadeManager.TARGET_GAME, new SimpleDelegate(Main.ROOT.ScreenScore));
					_lvlTimer.stop();
				}
			}
		}
		
		/// <summary>
		/// Callbacks for GoalManager: the hack goal is met once all four zones are held.
		/// </summary>
		protected bool checkGoalHack()
		{
			bool ret = controlledHackZones == 4;
			return ret;
		}
		
		/// <summary>
		/// This flag and isPoppedGoalProtec alternate, so each goal pops once per switch between
		/// fewer than four zones and all four.
		/// </summary>
		protected bool isPoppedGoalHack;
		
		/// <summary>
		/// The protect goal is met as soon as fewer than four zones are held.
		/// </summary>
		protected bool checkGoalProtec()
		{
			return (controlledHackZones < 4);
		}
		
		protected bool isPoppedGoalProtec;
		
		// -- Update Scripting 
		protected override void updateScripting()
		{
			base.updateScripting();
			
			// With fewer than four zones held, the hack goal pops first. Taking all four pops the
			// protect goal and clears the hack flag, so losing a zone pops the hack goal again.
			if(controlledHackZones < 4 && !isPoppedGoalHack)
			{
				GoalManager.instance.popGoal("GOAL_HACK_CONNECTION", checkGoalHack);
				isPoppedGoalHack = true;
				isPoppedGoalProtec = false;
			}else if(controlledHackZones == 4 && !isPoppedGoalProtec)
			{
				GoalManager.instance.popGoal("GOAL_PROTECT_CONNECTION", checkGoalProtec);
				isPoppedGoalProtec = true;
				isPoppedGoalHack = false;
			}
			
			// On tick 2 focus zones mark all four hack zones once.
			if(_timeTicksCount == 2)
			{
				spawnFocusZoneOn(new FocusZone(),hz_B,280,200,true);
				spawnFocusZoneOn(new FocusZone(),hz_T,280,200,true);
				spawnFocusZoneOn(new FocusZone(),hz_L,280,200,true);
				spawnFocusZoneOn(new FocusZone(),hz_R,280,200,true);
			}
			
			// starts dialog 1
			if(!dialog_1_ok && hackerList.Count > 0)
			{
				Main.ROOT.communicationManager.pop("Story10_1",1);
				dialog_1_ok = true;
				
				// set the focuszone on every hacker
				for(int i = 0; i < hackerList.Count; i++)
				{
					OpponentShip os = hackerList[i];
					spawnFocusZoneOn(new FocusZone(),os,200,150,false);
				}
				
			}
			
			// starts dialog 2
			if(!dialog_2_ok && controlledHackZones == 4)
			{
				Main.ROOT.communicationManager.pop("Story10_2",1);
				dialog_2_ok = true;
				spawnFocusZoneOn(new FocusZone(),hz_B,280,100,true);
				spawnFocusZoneOn(new FocusZone(),hz_T,280,100,true);
				spawnFocusZoneOn(new FocusZone(),hz_L,280,100,true);
				spawnFocusZoneOn(new FocusZone(),hz_R,280,100,true);
			}

			
			// Chasing blobs can spawn every 4 ticks and coward blobs every 6, each at a random
			// integer angle and only while its list is under its cap.
			if(_timeTicksCount % 4 == 0 && chasingBlobList.Count < _maxChasing)
			{
				spawnOpponent(new ChasingBlob(), chasingBlobList, Random.Range(0,360));
			}
			
			if(_timeTicksCount % 6 == 0 && cowardList.Count < _maxCoward)
			{
				spawnOpponent(new CowardBlob(), cowardList, Random.Range(0,360));
			}
			
			// Incrémente la complétion
			if(controlledHackZones == 4)
			{
				if(completion == 70) Main.ROOT.soundManager.playBoss2Charge();
				completion += _billeUnitCompletion;
			}
			
			// Progression d'état
			if(levelState == NerveCenterState.STAGE0)
			{
				// Spawn dys hackeurs
				if(_timeTicksCount % _hackerCoolDown == 0 && controlledHackZones >= 2 && hackerList.Count < _maxHacker)
				{
					spawnHacker();
				}
			}
			else if(levelState == NerveCenterState.STAGE1)
			{
				if(_timeTicksCount % _hackerCoolDown == 0 && controlledHackZones >= 2 && hackerList.Count < _maxHacker)
				{
					spawnHacker();
				}
			}
			else if(levelState == NerveCenterState.STAGE2)
			{
				if(_timeTicksCount % _hackerCoolDown == 0 && controlledHackZones >= 2 && hackerList.Count < _maxHacker)
				{
					spawnHacker();
				}
			}
			else if(levelState == NerveCenterState.STAGE3)
			{
				if(_timeTicksCount % _hackerCoolDown == 0 && controlledHackZones >= 2 && hackerList.Count < _maxHacker)
				{
					spawnHacker();
				}
			}
			
			// State Manager
			if(levelState == NerveCenterState.STAGE0)
			{
				if(completion/LevelManager.completionTarget > .125f)
				{
					levelState = NerveCenterState.STAGE1;
					nerveCenter.setShootPattern_1();
					Main.ROOT.communicationManager.pop("Story10_3",1);
					dialog_3_ok = true;
				}
			}
			else if(levelState == NerveCenterState.STAGE1)
			{
				if(completion/LevelManager.completionTarget > .5f)
				{
					levelState = NerveCenterState.STAGE2;
					nerveCenter.setShootPattern_2();
					// Entering STAGE2 or STAGE3 resets all four hack zones, fires a light wave and
					// puts focus zones back on the hack zones.
					hz_B.reset();
					hz_L.reset();
					hz_R.reset();
					hz_T.reset();
					nerveCenter.launchLightWave(0);
					Main.ROOT.soundManager.playPowerDown();
					Main.ROOT.communicationManager.pop("Story10_4",1);
					spawnFocusZoneOn(new FocusZone(),hz_B,280,100,true);
					spawnFocusZoneOn(new FocusZone(),hz_T,280,100,true);
					spawnFocusZoneOn(new FocusZone(),hz_L,280,100,true);
					spawnFocusZoneOn(new FocusZone(),hz_R,280,100,true);
					dialog_5_ok = true;
				}
			}
			else if(levelState == NerveCenterState.STAGE2)
			{
				if(completion/LevelManager.completionTarget > .75f)
				{
					levelState = NerveCenterState.STAGE3;
					nerveCenter.setShootPattern_3();
					hz_B.reset();
					hz_L.reset();
					hz_R.reset();
					hz_T.reset();
					nerveCenter.launchLightWave(0);
					Main.ROOT.soundManager.playPowerDown();
					Main.ROOT.communicationManager.pop("Story10_5",1);
					spawnFocusZoneOn(new FocusZone(),hz_B,280,100,true);
					spawnFocusZoneOn(new FocusZone(),hz_T,280,100,true);
					spawnFocusZoneOn(new FocusZone(),hz_L,280,100,true);
					spawnFocusZoneOn(new FocusZone(),hz_R,280,100,true);
					dialog_6_ok = true;
				}
			}
		}
		
		
		private void spawnHacker()
		{
			// Random.Range(0,4) gives 0 to 3, so hackers spawn at 45, 135, 225 or 315 degrees.
			int angle = Random.Range(0,4) * 90 + 45;
			spawnOpponent(new HackerBlob(), hackerList, angle);
		}
		
		public override void clear()
		{
			// initShoot builds the lists and the axone again, so it must run before update or
			// updateScripting use them after a clear.
			base.clear();
			
			chasingBlobList = null;
			cowardList = null;
			hackerList = null;
			
			axone_B = null;
		}
	}
}
