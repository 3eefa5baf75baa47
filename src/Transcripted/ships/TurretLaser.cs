/*
 * An opponent that starts hidden, pops out, sweeps a laser and then depops again, following a
 * five-step script. Its update drives three overlays. When the "@open" animation reaches frame 15,
 * a bubble, a ball and a flare appear with a splash burst. Random arcs crackle while they show,
 * and all three hide whenever the opponent is depopped. explode starts a splash trail that update
 * keeps going until "@close" reaches frame 15.
 */
using System.Collections.Generic;
using XmlData = System.Xml.XmlDocument;
using UnityEngine;
using ZentaLix;
using ZentaLix.Display;
using ZentaLix.DataS;
using Transcripted;
using Transcripted.ships;
using Transcripted.fxs;
using Transcripted.levels;
using Transcripted.scripting;
using Transcripted.bullets;
using Transcripted.config;

namespace Transcripted.ships
{
    internal class TurretLaser : OpponentShip
    {
        private MovieClip bubbleClip;
        private MovieClip ballClip;
        private MovieClip flareClip;

        /// <summary>
        /// Set when the overlays open and cleared when the opponent depops, so the opening burst
        /// fires once per appearance.
        /// </summary>
        private bool bubblePop;
        private bool bubbleDepop;

        /// <summary>
        /// Kept so that setRotationSpeed can reach the running laser action after construction.
        /// </summary>
        private LaserRotateShoot _rotationAction;

	/// <summary>
	/// Counts updates since the last arc spark.
	/// </summary>
	private int _currentArcFrameCount;

        public void setRotationSpeed(float value)
        {
            _rotationAction.rotationSpeed = value;
        }

        public TurretLaser( int p_duration = 100, int p_coolDown = 150, float p_startAngle = 0, bool p_isStartingCW = true, float p_sweepAngle = 180f*Mathf.Deg2Rad, float p_rotationSpeed = 0.004f, bool p_isPingPong = true ) :
            base( null )
        {    
            List<Action<OpponentShip>> actions = new List<Action<OpponentShip>>();

            // The turret starts depopped, so this Pop plays "@loop" for 300 calls before the laser
            // starts; first pops and repops both last 300.
            actions.Add(new Pop("@loop",300, 300));
            actions.Add(new Wait(30));
            // The assignment inside Add stores the same instance the script runs. The default
            // sweep is 180 degrees in radians, which is pi.
            actions.Add(_rotationAction = new LaserRotateShoot(WeaponConfig.RAY2, p_duration, p_coolDown, p_startAngle, p_isStartingCW, p_sweepAngle, p_rotationSpeed, p_isPingPong, 10000));
            actions.Add(new Wait(30));
            actions.Add(new Depop("@close"));

            ActionsCollection<OpponentShip> actionsCollection = new ActionsCollection<OpponentShip>(actions, ActionCollectionDoneType.NEVER);
            
            // collideTypes
            collideTypes                = CollideType.OPPONENT;                                          // the type of the opponent
            baseCollideWith             = CollideType.AVATAR | CollideType.BULLET | CollideType.RAY | CollideType.SPLASH; // this opponent will collide with those opponents types
            collideWith                 = baseCollideWith;                                              // the current collidewith types will be percived collideWith, but can change dynamically
            bulletCollideWith           = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
            rayCollideWith              = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
            splashCollideWith           = CollideType.AVATAR;
            bubbleSmallNum              = 25;
            bubbleMediumNum             = 25;
            bubbleBigNum                = 20;
            acceleration                = 0.1f;
            decelerationFactor          = 0.95f;

            alwaysActive                = false;

            resis = new Dictionary<DamageType, float>();
            resis.Add ( DamageType.BASE, ShipConfig.TURRET_BASE_RESIS );
            resis.Add ( DamageType.BURNING, ShipConfig.TURRET_BURNING_RESIS ); 
            resis.Add ( DamageType.EMP, ShipConfig.TURRET_EMP_RESIS ); 
            resis.Add ( DamageType.ENERGY, ShipConfig.TURRET_ENERGY_RESIS ); 
            resis.Add ( DamageType.GHOST, ShipConfig.TURRET_GHOST_RESIS ); 
            resis.Add ( DamageType.SNARE, ShipConfig.TURRET_SNARE_RESIS ); 
            resis.Add ( DamageType.TOXIN, ShipConfig.TURRET_TOXIN_RESIS ); 
            // temp radius collider
            roundColliders = new RoundCollider[1];
            roundColliders[0] = new RoundCollider(30, Vector2.zero, clip.go.transform);

            initOpponent("turretLaser", actionsCollection, "Flower_Turret", 2000);
            // The body clip plays its animations once instead of looping.
            clip.playMode = ZentaLix.Display.PlayMode.ONCE;

            bubbleClip = new MovieClip();
            bubbleClip.init( "FX_laserTurretBubble" );
            this.clip.addChild(bubbleClip);
            bubbleClip.go.active = false;
            // The overlays start inactive at small negative z offsets. The flare sits furthest, at
            // -2, with 4x scale and 0.3 alpha.
            bubbleClip.z = -0.01f;

            ballClip = new MovieClip();
            ballClip.init( "FX_laserTurretBall" );
            this.clip.addChild(ballClip);
            ballClip.go.active = false;
            ballClip.z = -0.02f;        
 
            flareClip = new MovieClip();
            flareClip.init ( "flares_purple" );
            flareClip.go.active = false;
            this.clip.addChild(flareClip);
            flareClip.scaleX = 4;
            flareClip.scaleY = 4;
            flareClip.alpha = 0.3f;
            flareClip.z = -2.0f;
               
            canDepop = true;
            // Pop ends at once on an opponent that is not depopped, so starting with isDepop true
            // is what lets the first Pop play.
            isDepop = true;
            bubblePop = false;

	    _currentArcFrameCount = 0;

            armageddonSurvivor = true;
            threatOnDeath = 200;
        }

        public override void initOpponent( string p_opponentId, ActionsCollection<OpponentShip> p_actionsCollection, string p_animation, int p_maxHP)
        {
            base.initOpponent(p_opponentId, p_actionsCollection, p_animation, p_maxHP);
            // isDebugBuild is true in the editor and in development builds, so release builds skip
            // this log.
            if ( UnityEngine.Debug.isDebugBuild )
	            UnityEngine.Debug.Log("INIT TURRET");
        }

        public override void update () {
            base.update();

	        if ( bubblePop ) {
		        ++_currentArcFrameCount;
		        // A new threshold from 2 to 7 is drawn on each update, so an arc appears 2 to 7
		        // updates after the last one. Random.Range with int arguments excludes 3, so the
		        // sprite is arc 1 or arc 2.
		        if ( _currentArcFrameCount >= UnityEngine.Random.value*5+2 ) {
			        _currentArcFrameCount = 0;
			        FX fx = Main.ROOT.levelManager.fxPool.create();
			        fx.init( "FX_laserTurretArc" + UnityEngine.Random.Range( 1, 3 ), clip.x, clip.y, 0,0,0, 1 );
			        fx.z = Main.fxAdditiveDepth;
			        fx.rotation = UnityEngine.Random.value*360;
			        fx.alpha = UnityEngine.Random.value*0.8f+0.2f;
		        }
	        }
            else if ( bubblePop == false && clip.currentFrame >= 15 && clip.currentAnim.name == "@open" ) {
                // Frame 15 of "@open" is when the overlays and the eight-splash burst appear.
                bubbleClip.go.active = true;
                ballClip.go.active = true;
                flareClip.go.active = true;

                for ( int i=0;i<8;++i ) {
                    FX fx = Main.ROOT.levelManager.fxPool.create();
                    float x = clip.x+UnityEngine.Random.value*20-10;    
                    float y = clip.y+UnityEngine.Random.value*20-10;    
                    float vx = UnityEngine.Random.value*10-5;    
                    float vy = UnityEngine.Random.value*10-5;    
                    fx.init("FX_WhiteSplash", x,y,vx,vy, UnityEngine.Random.value*3+2, 1 );
                    fx.color = new Color(1.0f,0.5f,0.0f);
                    fx.rotation = UnityEngine.Random.value*6;
                    fx.z = Main.fxAdditiveDepth;
                }
                bubblePop = true;
            }

            // The plop sound plays on every update that finds "@open" on frame 1.
            if ( clip.currentAnim.name == "@open" && clip.currentFrame == 1 )
            {
                Main.ROOT.soundManager.playMonsterPlop();
            }

            // Clearing bubblePop lets the next "@open" show the overlays again.
            if ( isDepop && bubbleClip.go.active==true ) { 
                bubbleClip.go.active = false;
                ballClip.go.active = false;
                flareClip.go.active = false;
                bubblePop = false;
            }

            if ( bubbleDepop ) 
            {
                // This loop runs once, so the trail adds one splash per update.
                for ( int i = 0; i<1; ++i )
                {
                    FX fx = Main.ROOT.levelManager.fxPool.create();
                    float x = clip.x+UnityEngine.Random.value*20-10;    
                    float y = clip.y+UnityEngine.Random.value*20-10;    
                    float vx = UnityEngine.Random.value*10-5;    
                    float vy = UnityEngine.Random.value*10-5;    
                    fx.init("FX_WhiteSplash", x,y,vx,vy, UnityEngine.Random.value*3+2, 1 );
                    fx.color = new Color(1.0f,0.5f,0.0f);
                    fx.rotation = UnityEngine.Random.value*6;
                    fx.z = Main.fxAdditiveDepth;
                }
                if ( bubbleDepop && clip.currentFrame >= 15 && clip.currentAnim.name == "@close" ) { 
                    bubbleDepop = false;
                }
            }
        }

        public override void explode()
        {
            for ( int i=0;i<5;++i )
            {
                FX fx = Main.ROOT.levelManager.fxPool.create();
                float x = clip.x+UnityEngine.Random.value*20-10;    
                float y = clip.y+UnityEngine.Random.value*20-10;    
                float vx = UnityEngine.Random.value*10-5;    
                float vy = UnityEngine.Random.value*10-5;    
                fx.init("FX_WhiteSplash", x,y,vx,vy, UnityEngine.Random.value*3+2, 1 );
                fx.color = new Color(1.0f,0.5f,0.0f);
                fx.rotation = UnityEngine.Random.value*6;
                fx.z = Main.fxAdditiveDepth;
            }

            // Besides the five-splash burst, explode only sets the flag that keeps update emitting
            // splashes.
            bubbleDepop = true;
        }    
    }
}
