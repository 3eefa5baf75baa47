/*
 * Runs a turret whose script pops, waits, fires a toxin pattern set by difficulty, waits and
 * depops. While its open animation plays, update shows a wobbling bubble with two counter-rotating
 * clouds and poison particles. Once isDepop is set, the bubble is hidden again. explode starts
 * orange splashes that update emits each frame until the close animation reaches frame 15.
 */
using UnityEngine;
using ZentaLix.Display;
using System.Collections.Generic;
using Transcripted.fxs;
using Transcripted.bullets;
using Transcripted.scripting;
using Transcripted.config;

namespace Transcripted.ships
{
	public class TurretToxin : OpponentShip {
		#region  privates variables
		/// <summary>
		/// The bubble overlay is shown while the turret is open, and the cloud clips are added to
		/// it as children.
		/// </summary>
		private MovieClip bubbleClip;
		private MovieClip cloudClip1;
		private MovieClip cloudClip2;
		
		/// <summary>
		/// bubblePop is set once the bubble has appeared and drives its animation; bubbleDepop is
		/// set by explode and drives the closing splashes.
		/// </summary>
		private bool bubblePop;
		private bool bubbleDepop;
		
		/// <summary>
		/// Holds the angle in degrees for the bubble wobble, kept in [0, 360).
		/// </summary>
		private int bubbleFrameCount;
		#endregion
		
		public TurretToxin():base()	{
			
			List<Action<OpponentShip>> script = new List<Action<OpponentShip>>();
			script.Add(new Pop("@loop", 30, 200));
			script.Add(new Wait(90));
			
			// difficulty
			switch(Main.ROOT.currentAvatarConfSet.shootDifficulty)
			{
			// Higher difficulty raises the second Shoot_Toxin argument (60, 75, 90) and lowers the
			// third (600, 500, 400). A setting outside these three adds no shooting step.
			case DifficultySetting.EASY:
				script.Add(new Shoot_Turret_Pattern(new Shoot_Toxin(5000, 60, 600, 15)));
				break;
			case DifficultySetting.MEDIUM:
				script.Add(new Shoot_Turret_Pattern(new Shoot_Toxin(5000, 75, 500, 15)));
				break;
			case DifficultySetting.HARD:
				script.Add(new Shoot_Turret_Pattern(new Shoot_Toxin(5000, 90, 400, 15)));
				break;
			}
			
			script.Add(new Wait(90));
			script.Add(new Depop("@close"));
			
			ActionsCollection<OpponentShip> actions = new ActionsCollection<OpponentShip>(script);
			
			///// COLLIDES
			///// 
			collideTypes = CollideType.OPPONENT;
			baseCollideWith = CollideType.AVATAR | CollideType.BULLET | CollideType.RAY | CollideType.SPLASH;
			collideWith = baseCollideWith;
			bulletCollideWith = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
			rayCollideWith = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
			splashCollideWith = CollideType.AVATAR;
				
			
			
			
			///// STATS
			///// 
			bubbleSmallNum = 25;
			bubbleMediumNum = 25;
			bubbleBigNum = 30;
			
			acceleration = 0.1f;
			decelerationFactor = 0.95f;
			alwaysActive = false;
			
			///// RESISTANCES
			///// 
			
			resis = new Dictionary<DamageType, float >();
			resis.Add(DamageType.BASE,     ShipConfig.TURRET_BASE_RESIS);
			resis.Add(DamageType.BURNING,  ShipConfig.TURRET_BURNING_RESIS);
			resis.Add(DamageType.EMP,      ShipConfig.TURRET_EMP_RESIS);
			resis.Add(DamageType.ENERGY,   ShipConfig.TURRET_ENERGY_RESIS);
			resis.Add(DamageType.GHOST,    ShipConfig.TURRET_GHOST_RESIS);
			resis.Add(DamageType.SNARE,    ShipConfig.TURRET_SNARE_RESIS);
			resis.Add(DamageType.TOXIN,    ShipConfig.TURRET_TOXIN_RESIS);
			
			
			///// COLLIDERS
			///// 
			
			roundColliders = new RoundCollider[1];
			roundColliders[0] = new RoundCollider(30, Vector2.zero, clip.go.transform);

			///// INIT
			///// 
			initOpponent("turretPlasma", actions, "Flower_Turret", 2000);

			baseColor = new Color(0.85f,0,0.25f);
			
			///// MOVIE CLIP
			clip.playMode = PlayMode.FORWARD;
			
			bubbleClip = new MovieClip();
			bubbleClip.init("FX_plasmaTurretBubble");
			clip.addChild(bubbleClip);
			bubbleClip.go.active  = false;
			bubbleClip.z = -0.01f;
			bubbleClip.alpha = 0.5f;
			
			cloudClip1 = new MovieClip();
			cloudClip1.init("ToxicMine_cloud");
			bubbleClip.addChild(cloudClip1);
			cloudClip1.go.active  = false;
			cloudClip1.z = -0.01f;
			cloudClip1.alpha = 1;
			cloudClip1.setScale(1.5f);
			
			cloudClip2 = new MovieClip();
			cloudClip2.init("ToxicMine_cloud");
			bubbleClip.addChild(cloudClip2);
			cloudClip2.go.active  = false;
			cloudClip2.z = -0.02f;
			cloudClip2.alpha = 1;
			cloudClip2.setScale(1.5f);

			canDepop = true;
			isDepop = true;
			bubblePop = false;
			bubbleDepop = false;
			bubbleFrameCount = 0;
			armageddonSurvivor = true;
			threatOnDeath = 200;
			
		}
		
		
		public override void update()		{
			base.update();
			
			if(bubblePop)
			{
				
				// Advances 12 degrees per frame, so one wobble takes 30 frames. The scales then
				// range from 1.1 to 1.4 a quarter turn apart; at 90 degrees, for example, X is
				// 1.25 and Y is 1.4.
				bubbleFrameCount = (bubbleFrameCount+12) %360;
				
				bubbleClip.scaleX = 1.25f+Mathf.Cos(Mathf.PI*bubbleFrameCount/180)*0.15f;
				bubbleClip.scaleY = 1.25f+Mathf.Sin(Mathf.PI*bubbleFrameCount/180)*0.15f;
				
				cloudClip1.rotation +=1;
				cloudClip2.rotation -=1;
				
				emitPoisonFX();
			}
			else if(!bubblePop && clip.currentFrame >= 15 && clip.currentFrame != clip.totalFrames && clip.currentAnim.name == "@open")
			{
				// Runs once per opening. From frame 15 of @open, short of its last frame, the
				// bubble and clouds appear with a burst of eight red splashes, and bubblePop then
				// blocks this branch.
				bubbleClip.go.active = true;
				cloudClip1.go.active = true;
				cloudClip2.go.active = true;
				
				//FX
				for(int i=0;i<8;i++)
				{
					FX fx = Main.ROOT.levelManager.fxPool.create();
					float _x = clip.x+Random.value*20-10;
					float _y = clip.y+Random.value*20-10;
					float _ax = Random.value*10-5;
					float _ay = Random.value*10-5;
					
					fx.init("FX_WhiteSplash", _x,_y, _ax,_ay, Random.value*3+2, 1);
					
					fx.color = new Color(0.8f, 0.0f, 0.2f);
					
					fx.rotation = Random.value*6;
					
					fx.z = Main.fxAdditiveDepth;
				}
				
				
				bubblePop = true;
				
			}
			
			if(clip.currentAnim.name == "@open" && clip.currentFrame == 1)
			{
				Main.ROOT.soundManager.playMonsterPlop ();	
			}
			
			// Hiding clears bubblePop, so the next opening shows the bubble and its burst again.
			if(isDepop && bubbleClip.go.active )
			{
				bubbleClip.go.active = false;
				bubblePop = false;
				cloudClip1.go.active = false;
				cloudClip2.go.active = false;
			}
			
			if(bubbleDepop)
			{
				// Emits one orange splash per frame for as long as the closing splash phase lasts.
				for(int i=0;i<1;i++)
				{
					FX fx = Main.ROOT.levelManager.fxPool.create();
					float _x = clip.x+Random.value*20-10;
					float _y = clip.y+Random.value*20-10;
					float _ax = Random.value*10-5;
					float _ay = Random.value*10-5;
					
					fx.init("FX_WhiteSplash", _x,_y, _ax,_ay, Random.value*3+2, 1);
					
					fx.color = new Color(1, 0.5f, 0.0f);
					
					fx.rotation = Random.value*6;
					
					fx.z = Main.fxAdditiveDepth;
				}
				
				// Ends the splash phase at frame 15 of @close; until the close animation gets
				// there, splashes keep coming.
				if(bubbleDepop && clip.currentFrame >= 15 && clip.currentAnim.name == "@close")
				{
					bubbleDepop = false;
				}
			}
		}


		/// <summary>
		/// Bursts five red splashes and starts the orange-splash phase that update carries on.
		/// </summary>
		public override void explode()
		{
			

			for(int i=0;i<5;i++)
			{
				FX fx = Main.ROOT.levelManager.fxPool.create();
				float _x = clip.x+Random.value*20-10;
				float _y = clip.y+Random.value*20-10;
				float _ax = Random.value*10-5;
				float _ay = Random.value*10-5;
				
				fx.init("FX_WhiteSplash", _x,_y, _ax,_ay, Random.value*3+2, 1);
				
				fx.color = new Color(0.8f, 0.0f, 0.2f);
				
				fx.rotation = Random.value*6;

				fx.z = Main.fxAdditiveDepth;
			}
			
			bubbleDepop = true;
		}
		
		private void emitPoisonFX()
		{
			FX_OneFrame fx = Main.ROOT.levelManager.fxOneFramePool.create();
			// Emits one poison particle per frame at up to 30 units from the ship on each axis. A
			// single random factor s in [0.25, 1] is passed in three places.
			float s =Random.value*0.75f+0.25f;
			fx.init("FX_Poison", x+30-Random.value*60, y+30-Random.value*60, 5,3,30, 1-Random.value*2, 1-Random.value*2, Random.value *2,0, s,s,s,0,0, 1,0);
			fx.z = Main.fxAdditiveDepth;
		}
	}
}
