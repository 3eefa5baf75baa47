/*
 * Configures a Dart opponent: its collision masks, damage resistances, collider, visuals and a
 * default behavior. That behavior pairs DartBehavior with Wait(15) in a collection built with
 * ActionCollectionDoneType.NEVER. The cold hooks pause and resume the light and flare animations.
 * An avatar collision is recorded on the level when it is a Story21.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using ZentaLix.DataS;
using ZentaLix.Display;

using Transcripted;
using Transcripted.bullets;
using Transcripted.config;
using Transcripted.fxs;
using Transcripted.ships;
using Transcripted.levels;
using Transcripted.scripting;

namespace Transcripted.ships
{
	public class Dart : OpponentShip
	{
		public MovieClip lightClip;
		public MovieClip flareClip;
		
		public Dart(ActionsCollection<OpponentShip> p_actions = null) : base(p_actions)
		{ 
			// A HARD shot difficulty scales DartBehavior by 1.35; every other setting uses 1.
			float factor = Main.ROOT.currentAvatarConfSet.shootDifficulty == DifficultySetting.HARD ? 1.35f : 1f;
			
			List<Transcripted.scripting.Action<OpponentShip>> actionsDart = new List<Transcripted.scripting.Action<OpponentShip>>();
			actionsDart.Add(new DartBehavior(factor));
			actionsDart.Add(new Wait(15));
			ActionsCollection<OpponentShip> defaultActionsDart = 
					new ActionsCollection<OpponentShip>(actionsDart, ActionCollectionDoneType.NEVER);
			
			
			collideTypes = CollideType.OPPONENT;
			// collideWith starts equal to baseCollideWith: avatar, bullets, rays and splash.
			baseCollideWith = CollideType.AVATAR | CollideType.BULLET | CollideType.RAY | CollideType.SPLASH;
			collideWith = baseCollideWith;
			
			bulletCollideWith = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
			rayCollideWith = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
			splashCollideWith = CollideType.AVATAR;
			
			alwaysHostile = true;
			
			bubbleSmallNum = 5;
			bubbleMediumNum = 5;
			bubbleBigNum = 1;
			
			acceleration = 0.2f;
			decelerationFactor = 0.8f;
			
			alwaysActive = false;
			
			// Every damage type listed gets 0.6 except ENERGY, which gets 0.3.
			resis = new Dictionary<DamageType, float>();
			resis.Add(DamageType.BASE, 0.6f);
			resis.Add(DamageType.BURNING, 0.6f);
			resis.Add(DamageType.EMP, 0.6f);
			resis.Add(DamageType.ENERGY, 0.3f);
			resis.Add(DamageType.GHOST, 0.6f);
			resis.Add(DamageType.SNARE, 0.6f);
			resis.Add(DamageType.TOXIN, 0.6f);
			
			roundColliders = new RoundCollider[1];
			roundColliders[0] = new RoundCollider(25, Vector2.zero, clip.go.transform);
			
			
			initOpponent("Dart", defaultActionsDart, "Dart_diffuse", 60);
			
			
			// The light and flare clips are created after initOpponent and parented to the ship's
			// clip. Their distinct small z offsets keep the two layers at different depths.
			lightClip = new MovieClip();
			lightClip.init("Dart_light");
			clip.addChild(lightClip);
			lightClip.z = -0.0001f;
			
			flareClip = new MovieClip();
			flareClip.init("flares_darkBlue");
			clip.addChild(flareClip);
			flareClip.z = -0.0002f;
			flareClip.setScale(1.5f);
			flareClip.alpha = 0.75f;
			
			threatOnDeath = 30;
			
			_frostScale = 0.85f;
		}

		/// <summary>
		/// Runs base handling first, then flags the collision only when the current level is a
		/// Story21.
		/// </summary>
		internal override void collisionWithAvatar()
		{
			base.collisionWithAvatar();
			
			Story21 story21 = Main.ROOT.levelManager as Story21;
			if (story21 != null)
			{
				story21.isDartCollision = true;
			}
		}
		
		protected override void onColdOn()
		{
			base.onColdOn();
			
			lightClip.stop();
			flareClip.stop();
		}
		
		protected override void onColdOff()
		{
			base.onColdOff();
			
			lightClip.play();
			flareClip.play();
		}
	}
}
