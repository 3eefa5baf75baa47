/*
 * Drives a one-eyed boss's shooting pattern as a resumable state machine over phase and step. Each
 * Do call runs at most one step's action. A finished step sets done and advances step, and the
 * fields are kept so the next call continues the pattern. Phase rises from 1 to 2 once level
 * completion passes 25% of the target, and to 3 past 75%. No shot is fired once completion reaches
 * the target. Burst steps fire one energy ball per interval while pulsing the eye light, and
 * inProgress keeps a burst running even out of range.
 */
using System;
using Transcripted.bullets;
using Transcripted.config;
using Transcripted.levels;
using Transcripted.ships;
using ZentaLix;
using ZentaLix.Display;
using ZentaLix.DataS;
using UnityEngine;
using Transcripted.puzzle;

namespace Transcripted.scripting
{
	public class BossEyeShoot : Action<OpponentShip>
	{
		private bulletConfSet energyBall;
		private int phase;
		private int step;

		/// <summary>
		/// Aim point frozen at the first shot of a sweep, so later shots fan around the same spot.
		/// Vector2.zero means it has not been captured yet.
		/// </summary>
		private Vector2 originalTargetPosition;
		private int numShoot;
		private int shootCount;
		private int shootFrameInterval;
		private int frameCount;

		private int range;
		/// <summary>
		/// True during a sweep. It lets Do keep firing even when the avatar is out of range or its
		/// collision mask excludes bullets.
		/// </summary>
		private bool inProgress;

		public BossEyeShoot(bulletConfSet p_energyBall) : base ("BOSS_EYE_SHOOT")
		{
			energyBall = p_energyBall;
			setPhase(1);
		}

		/// <summary>
		/// Entering a phase always restarts it at step 1.
		/// </summary>
		private void setPhase(int p_phase){
			phase = p_phase;
			setStep(1);
		}
		/// <summary>
		/// Resets the per-step counters, the range to 2000 and the target, then loads the step's
		/// shot count and frame interval. Valid pairs are phase 1 steps 1 to 3, phase 2 steps 1 to
		/// 2 and phase 3 steps 1 to 2, and any other pair throws. inProgress is left as it is.
		/// </summary>
		private void setStep(int p_step){
			step = p_step;

			bool success = true;

			numShoot = 0;
			shootCount = 0;
			shootFrameInterval = 0;
			frameCount = 0;
			originalTargetPosition = Vector2.zero;
			range = 2000;

			switch( phase ){
				case 1:
					switch( p_step ){
						case 1: break;
						case 2: break;
						case 3:
							numShoot = 8;
							shootFrameInterval = 6;
						break;
						default:
							success = false;
						break;
					}
				break;
				case 2:
					switch( p_step ){
						case 1: break;
						case 2:
							numShoot = 16;
							shootFrameInterval = 6;
						break;
						default:
							success = false;
						break;
					}
				break;
				case 3:
					switch( p_step ){
						case 2: break;
						// In phase 3, step 1 is the timed random burst and step 2 is the single
						// fan.
						case 1:
							numShoot = 20;
							shootFrameInterval = 10;
						break;
						default:
							success = false;
						break;
					}
				break;
				default:
					success = false;
				break;
			}
			if(!success){
				throw new Exception("No step : " + p_step + " for phase : " + phase );
			}
		}



		public override void Do(OpponentShip p_opponent)
		{
			BossOneEyeBlob eye = p_opponent as BossOneEyeBlob;

			Damage[] damages = energyBall.damages;

			// The phase checks run before the range gate, so the phase can change while the avatar
			// is far away.
			if( Main.ROOT.levelManager.completion >= LevelManager.completionTarget ){
				return;
			}
			if( phase == 1 && Main.ROOT.levelManager.completion > LevelManager.completionTarget * 0.25f ){
				setPhase(2);
			}else if( phase == 2 && Main.ROOT.levelManager.completion > LevelManager.completionTarget * 0.75f ){
				setPhase(3);
			}
			if ((eye.alwaysHostile || this.inProgress) || ((Main.ROOT.avatar.collideWith & CollideType.BULLET) == CollideType.BULLET))
			{
				base.Do(eye);
				// Comparing the squared distance with the squared range avoids a square root. With
				// range 2000, the avatar must be closer than 2000 units.
				if (this.inProgress || ((this.range * this.range) > (((Main.ROOT.avatar.x - eye.x) * (Main.ROOT.avatar.x - eye.x)) + ((Main.ROOT.avatar.y - eye.y) * (Main.ROOT.avatar.y - eye.y)))))
				{
				if (phase == 1)
				{
					if (step == 1)
					{
						Main.ROOT.soundManager.playBoss1Shoot();

						float dx = Main.ROOT.avatar.x - eye.x;
						float dy = Main.ROOT.avatar.y - eye.y;

						EnergyBall ball = Main.ROOT.levelManager.energyBallPool.create();
						// This single aimed shot travels 2 faster than the configured velocity.
						// Its direction is the raw offset to the avatar.
						ball.init(eye.bulletCollideWith, eye.x, eye.y, dx, dy, energyBall.bulletSkin, energyBall.velocity + 2, damages, energyBall.collideRadius);
						ball.ignoreTarget(eye.boss);

						done = true;
						setStep(2);
					}
					else if (this.step == 2)
					{
						Main.ROOT.soundManager.playBoss1Shoot();

						float num = Main.ROOT.avatar.x - eye.x;
						float num2 = Main.ROOT.avatar.y - eye.y;

						float num3 = (float)Math.Sqrt((double)((num * num) + (num2 * num2)));
						float num4 = (float)Math.Atan2((double)num2, (double)num);

						Pool<EnergyBall> energyBallPool = Main.ROOT.levelManager.energyBallPool;
						EnergyBall ball = energyBallPool.create();

						ball.init(eye.bulletCollideWith, eye.x, eye.y, num, num2, energyBall.bulletSkin, energyBall.velocity, damages, energyBall.collideRadius);
						ball.ignoreTarget(eye.boss);
						ball = energyBallPool.create();

						// Rotates the offset by +0.349 rad (20°) while keeping its length, giving
						// a three-ball spread centred on the avatar.
						num = num3 * ((float)Math.Cos((double)(num4 + 0.34906585039886591)));
						num2 = num3 * ((float)Math.Sin((double)(num4 + 0.34906585039886591)));

						ball.init(eye.bulletCollideWith, eye.x, eye.y, num, num2, energyBall.bulletSkin, energyBall.velocity, damages, energyBall.collideRadius);
						ball.ignoreTarget(eye.boss);
						ball = energyBallPool.create();

						num = num3 * ((float)Math.Cos((double)(num4 + -0.34906585039886591)));
						num2 = num3 * ((float)Math.Sin((double)(num4 + -0.34906585039886591)));

						ball.init(eye.bulletCollideWith, eye.x, eye.y, num, num2, energyBall.bulletSkin, energyBall.velocity, damages, energyBall.collideRadius);
						ball.ignoreTarget(eye.boss);

						done = true;
						setStep(3);
					}
					else if (this.step == 3)
					{
						((Object2D)eye.lightClip).alpha = Mathf.Lerp(0.3f, 0.7f, (float)this.frameCount / this.shootFrameInterval);
						// The light alpha above runs from 0.7 just after a shot down to 0.3 when
						// the next one is due, since frameCount counts down from
						// shootFrameInterval to 0. With interval 6, a shot goes out on every
						// seventh call.
						if (this.frameCount == 0)
						{
							Main.ROOT.soundManager.playBoss1Shoot();
							if (this.originalTargetPosition == Vector2.zero)
							{
								this.originalTargetPosition = new Vector2(Main.ROOT.avatar.x, Main.ROOT.avatar.y);
							}
							this.inProgress = true;

							float num = this.originalTargetPosition.x - eye.x;
							float num2 = this.originalTargetPosition.y - eye.y;

							float num3 = (float)Math.Sqrt((double)((num * num) + (num2 * num2)));
							float num4 = (float)Math.Atan2((double)num2, (double)num);

							Pool<EnergyBall> energyBallPool = Main.ROOT.levelManager.energyBallPool;
							EnergyBall ball = energyBallPool.create();

							// Shot k is offset by (-50 + 25k)° from the frozen aim, so the eight
							// shots sweep -50, -25, 0, 25, 50, 75, 100 and 125 degrees.
							num = num3 * ((float)Math.Cos((double)(num4 + ((Math.PI * (-50 + (0x19 * this.shootCount))) / 180.0))));
							num2 = num3 * ((float)Math.Sin((double)(num4 + ((Math.PI * (-50 + (0x19 * this.shootCount))) / 180.0))));

							ball.init(eye.bulletCollideWith, eye.x, eye.y, num, num2, energyBall.bulletSkin, energyBall.velocity, damages, energyBall.collideRadius);
							ball.ignoreTarget(eye.boss);

							this.shootCount++;
							this.frameCount = this.shootFrameInterval;
							// After the last shot the sweep ends and the pattern loops back to
							// step 1.
							if (this.numShoot == this.shootCount)
							{
								base.done = true;
								this.inProgress = false;
								this.setStep(1);
							}
						}
						else
						{
							this.frameCount--;
						}
					}
				}else if (phase == 2)
				{
					if (this.step == 1)
					{
						Main.ROOT.soundManager.playBoss1MultiShoot();
						
						float dx = Main.ROOT.avatar.x - eye.x;
						float dy = Main.ROOT.avatar.y - eye.y;

						float distance = (float)Math.Sqrt(dx * dx + dy * dy);
						float angle = (float)Math.Atan2(dy, dx);

						Pool<EnergyBall> energyBallPool = Main.ROOT.levelManager.energyBallPool;

						EnergyBall ball;

						ball = energyBallPool.create();
						ball.init(eye.bulletCollideWith, eye.x, eye.y, dx, dy, energyBall.bulletSkin, energyBall.velocity, damages, energyBall.collideRadius);
						ball.ignoreTarget(eye.boss);

						ball = energyBallPool.create();
						// Five balls fan out at 0°, ±20° and ±40° (±0.349 and ±0.698 rad) around
						// the avatar direction.
						dx = distance * (float)Math.Cos(angle + 0.69813170079773179);
						dy = distance * (float)Math.Sin(angle + 0.69813170079773179);
						ball.init(eye.bulletCollideWith, eye.x, eye.y, dx, dy, energyBall.bulletSkin, energyBall.velocity, damages, energyBall.collideRadius);
						ball.ignoreTarget(eye.boss);

						ball = energyBallPool.create();
						dx = distance * (float)Math.Cos(angle + 0.34906585039886591);
						dy = distance * (float)Math.Sin(angle + 0.34906585039886591);
						ball.init(eye.bulletCollideWith, eye.x, eye.y, dx, dy, energyBall.bulletSkin, energyBall.velocity, damages, energyBall.collideRadius);
						ball.ignoreTarget(eye.boss);

						ball = energyBallPool.create();
						dx = distance * (float)Math.Cos(angle + -0.34906585039886591);
						dy = distance * (float)Math.Sin(angle + -0.34906585039886591);
						ball.init(eye.bulletCollideWith, eye.x, eye.y, dx, dy, energyBall.bulletSkin, energyBall.velocity, damages, energyBall.collideRadius);
						ball.ignoreTarget(eye.boss);

						ball = energyBallPool.create();
						dx = distance * (float)Math.Cos(angle + -0.69813170079773179);
						dy = distance * (float)Math.Sin(angle + -0.69813170079773179);
						ball.init(eye.bulletCollideWith, eye.x, eye.y, dx, dy, energyBall.bulletSkin, energyBall.velocity, damages, energyBall.collideRadius);
						ball.ignoreTarget(eye.boss);

						done = true;
						setStep(2);
					}
					else if (this.step == 2)
					{
						((Object2D)eye.lightClip).alpha = Mathf.Lerp(0.3f, 0.7f, (float)this.frameCount / this.shootFrameInterval);
						if (this.frameCount == 0)
						{
							Main.ROOT.soundManager.playBoss1Shoot();
							if (this.originalTargetPosition == Vector2.zero)
							{
								this.originalTargetPosition = new Vector2(Main.ROOT.avatar.x, Main.ROOT.avatar.y);
							}
							this.inProgress = true;

							Pool<EnergyBall> energyBallPool = Main.ROOT.levelManager.energyBallPool;
							EnergyBall ball = energyBallPool.create();

							// The unit direction is fixed to the world, not to the avatar, and
							// turns 30° per shot. The 16 shots therefore cover 0° to 450°, and
							// shots 13 to 16 repeat the first four directions.
							float num = (float)Math.Cos(30 * Math.PI * shootCount / 180.0);
							float num2 = (float)Math.Sin(30 * Math.PI * shootCount / 180.0);

							ball.init(eye.bulletCollideWith, eye.x, eye.y, num, num2, energyBall.bulletSkin, energyBall.velocity, damages, energyBall.collideRadius);
							ball.ignoreTarget(eye.boss);

							this.shootCount++;
							this.frameCount = this.shootFrameInterval;
							if (this.numShoot == this.shootCount)
							{
								base.done = true;
								this.inProgress = false;
								this.setStep(1);
							}
						}
						else
						{
							this.frameCount--;
						}
					}
				}else if (phase == 3)
				{
					if (this.step == 1)
					{
						((Object2D)eye.lightClip).alpha = Mathf.Lerp(0.3f, 0.7f, (float)this.frameCount / this.shootFrameInterval);
						if (this.frameCount == 0)
						{
							Main.ROOT.soundManager.playBoss1Shoot();
							if (this.originalTargetPosition == Vector2.zero)
							{
								this.originalTargetPosition = new Vector2(Main.ROOT.avatar.x, Main.ROOT.avatar.y);
							}
							this.inProgress = true;

							Pool<EnergyBall> energyBallPool = Main.ROOT.levelManager.energyBallPool;
							EnergyBall ball = energyBallPool.create();

							// Each of the 20 shots takes a random direction in [0, 2π).
							float angle = UnityEngine.Random.value * 2 * Mathf.PI;
							float num = (float)Math.Cos(angle);
							float num2 = (float)Math.Sin(angle);

							ball.init(eye.bulletCollideWith, eye.x, eye.y, num, num2, energyBall.bulletSkin, energyBall.velocity, damages, energyBall.collideRadius);
							ball.ignoreTarget(eye.boss);

							this.shootCount++;
							this.frameCount = this.shootFrameInterval;
							if (this.numShoot == this.shootCount)
							{
								base.done = true;
								this.inProgress = false;
								this.setStep(2);
							}
						}
						else
						{
							this.frameCount--;
						}
					}
					else if (this.step == 2)
					{
						Main.ROOT.soundManager.playBoss1MultiShoot();

						Pool<EnergyBall> energyBallPool = Main.ROOT.levelManager.energyBallPool;
						for(int i = 0; i < 20; i++){
							EnergyBall ball = energyBallPool.create();
							// Twenty balls go out at 135° + 14i, spanning 135° to 401°, a 266° arc
							// fired in one call.
							float angle = (float)(Math.PI * (14 * i + 135)) / 180;
							float ex = (float)Math.Cos(angle);
							float ey = (float)Math.Sin(angle);

							ball.init(eye.bulletCollideWith, eye.x, eye.y, ex, ey, energyBall.bulletSkin, energyBall.velocity, damages, energyBall.collideRadius);
							ball.ignoreTarget(eye.boss);
						}

						done = true;
						// After the fan, phase 3 loops back to its random burst.
						setStep(1);
					}
				}
				}
			}
		}

		/// <summary>
		/// Only the burst counters are reset; phase, step and the frozen target persist across
		/// re-inits.
		/// </summary>
		public override void init(){
			base.init();
			this.shootCount = 0;
			this.frameCount = 0;
		}
	}
}
