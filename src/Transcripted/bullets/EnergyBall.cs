/*
 * A pooled projectile that flies in a straight line at a fixed speed. While the avatar can collide
 * with bullets, it leaves lightning sparks behind it. When it explodes it bursts into sparks, a
 * blue flash, a screen shake and a shockwave. init must run before update, because it sets the
 * velocity, position, clip and spark countdown that update reads.
 */
using System;
using UnityEngine;
using ZentaLix.Display;
using ZentaLix.DataS;
using Transcripted.fxs;

namespace Transcripted.bullets
{
    public class EnergyBall : BaseBullet<EnergyBall>, INodeListable<EnergyBall>
    {
        public override EnergyBall prev { get; set; }
        public override EnergyBall next { get; set; }
        public override TList<EnergyBall> parentList { get; set; }

        /// <summary>
        /// Frames left before the next trail spark; at 0, this update spawns one.
        /// </summary>
        private int _currentCount;
        /// <summary>
        /// With 4, a spark spawns on the first update and then on every fifth update. At 0 it
        /// spawns and resets to 4, then counts 3, 2, 1, 0 before spawning again.
        /// </summary>
        private int _cooldown;
       
        public void init ( CollideType p_collideWith, float p_shooterX, float p_shooterY, float p_dx, float p_dy, string p_animation, float p_velocity = 15, Damage[] p_damage = null, int p_collideRadius = 2 ) 
        {  
            collideWith = p_collideWith;
            if ( p_animation.Length == 0 ) 
            {
                clip.init( "bullets_plasma_blue1" );
            } else {
                clip.init( p_animation );
            }
            // Converts the direction to degrees and flips the sign. The int cast and integer
            // division keep only whole degrees: (1,1) gives 4500, then -4500/100 = -45.
            clip.rotation = -((int)(100*(180*Mathf.Atan2(p_dy,p_dx)/Mathf.PI)))/100;
            velocity = p_velocity;
            damage = p_damage;
            collideRadius = p_collideRadius;
            collidable = true;
            // This is the direction's length, so vx and vy below have magnitude velocity. For
            // example, (3,4) at 15 gives length 5, vx 9 and vy 12. A (0,0) direction divides by
            // zero.
            float inv = (float)(Mathf.Sqrt( p_dx*p_dx + p_dy*p_dy ));
            vx = velocity * p_dx/inv;
            vy = velocity * p_dy/inv;
            x = p_shooterX;
            y = p_shooterY;
            clip.go.active = true;
            clip.go.renderer.enabled = true;
            _currentCount = 0;
            _cooldown = 4;
        }

        public override void update () {
            base.update();
            x += vx;
            y += vy;
            if ( _currentCount == 0 ) 
            {
                // Sparks spawn only while the avatar's collideWith includes BULLET. The countdown
                // resets either way.
                if ( ( Main.ROOT.avatar.collideWith & CollideType.BULLET ) == CollideType.BULLET )
                {
                    FX fx = Main.ROOT.levelManager.fxPool.create();
                    fx.init( "FX_LightningTrail", x, y, 0,0,0, 1 );
                    fx.color = new Color(0.0f,0.5f,1f);
                    fx.z = Main.fxAdditiveDepth;
                    fx.rotation = UnityEngine.Random.value*360;   
                }
                _currentCount = _cooldown;
            } else {
                --_currentCount;
            }
        }

        public override void explode() 
        {
            int i;
            // Ten sparks land within 20 units of the ball, each with a random drift between -1 and
            // 1 and a random fifth argument from 6 to 11.
            for ( i=0;i<10;++i) 
            {
                FX fx = Main.ROOT.levelManager.fxPool.create();
                fx.init( "FX_LightningTrail", x+UnityEngine.Random.value*40-20, y+UnityEngine.Random.value*40-20, UnityEngine.Random.value*2-1.0f,UnityEngine.Random.value*2-1.0f,UnityEngine.Random.value*5+6, 1);
                fx.color = new Color( 0.0f, 0.5f, 1.0f );
                fx.rotation = UnityEngine.Random.value*360;
                fx.z = Main.fxAdditiveDepth;
            }
            FX_OneFrame flash = Main.ROOT.levelManager.fxOneFramePool.create();
            flash.init( "flares_blueFlash", x, y, 3, 1, 15, 0, 0, 0, 0, 0.1f, 3, 5, 0, 0, 1, 0 );
            flash.z = Main.fxAdditiveDepth;
            Main.ROOT.startScreenShake(10,0,10,5);
            FX_ExplosionWave wave = Main.ROOT.levelManager.fxExplosionPool.create();
            wave.init(clip, 6);
        }
    }
}
