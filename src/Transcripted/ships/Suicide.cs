/*
 * A kamikaze opponent tinted by a DNA colour. Its script is a MoveToCube action for that colour
 * with a MoveRandom inside it. It carries a coloured DNA badge and a threat marker on the screen
 * border, and sprays shards in its colour when hit and on death. Hits also knock it away from the
 * impact point, and its loot sets a level flag.
 */
using Transcripted;
using System.Collections.Generic;
using Transcripted.scripting;
using Transcripted.bullets;
using Transcripted.fxs;
using ZentaLix.Display;
using UnityEngine;
using Transcripted.puzzle;

namespace Transcripted.ships
{
	public class Suicide : OpponentShip
	{
		public DNA_Color dna_color;
		
		private MovieClip dna_clip;
	
		public Suicide(DNA_Color p_dna_color = DNA_Color.BLUE, ActionsCollection<OpponentShip> p_actions = null):base(p_actions)
		{
			List<Action<OpponentShip>> actions = new List<Action<OpponentShip>>();
			actions.Add(new MoveToCube(p_dna_color, 1.55f,new MoveRandom(250,2)));
			ActionsCollection<OpponentShip> basedActions = new ActionsCollection<OpponentShip>(actions, ActionCollectionDoneType.NEVER);
			
			
			collideTypes = CollideType.OPPONENT;
			baseCollideWith = CollideType.AVATAR | CollideType.BULLET | CollideType.RAY |  CollideType.SPLASH;
			collideWith = baseCollideWith;
			bulletCollideWith = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
			rayCollideWith = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
			splashCollideWith = CollideType.AVATAR;
			bubbleSmallNum = 20;
			bubbleMediumNum = 8;
			bubbleBigNum = 10;
			acceleration = 0.1f;
			decelerationFactor = 0.95f;
			alwaysActive = false;			
			// Every listed damage type gets 0.8, except SNARE, which gets 1.
			resis = new Dictionary<DamageType,float>();
			resis.Add(DamageType.BASE, .8f);
			resis.Add(DamageType.BURNING, .8f);
			resis.Add(DamageType.EMP, .8f);
			resis.Add(DamageType.ENERGY, .8f);
			resis.Add(DamageType.GHOST, .8f);
			resis.Add(DamageType.SNARE, 1f);
			resis.Add(DamageType.TOXIN, .8f);
			roundColliders = new RoundCollider[1];
			roundColliders[0] = new RoundCollider(30,Vector2.zero,clip.go.transform);
			dna_color = p_dna_color;
			initOpponent("suicide",basedActions,"Suicide_diffuse",200);
			
			DNA_Puzzle.DNA_COLORIZE(clip,dna_color);
			// A quarter of the colourised clip colour, with alpha 0.51. The shard effects double
			// it back to half, so a clip of (1, 0.4, 0) gives a base of (0.25, 0.1, 0) and shards
			// of (0.5, 0.2, 0).
			baseColor = new Color(clip.color.r * .25f,clip.color.g * .25f,clip.color.b * .25f, .51f);
			dna_clip = new MovieClip();
			dna_clip.init("dna_base");
			dna_clip.gotoAndPlay("@close");
			clip.addChild(dna_clip);
			DNA_Puzzle.DNA_COLORIZE(dna_clip,dna_color);
			
			// Offset very slightly in z from the body, so the badge and the body do not share one
			// depth.
			dna_clip.z = -.0001f;
			Main.ROOT.levelManager.spawnBorderScreenEntity(new gui.BorderScreenEntity(gui.BorderPicto.THREAT), this);
		}
		
		override protected void emitDamageFX(float p_impactX,float p_impactY)
		{
			FX_OneFrame fxop = Main.ROOT.levelManager.fxOneFramePool.create();
			for(int i = 0;i<3;i++)
			{
				// Speed falls in 1 to 6, and each direction component in -5 to 5.
				float impactVelocity = Random.value*5+1;
				float impact_vx = 5-Random.value*10;
				float impact_vy = 5-Random.value*10;
				float rand = Random.value;
				// Random.value is split into quarters to pick one of four shard sprites; for
				// example, 0.3 picks shard2.
				if(rand<.25f)
				{
					fxop.init("Suicide_shard1",p_impactX,p_impactY,1,1,30,impact_vx,impact_vy,impactVelocity,Random.value*3.14f,1,1,0,Random.value*.1f,1,1,1);
				}
				else if(rand<.5f)
				{
					fxop.init("Suicide_shard2",p_impactX,p_impactY,1,1,30,impact_vx,impact_vy,impactVelocity,Random.value*3.14f,1,1,0,Random.value*.1f,1,1,1);
				}
				else if(rand<.75f)
				{
					fxop.init("Suicide_shard3",p_impactX,p_impactY,1,1,30,impact_vx,impact_vy,impactVelocity,Random.value*3.14f,1,1,0,Random.value*.1f,1,1,1);
				}
				else
				{
					fxop.init("Suicide_shard4",p_impactX,p_impactY,1,1,30,impact_vx,impact_vy,impactVelocity,Random.value*3.14f,1,1,0,Random.value*.1f,1,1,1);
				}
				fxop.color = new Color(baseColor.r*2,baseColor.g*2,baseColor.b*2,1);
				fxop.rotation = Random.value*360;
				fxop.z = Main.fxAdditiveDepth;
			}
		}
		
		override public bool resolveDamages(Damage[] damages,float p_impactX,float p_impactY,bool onShield = false)
		{
			bool dead = base.resolveDamages(damages,p_impactX,p_impactY,onShield);

			// Knockback away from the impact, scaled by the collider radius. An impact 15 units to
			// the left of centre with radius 30 adds 0.5 to vx. The knockback applies even on the
			// killing hit.
			vx += (x - p_impactX)/roundColliders[0].radius*1;
			vy += (y - p_impactY)/roundColliders[0].radius*1;
			
			return dead;
		}
		
		override protected void explodeFX()
		{
			// Thirty shards, each from its own pooled effect, start within 10 units of the ship
			// with velocity components in -10 to 10. The local vx and vy here are positions, not
			// the ship's velocity.
			for(int i = 0;i<30;i++)
			{
				FX_OneFrame fxop = Main.ROOT.levelManager.fxOneFramePool.create();
				float impactVelocity = Random.value*5+1;
				float impact_vx = 10-Random.value*20;
				float impact_vy = 10-Random.value*20;
				float vx = x+10-Random.value*20;
				float vy = y+10-Random.value*20;
				
				float rand = Random.value;
				if(rand<.25f)
				{
					fxop.init("Suicide_shard1",vx,vy,1,1,30,impact_vx,impact_vy,impactVelocity,Random.value*3.14f,1,1,0,Random.value*.1f,1,1,1);
				}
				else if(rand<.5f)
				{
					fxop.init("Suicide_shard2",vx,vy,1,1,30,impact_vx,impact_vy,impactVelocity,Random.value*3.14f,1,1,0,Random.value*.1f,1,1,1);
				}
				else if(rand<.75f)
				{
					fxop.init("Suicide_shard3",vx,vy,1,1,30,impact_vx,impact_vy,impactVelocity,Random.value*3.14f,1,1,0,Random.value*.1f,1,1,1);
				}
				else
				{
					fxop.init("Suicide_shard4",vx,vy,1,1,30,impact_vx,impact_vy,impactVelocity,Random.value*3.14f,1,1,0,Random.value*.1f,1,1,1);
				}
				
				fxop.color = new Color(baseColor.r*2,baseColor.g*2,baseColor.b*2,1);
				fxop.z = Main.fxAdditiveDepth;
			}
			FX_ExplosionWave ew = Main.ROOT.levelManager.fxExplosionPool.create();
			ew.init(clip,3);
		}
		
		override public void explodeSFX()
		{
			Main.ROOT.soundManager.playDryExplosion();
		}
		
		override public void loot()
		{
			base.loot();
			// Raises the level's isSuicideKilled flag after the base loot has run.
			Main.ROOT.levelManager.isSuicideKilled = true;
		}
	}
}
