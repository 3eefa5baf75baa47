/*
 * An opponent that spins steadily and runs a script of random moves, a 30-frame wait, a range move
 * and an EMP shot. It has 0.5 resistance to every damage type except SNARE, which is 1.0. When hit
 * it sprays purple shards; when destroyed it throws a larger shard burst with a shockwave. All
 * setup happens in the constructor, including initOpponent and a transparent light overlay
 * attached to the clip.
 */
using System.Collections.Generic;
using XmlData = System.Xml.XmlDocument;
using ZentaLix;
using ZentaLix.Display;
using ZentaLix.DataS;
using Transcripted;
using Transcripted.ships;
using Transcripted.fxs;
using Transcripted.levels;
using Transcripted.scripting;
using Transcripted.bullets;
using UnityEngine;

namespace Transcripted.ships
{
    public class Crystal : OpponentShip
    {
        /// <summary>
        /// A child of the main clip that starts fully transparent; nothing here changes its alpha.
        /// </summary>
        public MovieClip lightClip;
        private float count;
        public Crystal( ActionsCollection<OpponentShip> p_actions = null ) :    base( p_actions )
        {    

            List<Action<OpponentShip>> actions = new List<Action<OpponentShip>>();

            actions.Add(new MoveRandom(250, 1.0f));
            actions.Add(new Wait(30)); // wait 30 frames
            // The third argument is a MoveRandom action handed to MoveToRange, built with a lower
            // second value than the first move.
            actions.Add(new MoveToRange(550, 1.0f, new MoveRandom(250, 0.75f)));
            actions.Add(new Shoot_EMP());

            ActionsCollection<OpponentShip> actionsCollection = new ActionsCollection<OpponentShip>(actions, ActionCollectionDoneType.NEVER);
            
            // collideTypes
            collideTypes                = CollideType.OPPONENT;                                          // the type of the opponent
            baseCollideWith             = CollideType.AVATAR | CollideType.BULLET | CollideType.RAY | CollideType.SPLASH; // this opponent will collide with those opponents types
            collideWith                 = baseCollideWith;                                              // the current collidewith types will be percived collideWith, but can change dynamically
            bulletCollideWith           = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
            rayCollideWith              = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
            splashCollideWith           = CollideType.AVATAR;
            bubbleSmallNum              = 5;
            bubbleMediumNum             = 5;
            bubbleBigNum                = 2;
            acceleration                = 0.3f;
            decelerationFactor          = 0.95f;

            alwaysActive                = false;

            // Dictionary.Add throws on a repeated key, so each damage type can appear only once.
            resis = new Dictionary<DamageType, float>();
            resis.Add ( DamageType.BASE, 0.5f );
            resis.Add ( DamageType.BURNING, 0.5f ); 
            resis.Add ( DamageType.EMP, 0.5f ); 
            resis.Add ( DamageType.ENERGY, 0.5f ); 
            resis.Add ( DamageType.GHOST, 0.5f ); 
            resis.Add ( DamageType.SNARE, 1.0f ); 
            resis.Add ( DamageType.TOXIN, 0.5f ); 
            // temp radius collider
            roundColliders = new RoundCollider[1];
            // One circle of radius 38, centred on the clip's transform.
            roundColliders[0] = new RoundCollider(38, Vector2.zero, clip.go.transform);

            // 150 is passed as the max HP. The clip already exists at this point, since the
            // collider above uses its transform.
            initOpponent("Crystal", actionsCollection, "Crystal_diffuse", 150);
                        
            lightClip = new MovieClip();
            lightClip.init( "Crystal_light" );
            this.clip.addChild ( lightClip );
            // A slight z offset keeps the overlay off the body's exact depth.
            lightClip.z = -0.0001f;
            lightClip.color = new Color(1.0f,1.0f,1.0f);
            lightClip.alpha = 0.0f;

            count = 0;
        }

        public override void update () {
            base.update();
            // Turns the body by one degree per update.
            clip.rotation += 1.0f;
            count++;
        }

        protected override void emitDamageFX(float p_impactX, float p_impactY)
        {
            for ( int i=0;i<3;++i ) 
            {
                FX_OneFrame fx = Main.ROOT.levelManager.fxOneFramePool.create();

                // v ranges from 1 to 6, and vx and vy each from -5 to 5, since Random.value covers
                // 0 to 1 inclusive.
                float v = UnityEngine.Random.value*5+1;
                float vx = 5 - UnityEngine.Random.value*10;
                float vy = 5 - UnityEngine.Random.value*10;

                float r = UnityEngine.Random.value;
                float g = UnityEngine.Random.value;

                float ran = UnityEngine.Random.value;

                // Each quarter of ran picks one of four shard sprites; every other argument is the
                // same.
                if ( ran < 0.25f ) 
                {
                    fx.init("Suicide_shard1", p_impactX,p_impactY, 1,1, 30, vx, vy, v, UnityEngine.Random.value*3.14f, 1.0f, 1, 0, UnityEngine.Random.value*0.1f, 1, 1, 1 );
                } else if ( ran < 0.5f ) 
                {
                    fx.init("Suicide_shard2", p_impactX,p_impactY, 1,1, 30, vx, vy, v, UnityEngine.Random.value*3.14f, 1.0f, 1, 0, UnityEngine.Random.value*0.1f, 1, 1, 1 );
                }else if ( ran < 0.75f ) 
                {
                    fx.init("Suicide_shard3", p_impactX,p_impactY, 1,1, 30, vx, vy, v, UnityEngine.Random.value*3.14f, 1.0f, 1, 0, UnityEngine.Random.value*0.1f, 1, 1, 1 );
                } else {
                    fx.init("Suicide_shard4", p_impactX,p_impactY, 1,1, 30, vx, vy, v, UnityEngine.Random.value*3.14f, 1.0f, 1, 0, UnityEngine.Random.value*0.1f, 1, 1, 1 );
                }
                // Every hit shard gets the same dark purple tint at full alpha.
                fx.color = new Color(0.25f,0.0f,0.4f,1);
                fx.rotation = UnityEngine.Random.value*360;
                fx.z = Main.fxAdditiveDepth;
            }
        }

        protected override void explodeFX()
        {
            // Thirty shards start within 10 units of the centre, with twice the speed range of hit
            // shards.
            for ( int i=0;i<30;++i ) 
            {
                FX_OneFrame fx = Main.ROOT.levelManager.fxOneFramePool.create();

                float v = UnityEngine.Random.value*5+1;
                float vx = 10 - UnityEngine.Random.value*20;
                float vy = 10 - UnityEngine.Random.value*20;

                float xx = x + 10 - UnityEngine.Random.value*20;
                float yy = y + 10 - UnityEngine.Random.value*20;

                float ran = UnityEngine.Random.value;

                if ( ran < 0.25f ) 
                {
                    fx.init("Suicide_shard1", xx,yy, 1,1, 30, vx, vy, v, UnityEngine.Random.value*3.14f, 1.0f, 1, 0, UnityEngine.Random.value*0.1f, 1, 1, 1 );
                } else if ( ran < 0.5f ) 
                {
                    fx.init("Suicide_shard2", xx,yy, 1,1, 30, vx, vy, v, UnityEngine.Random.value*3.14f, 1.0f, 1, 0, UnityEngine.Random.value*0.1f, 1, 1, 1 );
                }else if ( ran < 0.75f ) 
                {
                    fx.init("Suicide_shard3", xx,yy, 1,1, 30, vx, vy, v, UnityEngine.Random.value*3.14f, 1.0f, 1, 0, UnityEngine.Random.value*0.1f, 1, 1, 1 );
                } else {
                    fx.init("Suicide_shard4", xx,yy, 1,1, 30, vx, vy, v, UnityEngine.Random.value*3.14f, 1.0f, 1, 0, UnityEngine.Random.value*0.1f, 1, 1, 1 );
                }
                fx.color = new Color(0.25f,0.0f,0.4f,1);
                fx.z = Main.fxAdditiveDepth;
            }

            // The shockwave is built from the clip with 3 as its second argument; EnergyBall
            // passes 6.
            FX_ExplosionWave wave = Main.ROOT.levelManager.fxExplosionPool.create();
            wave.init(clip, 3);
        }
        
        /// <summary>
        /// Destruction plays the dry explosion sound.
        /// </summary>
        public override void explodeSFX()
        {
            Main.ROOT.soundManager.playDryExplosion();
        }
    }
}
