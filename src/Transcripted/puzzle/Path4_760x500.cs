/*
 * Places the two left entrances and the right node for this level layout, and sprays grey blob
 * debris at those same three spots. nydusInit creates three clips and adds them to
 * Main.ROOT.nydusList at fixed level coordinates on the nydus depth plane. nydusBleed takes debris
 * from the level manager's pool: blobs at the two left spots drift right, and blobs at the right
 * node barely move.
 */
using UnityEngine;

using ZentaLix.Display;

using Transcripted.fxs;
using Transcripted.levels;

namespace Transcripted.puzzle
{
	public partial class Path4_760x500 : Path
	{
		public Path4_760x500 ()
		{
			// Set before init() runs, so the value is already in place during init.
			spaceBetween = 155;
			init ();
		}

		public override void nydusInit(LevelManager p_levelManagerRef)
		{
			// Clips sit at x = -5, just past the left edge. All three share Main.NydusDepth.
			MovieClip n1 = new MovieClip();
			n1.init("mobNydusLeft");
			Main.ROOT.nydusList.append(n1);
			n1.x = -5;
			n1.y = 60;
			n1.z = Main.NydusDepth;
		
			MovieClip n2 = new MovieClip();
			n2.init("mobNydusLeft");
			Main.ROOT.nydusList.append(n2);
			n2.x = -5;
			n2.y = 310;
			n2.z = Main.NydusDepth;
		
			MovieClip n3 = new MovieClip();
			n3.init("mobNydusNode");
			Main.ROOT.nydusList.append(n3);
			n3.x = 735;
			n3.y = 250;
			n3.z = Main.NydusDepth;
		}
		
		public override void nydusBleed()
		{ 
			// Three loops of lmax = 3 each give nine blobs per call. Each blob is scaled between 1
			// and 11.
			int q = 0;
			int lmax = 3;
			for (q = 0; q < lmax; q++) {
				FX deb = Main.ROOT.levelManager.debrisPool.create();
				
				float sc = Random.value * 10f + 1f;
				// The left blobs get vx from 5 to 25 and vy from -5 to 5, so they always move
				// right and spread vertically.
				float vx = Random.value * 20f + 5f;
				float vy = 5f - Random.value * 10f;
				float x = 5f;
				float y = 145f - Random.value * 20f;
				deb.init("FX_splashblob", x, y, vx, vy, sc, 1f);
				deb.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				// A z of 0.01 above the nydus clips keeps the blobs off the clips' own depth.
				deb.z = Main.NydusDepth + 0.01f;
			}
			for (q = 0; q < lmax; q++) {
				FX deb = Main.ROOT.levelManager.debrisPool.create();
				
				float sc = Random.value * 10f + 1f;
				float vx = Random.value * 20f + 5f;
				float vy = 5f - Random.value * 10f;
				float x = 5f;
				float y = 390f - Random.value * 20f;
				deb.init("FX_splashblob", x, y, vx, vy, sc, 1f);
				deb.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				deb.z = Main.NydusDepth + 0.01f;
			}
			for (q = 0; q < lmax; q++) {
				FX deb = Main.ROOT.levelManager.debrisPool.create();
				
				float sc = Random.value * 10f + 1f;
				// The right-node blobs get velocities from -1 to 1 on both axes, so they hover
				// around (720, 250).
				float vx = Random.value * 2f - 1f;
				float vy = Random.value * 2f - 1f;
				float x = 720f;
				float y = 250f;
				deb.init("FX_splashblob", x, y, vx, vy, sc, 1f);
				deb.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				deb.z = Main.NydusDepth + 0.01f;
			}
		}
	}
}
