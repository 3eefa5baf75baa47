/*
 * Makes an opponent that wanders with a single CrossLevelRandom action and periodically plays a
 * shoot animation that drops a snare zone. The constructor sets masks, loot, resistances and one
 * collider of radius 40 before initOpponent, then adds two mirrored light overlays. During update,
 * an idle blob counts up to snareCoolDown and then switches the body and lights to a one-shot
 * shoot. While shooting it brakes, spawns the zone once at frame 30 and returns to looping at the
 * last frame.
 */
using System.Collections.Generic;

using Transcripted.bullets;
using Transcripted.scripting;

using ZentaLix.Display;

namespace Transcripted.ships
{
	public class StickyBlob : OpponentShip
	{
		public MovieClip lightClip_right;
		public MovieClip lightClip_left;

		#region snare
		public int snareCount;
		/// <summary>
		/// At one update per frame, a shot starts every 60 frames of idle time.
		/// </summary>
		public int snareCoolDown = 60;
		public bool isShooting;
		public bool shotFired;
		#endregion

		/// <summary>
		/// If p_actions is given, the base constructor keeps it and the default wandering
		/// collection is ignored.
		/// </summary>
		public StickyBlob(ActionsCollection<OpponentShip> p_actions = null) : base(p_actions)
		{
			List<Action<OpponentShip>> actionList = new List<Action<OpponentShip>>();
			actionList.Add(new CrossLevelRandom(1f));
			
			ActionsCollection<OpponentShip> defaultAc = new ActionsCollection<OpponentShip>(actionList, ActionCollectionDoneType.NEVER);
			
			//Common important properties
			collideTypes = CollideType.OPPONENT;
			
			baseCollideWith = CollideType.AVATAR | CollideType.BULLET | CollideType.RAY | CollideType.SPLASH;
			collideWith = baseCollideWith;
			
			bulletCollideWith = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
			
			rayCollideWith = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
			
			splashCollideWith = CollideType.AVATAR;
			
			
			//Proximity treatment / POP
			bubbleSmallNum = 10;
			bubbleMediumNum = 8;
			bubbleBigNum = 5;
			
			acceleration = 0.2f;
			decelerationFactor = 0.95f;
			
			alwaysActive = false;
			
			//Resistances
			resis = new Dictionary<DamageType, float>();
			resis.Add(DamageType.BASE, 0);
			resis.Add(DamageType.BURNING, 0);
			resis.Add(DamageType.EMP, 0);
			resis.Add(DamageType.ENERGY, 0);
			resis.Add(DamageType.GHOST, 0);
			resis.Add(DamageType.SNARE, 0);
			resis.Add(DamageType.TOXIN, 0);

			// BaseShip.update pushes a ship out of obstacles only when it has exactly one
			// collider.
			roundColliders = new RoundCollider[1];
			roundColliders[0] = new RoundCollider(40, UnityEngine.Vector2.zero, clip.go.transform);


			initOpponent("stickyBlob", defaultAc, "StickyBlob_diffuse", 400);
			
			//custom additions
			lightClip_right = new MovieClip();
			lightClip_right.init("StickyBlob_lights");
			clip.addChild(lightClip_right);
			lightClip_right.z = -0.0001f;
			
			lightClip_left = new MovieClip();
			lightClip_left.init("StickyBlob_lights");
			clip.addChild(lightClip_left);
			clip.color = new UnityEngine.Color(0.3f, 0.3f, 0.3f);
			
			lightClip_left.z = -0.0001f;
			// A negative scaleX mirrors the left light against the right one.
			lightClip_left.scaleX = -1;

			isShooting = false;
			shotFired = false;

			snareCount = 0;
			// The frost overlay uses fixed frame 4 at scale 1 instead of the random defaults.
			_frostFrame = 4;
			_frostScale = 1.0f;
		}

		public override void update()
		{
			base.update();
			
			// A frozen blob keeps its shooting state and counter, so an interrupted shot resumes
			// after thawing.
			if(isCold) {
				return;
			}
			if (isShooting == false) {
				snareCount ++;		
				
				if (snareCount >= snareCoolDown) {
					snareCount = 0;
					isShooting = true;

					clip.gotoAndPlay("@shoot");
					clip.playMode = PlayMode.ONESHOT;
					lightClip_left.gotoAndPlay("@shoot");
					lightClip_left.playMode = PlayMode.ONESHOT;
					lightClip_right.gotoAndPlay("@shoot");
					lightClip_right.playMode = PlayMode.ONESHOT;
					
				}				
			} else {
				vx *= 0.9f;
				vy *= 0.9f;
				
				// shotFired keeps the zone to a single spawn even when frame 30 is seen on several
				// updates.
				if (clip.currentFrame == 30 && shotFired == false) {
					shotFired = true;

					Main.ROOT.levelManager.spawnSnareZone(new SnareZone(), x, y);
				}
				
				// At the last frame, the body and both lights return to looping and both flags
				// reset for the next cooldown.
				if (clip.currentFrame == clip.totalFrames) {
					clip.gotoAndPlay("@loop");
					clip.playMode = PlayMode.LOOP;
					lightClip_left.gotoAndPlay("@loop");
					lightClip_left.playMode = PlayMode.LOOP;
					lightClip_right.gotoAndPlay("@loop");
					lightClip_right.playMode = PlayMode.LOOP;
					
					isShooting = false;
					shotFired = false;
				}
			}
		}
	}
}
