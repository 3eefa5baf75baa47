/*
 * Defines a boss part that holds still and shows an eye with a glow overlay. It cannot be damaged
 * or collided with, and it bursts into fifty blobs when it explodes. setBoss must run before any
 * behaviour. It fills in the opponent with a looping single Wait action, its clip, one collider
 * and a set of flags. init is left empty.
 */
using System.Collections.Generic;
using UnityEngine;

using ZentaLix.Display;

using Transcripted.fxs;
using Transcripted.scripting;

namespace Transcripted.ships
{
	public class BossOneEyeBlob : BossModule
	{
		public MovieClip lightClip;
		
		public BossOneEyeBlob() : base()
		{
		}
		
		public override void setBoss(Boss p_boss)
		{
			base.setBoss(p_boss);
			
			List<Action<OpponentShip>> actions = new List<Action<OpponentShip>>();
				
			actions.Add(new Wait(30));
			
			// NEVER keeps the one Wait(30) action looping, so the part never leaves its
			// collection.
			ActionsCollection<OpponentShip> pcollec = new ActionsCollection<OpponentShip>(actions, ActionCollectionDoneType.NEVER);
				
			initOpponent("bossEyeBall", pcollec, "bossEyeBall", 10000);
			
			// The flare is a child of the main clip, so it follows the eye. It draws additively
			// and starts at alpha 0, which hides it.
			lightClip = new MovieClip();
			lightClip.init("bossEyeBallFlare");
			clip.addChild(lightClip);
			lightClip.playMode = ZentaLix.Display.PlayMode.CONTINUOUS_ADDITIVE;
			lightClip.z = -0.0001f;
			lightClip.alpha = 0;
			
			// A single circle of radius 60, centred on the clip's transform.
			roundColliders = new RoundCollider[] { new RoundCollider(60, Vector2.zero, clip.go.transform) };
			
			invulnerable = true;
			
			alwaysHostile = true;
			alwaysActive = true;
			alwaysHostile = true;
			alwaysCollidable = false;
			invulnerable = true;
			armageddonSurvivor = true;
		}
		
		public override void init()
		{
		}
		
		public override void explode()
		{
			base.explode();
			
			int q;
			int iMax = 50;
			// Fifty blobs from fxPool start within ±10 of the boss. Each has a velocity of ±10 per
			// axis and a scale from 1 to 7.
			for (q = 0; q < iMax; q++) {
				FX deb = Main.ROOT.levelManager.fxPool.create();
				
				float sc = Random.value * 6f + 1f;
				float vx = 10f - Random.value * 20f;
				float vy = 10f - Random.value * 20f;
				float x = this.x + 10f - Random.value * 20f;
				float y = this.y + 10f - Random.value * 20f;
				deb.init("FX_splashblob", x, y, vx, vy, sc, 1f);
				deb.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				deb.z = Main.fxAdditiveDepth;
			}
		}
	}
}
