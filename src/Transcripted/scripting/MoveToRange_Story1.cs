/*
 * Drives an opponent toward the avatar until it is within the target range and horizontally
 * between 300 and 1300, then marks itself done. When the avatar can't be seen or there is no line
 * of sight, control passes to the optional no-LOS action, which then runs each frame until it
 * reports done. Without that action, the move ends at once. Opponents left far below the avatar
 * are first moved back above it.
 */
using System;
using UnityEngine;

using ZentaLix.Display;
using Transcripted.config;
using Transcripted.fxs;
using Transcripted.ships;
using Transcripted.weapons;

namespace Transcripted.scripting
{
	public class MoveToRange_Story1 : BaseMove<OpponentShip>
	{
		private float _targetRange;
		private float _speedMultiplier = 1f;
		protected bool _isNoLOSActionActive;
		protected Action<OpponentShip> _noLOSAction;

		public MoveToRange_Story1(float p_targetRange, float p_speedMultiplier = 1f, Action<OpponentShip> p_noLOSAction = null) : base("MOVE_TO_AVATAR")
		{
			_speedMultiplier = p_speedMultiplier;
			_targetRange = p_targetRange;
			_noLOSAction = p_noLOSAction;
			_isNoLOSActionActive = false;
		}

		public override void init()
		{
			base.init();
		}

		public override void Do(OpponentShip p_opponent)
		{
			// An opponent more than 600 below the avatar in y is moved 200 to 500 above it, at x
			// 250 or 1350 with equal odds.
			if (p_opponent.y - Main.ROOT.avatar.y < -600)
			{
				p_opponent.y = Main.ROOT.avatar.y + 200 + UnityEngine.Random.value * 300;
				p_opponent.x = UnityEngine.Random.value > 0.5f ? 250 : 1350;
			}

			// While the fallback runs, this move does nothing else, and it resumes its own
			// steering on the frame after the fallback is done.
			if (_isNoLOSActionActive)
			{
				_noLOSAction.Do(p_opponent);
				if (_noLOSAction.isDone)
				{
					_isNoLOSActionActive = false;
				}
				return;
			}

			// The avatar counts as seen when the opponent is always hostile or any bit of the
			// avatar's visibility matches the opponent's canSee flags.
			if (p_opponent.alwaysHostile || ((int)Main.ROOT.avatar.visibility & (int)p_opponent.canSee) > 0)
			{
				base.Do(p_opponent);

				var avatar = Main.ROOT.avatar;
				var los = computeLOS(p_opponent, new Vector2(avatar.x, avatar.y), 0);

				if (los)
				{
					var dx = avatar.x - p_opponent.x;
					var dy = avatar.y - p_opponent.y;
					var R = (float)Math.Sqrt(dx * dx + dy * dy);
					if (R < _targetRange && p_opponent.x > 300 && p_opponent.x < 1300)
					{
						done = true;
						return;
					}
					// Adds acceleration along the unit vector toward the avatar, so the speed
					// gained per frame doesn't depend on distance.
					var vx = p_opponent.acceleration * dx / R * _speedMultiplier;
					var vy = p_opponent.acceleration * dy / R * _speedMultiplier;
					p_opponent.vx += vx;
					p_opponent.vy += vy;
				}
				else if (_noLOSAction != null)
				{
					// Change to NoLOSAction
					_noLOSAction.init();
					// The fallback is initialised and run on the frame of the switch, so no frame
					// is lost.
					_noLOSAction.Do(p_opponent);
					_isNoLOSActionActive = true;
				}
				else
				{
					done = true;
				}
			}
			else if (_noLOSAction != null)
			{
				_noLOSAction.init();
				_noLOSAction.Do(p_opponent);
				_isNoLOSActionActive = true;
			}
			else
			{
				done = true;
			}
		}
	}
}
