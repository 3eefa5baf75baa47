/*
 * A tumbling satellite prefab that carries three flare sprites, which follow its x and y, and one
 * of them flickers at random on every update. setStateActive shows or hides all three flares
 * together. A blue light-wave effect and a screen shake are spawned only when the state actually
 * changes, not when the same value is passed again. The constructor starts the satellite as
 * active, so a first call with true only makes the flares visible and causes no effect.
 */
using Transcripted;
using Transcripted.fxs;
using ZentaLix.Display;
using UnityEngine;

namespace Transcripted.ships
{
	public class AI_Sphere_Sat : PrefabEntity
	{	
		
		private MovieClip flareClip;
		private MovieClip flareClip2;
		private MovieClip flareClip3;
		private float animCount;
		private bool isStateActive;
		
		/// <summary>
		/// The flares copy x and y but not z, so each flare keeps the depth it was given in the
		/// constructor.
		/// </summary>
		override public float x
		{
			get
			{
				return _x;
			}
			set
			{
				main.transform.localPosition = new Vector3(value,-_y,_z);
				_x = value;
				
				flareClip.x = _x;
				flareClip2.x = _x;
				flareClip3.x = _x;
			}
		}
	
		
		override public float y
		{
			get
			{
				return _y;
			}
			set
			{
				// Game y is stored as given but written negated into the transform, so y = 100
				// puts the object at Unity y -100.
				main.transform.localPosition = new Vector3(_x,-value,_z);
				_y = value;
				
				flareClip.y = _y;
				flareClip2.y = _y;
				flareClip3.y = _y;
			}
		}
	
		public override float z
		{
			get
			{
				return _z;
			}
			set
			{
				main.transform.localPosition = new Vector3(_x,-_y,value);
				_z = value;
			}
		}
	
		
		
		override public void update()
		{
			base.update();
			animCount ++;
			// Each axis turns by a cosine of the counter with its own period (20, 13 and 33). The
			// per-update spin stays within 1, 2 and 0.5 degrees, and the three axes stay out of
			// step with each other.
			Vector3 rotateVector = new Vector3((float)System.Math.Cos(animCount/20)*1, (float)System.Math.Cos(animCount/13)*2, (float)System.Math.Cos(animCount/33)*.5f);
			main.transform.Rotate(rotateVector);	
			
			flareClip3.alpha = Random.value * .75f;
		}
		
		public void setStateActive(bool value)
		{
			flareClip.isVisible = value;
			flareClip2.isVisible = value;
			flareClip3.isVisible = value;
			
			if (isStateActive != value)
			{
				FX_OneFrame ae = Main.ROOT.levelManager.fxOneFramePool.create();
				ae.init("MCE_lightWave",x,y,1,1,20,0,0,0,0,1,1,4,0,0,.5f,0);
				ae.z = Main.fxAdditiveDepth;
				ae.color = new Color(.5f, .5f, 1);
				Main.ROOT.startScreenShake(5, 1, 1, 30);
			}
			
			isStateActive = value;
		}
		
		public AI_Sphere_Sat() : base("Prefabs/Bad_NaMeSys_Sat")
		{
			z = Main.dnaDepth+200;
			
			// A random starting phase, so satellites created together do not rotate in step.
			animCount = Random.value*100;
			
			HP = 1;

			flareClip = new MovieClip();
			flareClip.init("flares_blueFlash");
			flareClip.alpha = 1;
			flareClip.setScale(1);
			flareClip.z = Main.dnaDepth+200;
			
			flareClip2 = new MovieClip();
			flareClip2.init("MCE_HugeFlare");
			flareClip2.alpha = 1;
			flareClip2.setScale(1);
			flareClip2.color = new Color(.2f,.2f,1);
			flareClip2.z = Main.dnaDepth+200;
			
			flareClip3 = new MovieClip();
			flareClip3.init("flares_blueFlash");
			flareClip3.alpha = 1;
			flareClip3.setScale(1.25f);
			flareClip3.z = Main.dnaDepth;
			
			isStateActive = true;
		}
		override public void destroy() {
			base.destroy();
			flareClip.destroy();
			flareClip2.destroy();
			flareClip3.destroy();
		}
	}
}
