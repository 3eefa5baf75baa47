/*
 * Runs the Story7 level, which combines shooting with a rail puzzle. The constructor sets the
 * puzzle and spawn limits from the two difficulty settings, and then calls init. initShoot places
 * the obstacles, the first blobs and two switches. After that, updateScripting spawns enemies on
 * tick schedules, and update slows the first rail for a while each time a switch is switched on.
 * loot turns destroyed enemies into pickups or coloured DNA, and zumaSpawnEffect marks some
 * spawned DNA with a completion effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Transcripted.config;
using Transcripted.ships;
using UnityEngine;
using Transcripted.scripting;
using ZentaLix.DataS;
using ZentaLix.Display;
using Transcripted.gui;
using Transcripted.puzzle;
using Transcripted.pickUps;

namespace Transcripted.levels
{
	public class Story7 : LevelRound
	{
		/// <summary>
		/// The four opponent lists are registered in _opponentGroups by initShoot, and their counts
		/// set the spawn caps in updateScripting.
		/// </summary>
		private List<OpponentShip> bigBlobList;
		private List<OpponentShip> oneEyeBlobList;
		private List<OpponentShip> chasingBlobList;
		
		private int _maxOneEye;
		private int _maxBigBlob;
		private int _maxChasing;
		
		
		private List<OpponentShip> switchList;	
		private Switch _switch1;
		private Switch _switch2;
		
		/// <summary>
		/// Switch states seen on the last update, so that update reacts only when a switch changes
		/// from off to on.
		/// </summary>
		private bool _previousState_switch1;
		private bool _previousState_switch2;
		
		private int _slowedDuration;
		private int _switchInhibDuration;
		private int _slowedTrainSpeed;
		private int _fastTrainSpeed;
		
		/// <summary>
		/// Updates left with the first rail slowed; each new switch activation resets it to
		/// _slowedDuration.
		/// </summary>
		private int _slowedCounter;
		
		public LootTable testLootTable = new LootTable(LootTableType.A);
		
		private bool dialog_1_ok;
		private bool switches_used;
		
		public Story7 ()
		{
			this._levelRadius = 800f;
			this._baseViewSize = new Vector2(1600, 900);

			this._lvlName = "Story7";
			
			this.isPuzzleActive = true;
			this.isLevelTimed = false;
			
			this._path = new Path_Story7();
			this._spaceBetween = this._path.spaceBetween;
			
			_trainAcceleration = 0.5f;
			
			// A difficulty value not listed here leaves every one of these fields at 0.
			switch(Main.ROOT.currentAvatarConfSet.puzzleDifficulty)
			{
			case DifficultySetting.EASY :
				this._switchInhibDuration = 150;
				this._slowedDuration = 300;
				this._fastTrainSpeed = 15;
				this._slowedTrainSpeed = 2;
				this._maxColorValue = 4;
				this._completionDecrease = 0;
				this._billeUnitCompletion = 15;
				this._billeBonusCompletion = 80;
				break;
			case DifficultySetting.MEDIUM :
				this._switchInhibDuration = 300;
				this._slowedDuration = 300;
				this._fastTrainSpeed = 20;
				this._slowedTrainSpeed = 3;
				this._maxColorValue = 4;
				this._completionDecrease = 0.025f;
				this._billeUnitCompletion = 12;
				this._billeBonusCompletion = 70;
				break;
			case DifficultySetting.HARD :
				this._switchInhibDuration = 400;
				this._slowedDuration = 300;
				this._fastTrainSpeed = 30;
				this._slowedTrainSpeed = 3;
				this._maxColorValue = 4;
				this._completionDecrease = 0.05f;
				this._billeUnitCompletion = 12;
				this._billeBonusCompletion = 70;
				break;
			}
			
			// Set after the switch so the starting top speed matches the fast speed of the chosen
			// difficulty.
			this._trainMaxSpeed = this._fastTrainSpeed;
			
			this._previousState_switch1 = false;
			this._previousState_switch2 = false;
			
			switch(Main.ROOT.currentAvatarConfSet.shootDifficulty)
			{
			case DifficultySetting.EASY :
				this._maxOneEye = 2;
				this._maxBigBlob = 20;
				this._maxChasing = 2;
				break;
			case DifficultySetting.MEDIUM :
				this._maxOneEye= 3;
				this._maxBigBlob = 30;
				this._maxChasing = 4;
				break;
			case DifficultySetting.HARD :
				this._maxOneEye= 6;
				this._maxBigBlob = 50;
				this._maxChasing = 8;
				break;
			}
			
			
			this._powerUpNumKills = new int[]{ 5, 25, 50 };
			
			this._hostilesDropRate = 0.95f;
			this._noComboDropRate = 0f;
			this._noComboDropTable = LevelManager.TABLE_A;
			
			this.avatarStartPos = new Vector2(700, 400);
			
			this.setLightMap ("Lightmaps/Light_story7");
			
			this._levelPlayList = SoundManager.chapter2PlayList2;
			
			// end_score_rewards is assigned after init returns.
			this.init();
			
			this.end_score_rewards = new int[5]{ 2500, 2500, 2500, 2500, 4000};
			
		}
		
		
		protected override void initShoot ()
		{
			base.initShoot ();
			
			Main.ROOT.bg.setPrefab("DecorStory7");
			
			this.bigBlobList = new List<OpponentShip>();
			this.chasingBlobList = new List<OpponentShip>();
			this.oneEyeBlobList = new List<OpponentShip>();
			
			this.switchList = new List<OpponentShip>();
			
			// The switch list is registered too, so the switches take part in opponent handling.
			this._opponentGroups.Add(this.bigBlobList);
			this._opponentGroups.Add(this.chasingBlobList);
			this._opponentGroups.Add(this.oneEyeBlobList);
			this._opponentGroups.Add(this.switchList);
			
			
			this.spawnObstacle(new ObstacleSquare1(), 550, 1200);
			this.spawnObstacle(new ObstacleSquare1(), 1050, 300);
			
			this.spawnOpponent(new BigBlob(), this.bigBlobList, UnityEngine.Random.Range(0,360));
			this.spawnOpponent(new BigBlob(), this.bigBlobList, UnityEngine.Random.Range(0,360));
			this.spawnOpponent(new BigBlob(), this.bigBlobList, UnityEngine.Random.Range(0,360));
			this.spawnOpponent(new BigBlob(), this.bigBlobList, UnityEngine.Random.Range(0,360));
			this.spawnOpponent(new BigBlob(), this.bigBlobList, UnityEngine.Random.Range(0,360));
			
			// Both switches get the inhibit duration of the puzzle difficulty and face opposite
			// ways, one at 90 and one at -90.
			this._switch1 = this.spawnOpponent(new Switch(this._switchInhibDuration), this.switchList, 725, 1200) as Switch;
			this._switch1.rotation = 90;
			this._switch2 = this.spawnOpponent(new Switch(this._switchInhibDuration), this.switchList, 875, 300) as Switch;
			this._switch2.rotation = -90;
		}
		
		public override pickUps.PickUp loot (OpponentShip p_opponentDestroyed)
		{
			base.loot (p_opponentDestroyed);
			// add drop
			if(this._isPowerUpLoot)return null;
			
			if(UnityEngine.Random.value < this.hostilesDropRate)
			{
				// decide if we spawn bille
				if(UnityEngine.Random.value < 0.05f)
				{
					pickUps.PickUp pu = this.pickUpPool.create();
					pu.init(LevelManager.TABLE_A.draw(), p_opponentDestroyed.x, p_opponentDestroyed.y, 0, 0, true);
				}
				else
				{
					// spawn bille
					pickUps.DNA bille = this.dnaPool.create();
					// Picks a colour from array index 1 to _maxColorValue and never index 0. With
					// _maxColorValue 4 and Random.value 0.5, 0.5 * 0.9999 * 4 = 1.9998 truncates
					// to 1, and adding 1 gives index 2. The 0.9999 factor keeps a Random.value of
					// exactly 1 from reaching index 5.
					DNA_Color color = (DNA_Color)(DNA_Puzzle.DNA_Color_Array.GetValue((int)(UnityEngine.Random.value* 0.9999f * this._maxColorValue) + 1));
					bille.init(p_opponentDestroyed.x, p_opponentDestroyed.y, color);
				}
			}
			// The pickups are created in the pools above, so nothing is returned.
			return null;
		}
		
		public override DNA_Effect zumaSpawnEffect ()
		{
			// DNA spawned in the first five ticks never carries an effect.
			if(this._timeTicksCount < 5)
				return DNA_Effect.NONE;
			switch(Main.ROOT.currentAvatarConfSet.puzzleDifficulty)
			{
			case(DifficultySetting.EASY):
				// When the count is a multiple of the step, the DNA carries COMPLETION: 0, 25, 50
				// and so on on EASY. A count of 0 also matches.
				if(this.spawnedBilleNum%25 == 0)
				{
					return DNA_Effect.COMPLETION;
				}
				return DNA_Effect.NONE;
			case(DifficultySetting.MEDIUM):
				if(this.spawnedBilleNum%30 == 0)
				{
					return DNA_Effect.COMPLETION;
				}
				return DNA_Effect.NONE;
			case(DifficultySetting.HARD):
				if(this.spawnedBilleNum%40 == 0)
				{
					return DNA_Effect.COMPLETION;
				}
				return DNA_Effect.NONE;
			default:
				return DNA_Effect.NONE;
			}
		}
		
		/// <summary>
		/// Callback for the slow-switch goal; it becomes true as soon as either switch is on.
		/// </summary>
		protected bool checkFirstSwitchActivation()
		{
			return this._switch1.isTriggerOn || this._switch2.isTriggerOn;
		}
		
		
		
		public override void update ()
		{
			base.update ();
			
			// Rising edge only: holding a switch on does not restart the slowdown on every update.
			// Switching on either one restarts the full countdown, even while a slowdown is
			// already running.
			if(!this._previousState_switch1 && this._switch1.isTriggerOn)
			{
				this.switches_used = true;
				this._previousState_switch1 = true;
				this._slowedCounter = this._slowedDuration;
			}
			
			if(!this._previousState_switch2 && this._switch2.isTriggerOn)
			{
				this.switches_used = true;
				this._previousState_switch2 = true;
				this._slowedCounter = this._slowedDuration;
			}
			
			if(!this._switch1.isTriggerOn)
			{
				this._previousState_switch1 = false;
			}
			
			if(!this._switch2.isTriggerOn)
			{
				this._previousState_switch2 = false;
			}
			
			// On EASY the first rail stays capped at speed 2 for 300 updates after an activation,
			// and then goes back to 15.
			if(this._slowedCounter > 0)
			{
				this._slowedCounter--;
				
				this._rails_array[0].setMaxSpeed(this._slowedTrainSpeed);
			}
			else
			{
				this._rails_array[0].setMaxSpeed(this._fastTrainSpeed);
			}
		}
		
		protected override void updateScripting ()
		{
			base.updateScripting ();
			
			if(this._timeTicksCount == 1)
			{
				// Posted once, on tick 1, with the switch check as its completion test.
				GoalManager.instance.popGoal("GOAL_SLOW_SWITCH_ACTIVATION", new goalCheckCallback(this.checkFirstSwitchActivation));
			}
			
			// Shown at most once, after tick 120, and only while completion is under half of the
			// target.
			if(!this.dialog_1_ok && this._timeTicksCount > 120 && this.completion/LevelManager.completionTarget < 0.5)
			{
				Main.ROOT.communicationManager.pop("Story7_1", 1);
				this.dialog_1_ok = true;
			}
			
			// A big blob is added every second tick until the cap for the shooting difficulty is
			// reached.
			if(this._timeTicksCount % 2 == 0 && this.bigBlobList.Count < this._maxBigBlob)
			{
				this.spawnOpponent(new BigBlob(), this.bigBlobList, UnityEngine.Random.Range(0,360));
			}
			if(this._timeTicksCount % 10 == 0 && this.oneEyeBlobList.Count < this._maxOneEye)
			{
				this.spawnOpponent(new OneEyeBlob(), this.oneEyeBlobList, UnityEngine.Random.Range(0,360));
			}
			
			if(this._timeTicksCount % 10 == 0)
			{
				// Chasing blobs only join in once completion passes a share that falls with
				// difficulty: half on EASY, a third on MEDIUM and a quarter on HARD.
				if((Main.ROOT.currentAvatarConfSet.shootDifficulty == DifficultySetting.EASY && (this.completion/LevelManager.completionTarget > 0.5))
					|| (Main.ROOT.currentAvatarConfSet.shootDifficulty == DifficultySetting.MEDIUM && (this.completion/LevelManager.completionTarget > 0.33f))
					|| (Main.ROOT.currentAvatarConfSet.shootDifficulty == DifficultySetting.HARD && (this.completion/LevelManager.completionTarget > 0.25)))
				{
					// Two spawn together, so the list can end one over the cap: with a cap of 2
					// and a count of 1, the count reaches 3.
					if(this.chasingBlobList.Count < this._maxChasing)
					{
						this.spawnOpponent(new ChasingBlob(), this.chasingBlobList, UnityEngine.Random.Range(0,360));
						this.spawnOpponent(new ChasingBlob(), this.chasingBlobList, UnityEngine.Random.Range(0,360));		
					}
				}
			}
			
			
			if(this._timeTicksCount % 60 == 0)
			{
				this.spawnSatMob(UnityEngine.Random.Range(0,360));
			}
		}
		
		public override void clear ()
		{
			base.clear ();
			// The lists are dropped after base.clear, so this level instance can no longer spawn
			// opponents into them.
			this.bigBlobList = null;
			this.chasingBlobList = null;
			this.oneEyeBlobList = null;
			this.switchList = null;
		}
	}
}
