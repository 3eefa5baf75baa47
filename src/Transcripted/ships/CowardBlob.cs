/*
 * Opponent ship set up entirely in its constructor. Its behaviour is a never-ending
 * ActionsCollection of circling the avatar, a random move and an arc shot. The constructor also
 * sets collision masks, bubble counts, motion values, zero resistance to every listed damage type
 * and one 45-radius collider before initOpponent. update adds a trailing splash particle on about
 * half of the frames.
 */
using System.Collections.Generic;

using ZentaLix.Display;
using Transcripted.bullets;
using Transcripted.fxs;
using Transcripted.scripting;
using Transcripted.config;

namespace Transcripted.ships {
	public class CowardBlob : OpponentShip {

		public CowardBlob() : base(null) {
			List<Action<OpponentShip>> actions = new List<Action<OpponentShip>>();
			actions.Add(new CircleAvatar(400f, 150f, 100, 3f));
			actions.Add(new MoveRandom(150, 2f));
			// 2.0943952 radians is 2π/3, a 120° arc.
			actions.Add(new Shoot_Arc(WeaponConfig.PLASMA3, 7, 2.0943952f, 3, 500, null, null));
			ActionsCollection<OpponentShip> actionss = new ActionsCollection<OpponentShip>(actions, ActionCollectionDoneType.NEVER);
			collideTypes = CollideType.OPPONENT;
			baseCollideWith = CollideType.AVATAR | CollideType.BULLET | CollideType.RAY | CollideType.SPLASH;
			collideWith = baseCollideWith;
			bulletCollideWith = (CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD);
			rayCollideWith = (CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD);
			splashCollideWith = CollideType.AVATAR;
			bubbleSmallNum = 10;
			bubbleMediumNum = 6;
			bubbleBigNum = 2;
			// The move actions scale each call's velocity change by this acceleration.
			acceleration = 0.1f;
			decelerationFactor = 0.95f;
			alwaysActive = false;
			// All seven damage types are listed, each with a resistance of 0.
			resis = new Dictionary<DamageType, float>();
			resis.Add(DamageType.BASE, 0f);
			resis.Add(DamageType.BURNING, 0f);
			resis.Add(DamageType.EMP, 0f);
			resis.Add(DamageType.ENERGY, 0f);
			resis.Add(DamageType.GHOST, 0f);
			resis.Add(DamageType.SNARE, 0f);
			resis.Add(DamageType.TOXIN, 0f);
			roundColliders = new RoundCollider[1];
			roundColliders[0] = new RoundCollider(45f, UnityEngine.Vector2.zero, clip.go.transform);
			initOpponent("triblob", actionss, "mobTriBlob", 160);

			_frostFrame = 5;
			_frostScale = 1;
		}

		public override void update() {
			base.update();
			// Roughly a 50% chance each update; the particle gets ±10 jitter in position and ±5 in
			// direction and rotation.
			if (UnityEngine.Random.value > 0.5) {
				float vel;
				float dir;
				float rot;
				float posX;
				float posY;
				FX ar = Main.ROOT.levelManager.fxPool.create(false);
				vel = UnityEngine.Random.value * 3 + 1;
				dir = 5.0f - UnityEngine.Random.value * 10;
				rot = 5.0f - UnityEngine.Random.value * 10;
				posX = x + 10 - UnityEngine.Random.value * 20;
				posY = y + 10 - UnityEngine.Random.value * 20;
				ar.init("FX_splashblob", posX, posY, dir, rot, vel, 1f);
				ar.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
				ar.z = Main.debrisDepth;
			}
		}
	}
}
