/*
 * A prefab entity whose position drags three flare clips along with it. While alive, each update
 * flickers one flare, spawns five sparks around it and applies a tumbling rotation. Once isDead is
 * set, the flares fade out instead. The flares are separate clips, so both the position setters
 * and destroy handle them explicitly.
 */
using System;

using UnityEngine;

using ZentaLix.DataS;
using ZentaLix.Display;

using Transcripted.levels;
using Transcripted.config;
using Transcripted.scripting;
using Transcripted.fxs;
using Transcripted.ships;

namespace Transcripted.ships
{
	public class AI_Sphere : PrefabEntity
	{
		private MovieClip flareClip;
		private MovieClip flareClip2;
		private MovieClip flareClip3;
		private float animCount;
		
		private bool _isDead;
		
		public bool isDead
		{
			get { return _isDead; }
			set { _isDead = value; }
		}
		
		/// <summary>
		/// The setter writes the transform with y negated and moves all three flares. The z setter
		/// further down moves only the main object, so the flares keep their own depths.
		/// </summary>
		public override float x
		{
			get
			{
				return _x;
			}
			set
			{
				main.transform.localPosition = new Vector3(value, -_y, _z);
				_x = value;
				
				flareClip.x = _x;
				flareClip2.x = _x;
				flareClip3.x = _x;
			}
		}
		
		public override float y
		{
			get
			{
				return _y;
			}
			set
			{
				main.transform.localPosition = new Vector3(_x, -value, _z);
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
				main.transform.localPosition = new Vector3(_x, -_y, value);
				_z = value;
			}
		}
		
		
		public AI_Sphere() : base("Prefabs/Bad_NaMeSys")
		{
			HP = 1;
			
			// The sphere and two flares sit at dnaDepth + 200; the third flare sits at dnaDepth
			// itself.
			z = Main.dnaDepth + 200;
			
			flareClip = new MovieClip();
			flareClip.init("flares_blueFlash");
			flareClip.alpha = 1;
			flareClip.setScale(2);
			flareClip.z = Main.dnaDepth + 200;
			
			flareClip2 = new MovieClip();
			flareClip2.init("MCE_HugeFlare");
			flareClip2.alpha = 1;
			flareClip2.setScale(2.5f);
			flareClip2.color = new Color(0.2f, 0.2f, 1);
			flareClip2.z = Main.dnaDepth + 200;
			
			flareClip3 = new MovieClip();
			flareClip3.init("flares_blueFlash");
			flareClip3.alpha = 1;
			flareClip3.setScale(2.5f);
			flareClip3.z = Main.dnaDepth;
			
			_isDead = false;
		}
		
		public override void update()
		{
			base.update();
			
			animCount++;
			
			if (!isDead)
			{
				flareClip3.alpha = UnityEngine.Random.value * 0.25f + 0.75f;
				
				int i;
				float angle;
				float dist;
				FX particle;
				for (i = 0; i < 5; i++)
				{
					angle = UnityEngine.Random.value * Mathf.PI * 2;
					// Sparks appear 75 to 150 units away in a random direction. The two arguments
					// after the position are the negated offset, pointing back toward the sphere.
					dist = (UnityEngine.Random.value * .5f + .5f ) * 150;
					
					particle = Main.ROOT.levelManager.fxPool.create();
					particle.init("FX_WhiteSpark", x + dist * Mathf.Cos(angle), y + dist * Mathf.Sin(angle),
							-dist * Mathf.Cos(angle), -dist * Mathf.Sin(angle), 3, 0.99f);
					particle.alpha = 0.4f;
				}
				
				Vector3 vec;
				// Per-call rotation of up to 2, 5 and 1 degrees on the three axes. The cosine
				// periods differ (20, 13, 33), so the tumble does not repeat quickly.
				vec = new Vector3((float)Math.Cos(animCount / 20.0f) * 2.0f, (float)Math.Cos(animCount / 13.0f) * 5.0f, (float)Math.Cos(animCount / 33.0f) * 1.0f);
				main.transform.Rotate(vec);
			}
			else
			{
				// Fading at 0.05 per update takes about 20 updates from full alpha. The third
				// flare starts from whatever random value it last had.
				if (flareClip.alpha > 0)
				{
					flareClip.alpha -= 0.05f;
				}
				
				if (flareClip2.alpha > 0)
				{
					flareClip2.alpha -= 0.05f;
				}
				
				if (flareClip3.alpha > 0)
				{
					flareClip3.alpha -= 0.05f;
				}
				
			}
			
		}
		
		
		public override void destroy()
		{
			base.destroy();
			
			flareClip.destroy();
			flareClip2.destroy();
			flareClip3.destroy();
		}
		
	}
}
