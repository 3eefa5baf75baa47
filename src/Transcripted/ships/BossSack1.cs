/*
 * Configures a boss sack part. Once attached to a boss it gets a waiting action, its own
 * materials, two round colliders and 150 HP, and it stays always active but not always collidable.
 * Hits tint it opaque white, and its explosion scatters ten blue-tinted splashes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZentaLix.Display;
using Transcripted.scripting;
using Transcripted.bullets;
using Transcripted.pickUps;
using Transcripted.puzzle;
using Transcripted.fxs;

namespace Transcripted.ships
{
	internal class BossSack1 : BossModule
	{
		public BossSack1()
		{
		}
		
		/// <summary>
		/// All setup runs here after base.setBoss, not in the constructor; the colliders attach to
		/// the clip's transform.
		/// </summary>
		public override void setBoss(Boss p_boss)
		{
			base.setBoss(p_boss);
			
			List<Transcripted.scripting.Action<OpponentShip>> actions = new List<Transcripted.scripting.Action<OpponentShip>>();
			// A single Wait(300) is the sack's whole script.
			actions.Add(new Wait(300));
			ActionsCollection<OpponentShip> col = new ActionsCollection<OpponentShip>(actions, ActionCollectionDoneType.NEVER);
			
			// XOR flips the SPLASH bit in baseCollideWith: it is cleared if it was set, and set
			// otherwise.
			baseCollideWith ^= CollideType.SPLASH;
			
			mainMaterial = AssetManager.instance.sackMaterial;
			rimMaterial = AssetManager.instance.rimSackMaterial;
			hitProtoName = "FX_WhiteSplash";
			
			// Two circles with radii 60 and 45, offset to either side of the clip origin along y.
			roundColliders =  new RoundCollider[2];
			roundColliders[0] = new RoundCollider(60.0f, new Vector2(5.0f, 23.0f), this.clip.go.transform);
			roundColliders[1] = new RoundCollider(45.0f, new Vector2(-3.0f, -37.0f), this.clip.go.transform);
			
			initOpponent("BossSack1", col, "boss1Sack", 150);
		}
		
		public override void update()
		{
			base.update();
		}
		
		public override bool resolveDamages(Damage[] damages, float p_impactX, float p_impactY, bool onShield = false)
		{
			bool isHit = base.resolveDamages(damages, p_impactX, p_impactY, onShield);
			
			if (isHit)
			{
				this.clip.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			}
			
			return(isHit);
		}
		
		/// <summary>
		/// Splash positions fall in (x - 30, x - 10] and (y - 30, y - 10], each with a random
		/// rotation.
		/// </summary>
		protected override void explodeFX()
		{
			int i = 0;
			int imax = 10;
			float vitx, vity, vitz;
			float px, py;
			
			for (i = 0; i < imax; i++)
			{
				FX f = Main.ROOT.levelManager.debrisPool.create();
				
				vitx = UnityEngine.Random.value * 5.0f + 1.0f;
				vity = UnityEngine.Random.value * 10.0f;
				vitz = UnityEngine.Random.value * 20.0f - 10.0f;
				px = x -10.0f - UnityEngine.Random.value * 20.0f;
				py = y -10.0f - UnityEngine.Random.value * 20.0f;
				
				f.init("FX_WhiteSplash", px, py, vity, vitz, vitx, 1.0f);
				f.color = new Color(0.0f, 0.5f, 1.0f);
				f.rotation = UnityEngine.Random.value * 360;
				f.z = Main.fxAdditiveDepth;
			}
		}
		
		/// <summary>
		/// These flags are set after base.initOpponent, so they override whatever it set.
		/// </summary>
		public override void initOpponent(string p_opponentId, ActionsCollection<OpponentShip> p_actionsCollection, string p_animation, int p_maxHP)
		{
			base.initOpponent(p_opponentId, p_actionsCollection, p_animation, p_maxHP);
			alwaysActive = true;
			alwaysCollidable = false;
		}
	}
}
