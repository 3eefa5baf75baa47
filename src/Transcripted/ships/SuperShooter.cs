/*
 * A missile-firing opponent whose script wanders, waits, closes to a range of 700, fires a missile
 * volley and waits again. It has a light overlay child and is scaled to 1.2.
 */
using System.Collections.Generic;
using ZentaLix.Display;
using UnityEngine;
using Transcripted.bullets;
using Transcripted.scripting;
using Transcripted.config;

namespace Transcripted.ships {
	public class SuperShooter : OpponentShip
	{	
		public MovieClip lightClip;
		
		public SuperShooter(ActionsCollection<OpponentShip> p_actions = null):base(p_actions)
		{
			List<Action<OpponentShip>> actions = new List<Action<OpponentShip>>();
			actions.Add(new MoveRandom(250,1));
			actions.Add(new Wait(30));
			actions.Add(new MoveToRange(700, 1, new MoveRandom(250, 0.75f)));
			actions.Add(new Shoot_Missiles(WeaponConfig.MISSILE_OPPONENT, 10, 6, 600, null, null));
			actions.Add(new Wait(30));
			ActionsCollection<OpponentShip> actionsCollection = new ActionsCollection<OpponentShip>(actions, ActionCollectionDoneType.NEVER);
			
			collideTypes = CollideType.OPPONENT;
			baseCollideWith = CollideType.AVATAR | CollideType.BULLET | CollideType.RAY | CollideType.SPLASH;
			collideWith = baseCollideWith;
			bulletCollideWith = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
			rayCollideWith = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
			splashCollideWith = CollideType.AVATAR;
			bubbleSmallNum = 5;
			bubbleMediumNum = 5;
			bubbleBigNum = 2;
			acceleration = 0.6f;
			decelerationFactor = 0.95f;
			alwaysActive = false;
			// Every listed type gets 0.5, except EMP at 0.25.
			resis = new Dictionary<DamageType,float>();
			resis.Add(DamageType.BASE, .5f);
			resis.Add(DamageType.BURNING, .5f);
			resis.Add(DamageType.EMP, .25f);
			resis.Add(DamageType.ENERGY, .5f);
			resis.Add(DamageType.GHOST, .5f);
			resis.Add(DamageType.SNARE, .5f);
			resis.Add(DamageType.TOXIN, .5f);
			
			roundColliders = new RoundCollider[1];
			roundColliders[0] = new RoundCollider(30,new Vector2(0, 0),clip.go.transform);
			
			// Colliders and resistances are set before initOpponent, and the light child is added
			// after it.
			initOpponent("SuperShooter",actionsCollection,"SuperShooter_diffuse",120);
			
			lightClip = new MovieClip();
			lightClip.init("SuperShooter_light");
			clip.addChild(lightClip);
			// A small z offset keeps the light from sharing the body's depth.
			lightClip.z = -0.0001f;
			clip.setScale(1.2f);
		}
		
		/// <summary>
		/// Adds nothing to the base update.
		/// </summary>
		public override void update()
		{
			base.update();
		}
	}
}
