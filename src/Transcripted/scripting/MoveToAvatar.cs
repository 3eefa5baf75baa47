/*
 * Scripted move that chases the avatar while the opponent can see it, through alwaysHostile or
 * overlapping visibility bits, and has line of sight. It ends within 5 units of the avatar or
 * after a random number of sighted calls. Without sight or line of sight, the optional fallback
 * action takes over and runs on each call until done, and then the chase resumes. With no
 * fallback, the move simply ends.
 */
using System;

using ZentaLix.Display;
using Transcripted.ships;

namespace Transcripted.scripting {
	public class MoveToAvatar : BaseMove<OpponentShip> {
		private int _minDuration;
		private int _maxDuration;
		private int _durationCount;
		protected bool _isNoLOSActionActive;
		protected Action<OpponentShip> _noLOSAction;
		private float _speedMultiplier = 1f;
		private static int STOP_THRESHOLD = 5;

		public MoveToAvatar(int p_minDuration = 100, int p_maxDuration = 100, float p_speedMultiplier = 1f, Action<OpponentShip> p_noLOSAction = null) : base("MOVE_TO_AVATAR") {
			_minDuration = p_minDuration;
			_maxDuration = p_maxDuration;
			_speedMultiplier = p_speedMultiplier;
			_noLOSAction = p_noLOSAction;
			_isNoLOSActionActive = false;
		}

		public override void init() {
			base.init();
			// Drawn once per init: with 100 and 200 it is 100 plus floor(random*100); the
			// defaults, both 100, always give 100.
			_durationCount = _minDuration + ((int)(UnityEngine.Random.value * (_maxDuration - _minDuration)));
		}

		public override void Do(OpponentShip p_opponent) {
			// While the fallback is active it runs before the chase and replaces it, until it
			// reports done.
			if (_isNoLOSActionActive) {
				_noLOSAction.Do(p_opponent);
				if (_noLOSAction.isDone) {
					_isNoLOSActionActive = false;
				}
			} else if (p_opponent.alwaysHostile || (Main.ROOT.avatar.visibility & p_opponent.canSee) > 0) {
				base.Do(p_opponent);
				AvatarShip av = Main.ROOT.avatar;
				if (computeLOS(p_opponent, new UnityEngine.Vector2(av.x, av.y), 0)) {
					float dx = av.x - p_opponent.x;
					float dy = av.y - p_opponent.y;
					float dist = (float)Math.Sqrt(dx * dx + dy * dy);
					// Counted down only on calls with line of sight. A count that starts at 0 ends
					// the move on the first such call.
					if (_durationCount > 0) {
						_durationCount--;
					}
					if ((dist < STOP_THRESHOLD) || _durationCount == 0) {
						done = true;
						return;
					}
					float vx = p_opponent.acceleration * dx / dist * _speedMultiplier;
					float vy = p_opponent.acceleration * dy / dist * _speedMultiplier;
					p_opponent.vx += vx;
					p_opponent.vy += vy;
				} else {
					// The fallback is initialised and run in this same call, so no frame is lost
					// on the switch.
					if (_noLOSAction != null) {
						_noLOSAction.init();
						_noLOSAction.Do(p_opponent);
						_isNoLOSActionActive = true;
					} else {
						done = true;
					}
				}
			} else if (_noLOSAction != null) {
				_noLOSAction.init();
				_noLOSAction.Do(p_opponent);
				_isNoLOSActionActive = true;
			} else {
				done = true;
			}
		}
	}
}
