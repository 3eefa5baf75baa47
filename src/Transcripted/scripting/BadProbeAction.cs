/*
 * Drives a probe opponent each frame through a small state machine. In ROAMING it accelerates
 * toward random points in the inner level area, centred on the level. It picks a new point when
 * within 25 units or after being hit. If a pooled DNA pickup lies within 400 units it switches to
 * CUBE and homes on that DNA until within 20 units, then turns the probe's core into a cube and
 * enters CHARGED. CHARGED counts frames, spinning the cube faster and spawning sparks, then
 * releases an EMP splash and goes back to ROAMING.
 */
using System;
namespace Transcripted.scripting {
	public class BadProbeAction : BaseMove<ships.OpponentShip> {
		
		enum ProbeState { NONE, ROAMING, FIRING, CUBE, CHARGED }
		
		/// <summary>
		/// Number of Do calls spent in CHARGED before the EMP goes off; it also scales the spark
		/// odds.
		/// </summary>
		int _chargeDuration = 200;
		ProbeState _state;
		int _count;
		
		bool hasTarget;
		float _currentTargetX;
		float _currentTargetY;
		pickUps.DNA targetDNA;
		
		public BadProbeAction() : base("Bad Probe Action") {
			_state = ProbeState.ROAMING;
		}
		
		public override void init() {
			base.init();
			_state = ProbeState.ROAMING;
			hasTarget = false;
		}
		
		public override void Do(ships.OpponentShip p_opponent) {
			base.Do(p_opponent);
			ships.BadProbe probe = p_opponent as ships.BadProbe;
			if (_state == ProbeState.ROAMING) {
				
				//if hit, reset roaming
				if(p_opponent.inertiaStop) {
					hasTarget = false;
					p_opponent.inertiaStop = false;
				}
				
				if(!hasTarget) {
					// Half the inner size, so the random offset spans the whole inner area around
					// the level centre, e.g. an inner width of 800 gives x within centre ±400.
					float dx = Main.ROOT.levelManager.innerLevelSize.x * 0.5f;
					float dy = Main.ROOT.levelManager.innerLevelSize.y * 0.5f;
					
					_currentTargetX = Main.ROOT.levelManager.levelSize.x * 0.5f + UnityEngine.Random.Range(-dx, dx);
					_currentTargetY = Main.ROOT.levelManager.levelSize.y * 0.5f + UnityEngine.Random.Range(-dy, dy);;
					
					hasTarget = true;
				}
				
				//move towards target
				float ax, ay, d;
				float dtx = _currentTargetX - p_opponent.x;
				float dty = _currentTargetY - p_opponent.y;
				d = (float) Math.Sqrt(dtx * dtx + dty * dty);
					
				// Dividing by d makes a unit direction, so each frame adds exactly the ship's
				// acceleration to its velocity.
				ax = p_opponent.acceleration * dtx / d;
				ay = p_opponent.acceleration * dty / d;
				
				p_opponent.vx += ax;
				p_opponent.vy += ay;
				if(d < 25) {
					hasTarget = false;
					return;
				}
				
				//if there are DNAs nearby, go for them
				pickUps.DNA dna = Main.ROOT.levelManager.dnaPool.head;
				while (dna != null) {
					var nextDna = dna.next;
					var distSquare = (probe.x-dna.x)*(probe.x-dna.x) + (probe.y-dna.y)*(probe.y-dna.y);
					// Compares squared distances to skip a square root: 160000 means within 400
					// units.
					if(distSquare < 400*400) {
						targetDNA = dna;
						_state = ProbeState.CUBE;
						break;
					}
					
					dna = nextDna;
				}
				
				
			} else if (_state == ProbeState.CUBE) {
				
				// Confirms the chosen DNA is still in the live pool; once it is gone from the
				// pool, the probe resumes roaming.
				pickUps.DNA dna = Main.ROOT.levelManager.dnaPool.head;
				var dnaFound = false;
				while (dna != null) {
					var nextDna = dna.next;
					if (targetDNA == dna) {
						dnaFound = true;
						break;
					}
					
					dna = nextDna;
				}
				
				if(!dnaFound) {
					targetDNA = null;
					_state = ProbeState.ROAMING;
					return;
				}
				
				//move towards target
				float ax, ay, d;
				float dtx = targetDNA.x - p_opponent.x;
				float dty = targetDNA.y - p_opponent.y;
				d = (float) Math.Sqrt(dtx * dtx + dty * dty);
					
				ax = p_opponent.acceleration * dtx / d;
				ay = p_opponent.acceleration * dty / d;
				
				p_opponent.vx += ax;
				p_opponent.vy += ay;
				
				if(d < 20) {
					targetDNA.isOver = true;
					probe.coreToCube(targetDNA.dnaColorIndex);
					// Restarts the frame counter that CHARGED uses to time the cube charge.
					_count = 0;
					_state = ProbeState.CHARGED;
					targetDNA = null;
				}
				
			} else if (_state == ProbeState.FIRING) {
				return;
			} else if (_state == ProbeState.CHARGED) {
				//play around with cube a bit before showering!
				_count ++;
				// Charge progress from 0 to 1; with a duration of 200, frame 100 gives 0.5.
				float s = (float) _count / (float) _chargeDuration;
				for (int i = 0; i < 3; i ++) {
					// For a duration of 200 the left side ranges over 50 to 250, so each of the
					// three tries passes about one time in four.
					if (UnityEngine.Random.value * _chargeDuration + _chargeDuration / 4 > _chargeDuration) {
						float angle = UnityEngine.Random.value * (float) Math.PI * 2;
						float r = (UnityEngine.Random.value * 0.5f + 0.5f) * 100;
						var fx = Main.ROOT.levelManager.fxPool.create();
						// Sparks start 50 to 100 units out with a velocity pointing back at the
						// probe, so they appear to be drawn in.
						fx.init("FX_WhiteSpark", (float) probe.x + r * (float) Math.Cos (angle), (float) probe.y + r * (float) Math.Sin (angle), -r * (float) Math.Cos (angle), -r * (float) Math.Sin (angle), 3, 0.99f);
						fx.color = config.WeaponConfig.SPLASH_EMP_CRYSTAL.tint;
						fx.alpha = 0.4f;
					}
				}
				if (s < 1) {
					// Animation speed rises linearly from 30 to 180 FPS; at s = 0.5 it is 105.
					probe.cubeClip.FPS = (int) UnityEngine.Mathf.Lerp(30, 180, s);
					
					//spawn lots of red sparks!
					for (int i = 0; i < 5; i ++) {
						// Red sparks appear only in the second half of the charge, each try
						// passing with chance s/3, about one in three near the end.
						if (s > 0.5f && UnityEngine.Random.value < s / 3) {
							var fx = Main.ROOT.levelManager.fxPool.create();
							fx.init("FX_RedSpark", probe.x + UnityEngine.Random.value * 20 - 10, probe.y + UnityEngine.Random.value * 20 - 10, UnityEngine.Random.value * 2 - 1, UnityEngine.Random.value * 2 - 1, UnityEngine.Random.value * 5, 1);
							fx.z = Main.fxAdditiveDepth;
						}
					}
				} else {
					var fx = Main.ROOT.levelManager.fxPool.create();
					fx.init("dna_die", probe.x, probe.y, 0, 0, 0, 1);
					fx.z = Main.fxAdditiveDepth;
					//spawn a mini splash!
					var emp = Main.ROOT.levelManager.SplashEMPPool.create ();
					emp.init(config.WeaponConfig.SPLASH_EMP_PROBE.tint, config.WeaponConfig.SPLASH_EMP_PROBE.collideType, probe.x, probe.y, config.WeaponConfig.SPLASH_EMP_PROBE.damages, config.WeaponConfig.SPLASH_EMP_PROBE.collideRadius, config.WeaponConfig.SPLASH_EMP_PROBE.duration, config.WeaponConfig.SPLASH_EMP_PROBE.collideRadiusGrowth, "crystal");
					Main.ROOT.soundManager.playHostileEMP();
					
					_state = ProbeState.ROAMING;
					probe.cubeToCore();	
				}
			}
		}
	}
}
