/*
 * Builds a small round opponent with a single 25-unit hit circle, zero resistance to every listed
 * damage type and a light layer on its body. Its default script is a MoveToAvatar, MoveRandom and
 * Wait sequence in a NEVER-done collection, handed to initOpponent along with its id, animation
 * and HP.
 */
using System.Collections.Generic;
using UnityEngine;
using ZentaLix.Display;

using Transcripted.bullets;
using Transcripted.config;
using Transcripted.scripting;

namespace Transcripted.ships
{
	public class ChasingBlob : OpponentShip {

		public MovieClip lightClip;




		// Default actions
		public ChasingBlob( ActionsCollection<OpponentShip> p_actions = null )
			: base( p_actions )
		{



			// HARD shoot difficulty raises the multiplier passed to MoveToAvatar to 1.35; every
			// other setting leaves it at 1.
			float speedMultiplier = Main.ROOT.currentAvatarConfSet.shootDifficulty == DifficultySetting.HARD ? 1.35f : 1;
			List<Action<OpponentShip>> defaultActionsList = new List<Action<OpponentShip>>();
			defaultActionsList.Add( new MoveToAvatar( 120, 180, speedMultiplier, new MoveRandom( 250, 0.75f ) ) );
			defaultActionsList.Add( new MoveRandom( 250, 0.2f ) );
			defaultActionsList.Add( new Wait( 15 ) );
			ActionsCollection<OpponentShip> defaultActionsCollection = new ActionsCollection<OpponentShip>( defaultActionsList, ActionCollectionDoneType.NEVER );


			// Collisions
			collideTypes          = CollideType.OPPONENT;
			baseCollideWith       = CollideType.AVATAR | CollideType.BULLET | CollideType.RAY | CollideType.SPLASH;
			collideWith           = baseCollideWith;
			bulletCollideWith     = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
			rayCollideWith        = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
			splashCollideWith     = CollideType.AVATAR;

			bubbleSmallNum        = 5;
			bubbleMediumNum       = 1;
			bubbleBigNum          = 1;

			acceleration          = 0.35f; // So it does not accelerate too fast
			decelerationFactor    = 0.95f; // So it stops sharply

			// Activation
			alwaysActive          = false;


			// Resis
			resis                 = new Dictionary<DamageType, float>();
			// Every listed damage type gets 0 resistance. Add takes each key once, so a duplicate
			// line would throw.
			resis.Add( DamageType.BASE,     0.0f );
			resis.Add( DamageType.BURNING,  0.0f );
			resis.Add( DamageType.EMP,      0.0f );
			resis.Add( DamageType.ENERGY,   0.0f );
			resis.Add( DamageType.GHOST,    0.0f );
			resis.Add( DamageType.SNARE,    0.0f );
			resis.Add( DamageType.TOXIN,    0.0f );

			// Colliders
			roundColliders = new RoundCollider[1];
			// The collider is bound to clip.go.transform before initOpponent runs, so clip must
			// already exist from the base constructor.
			roundColliders[0] = new RoundCollider( 25, Vector2.zero, clip.go.transform );

			// The last argument, 50, is the maximum HP that initOpponent receives.
			initOpponent( "chasingBlob", defaultActionsCollection, "mobRoundBlob", 50 );
			clip.scaleX = 0.7f;
			clip.scaleY = 0.7f;

			//Lights

			lightClip = new MovieClip();
			// The light layer is a child of the body clip, nudged -0.0001 in z so it does not
			// share the body's exact depth.
			lightClip.init("mobChaseLights");
			clip.addChild(lightClip);
			lightClip.z = -0.0001f;


			_frostScale = 0.85f;
		}


	}
}
