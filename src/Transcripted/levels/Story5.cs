/*
 * Runs the fifth story level: a boss fight in which a chain of DNA balls on a circular path rides
 * along with the boss while blobs circle the arena. The constructor builds the path and reads the
 * puzzle and shooting difficulty settings. initShoot spawns the boss, the opening blobs, the
 * portal and two switches. In each update, both switches being on sends the boss in through the
 * portal. It then fights near the centre until its HP reaches zero, and the path offset follows
 * it. updateScripting refills enemy groups and pops dialogs on tick counts, and the end-phase
 * methods play popups and explosions before moving to game over or the score screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Transcripted.config;
using Transcripted.ships;
using Transcripted.bullets;
using Transcripted.scripting;
using Transcripted.puzzle;
using Transcripted.pickUps;
using Transcripted.fxs;
using Transcripted.gui;
using ZentaLix.DataS;

namespace Transcripted.levels
{
	public class Story5 : LevelRound
	{
		/// <summary>
		/// Tick at which the portal opened. -1 means it has not opened yet, which keeps the second
		/// dialog from firing.
		/// </summary>
		private int _timeCountPortalOpen = -1;
		
		/// <summary>
		/// These four lists are registered as opponent groups in initShoot, and their Count values
		/// are compared against the caps below to decide respawns.
		/// </summary>
		private List<OpponentShip> bigBlobPool;
		private List<OpponentShip> chasingBlobPool;
		private List<OpponentShip> oneEyeBlobPool;
		private List<OpponentShip> otherEntityPool;
		
		/// <summary>
		/// Caps on live one-eye, big and chasing blobs, all set from the shooting difficulty.
		/// </summary>
		private int _maxOneEye;
		private int _maxBigBlob;
		private int _maxChasing;
		
		/// <summary>
		/// Passed to the boss eye's ChargeEnergy step when the fight starts: 180, 150 or 120 from
		/// easy to hard.
		/// </summary>
		private int _bossChargeDuration;
		
		private Cocoon portal;
		
		private Switch switch_left;
		private Switch switch_right;
		
		/// <summary>
		/// The boss only moves forward through these states: waiting for both switches, entering
		/// toward the centre, fighting, then dead once its HP hits zero.
		/// </summary>
		private enum BossState
		{
			isWaiting,
			isEntering,
			isFighting,
			isDead
		}
		
		/// <summary>
		/// Makes the boss-coming sound play once, on the first update spent entering.
		/// </summary>
		private bool bossComingPlayed;
		
		private Boss1 boss;
		private BossState currentBossState;
		
		/// <summary>
		/// Each flag lets its dialog pop at most once.
		/// </summary>
		private bool dialog_1_ok;
		private bool dialog_2_ok;
		private bool dialog_3_ok;
		/// <summary>
		/// Counts updateScripting calls during the fight. It drives the gurgle sound every 10th
		/// count and the third dialog after 60.
		/// </summary>
		private int _bossFightCount;
		
		public Story5() : base()
		{
			this._baseViewSize = new Vector2(1600, 900);
			this._levelRadius = 1100.0f;
			this._lvlName = "Story5";
			isPuzzleActive = true;
			isLevelTimed = false;
			
			// The ball path is a circle of radius 200 around the path's offset, and update later
			// moves that offset onto the boss.
			_path = new Path();
			_path.spaceBetween = 140;
			float pathRadius = 200.0f;
			
			// Two DNA interest points on opposite diagonal corners of the square around the path
			// circle, built from the path offset at construction time with its y negated.
			this.interestPointsDNA = new Vector2[] {new Vector2(this._path.decal.x - pathRadius, -this._path.decal.y + pathRadius),
													new Vector2(this._path.decal.x + pathRadius, -this._path.decal.y - pathRadius)	};
			
			// Each i is a tenth of a degree. i = 1300 gives 130°, and i = 4099 wraps through i %
			// 3600 to 499, which is 49.9°, so the loop lays a 280° arc of 2800 points. The z
			// value, 90 + i/10 with integer division, climbs from 220 to 499 along the path.
			for (int i = 1300; i < 4100; i++)
			{
				float step = (float)Math.PI * (float)(i %3600) / 1800.0f;
				float px = pathRadius * Mathf.Cos(step);
				float py = pathRadius * Mathf.Sin(step);
				
				this._path.Add(new Vector3(
					px,
					py,
					90 + i/10
				));
			}
			
			_trainAcceleration = 0.2f;
			
			// Puzzle difficulty sets how many ball colours appear and whether completion decays,
			// which it does only on HARD. Unit and bonus completion for balls are zero on every
			// setting; completion is added in zumaPop instead.
			DifficultySetting trainDifficulty = Main.ROOT.currentAvatarConfSet.puzzleDifficulty;
			switch (trainDifficulty)
        	{
            	case  DifficultySetting.EASY : 
                	_maxColorValue =  3;
                	_completionDecrease = 0.0f;
	                _billeUnitCompletion = 0;
	                _billeBonusCompletion = 0;
	                _trainMaxSpeed = 1;
                	break;
            
            	case  DifficultySetting.MEDIUM : 
                	_maxColorValue =  4;
                	_completionDecrease = 0.0f;
	                _billeUnitCompletion = 0;
	                _billeBonusCompletion = 0;
	                _trainMaxSpeed = 1;
                	break;
            
            	case  DifficultySetting.HARD : 
                	_maxColorValue =  4;
                	_completionDecrease = 0.05f;
	                _billeUnitCompletion = 0;
	                _billeBonusCompletion = 0;
	                _trainMaxSpeed = 1;
                	break;
        	}
			
			// Shooting difficulty sets the enemy caps and the boss charge time. On EASY the big
			// blob cap of 30 equals the 30 blobs spawned in initShoot, so no refill happens until
			// that list drops below 30.
			DifficultySetting shootDifficulty = Main.ROOT.currentAvatarConfSet.shootDifficulty;
        	switch (shootDifficulty)
        	{
            	case  DifficultySetting.EASY : 
                	this._maxOneEye = 0;
                	this._maxBigBlob = 30;
                	this._maxChasing = 1;
                	this._bossChargeDuration = 180;
                	break;
            
            	case  DifficultySetting.MEDIUM : 
                	this._maxOneEye = 1;
                	this._maxBigBlob = 40;
                	this._maxChasing = 2;
                	this._bossChargeDuration = 150;
                	break;
            
            	case  DifficultySetting.HARD : 
                	this._maxOneEye = 2;
                	this._maxBigBlob = 50;
                	this._maxChasing = 4;
                	this._bossChargeDuration = 120;
                	break;
        	}
			
			this._powerUpNumKills = new int[] {1, 5, 25, 50};
			this._hostilesDropRate = 0.8f;
			this._noComboDropRate = 0.0f;
			this._noComboDropTable = LevelManager.TABLE_A;
			
			this.avatarStartPos = new Vector2(1100, 1800);
			
			this.setLightMap("Lightmaps/Light_story5");
			
			// init() runs with the fields above already set; end_score_rewards and
			// finalExplosionDelay are assigned after it returns.
			init();
			end_score_rewards = new int[]{5000,5000,5000,5000,7500};
			
			// Number of updateEnd calls after the win before the first explosion.
			finalExplosionDelay = 10;
		}
		
		protected override void initShoot()
		{
			base.initShoot();
			
			this.energyBallPool = new Pool<EnergyBall>(100,100);
			Main.ROOT.bg.setPrefab("DecorStory5");
			
			this.bigBlobPool = new List<OpponentShip>();
			this.chasingBlobPool = new List<OpponentShip>();
			this.oneEyeBlobPool = new List<OpponentShip>();
			this.otherEntityPool = new List<OpponentShip>();
			
			// The boss starts at (1100, 3000). From there its later MoveTo carries it past the
			// portal at (1100, 2350) to the centre at (1100, 1100). Its ignoreList entries are
			// copied into the level's bullet ignore list.
			this.boss = this.spawnBoss(new Boss1(), 1100, 3000) as Boss1;
			this.bulletsIgnoreList = new List<BaseEntity>();
			
			for (int j = 0; j < this.boss.ignoreList.Count; j++)
			{
				this.bulletsIgnoreList.Add(this.boss.ignoreList[j]);	
			}
			
			this.currentBossState = BossState.isWaiting;
			
			// The counts that updateScripting checks come from these same registered lists.
			this._opponentGroups.Add(this.bigBlobPool);
			this._opponentGroups.Add(this.chasingBlobPool);
			this._opponentGroups.Add(this.oneEyeBlobPool);
			this._opponentGroups.Add(this.otherEntityPool);

			// Thirty big blobs start circling the centre (1100, 1100), each at a random speed in
			// [2, 4).
			for (int i = 0; i < 30; i++)
			{
				List<Transcripted.scripting.Action<OpponentShip>> actions = new List<Transcripted.scripting.Action<OpponentShip>>();
				
				float spd = 2.0f + UnityEngine.Random.value * 2;
				actions.Add(new MoveCircle(new Vector2(1100,1100),400,1050,spd));
				ActionsCollection<OpponentShip> col = new ActionsCollection<OpponentShip>(actions, ActionCollectionDoneType.NEVER);
				
				this.spawnOpponent(new BigBlob(col), bigBlobPool, (int)(UnityEngine.Random.value * 360));
			}
			
			this.portal = this.addPrefab<Cocoon>();
			this.portal.x = 1100;
			this.portal.y = 2350;
			
			// The two switches sit either side of the portal at y = 2030, rotated by ±150. update
			// opens the portal only when both report isTriggerOn.
			this.switch_left = this.spawnOpponent(new Switch(500), this.otherEntityPool, 600, 2030) as Switch;
			this.switch_left.rotation = 150;
			
			this.switch_right = this.spawnOpponent(new Switch(500), this.otherEntityPool, 1600, 2030) as Switch;
			this.switch_right.rotation = -150;
			
			this._bossFightCount = 0;
		}
		
		public override void update()
		{
			base.update();
			
			//handle detection of switches
			float dx = 0;
			float dy = 0;
			float d2 = 0;
			// d2 is the squared distance of the boss from the centre (1100, 1100), taken before
			// any state change in this update. Once the boss is dead, d2 stays zero and is not
			// used.
			if (this.currentBossState != BossState.isDead)
			{
				dx = this.boss.x - 1100;
				dy = this.boss.y - 1100;
				d2 = dx*dx + dy*dy;
			}
			
			// Both switches being on moves the state from waiting to entering. The portal opens,
			// the tick is recorded for the second dialog, and the boss is sent to the centre.
			if (this.currentBossState == BossState.isWaiting && switch_left.isTriggerOn && switch_right.isTriggerOn)
			{
				this.currentBossState = BossState.isEntering;
			
			
				this.portal.open();
				this._timeCountPortalOpen = this._timeTicksCount;
				
				SoundManager.boss1PlayList.play();
				Main.ROOT.startScreenShake(10.0f, 120, 30, 100);
			
				List<Transcripted.scripting.Action<OpponentShip>> actions = new List<Transcripted.scripting.Action<OpponentShip>>();
				actions.Add(new MoveTo<OpponentShip>( 1100, 1100, new Vector2(0,0), 2.0f));
				this.boss.setActions(actions);
				
				
			}
			
			if (this.currentBossState == BossState.isEntering)
			{
				if (!bossComingPlayed)
				{
					Main.ROOT.soundManager.playBossComing();
					this.bossComingPlayed = true;
				}
				
				// d2 < 100 means the boss is within 10 units of the centre. It then switches to
				// following the avatar, and its eye module starts charging before it shoots.
				if (d2 < 100)
				{
					this.currentBossState = BossState.isFighting;
					
					{
						List<Transcripted.scripting.Action<OpponentShip>> actions = new List<Transcripted.scripting.Action<OpponentShip>>();
						actions.Add(new Boss1_MoveToAvatar(0.5f));
						this.boss.setActions(actions);
					}
					
					{
						List<Transcripted.scripting.Action<OpponentShip>> actions = new List<Transcripted.scripting.Action<OpponentShip>>();
						actions.Add(new ChargeEnergy(this._bossChargeDuration));
						actions.Add(new BossEyeShoot(WeaponConfig.EBALL1));
						this.boss.eyeMod.setActions(actions);
					}
				}
				
			}
			
			if (this.currentBossState == BossState.isFighting) 
			{
				if (this.boss.HP == 0)
				{
					this.currentBossState = BossState.isDead;
				}
				else if (d2 > 250000.0f)
				{
					float rd = (float)Math.Sqrt(d2);
					this.boss.x = 1100 + (dx / rd) * (500);
					this.boss.y = 1100 + (dy / rd) * (500);
				}
			
			
				
			}
			
			if (this.currentBossState != BossState.isDead)
			{
				// The path offset follows the boss on every update until it dies, so the ball
				// chain circles the boss. After death the offset stays at the boss's last
				// position.
				this._path.decal = new Vector2(this.boss.x, this.boss.y);
			}
		}
		
		protected override void updateScripting()
		{
			base.updateScripting();
			
			if (this.currentBossState == BossState.isFighting)
			{
				this._bossFightCount++;
				
				// Gurgle on every 10th fight count.
				if (this._bossFightCount % 10 == 0)
				{
					Main.ROOT.soundManager.playBoss1Gurgling();
				}
			}
			
			if (!this.dialog_1_ok)
			{
				Main.ROOT.communicationManager.pop("Story5_1", 1);
				this.dialog_1_ok = true;
			}
			
			// Pops the second dialog once at least 8 ticks have passed since the portal opened.
			if (!this.dialog_2_ok && this._timeCountPortalOpen > 0 && this._timeTicksCount >= (this._timeCountPortalOpen + 8))
			{
				Main.ROOT.communicationManager.pop("Story5_2", 1);
				this.dialog_2_ok = true;
			}
			
			// The third dialog needs more than 60 fight counts to have passed with no completion
			// gained.
			if (!this.dialog_3_ok && this._bossFightCount > 60 && this.completion == 0)
			{
				Main.ROOT.communicationManager.pop("Story5_3", 1);
				this.dialog_3_ok = true;
			}
			
			// Big blobs are refilled one per even tick up to the cap, with the same circling move
			// as in initShoot.
			if ((this._timeTicksCount %2 == 0) && this.bigBlobPool.Count < this._maxBigBlob)
			{
				List<Transcripted.scripting.Action<OpponentShip>> actions = new List<Transcripted.scripting.Action<OpponentShip>>();
				float spd = 2.0f + UnityEngine.Random.value * 2;
				actions.Add(new MoveCircle(new Vector2(1100,1100),400,1050,spd));
				ActionsCollection<OpponentShip> col = new ActionsCollection<OpponentShip>(actions, ActionCollectionDoneType.NEVER);
			
				this.spawnOpponent(new BigBlob(col), bigBlobPool, (int)(UnityEngine.Random.value * 360));
			}
			
			if ((this._timeTicksCount %4 == 0) && this.oneEyeBlobPool.Count < this._maxOneEye)
			{
				// A random integer from -20 to 199, passed to spawnOpponent.
				int	i = (int)(UnityEngine.Random.value * 220) - 20;
				this.spawnOpponent(new OneEyeBlob(null), oneEyeBlobPool, i);
			}
			
			// Chasing blobs appear only after completion passes half of
			// LevelManager.completionTarget, at most one every 8 ticks.
			if ((this._timeTicksCount %8 == 0) && this.chasingBlobPool.Count < this._maxChasing && (this.completion / LevelManager.completionTarget > 0.5f))
			{
				this.spawnOpponent(new ChasingBlob(null), this.chasingBlobPool, (int)(UnityEngine.Random.value * 360));
			}
		}
		
		protected override void updateEndScripting()
		{
			// Tick 2 shows the result popup and plays its sound. From tick 5 on, every call
			// repeats the exit step: game over on a loss, or a fade to the score screen on a win.
			this._timeTicksCount++;
			
			if (!this._isWon)
			{
				if (this._timeTicksCount == 2)
				{
					PopUpManager.instance.popMessage("POPUP_MESSAGE_SAMPLE_FAILED", 60, null);
					Main.ROOT.soundManager.playPopUpLoss();
				}
				
				if (this._timeTicksCount >= 5)
				{
					this.isPlaying = false;
					this._lvlTimer.stop();
					Main.ROOT.GameOver();
				}
			}
			else
			{
				if (this._timeTicksCount == 2)
				{
					PopUpManager.instance.popMessage("POPUP_MESSAGE_SAMPLE_COMPLETE", 60,null);
					Main.ROOT.soundManager.playPopUpWin();
				}
				
				if (this._timeTicksCount >= 5)
				{
					Main.ROOT.menuOverlay.go.active = true;
					FadeManager.StartFade(new Color(0,0,0,0.7f), 1.0f, FadeManager.TARGET_GAME, Main.ROOT.ScreenScore);
					this._lvlTimer.stop();
				}
			}
		}
		
		private int finalExplosionDelay;
		
		/// <summary>
		/// After a win, a blood explosion lands at a random point within ±150 of the boss whenever
		/// the delay reaches zero, and the delay then resets to 5. Starting from 10, the first
		/// burst comes on the 11th call and later ones on every 6th call.
		/// </summary>
		protected override void updateEnd()
		{
			base.updateEnd();
			
			if (this._isWon)
			{
				if (this.finalExplosionDelay == 0)
				{
					float px = this.boss.x + UnityEngine.Random.value * 300 - 150;
					float py = this.boss.y + UnityEngine.Random.value * 300 - 150;
					this.bloodyExplosion(px, py);
					
					this.finalExplosionDelay = 5;
				}
				else
				{
					this.finalExplosionDelay--;
				}
			}
		}
		
		/// <summary>
		/// Each pop adds a flat completion amount set by shooting difficulty: 200, 150 or 100. Ball
		/// count, DNA effects, combo level and position are ignored.
		/// </summary>
		public override void zumaPop(int p_numBilles, List<DNA_Effect> dna_effects, int p_comboLevel, float p_x, float p_y)
		{
			switch (Main.ROOT.currentAvatarConfSet.shootDifficulty)
			{
				case DifficultySetting.EASY : this.completion += 200; break;
				case DifficultySetting.MEDIUM : this.completion += 150; break;
				case DifficultySetting.HARD : this.completion += 100; break;
			}
		}
		
		public override void win()
		{
			// Adds the boss death sound and a screen shake to the base win handling.
			base.win();
			
			Main.ROOT.soundManager.playBoss1Dead();
			Main.ROOT.startScreenShake(6.0f, 1, 1, 120);
		}
		
		/// <summary>
		/// Sacks on the boss never drop anything. For other kills, base.loot runs first, and if it
		/// marks the kill as power-up loot nothing more drops. Otherwise a drop happens with
		/// hostilesDropRate chance: 5% a TABLE_A pickup, else a DNA ball. Drops are created in
		/// their pools, and null is returned on every path.
		/// </summary>
		public override PickUp loot(OpponentShip p_opponentDestroyed)
		{
			
			if (p_opponentDestroyed is BossSack1)
			{
				return(null);	
			}
			
			base.loot(p_opponentDestroyed);

			if (this._isPowerUpLoot) 
			{
				return(null);	
			} 
			
			
			if (UnityEngine.Random.value < this.hostilesDropRate )
			{
				
				if (UnityEngine.Random.value < 0.05f )
				{
					PickUp p = this.pickUpPool.create();
					p.init( (PickUpType)LevelManager.TABLE_A.draw(), p_opponentDestroyed.x, p_opponentDestroyed.y, 0,0, true);

				}
				else
				{
					DNA p = this.dnaPool.create(); 
					// The colour index runs from 1 to _maxColorValue. With 3 colours, Random.value
					// * 0.9999 * 3 falls in [0, 2.9997), truncates to 0–2, and +1 gives 1–3, so
					// index 0 is never drawn.
					DNA_Color col = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue((int)(UnityEngine.Random.value * 0.9999f  * (this._maxColorValue) ) + 1);
					p.init(p_opponentDestroyed.x, p_opponentDestroyed.y, col, 0, 0);

				}
			}
			
			
			return(null);
		}
		
		/// <summary>
		/// Five debris splashes within 10 units of the boss, with random velocities, tinted
		/// half-transparent grey and drawn at the additive FX depth.
		/// </summary>
		protected override void nydusBleed()
		{
			int i;
			int imax = 5;
			float vitx, vity, vitz;
			float px, py;
			
			for (i = 0; i < imax; i++)
			{
				FX f = Main.ROOT.levelManager.debrisPool.create();
				
				vitx = UnityEngine.Random.value * 10.0f + 1.0f;
				vity = 10.0f - UnityEngine.Random.value * 20.0f;
				vitz = 10.0f - UnityEngine.Random.value * 20.0f;
				px = boss.x - UnityEngine.Random.value * 20.0f + 10;
				py = boss.y - UnityEngine.Random.value * 20.0f + 10;
				
				f.init("FX_splashblob", px, py, vity, vitz, vitx, 1.0f);
				f.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				f.z = Main.fxAdditiveDepth;
			}
		}
		
		/// <summary>
		/// Ten splashes from fxPool, all at the given point with random velocities. updateEnd calls
		/// this after a win.
		/// </summary>
		protected void bloodyExplosion(float p_x, float p_y)
		{
			int i;
			int imax = 10;
			float vitx, vity, vitz;
			float px, py;
			
			for (i = 0; i < imax; i++)
			{
				FX f = Main.ROOT.levelManager.fxPool.create();
				
				vitx = UnityEngine.Random.value * 12.0f + 3.0f;
				vity = 10.0f - UnityEngine.Random.value * 20.0f;
				vitz = 10.0f - UnityEngine.Random.value * 20.0f;
				px = p_x;
				py = p_y;
				
				f.init("FX_splashblob", px, py, vity, vitz, vitx, 1.0f);
				f.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				f.z = Main.fxAdditiveDepth;
			}
		}
		
		public override void clear()
		{
			// After the base clear, drops the references to the four opponent lists and the
			// portal.
			base.clear();
			
			this.oneEyeBlobPool = null;
			this.bigBlobPool = null;
			this.chasingBlobPool = null;
			this.otherEntityPool = null;
			this.portal = null;
		}
	}
}
