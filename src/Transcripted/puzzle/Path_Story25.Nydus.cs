/*
 * Places two nydus sprites for this level and, when asked, splashes debris blobs around them.
 * Positions, rotations and scales come from the nydus3 and nydus4 fields, read at each call.
 */
using System;
using UnityEngine;
using Transcripted;
using Transcripted.levels;
using Transcripted.fxs;
using ZentaLix.Display;

namespace Transcripted.puzzle
{
	public partial class Path_Story25:Path
	{
		public override void nydusInit(LevelManager p_levelManagerRef)
		{
			// Each clip is appended to the shared nydusList before its transform is set; the same
			// local variable is then reused for the second clip.
			MovieClip mc = new MovieClip();
			mc.init("mobNydusLeft");
			Main.ROOT.nydusList.append(mc);
			mc.x = nydus3_x;
			mc.y = nydus3_y;
			mc.z = Main.NydusDepth;
			mc.rotation = nydus3_r;
			mc.scaleX = mc.scaleY = nydus3_s;
			
			mc = new MovieClip();
			mc.init("mobNydusLeft");
			Main.ROOT.nydusList.append(mc);
			mc.x = nydus4_x;
			mc.y = nydus4_y;
			mc.z = Main.NydusDepth;
			mc.rotation = nydus4_r;
			mc.scaleX = mc.scaleY = nydus4_s;
			
		}
		
		public override void nydusBleed()
		{
			int i;
			int howmany = 3;
			for (i = 0; i< howmany; i++) 
			{
				// Three pooled debris blobs per nydus, scattered within 10 units of its centre on
				// each axis, with speed from 1 to 11 and rotation speed from 0 to -10.
				FX fx = Main.ROOT.levelManager.debrisPool.create();
				float speed = UnityEngine.Random.value * 10f + 1f;
				// Ranges from 0 to 10 here but from -10 to 0 for the second nydus, so the two
				// sprites throw blobs with opposite vertical speed signs.
				float vspeed = 10f - UnityEngine.Random.value * 10f;
				float rotspeed = -UnityEngine.Random.value * 10f;
				float x = nydus3_x + 10f - UnityEngine.Random.value * 20f;
				float y = nydus3_y + 10f - UnityEngine.Random.value * 20f;
				
				fx.init("FX_splashblob", x, y, vspeed, rotspeed, speed, 1f);
				fx.color = new Color(.5f, .5f, .5f, .5f);
				// Offset 0.01 from the nydus depth so the blobs do not share the sprites' exact
				// depth.
				fx.z = Main.NydusDepth+.01f;						
			}
			for (i = 0; i< howmany; i++) 
			{
				FX fx = Main.ROOT.levelManager.debrisPool.create();
				float speed = UnityEngine.Random.value * 10f + 1f;
				float vspeed = UnityEngine.Random.value * 10f-10f;
				float rotspeed = -UnityEngine.Random.value * 10f;
				float x = nydus4_x + 10f - UnityEngine.Random.value * 20f;
				float y = nydus4_y + 10f - UnityEngine.Random.value * 20f;
				
				fx.init("FX_splashblob", x, y, vspeed, rotspeed, speed, 1f);
				fx.color = new Color(.5f, .5f, .5f, .5f);
				fx.z = Main.NydusDepth+.01f;						
			}
		}

		
	}
}
