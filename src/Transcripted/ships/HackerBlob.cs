using System.Collections.Generic;
using ZentaLix.Display;
using Transcripted.bullets;
using Transcripted.config;
using Transcripted.fxs;
using Transcripted.gui;
using Transcripted.puzzle;
using Transcripted.scripting;
using UnityEngine;

namespace Transcripted.ships
{
	public class HackerBlob : OpponentShip
	{

		private MovieClip _shieldClip;

		/**
		 * Constructor.
		 */
		public HackerBlob(ActionsCollection<OpponentShip> p_actions = null) : base(p_actions)
		{
			int NUM_BULLETS = (int)Main.ROOT.currentAvatarConfSet.shootDifficulty;
			
			List<Action<OpponentShip>> actions = new List<Action<OpponentShip>>();
			actions.Add(new MoveToHackZone(1f,new MoveRandom(250, 1.5f)));


			ActionsCollection<OpponentShip> actionsCollection = new ActionsCollection<OpponentShip>(actions, ActionCollectionDoneType.NEVER);

			collideTypes = CollideType.OPPONENT | CollideType.HACKER;
			baseCollideWith = CollideType.AVATAR | CollideType.HACK_ZONE | CollideType.BULLET | CollideType.RAY | CollideType.SPLASH | CollideType.DNA_PROJECTILE;
			collideWith = baseCollideWith;
			bulletCollideWith = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
			rayCollideWith = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
			splashCollideWith = CollideType.AVATAR;
			bubbleSmallNum = 10;
			bubbleMediumNum = 4;
			bubbleBigNum = 3;
			acceleration = 0.1f;
			decelerationFactor = 0.95f;
			alwaysActive = false;
			
			resis = new Dictionary<DamageType, float>();
			resis.Add(DamageType.BASE, 1.0f);
			resis.Add(DamageType.BURNING, 1.0f);
			resis.Add(DamageType.EMP, 1.0f);
			resis.Add(DamageType.ENERGY, 1.0f);
			resis.Add(DamageType.GHOST, 1.0f);
			resis.Add(DamageType.SNARE, 1.0f);
			resis.Add(DamageType.TOXIN, 1.0f);
			
			roundColliders = new RoundCollider[1];
			roundColliders[0] = new RoundCollider(45, Vector2.zero, clip.go.transform);
			
			initOpponent("hacker", actionsCollection, "HackerBlob_diffuse", 200);
			
			
			baseColor = new Color(0.75f, 0.75f, 0.75f);
			clip.color = baseColor;
			
			
			
			_shieldClip = new MovieClip();
			_shieldClip.init("MCE_RedShieldImpact");
			clip.addChild(_shieldClip);
			
			_shieldClip.z = -0.001f;
			_shieldClip.setScale(0.55f);
			
			_shieldClip.y = -10;
			_shieldClip.alpha=0;
			
			_shieldClip.color= new Color(1f, 1f, 1f, 1f);
			
			Main.ROOT.levelManager.spawnBorderScreenEntity(new BorderScreenEntity(BorderPicto.THREAT),this);
		}

		override public bool resolveDamages(Damage[] damages, float p_impactX, float p_impactY,bool onShield=false)
		{
			Main.ROOT.soundManager.playShieldImpact();
			_shieldClip.alpha+=0.4f;
			if(_shieldClip.alpha > 1)_shieldClip.alpha=1;
			
			_shieldClip.rotation = (float)(System.Math.Atan2(p_impactX-x,p_impactY-y)/Mathf.PI)*180-90;
			
			return base.resolveDamages(damages,p_impactX,p_impactY,onShield);
		}
		
		override public void update()
		{
			base.update();
			if(_shieldClip.alpha > 0)
			{
				_shieldClip.alpha-=0.05f;
			}
			
			clip.rotation = -vx*8;
		}

		override public void interceptCube(DNA_Color dnaColor)
		{
			Main.ROOT.soundManager.playMonsterPlop();
			base.interceptCube(dnaColor);
			HP = 0;
		}
		
		override protected void explodeFX()
		{
			for(int i = 0; i < 16; i++)
			{
				FX fx=Main.ROOT.levelManager.fxPool.create();
				float speed=Random.value*8+1;
				float aim=10-Random.value*20;
				float amp=10-Random.value*20;
				float xx=x+10-Random.value*20;
				float yy=y+10-Random.value*20;
				
				fx.init("FX_WhiteSplash",xx,yy,aim,amp,speed,0.99f);
				fx.z = Main.fxAdditiveDepth;
				fx.setScale(0.75f);
				fx.color=new Color(0.3f,0,0.6f);
			}
			
			FX_OneFrame fx1Frame=Main.ROOT.levelManager.fxOneFramePool.create();
			fx1Frame.init("flares_blueFlash",x,y,5,1,20,0,0,0,0,1f,2.5f,0,0,0,0.8f,0);
			fx1Frame.z=Main.fxAdditiveDepth;
			
			FX_ExplosionWave fxEW=Main.ROOT.levelManager.fxExplosionPool.create();
			fxEW.init(clip,3.0f);
		}
		
	}
}
