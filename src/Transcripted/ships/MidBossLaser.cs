/*
 * Builds the laser mid boss. The constructor picks a movement action from moveType and sets up the
 * heart clip and collider. init then attaches the right shell, the left shell, a muscle and the
 * heart module at fixed offsets and depths. Each time HP is assigned, both shells' clips are set
 * back to white. On explode, the boss leaves an ash effect and an XP3 pickup where it stood.
 */
using System.Collections.Generic;
using UnityEngine;

using Transcripted.fxs;
using Transcripted.pickUps;
using Transcripted.scripting;

namespace Transcripted.ships
{
	internal class MidBossLaser : Boss
	{
		private MidBoss_Shell_Left leftShell;
		private MidBoss_Shell_Right rightShell;
		
		public override float HP
		{
			// leftShell is null until init has run. init assigns rightShell before leftShell, so a
			// non-null leftShell means rightShell is also set.
			set
			{
				base.HP = value;
				if (leftShell != null)
				{
					leftShell.clip.color = new Color(1, 1, 1, 1);
					rightShell.clip.color = new Color(1, 1, 1, 1);
				}
			}
		}
		
		public MidBossLaser(Boss.MOVE_TYPE p_moveType = Boss.MOVE_TYPE.CIRCLE, Boss.SHOOT_TYPE p_shootType = Boss.SHOOT_TYPE.AIM_CENTER) : base(p_moveType, p_shootType)
		{
			List<Action<OpponentShip>> actions = new List<Action<OpponentShip>>();
				
			// RANDOM moves toward the level centre within innerLevelSize. CIRCLE circles that
			// centre with both parameters at 700. Any other type only waits.
			if (moveType == Boss.MOVE_TYPE.RANDOM)
			{
				actions.Add(new MoveTo<OpponentShip>(Main.ROOT.levelManager.levelSize.x * 0.5f, Main.ROOT.levelManager.levelSize.y * 0.5f, Main.ROOT.levelManager.innerLevelSize, 1));
			}
			else if (moveType == Boss.MOVE_TYPE.CIRCLE)
			{
				actions.Add(new MoveCircle(new Vector2(Main.ROOT.levelManager.levelSize.x * 0.5f, Main.ROOT.levelManager.levelSize.y * 0.5f), 700, 700, 1));
			}
			else
			{
				actions.Add(new Wait(30));
			}
			
			// NEVER keeps the chosen action repeating for the boss's whole life.
			_actionsCollection = new ActionsCollection<OpponentShip>(actions, ActionCollectionDoneType.NEVER);
			
			acceleration = 0.2f;
			decelerationFactor = 0.95f;
				
			// The shell material is used for both the main and the rim material.
			mainMaterial = AssetManager.instance.midBossShellMaterial;
			rimMaterial = AssetManager.instance.midBossShellMaterial;
			initOpponent("midBossLaser", _actionsCollection, "midboss_heart", 1000);
			// A circle of radius 55, shifted 5 units left of the clip centre.
			roundColliders = new RoundCollider[] { new RoundCollider(55, new Vector2(-5, 0), clip.go.transform) };
		}
		
		public override void update()
		{ 
			base.update();
		}
		
		public override void init()
		{ 
			base.init();
						
			// Only the right shell clip starts tinted grey. Both shells get the same grey
			// baseColor.
			OpponentShip m1 = addModule<MidBoss_Shell_Right>(98, 8);
			m1.z = Main.bossDepth - 0.1f;
			m1.clip.color = new Color(0.25f, 0.25f, 0.25f, 1);
			rightShell = m1 as MidBoss_Shell_Right;
			rightShell.baseColor = new Color(0.25f, 0.25f, 0.25f, 1);
			
			m1 = addModule<MidBoss_Shell_Left>(-102, 9);
			m1.z = Main.bossDepth - 0.1f;
			leftShell = m1 as MidBoss_Shell_Left;
			leftShell.baseColor = new Color(0.25f, 0.25f, 0.25f, 1);
			
			// The muscle is turned 90° and placed at +0.6 depth, behind the other modules, which
			// sit at -0.1 or -0.15.
			m1 = addModule<BossMuscle>(-11, 3);
			m1.rotation = 90;
			m1.z = Main.bossDepth + 0.6f;
			m1.baseColor = new Color(0.25f, 0.25f, 0.25f, 1);
			// Unlike the shells and heart, the muscle does not survive an armageddon.
			m1.armageddonSurvivor = false;
			
			m1 = addModule<MidBossLaserHeartModule>(0, 0);
			m1.z = Main.bossDepth - 0.15f;
		}
		
		public override void explode()
		{
			base.explode();
			// Taken from pools, so no new objects are allocated on death.
			FX_EntityToAshes explodedHeart = Main.ROOT.levelManager.fxEntityToAshesPool.create();
			explodedHeart.init("midboss_dead_shell", x, y, 100, 10);
			explodedHeart.z = Main.bossDepth;
			
			PickUp pu = Main.ROOT.levelManager.pickUpPool.create();
			pu.init(PickUpType.XP3, x, y, 0, 0, true);
		}
		
		public override void explodeSFX()
		{
			Main.ROOT.soundManager.playBoss1Dead();
		}
		
		public override void destroy()
		{
			base.destroy();
		}
	}
}
