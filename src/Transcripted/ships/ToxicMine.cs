/*
 * Hazard opponent whose only behaviour is a ToxicMineBehavior built from the target point. It
 * carries two counter-rotating cloud clips that are hidden while the avatar has DNA. When it
 * explodes it always sprays splash blobs. Unless the level is won, ending or in armageddon, it
 * also plays a gas sound and releases four toxin splashes at its position.
 */
using Transcripted.bullets;
using Transcripted.config;
using Transcripted.fxs;
using Transcripted.scripting;
using ZentaLix.DataS;
using ZentaLix.Display;

using UnityEngine;

using System.Collections.Generic;

namespace Transcripted.ships {

	public class ToxicMine : OpponentShip {

		// FIELDS ////////////////////////
		public MovieClip	cloudClip1;
		public MovieClip	cloudClip2;
		public float		height;

		// PROPERTIES ////////////////////
		public override float y {
			get {
				return _y;
			}
			// The clip is drawn height units above the logical y; height is 0 here, so the two
			// coincide.
			set {
				_y = value;
				clip.y = value - height;
			}
		}

		// CONSTRUCTOR ////////////////////
		public ToxicMine(float p_targetX, float p_targetY) : base(null) {

			this.height = 0;

			List<Action<OpponentShip>> moves = new List<Action<OpponentShip>>();
			
			moves.Add(new ToxicMineBehavior(p_targetX, p_targetY));

			ActionsCollection<OpponentShip> patterns = new ActionsCollection<OpponentShip>(moves, ActionCollectionDoneType.NEVER);	
			
			collideTypes			= CollideType.OPPONENT;
			// The mine itself tests contact with nothing. Its bullets and rays can hit the avatar,
			// obstacles and shields, and its splashes hit only the avatar.
			baseCollideWith			= CollideType.NONE;
			collideWith				= baseCollideWith;
			bulletCollideWith		= CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
			rayCollideWith			= CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
			splashCollideWith		= CollideType.AVATAR;

			bubbleSmallNum 			= 0;
			bubbleMediumNum			= 0;
			bubbleBigNum			= 0;



			acceleration			= 0.2f;
			decelerationFactor		= 0.9f;
			alwaysActive			= true;
			

			// Resistance is zero for every listed damage type.
			resis = new Dictionary<DamageType, float>();
			resis.Add(DamageType.BASE,		0);
			resis.Add(DamageType.BURNING,	0);
			resis.Add(DamageType.EMP,		0);
			resis.Add(DamageType.ENERGY,	0);
			resis.Add(DamageType.GHOST,		0);
			resis.Add(DamageType.SNARE,		0);
			resis.Add(DamageType.TOXIN,		0);

			roundColliders			= new RoundCollider[1];
			roundColliders[0]		= new RoundCollider(22, Vector2.zero, clip.go.transform);
			initOpponent("ToxicMine", patterns, "ToxicMine_diffuse", 10);

			this.baseColor = new Color(0.1f, 0.1f, 0.1f, 0.51f);

			this.clip.color = new Color(0.1f, 0.1f, 0.1f, 0.51f);

			cloudClip1 = new MovieClip();
			cloudClip1.init("ToxicMine_cloud");
			// The clouds are children of the mine clip so they follow it. Each gets a tiny
			// negative z offset, and update spins them in opposite directions.
			clip.addChild(cloudClip1);
			cloudClip1.color = new Color(0.1f, 0.1f, 0.1f);
			cloudClip1.z= -0.0001f;

			cloudClip2 = new MovieClip();
			cloudClip2.init("ToxicMine_cloud");
			clip.addChild(cloudClip2);
			cloudClip2.color = new Color(0.1f, 0.1f, 0.1f);
			cloudClip2.z= -0.0001f;

			this.threatOnDeath = 1;
			this._frostScale = 0.75f;


		}

		
		// METHODS	///////////////////////
		public override void update(){
			base.update();

			cloudClip1.rotation += 1;
			cloudClip2.rotation -= 1;

			if(Main.ROOT.avatar.hasDNA){
				this.cloudClip1.alpha = 0;
				this.cloudClip2.alpha = 0;
			}else{
				this.cloudClip1.alpha = 1;
				this.cloudClip2.alpha = 1;
			}
		}

		override public void explode() {

			if (Main.ROOT.levelManager.toxinRedPool == null) Debug.LogError("Trying to instanciate a SplashToxinRed with no pool instanciate!!!");

			// Explosion of the ToxicMine
			for (int i=0; i<5; i++) {
				// CHERRY-FX
				FX fxCherry = Main.ROOT.levelManager.fxPool.create();	
				
				float angularSpeed = UnityEngine.Random.value * 5 + 1;
				float speedX = 10 - UnityEngine.Random.value * 20;
				float speedY = 10 - UnityEngine.Random.value * 20;
				float fxX = x + 10 - UnityEngine.Random.value * 20;
				float fxY = y + 10 - UnityEngine.Random.value * 20;
				fxCherry.init("FX_splashblob", fxX, fxY, speedX, speedY, angularSpeed, 1);
				fxCherry.color		= new Color(1, 1, 1, 1);
				fxCherry.z = Main.fxAdditiveDepth;
			}

			// The blobs above appear in every case; this exit skips the sound and the splashes.
			if(Main.ROOT.levelManager.isWon || Main.ROOT.levelManager.isEnding || Main.ROOT.levelManager.isArmageddonOn) {
				return;
			}
			

			Main.ROOT.soundManager.playExplodeGas();

			// All four splashes get identical arguments and start at the mine's centre.
			for (int i=0; i<4; i++) {

				
				// SHOOT TOXIN-SPLASHES
				SplashToxinRed toxinSplash = Main.ROOT.levelManager.toxinRedPool.create();
				toxinSplash.init(new Color(0.5f, 0.5f, 0.5f, 1),
								 WeaponConfig.TOXIN_COLLIDE,
								 x,
								 y,
								 WeaponConfig.TOXIN_DAMAGES,
								 WeaponConfig.TOXIN_RADIUS,
								 WeaponConfig.TOXIN_DURATION,
								 WeaponConfig.TOXIN_GROWTH,
								 "opponent"
								 );
				toxinSplash.initSpeed(1, 8, 0.9f);
				
			}
		}
		
		override public void destroy() {
			base.destroy();
		}
	}
}
