/*
 * An invulnerable boss part whose script is a single 300-step Wait; it sways sideways on every
 * update, and its explode does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using ZentaLix.Display;

using Transcripted.bullets;
using Transcripted.scripting;
using Transcripted.fxs;

namespace Transcripted.ships
{
	internal class MidBoss_Shell_Right : BossObstacle {

		private float _t;
		private float newX;
		private float deltaX;



		public MidBoss_Shell_Right():base() {
			armageddonSurvivor = false;
		}

		public override void setBoss( Boss p_boss ){
			base.setBoss(p_boss);

			List<Action<OpponentShip>> defautActionsList = new List<Action<OpponentShip>>();
			defautActionsList.Add( new Wait(300));
			ActionsCollection<OpponentShip> DefaultActionsCollection = new ActionsCollection<OpponentShip>( defautActionsList, ActionCollectionDoneType.NEVER );

			// Collisions
			alwaysCollidable      = true;
			roundColliders        = new RoundCollider[2];
			roundColliders[0]     = new RoundCollider( 58f, new Vector2( 10, - 12 ), clip.go.transform );
			roundColliders[1]     = new RoundCollider( 27f, new Vector2( - 22, 35 ), clip.go.transform );
			// Activation
			alwaysActive          = true;
			alwaysHostile         = true;
			alwaysCollidable      = false;
			invulnerable          = true;

			initOpponent( "midboss_shell_right", DefaultActionsCollection, "midboss_shell_right", 1000000 );

			// The rim uses the same shell material as the body.
			mainMaterial = AssetManager.instance.midBossShellMaterial;
			rimMaterial = mainMaterial;
		}

		public override void update(){
			base.update();
			// _t grows by about 0.0924 per update, so the sway repeats roughly every 68 updates
			// (2π / 0.0924).
			_t += 0.09239978f;

			// Only the change in 8·cos(_t) is added, so x swings between x0 - 8 and x0 + 8, where
			// x0 is the x it had before the first update, on top of any other motion.
			float lastX = newX;
			newX = ( 8 * Mathf.Cos( _t ) );
			deltaX = newX - lastX;
			x += deltaX;


		}

		override public void explode(){
			//Do nothing
		}

	}
}
