/*
 * Builds an opponent that moves in seven steps with short waits between them and then runs SatPop.
 * Its projectiles hit the avatar, obstacles and shields, and it has no damage resistance. Two
 * flare clips ride on its core, and every update scatters blue sparks around it.
 */
using UnityEngine;
using ZentaLix.Display;
using System.Collections.Generic;
using Transcripted.fxs;
using Transcripted.scripting;
using Transcripted.config;

namespace Transcripted.ships
{
	public class SatMob : OpponentShip	{
		
		private MovieClip flareClip;
		private MovieClip flareClip2;	
		
		public SatMob(ActionsCollection<OpponentShip> p_actions = null) : base(p_actions)	{
			
			// Hard shooting difficulty gives a move speed of 2; every other setting gives 1.5.
			float spd = (Main.ROOT.currentAvatarConfSet.shootDifficulty == DifficultySetting.HARD)? 2 : 1.5f;
		
			List<Action<OpponentShip>> script = new List<Action<OpponentShip>>();
			script.Add(new SatMove(300, spd));script.Add(new Wait(15));
			script.Add(new SatMove(300, spd));script.Add(new Wait(15));
			script.Add(new SatMove(300, spd));script.Add(new Wait(15));
			script.Add(new SatMove(300, spd));script.Add(new Wait(15));
			script.Add(new SatMove(300, spd));script.Add(new Wait(15));
			script.Add(new SatMove(300, spd));script.Add(new Wait(15));
			
			script.Add(new SatMove(300, spd));script.Add(new SatPop());
			
			
			ActionsCollection<OpponentShip> actions = new ActionsCollection<OpponentShip>(script);
			
			///// COLLIDES
			///// 
			collideTypes = CollideType.OPPONENT;
			// collideWith starts as this base mask, which is also kept separately in
			// baseCollideWith.
			baseCollideWith = CollideType.AVATAR | CollideType.BULLET | CollideType.RAY | CollideType.SPLASH;
			collideWith = baseCollideWith;
			bulletCollideWith = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
			rayCollideWith = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
			splashCollideWith = CollideType.AVATAR;
				
			
			
			
			///// STATS
			///// 
			bubbleSmallNum = 5;
			bubbleMediumNum = 2;
			bubbleBigNum = 0;
			
			acceleration = 0.5f;
			decelerationFactor = 0.95f;
			alwaysActive = false;
			
			///// RESISTANCES
			///// 
			
			resis = new Dictionary<bullets.DamageType, float >();
			resis.Add(bullets.DamageType.BASE,     0);
			resis.Add(bullets.DamageType.BURNING,  0);
			resis.Add(bullets.DamageType.EMP,      0);
			resis.Add(bullets.DamageType.ENERGY,   0);
			resis.Add(bullets.DamageType.GHOST,    0);
			resis.Add(bullets.DamageType.SNARE,    0);
			resis.Add(bullets.DamageType.TOXIN,    0);
			
			
			///// COLLIDERS
			///// 
			
			roundColliders = new RoundCollider[1];
			roundColliders[0] = new RoundCollider(30, Vector2.zero, clip.go.transform);

			///// INIT
			///// 
			initOpponent("satMob", actions, "sat_core", 120);
			rimMaterial = null; //override rim
			threatOnDeath = 50;
			hitProtoName = "FX_BlueSpark";
			
			///// EFFECTS
			flareClip = new MovieClip();
			flareClip.init("flares_blueFlash");
			// Both flares are added as children of the core clip, with a tiny z offset from it.
			clip.addChild(flareClip);
			flareClip.alpha = 0.5f;
			flareClip.z = -0.0001f;
			
			flareClip2 = new MovieClip();
			flareClip2.init("flares_darkBlue");
			clip.addChild(flareClip2);
			flareClip2.alpha = 0.7f;
			// Stretches the second flare into a wide band, four times as wide and 0.6 times as
			// tall.
			flareClip2.scaleX = 4;flareClip2.scaleY = 0.6f;
			flareClip2.z = -0.0001f;
		}
		
		
		public override void update()		{
			base.update();
			
			// Spawns five sparks per frame, with random values in [-1, 1] for the third and fourth
			// init arguments and in [1, 4] for the fifth.
			for(int i=0; i<5; i++)
			{
				FX fx = Main.ROOT.levelManager.fxPool.create();
				fx.init("FX_BlueSpark", x,y,1-Random.value*2, 1-Random.value*2, Random.value*3+1,1);
				// Picks a start frame from 1 to 10. The 0.9999 factor keeps a Random.value of
				// exactly 1 from giving 11, and a value of 0.5 gives (int)4.9995 + 1 = 5.
				fx.currentFrame = (int)(Random.value*0.9999f*10)+1;
				fx.z = Main.fxAdditiveDepth;
				fx.alpha = 0.4f;
				
			}
		}
	}
}
