using System.Collections.Generic;
using Transcripted.bullets;
using Transcripted.config;
using Transcripted.fxs;
using Transcripted.scripting;
using UnityEngine;

namespace Transcripted.ships
{
	public class ToxicShooter : OpponentShip 
	{
		/**
		 * Constructor.
		 */
		public ToxicShooter(ActionsCollection<OpponentShip> p_actions = null):base(p_actions)
		{
			List<Action<OpponentShip>> actions = new List<Action<OpponentShip>>();
			actions.Add(new MoveRandom(250,1f));
			actions.Add(new Wait(60));
			actions.Add(new MoveToRange(550, 1f, new MoveRandom(250, 0.75f)));
			actions.Add(new Shoot_Arc(WeaponConfig.PLASMA_TOXIC,5,Mathf.PI*0.8f,4,600));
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
			bubbleBigNum = 1;
			acceleration = 0.3f;
			decelerationFactor = 0.95f;
			alwaysActive = false;
			
			resis = new Dictionary<DamageType, float>();
			resis.Add(DamageType.BASE, 0.7f);
			resis.Add(DamageType.BURNING, 0.0f);
			resis.Add(DamageType.EMP, 0.0f);
			resis.Add(DamageType.ENERGY, 0.0f);
			resis.Add(DamageType.GHOST, 0.0f);
			resis.Add(DamageType.SNARE, 0.0f);
			resis.Add(DamageType.TOXIN, 0.0f);
			
			roundColliders = new RoundCollider[1];
			roundColliders[0] = new RoundCollider(50, Vector2.zero, clip.go.transform);

			initOpponent("ToxicShooter", actionsCollection, "Toxics_shooter_diffuse", 200);
			clip.setScale(1.3f);

			_frostFrame=5;
			_frostScale=1;
		}
		
		override public void update()
		{
			base.update();
		}

	}
}
