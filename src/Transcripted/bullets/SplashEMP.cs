/*
 * Builds a colored area-effect splash on top of the base splash's collision and lifetime logic.
 * init places a light-wave clip scaled by the collision radius, then spawns a one-frame flash
 * sized to the final radius and an explosion wave around the clip. Each update rescales the clip
 * to the current radius, fades it over the lifetime and emits five sparks. clear and destroy
 * release the clip after the base class.
 */
using Transcripted.fxs;
using UnityEngine;
using ZentaLix.DataS;
using ZentaLix.Display;
using ZentaLix.Display.GUI;

namespace Transcripted.bullets
{
	public class SplashEMP : BaseSplash<SplashEMP>, INodeListable<SplashEMP>
	{
		// avatar
		public MovieClip clip;

		public override SplashEMP prev { get; set; }
		public override SplashEMP next { get; set; }
		public override TList<SplashEMP> parentList { get; set; }

		public SplashEMP() {
			clip = new MovieClip();
		}

		override public void init(Color p_tint, CollideType p_collideWith, float p_x, float p_y, Damage[] p_damage = null, int p_collideRadius = 100, int p_lifeDuration = 30, int p_collideGrowth = 0, string p_origin = "opponent")
		{
			base.init(p_tint, p_collideWith, p_x, p_y, p_damage, p_collideRadius, p_lifeDuration, p_collideGrowth, p_origin);
			
			clip.init("MCE_lightWave");
			clip.setPosition(p_x,p_y);
			clip.setScale(collideRadius /75f);
			clip.z = Main.dnaDepth+0.1f;
			clip.alpha = 1f;
			
			clip.color = _tint;

			//flashing effect
			FX_OneFrame fx = Main.ROOT.levelManager.fxOneFramePool.create();
			// The flash is sized to the radius the splash reaches at the end of its life: with
			// radius 100, growth 2 and lifetime 30, the scale is (100 + 60) / 75, about 2.13.
			fx.init("MCE_lightWave", x, y, 10, 1, 10,0,0,0,0,0.1f, (p_collideRadius + p_collideGrowth*p_lifeDuration)/75f,(p_collideRadius + p_collideGrowth*p_lifeDuration)/75f, 0.01f, 0,0.2f,0);
			fx.color = _tint;
			fx.z = Main.fxAdditiveDepth;
			
			// explosion from center
			FX_ExplosionWave exp = Main.ROOT.levelManager.fxExplosionPool.create();
			exp.init(clip, (p_collideRadius+p_collideGrowth*p_lifeDuration)/10f);
		}//--init

		override public void update()
		{
			base.update();
			
			// move clip & container with container
			clip.setScale(collideRadius /75f);
			
			// fading according to life
			clip.alpha  = (_lifeDuration - _lifeCount) / (float)_lifeDuration;

			// Each spark starts at a random angle and a random distance of half to all of (radius
			// - 10) from the center. The negated offset is passed as the next two arguments.
			for (int i = 0; i < 5; i++)
			{
				float dir = UnityEngine.Random.value * Mathf.PI * 2f;
				float len = (UnityEngine.Random.value * 0.5f + 0.5f) * ((collideRadius)-10);
				FX fx = Main.ROOT.levelManager.fxPool.create();
				fx.init("FX_WhiteSpark", x + len * Mathf.Cos(dir), y + len * Mathf.Sin(dir), -len * Mathf.Cos(dir), -len * Mathf.Sin(dir), 3f, 0.99f );
				fx.color = _tint;
				fx.alpha = 0.4f;
			}

		}//-- update

		override public void clear(){
			base.clear();
			clip.clear();

		}//--clear
		
		override public void destroy()
		{
			base.destroy();
			clip.trueDestroy();
		}//--destroy
	}
}
