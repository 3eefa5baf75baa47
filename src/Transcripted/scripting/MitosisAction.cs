/*
 * Runs a blob opponent through a state machine held in _state, 1 through 6: launch, coast to rest,
 * grow, wander until the avatar is near, split, then replace itself with two new MitosisBlob
 * opponents. It advances at most one state per Do call, except that state 1 falls straight into
 * the state 2 test in the same call. A static counter on MitosisBlob is raised here when a split
 * starts and lowered when it finishes, and a split may only start while it is below 100.
 */
namespace Transcripted.scripting
{
	using ZentaLix.Display;
	using System;
	using Transcripted.ships;
	using UnityEngine;

	public class MitosisAction : BaseMove<OpponentShip>
	{
		private const float splitDist = 350f;

		private int _count;

		private int _state;

		private float _vx_init;

		private float _vy_init;

		private bool isTarget;

		private float _currentTargetX;

		private float _currentTargetY;

		/// <summary>
		/// 666 works as a marker. Only _vx_init is tested, and when it equals 666 the opponent is
		/// launched toward the level centre instead of using the given velocity.
		/// </summary>
		public MitosisAction(float p_vx_init = 666f, float p_vy_init = 666f)
			: base("MitosisAction")
		{
			this._vx_init = p_vx_init;
			this._vy_init = p_vy_init;
		}

		public override void init()
		{
			base.init();
			this._count = 0;
			this._state = 1;
			this.isTarget = false;
			this._to = Vector2.zero;
		}

		public override void Do(OpponentShip p_opponent)
		{
			base.Do(p_opponent);
			if (this._state == 1)
			{
				if (this._vx_init == 666f)
				{
					// The centre is half the inner size plus the padding. The launch speed is 15
					// whatever the distance.
					Vector2 vector = Main.ROOT.levelManager.innerLevelSize / 2f + Main.ROOT.levelManager.levelPadding;
					Vector2 vector2 = vector - new Vector2(p_opponent.x, p_opponent.y);
					vector2 = vector2.normalized * 15f;
					p_opponent.vx = vector2.x;
					p_opponent.vy = vector2.y;
				}
				else
				{
					p_opponent.vx = this._vx_init;
					p_opponent.vy = this._vy_init;
				}
				p_opponent.rotation = Mathf.Atan2(p_opponent.vy, p_opponent.vx) / 3.14159274f * 180f;
				p_opponent.clip.playMode = PlayMode.ONE_SHOT;
				this._state = 2;
			}
			if (this._state == 2)
			{
				// Waits until each velocity component is within ±0.5, then stops the opponent dead
				// and starts the grow animation.
				if (p_opponent.vx < 0.5f && p_opponent.vx > -0.5f && p_opponent.vy < 0.5f && p_opponent.vy > -0.5f)
				{
					p_opponent.vx = 0f;
					p_opponent.vy = 0f;
					p_opponent.clip.gotoAndPlay("@grow");
					p_opponent.clip.playMode = PlayMode.ONE_SHOT;
					this._state = 3;
					return;
				}
			}
			else if (this._state == 3)
			{
				float num = Mathf.Atan2(Main.ROOT.avatar.y - p_opponent.y, Main.ROOT.avatar.x - p_opponent.x) / 3.14159274f * 180f;
				// Rotation holds the negated angle toward the avatar; state 6 relies on this sign.
				p_opponent.rotation = -num;
				if (p_opponent.clip.currentFrame == p_opponent.clip.totalFrames)
				{
					p_opponent.clip.gotoAndPlay("@wait");
					p_opponent.clip.playMode = PlayMode.LOOP;
					this._state = 4;
					return;
				}
			}
			else if (this._state == 4)
			{
				float num = Mathf.Atan2(Main.ROOT.avatar.y - p_opponent.y, Main.ROOT.avatar.x - p_opponent.x) / 3.14159274f * 180f;
				p_opponent.rotation = -num;
				float num2 = (Main.ROOT.avatar.x - p_opponent.x) * (Main.ROOT.avatar.x - p_opponent.x) + (Main.ROOT.avatar.y - p_opponent.y) * (Main.ROOT.avatar.y - p_opponent.y);
				// 122500 is 350 squared, so this tests for a distance under 350 without a square
				// root. Inside that range nothing happens until the wait loop reaches its last
				// frame.
				if (num2 < 122500f)
				{
					if (p_opponent.clip.currentFrame == p_opponent.clip.totalFrames && MitosisBlob.MITOSIS_TOTAL < 100)
					{
						MitosisBlob.MITOSIS_TOTAL++;
						p_opponent.clip.gotoAndPlay("@split");
						p_opponent.clip.playMode = PlayMode.ONE_SHOT;
						this._state = 5;
					}
				}
				else
				{
					// Outside the range the opponent wanders. A new random target inside the inner
					// level area, centred on the level, is chosen when none is set, after
					// inertiaStop, or on arrival within 5 units.
					if (p_opponent.inertiaStop)
					{
						this.isTarget = false;
						p_opponent.inertiaStop = false;
					}
					if (!this.isTarget)
					{
						float num3 = Main.ROOT.levelManager.innerLevelSize.x * 0.5f;
						float num4 = Main.ROOT.levelManager.innerLevelSize.y * 0.5f;
						this._currentTargetX = Main.ROOT.levelManager.levelSize.x * 0.5f + UnityEngine.Random.Range(-num3, num3);
						this._currentTargetY = Main.ROOT.levelManager.levelSize.y * 0.5f + UnityEngine.Random.Range(-num4, num4);
						this.isTarget = true;
					}
					float num5 = this._currentTargetX - p_opponent.x;
					float num6 = this._currentTargetY - p_opponent.y;
					float num7 = (float)System.Math.Sqrt((double)(num5 * num5 + num6 * num6));
					if (num7 < 5f)
					{
						this.isTarget = false;
						return;
					}
					float num8 = p_opponent.acceleration * num5 / num7;
					float num9 = p_opponent.acceleration * num6 / num7;
					p_opponent.vx += num8;
					p_opponent.vy += num9;
					return;
				}
			}
			else if (this._state == 5)
			{
				float num = Mathf.Atan2(Main.ROOT.avatar.y - p_opponent.y, Main.ROOT.avatar.x - p_opponent.x) / 3.14159274f * 180f;
				p_opponent.rotation = -num;
				if (p_opponent.clip.currentFrame == p_opponent.clip.totalFrames)
				{
					this._state = 6;
					return;
				}
			}
			else if (this._state == 6 )
			{
				// The opponent is flagged for removal, and the counter is lowered before the two
				// spawns.
				p_opponent.postUpdateRemoval = true;
				MitosisBlob.MITOSIS_TOTAL--;
				// Because rotation holds the negated angle, (v, num11) points toward the avatar
				// with length 30. For example, rotation -30 gives about (26, 15).
				float num10 = p_opponent.rotation / 180f * 3.14159274f;
				float v = Mathf.Cos(num10) * 30f;
				float num11 = -Mathf.Sin(num10) * 30f;
				// The first blob appears 30 units toward the avatar and moves at that velocity.
				// The second appears 30 units the other way and moves away at a third of it.
				Main.ROOT.levelManager.spawnOpponent(new MitosisBlob(null, v, num11), p_opponent.parentList, p_opponent.x + v, p_opponent.y + num11);
				Main.ROOT.levelManager.spawnOpponent(new MitosisBlob(null, -v / 3f, -num11 / 3f), p_opponent.parentList, p_opponent.x - v, p_opponent.y - num11);
				this.done = true;
			}
		}
	}

}
