/*
 * Boss module that runs a laser pattern chosen by the boss's shoot type, each preceded by a Wait
 * of 60. When no type matches, it only waits 30. The action list never completes. The module
 * collides with nothing, and its explode does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZentaLix.Display;
using ZentaLix.DataS;
using Transcripted.bullets;
using Transcripted.config;
using Transcripted.levels;
using Transcripted.pickUps;
using Transcripted.scripting;

using ZentaLix;

namespace Transcripted.ships
{
	internal class MidBossLaserHeartModule : BossModule
	{
		public MidBossLaserHeartModule() {}
		public override void setBoss(Boss p_boss)
		{
			base.setBoss(p_boss);

			// Copies the boss's obstacles into a new list. An empty list is passed to the laser
			// actions as null.
			List<BaseEntity> obstacles = new List<BaseEntity>();
            foreach (BaseEntity entity in p_boss.obstacles)
            {
                obstacles.Add(entity);
            }


			List<scripting.Action<OpponentShip>> actions = new List<scripting.Action<OpponentShip>>();

			if( boss.shootType == Boss.SHOOT_TYPE.TRACK ){
				actions.Add( new scripting.Wait( 60 ) );
				actions.Add( new scripting.LaserTrackShoot(
					WeaponConfig.RAY2 , 60, 120, 0, 0.02f, 0.0015f, 10000, null, obstacles.Count > 0 ? obstacles : null
				) );
			}else if( boss.shootType == Boss.SHOOT_TYPE.AIM_CENTER ){
				actions.Add( new scripting.Wait( 60 ) );
				actions.Add( new scripting.LaserTrackCenter(
					WeaponConfig.RAY2 , 60, 120, null, obstacles.Count > 0 ? obstacles : null
				) );
			}else if( boss.shootType == Boss.SHOOT_TYPE.ORBIT_CENTER ){
				actions.Add( new scripting.Wait( 60 ) );
				actions.Add( new scripting.LaserOrbitCenter(
					WeaponConfig.RAY2 , 60, 120, 0.5f, 0.03f, null, obstacles.Count > 0 ? obstacles : null
				) );
			}else{
				actions.Add( new scripting.Wait( 30 ) );
			}


			ActionsCollection<OpponentShip> collection = new ActionsCollection<OpponentShip>(
				actions, ActionCollectionDoneType.NEVER
			);

			// Clearing both collide masks keeps this module from colliding with anything.
			baseCollideWith = collideWith = CollideType.NONE;
			rimMaterial = null;
			alwaysCollidable = false;
			this.initOpponent( "midboss_puprle_glow", collection, "midboss_puprle_glow", 1 );
			baseColor = new Color(0.3f,0.3f,0.3f) ;
		}
		/// <summary>
		/// An empty override, so calls to explode on this module do nothing.
		/// </summary>
		public override void explode(){}
	}
}
