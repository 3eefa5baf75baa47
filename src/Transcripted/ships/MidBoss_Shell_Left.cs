/*
 * Mid-boss shell piece that setBoss turns into an invulnerable, always-active, always-hostile
 * obstacle running a wait script that never completes. Each update advances a phase and shifts x
 * by the change in -8·cos(phase), so x follows its starting value plus -8·cos(phase) and sways
 * within ±8 units. explode is empty, so the base explosion never runs for this piece.
 */
using System.Collections.Generic;
using Transcripted.scripting;
using UnityEngine;

namespace Transcripted.ships
{
	internal class MidBoss_Shell_Left : BossObstacle {
		public MidBoss_Shell_Left() {
			armageddonSurvivor = false;
		}
		
		public override void setBoss(Boss p_boss) {
			base.setBoss(p_boss);
			List<Action<OpponentShip>> actions = new List<Action<OpponentShip>> { new Wait(300) };
			ActionsCollection<OpponentShip> machine = new ActionsCollection<OpponentShip>(actions, ActionCollectionDoneType.NEVER);
			
			alwaysCollidable = true;
			
			roundColliders = new RoundCollider[] { new RoundCollider(58f, new Vector2(-10f, -12f), clip.go.transform),
										new RoundCollider(27f, new Vector2(22f, 35f), clip.go.transform) };
			
			alwaysActive = true;
			alwaysHostile = true;
			
			alwaysCollidable = false;
			
			invulnerable = true;
			
			initOpponent("midboss_shell_left", machine, "midboss_shell_left", 1000000);
			
			mainMaterial = AssetManager.instance.midBossShellMaterial;
			rimMaterial = mainMaterial;
		}
		
		private float _t;
		private float newX;
		private float deltaX;
		
		public override void update() {
			base.update();
			
			// A step of about 0.0924 completes one sway cycle in roughly 68 updates (2π / 0.0924).
			_t += 0.09239978f;
			float lastX = newX;
			newX = -8f * Mathf.Cos(_t);
			// newX starts at 0, so the first update moves x by about -7.97 to the start of the
			// sway.
			deltaX = newX - lastX;
			x += deltaX;
		}
		
		public override void explode() {
		}
	}
}
