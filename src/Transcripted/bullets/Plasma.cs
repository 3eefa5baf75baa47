/*
 * Moves a bullet in a straight line at constant speed from the shooter along a direction vector,
 * with its clip turned to face that heading, and spawns an impact effect chosen by a stored id
 * when it explodes. init sets all per-shot state and has to run before update. update shifts the
 * position by (vx, vy) on each call and, for the "FX_splashblob" impact id, also sheds poison
 * particles.
 */
using System;

using UnityEngine;

using ZentaLix;
using ZentaLix.DataS;
using ZentaLix.Display;
using ZentaLix.Display.GUI;

using Transcripted.fxs;
using Transcripted.levels;
using Transcripted.weapons;
using Transcripted.config;

namespace Transcripted.bullets
{
    public class Plasma : BaseBullet<Plasma>, INodeListable<Plasma>
    {
        public override Plasma prev { get; set; }
        public override Plasma next { get; set; }
        public override TList<Plasma> parentList { get; set; }

        private String fxImpactId;

        public void init(CollideType p_collideWith, float p_shooterX, float p_shooterY, float p_dx, float p_dy, String p_animation, float p_velocity = 15, Damage[] p_damage = null, int p_collideRadius = 2, string p_fxImpactId = "FX_blueimpactQuick") {
            collideWith = p_collideWith;

            // An empty animation name falls back to the default blue plasma clip.
            if (p_animation.Length == 0) {
                clip.init("bullets_plasma_blue1");
            }
            else {
                clip.init(p_animation);
            }

            // Converts the heading from radians to degrees and flips its sign; for example dx = 0,
            // dy = 1 gives -90.
            clip.rotation = -180 * Mathf.Atan2(p_dy, p_dx) / Mathf.PI;
            velocity = p_velocity;
            damage = p_damage;
            collideRadius = p_collideRadius;
            collidable = true;
            // Normalises (dx, dy) so the speed equals velocity whatever the vector's length: dx =
            // 3, dy = 4 with velocity 15 gives distance 5, vx = 9 and vy = 12. If both are 0, the
            // division by zero makes vx and vy NaN.
            float distance = (float)Mathf.Sqrt(p_dx * p_dx + p_dy * p_dy);
            vx = velocity * p_dx / distance;
            vy = velocity * p_dy / distance;
            setPosition(p_shooterX, p_shooterY);
            clip.go.active = true;
            clip.go.renderer.enabled = true;

            fxImpactId = p_fxImpactId;
            
            // Bitwise test on the collide flags: the hostile shot sound plays only when the AVATAR
            // bit is set in the mask.
            if (((int)p_collideWith & (int)CollideType.AVATAR) > 0) Main.ROOT.soundManager.playHostileShoot();
        }

        public override void update() 
        {
            base.update();

            // Déplacement
            setPosition(x + vx, y + vy);

            if (this.fxImpactId == "FX_splashblob") {
                this.emitPoisonFX();
            }
        }

        public override void explode()
        {
            FX fx = Main.ROOT.levelManager.fxPool.create();
            fx.init(this.fxImpactId, x, y, 0, 0, 0, 1);
            fx.z = Main.fxAdditiveDepth;

            // Splash-blob impacts are drawn 1.5 times larger and tinted white.
            if (this.fxImpactId == "FX_splashblob") {
                fx.setScale(1.5f);
                fx.color = new Color(1.0f, 1.0f, 1.0f);
            }
            
            if (this.fxImpactId == "FX_WhiteSplash") { // animation de l'impact du tir explosif
                
                // The white-splash impact adds a one-frame orange flare on the same additive depth
                // and tints the main effect orange.
                FX_OneFrame fx_white = Main.ROOT.levelManager.fxOneFramePool.create();
			    fx_white.init("flares_orangeFlash", x, y, 3, 1, 8, 0, 0, 0, 0, 0.1f, 1, 3, 0, 0, 1, 0);
			    fx_white.z = Main.fxAdditiveDepth;
                fx.color = new Color(1.0f, 0.5f, 0.0f);
            }
        }

        // pour la bille de poison
        private void emitPoisonFX() {

            FX_OneFrame fxOneFrame = Main.ROOT.levelManager.fxOneFramePool.create();
            // The same random value in [0.25, 1) is passed three times to the particle.
            float rand = UnityEngine.Random.value * 0.75f + 0.25f;

            // Particles spawn within 2 units of the bullet on each axis, since 2 - Random.value *
            // 4 ranges from -2 to 2.
            fxOneFrame.init("FX_Poison", this.x + 2 - UnityEngine.Random.value*4f, this.y + 2 - UnityEngine.Random.value*4f, 5, 3, 20, 1 - UnityEngine.Random.value * 2, 1 - UnityEngine.Random.value*2, UnityEngine.Random.value * 0.5f, 0,        rand, rand, rand, 0, 0, 0.5f, 0);
            fxOneFrame.z = Main.fxAdditiveDepth;
            
        }


    }
}
