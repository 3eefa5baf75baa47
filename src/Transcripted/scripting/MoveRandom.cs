/*
 * Scripted move that sends an opponent toward a random point it can see. It makes up to 20 tries
 * to find a point between distance/3 and distance away with clear line of sight. If all fail, it
 * heads back to where the last leg started, if that is visible; otherwise the move ends. Each call
 * adds acceleration toward the target until the ship is within 10 units. The ship's inertiaStop
 * flag forces a new target to be chosen.
 */
using System;

using ZentaLix.Display;
using Transcripted.ships;

namespace Transcripted.scripting {
	public class MoveRandom : BaseMove<OpponentShip> {
		private int _distance;
		private float _speedMultiplier;
		private bool isTarget;
		private static int STOP_THRESHOLD = 10;

		public MoveRandom(int p_distance = 50, float p_speedMultiplier = 1f) : base("MOVE_RANDOM") {
			_speedMultiplier = p_speedMultiplier;
			_distance = p_distance;
			// A zero _from means there is no earlier start point; the fallback at the retry limit
			// checks for it.
			_from = UnityEngine.Vector2.zero;
		}

		public override void init() {
			base.init();
			isTarget = false;
			_to = UnityEngine.Vector2.zero;
		}

		public override void Do(OpponentShip p_opponent) {
			base.Do(p_opponent);
			// Consumes the ship's flag, so one stop causes only one new pick.
			if (p_opponent.inertiaStop) {
				isTarget = false;
				p_opponent.inertiaStop = false;
			}
			if (!isTarget) {
				int count = 0;
				while (!isTarget) {
					_to = getRandomLevelPoint(p_opponent, _distance / 3, _distance);
					if (computeLOS(p_opponent, _to, 0f)) {
						_from = new UnityEngine.Vector2(p_opponent.x, p_opponent.y);
						isTarget = true;
					} else {
						count++;
						// After 20 failed picks with no earlier start point, or with that point
						// out of sight, the move ends at once.
						if (count >= 20) {
							if (_from == UnityEngine.Vector2.zero) {
								if (UnityEngine.Debug.isDebugBuild) {
									UnityEngine.Debug.Log("STUUUUUUUUUUCKED!!!!!!!!!");
								}
								done = true;
								return;
							}
							if (computeLOS(p_opponent, _from, 0f)) {
								_to = _from;
							} else {
								if (UnityEngine.Debug.isDebugBuild) {
									UnityEngine.Debug.Log("STUUUUUUUUUUCKED!!!!!!!!!");
								}
								done = true;
								return;
							}
							_from = new UnityEngine.Vector2(p_opponent.x, p_opponent.y);
							isTarget = true;
							break;
						}
					}
				}
			}
			float vx;
			float vy;
			float dx = _to.x - p_opponent.x;
			float dy = _to.y - p_opponent.y;
			float dist = (float)Math.Sqrt((dx * dx) + (dy * dy));
			if (dist < STOP_THRESHOLD) {
				done = true;
				return;
			}
			// Unit direction times acceleration and multiplier: with dx 30, dy 40, dist 50,
			// acceleration 0.1 and multiplier 2, this adds 0.12 and 0.16.
			vx = p_opponent.acceleration * dx / dist * _speedMultiplier;
			vy = p_opponent.acceleration * dy / dist * _speedMultiplier;
			p_opponent.vx += vx;
			p_opponent.vy += vy;
		}
	}
}
