/*
 * Sets up the two nydus clips for Path6, one on each screen edge, and sprays grey splash blobs
 * from those two spots. nydusInit places the clips once. nydusBleed spawns three blobs per side.
 * Its fixed x values (20 and 1285) and y bands (about 90–110 and 335–355) follow the clip
 * positions chosen in nydusInit.
 */
using System;

using UnityEngine;

using ZentaLix;
using ZentaLix.Display;
using ZentaLix.DataS;

using Transcripted.fxs;
using Transcripted.ships;
using Transcripted.levels;

namespace Transcripted.puzzle
{
	public partial class Path6 : Path
	{ 
		
		public override void nydusInit(LevelManager p_levelManagerRef)
		{
			// Both sides reuse the "mobNydusLeft" clip. The right copy is turned 180 degrees, and
			// its y adds its own height, so its final offset depends on the clip's size.
			MovieClip mc = new MovieClip();
			mc.init("mobNydusLeft");
			Main.ROOT.nydusList.append(mc);
			mc.x = -5;
			mc.y = 100;
			MovieClip mcR = new MovieClip();
			mcR.init("mobNydusLeft");
			Main.ROOT.nydusList.append(mcR);
			mcR.x = 1285;
			mcR.y = 210 + mcR.height;
			mcR.rotation = 180;
		}
		
		public override void nydusBleed()
		{
			int i;
			int totalBlob = 3;
			// Each pass takes a debris FX from the level's pool. Speed is 1–11 and rotation 5–25,
			// positive on the left and negative on the right, so the two sides spin opposite ways.
			// The friction value falls anywhere in -5..5.
			for (i = 0; i < totalBlob; i++){
				FX debris1 = Main.ROOT.levelManager.debrisPool.create();
				float dvel = UnityEngine.Random.value * 10 + 1;
				float brot = UnityEngine.Random.value * 20 + 5;
				float bfric = 5 - UnityEngine.Random.value * 10;
				float bx = 20;
				float by = 110 - UnityEngine.Random.value * 20;
				debris1.init("FX_splashblob", bx, by, brot, bfric, dvel, 1);
				debris1.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				debris1.z = Main.NydusDepth + 0.01f;
				
			}
				
			for (i = 0; i < totalBlob; i++){
				FX debris = Main.ROOT.levelManager.debrisPool.create();
				float velX = UnityEngine.Random.value * 10 + 1;
				float rotVel = -UnityEngine.Random.value * 20 - 5;
				float fr = 5 - UnityEngine.Random.value * 10;
				float x = 1285;
				float y = 355 - UnityEngine.Random.value * 20;
		
				debris.init("FX_splashblob", x, y, rotVel, fr, velX, 1);
				debris.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				debris.z = Main.NydusDepth + 0.01f;
				
			}
		}
	}
}
