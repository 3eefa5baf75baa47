/*
 * Builds the sackblob opponent: a default behaviour of one MoveTo toward the level centre,
 * collision masks, bubble counts, movement tuning, zero resistance to every listed damage type and
 * one round collider. These are then handed to initOpponent, and the swim animation is started.
 */
using System;
using Transcripted.scripting;
using System.Collections.Generic;
using Transcripted.bullets;
using UnityEngine;

namespace Transcripted.ships
{
	public class SackBlob : OpponentShip
	{
		public SackBlob(ActionsCollection<OpponentShip> p_actions = null) : base(p_actions)
		{
			List<Transcripted.scripting.Action<OpponentShip>> l_actions = new List<Transcripted.scripting.Action<OpponentShip>>();
			// The target is half of levelSize on each axis, the level centre, and the collection
			// uses ActionCollectionDoneType.NEVER. p_actions goes to the base constructor, while
			// this collection is the one passed to initOpponent.
			l_actions.Add(new MoveTo<OpponentShip>(Main.ROOT.levelManager.levelSize.x*0.5f, Main.ROOT.levelManager.levelSize.y*0.5f, Main.ROOT.levelManager.innerLevelSize, 1.0f));
			ActionsCollection<OpponentShip> l_defActions = new ActionsCollection<OpponentShip>(l_actions, ActionCollectionDoneType.NEVER);

			collideTypes = CollideType.OPPONENT;
			baseCollideWith = CollideType.AVATAR | CollideType.BULLET | CollideType.RAY | CollideType.SPLASH;
			// collideWith starts out equal to baseCollideWith.
			collideWith = baseCollideWith;
			bulletCollideWith = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
			rayCollideWith = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
			splashCollideWith = CollideType.AVATAR;

			bubbleSmallNum = 5;
			bubbleMediumNum = 2;
			bubbleBigNum = 1;
			acceleration = 0.1f;
			decelerationFactor = 0.95f;
			alwaysActive = false;

			resis = new Dictionary<DamageType, float>();
			resis.Add(DamageType.BASE, 0.0f);
			resis.Add(DamageType.BURNING, 0.0f);
			resis.Add(DamageType.EMP, 0.0f);
			resis.Add(DamageType.ENERGY, 0.0f);
			resis.Add(DamageType.GHOST, 0.0f);
			resis.Add(DamageType.SNARE, 0.0f);
			resis.Add(DamageType.TOXIN, 0.0f);

			roundColliders = new RoundCollider[1];
			// clip is read here, before initOpponent, so it must already exist once the base
			// constructor has run. The collider has radius 50 and is centred on the clip's
			// transform.
			roundColliders[0] = new RoundCollider(50.0f, Vector2.zero, clip.go.transform);
			initOpponent("sackblob", l_defActions, "sackblob", 80);
			clip.gotoAndPlay("@swim");
			_frostScale = 2.0f;
		}
	}
}
