/*
 * Places two nydus clips in the level and sprays debris particles from each. nydusInit builds both
 * clips from the same asset, registers them in the root's nydus list and applies this path's
 * stored position, rotation and scale fields. nydusBleed reads those same nydus3 and nydus4 fields
 * to spawn particles from the debris pool at each clip.
 */
using System;
using ZentaLix.Display;
using System.IO;
using Transcripted.fxs; using Transcripted.levels; using Transcripted.gui;

namespace Transcripted.puzzle { public partial class Path_Story2 : Path {
	
	// INIT -----------
	
	public override void nydusInit(LevelManager p_levelManagerRef) {
		
		// Both clips use one asset; only their stored placement fields set them apart.
		var nydus3 = new MovieClip();
		nydus3.init("mobNydusLeft");
		Main.ROOT.nydusList.append(nydus3);
		nydus3.x = nydus3_x; nydus3.y = nydus3_y; nydus3.z = Main.NydusDepth; nydus3.rotation = nydus3_r;
		nydus3.scaleX = nydus3.scaleY = nydus3_s;
		
		var nydus4 = new MovieClip();
		nydus4.init("mobNydusLeft");
		Main.ROOT.nydusList.append(nydus4);
		nydus4.x = nydus4_x; nydus4.y = nydus4_y; nydus4.z = Main.NydusDepth; nydus4.rotation = nydus4_r;
		nydus4.scaleX = nydus4.scaleY = nydus4_s;
	}

	
	// NYDUS RELATED
	
	public override void nydusBleed() {
		int i; float ww;
		
		int ii = 3;
		// ii gives three particles per nydus, six in all.
		for (i=0; i<ii; i++) {
			FX fx = Main.ROOT.levelManager.debrisPool.create(); 
			{ 
			ww = UnityEngine.Random.value * 10.0f + 1.0f;
			// g spans 5 to 25 here but -25 to -5 in the second loop, so the two sprays are
			// opposite in sign.
			float g = UnityEngine.Random.value * 20.0f + 5.0f;
			float m = UnityEngine.Random.value * 10.0f - 5.0f;
			float xx = nydus3_x;
			// yy lands within 10 units of the nydus y; for example, a random value of 0.25 gives y
			// + 5.
			float yy = nydus3_y + 10.0f - (UnityEngine.Random.value * 20.0f);
			fx.init("FX_splashblob", xx, yy, g, m, ww, 1.0f);
			}
			fx.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
			// The 0.01 offset keeps particles off the clips' exact depth.
			fx.z = Main.NydusDepth + 0.01f;
		}
		
		for (i=0; i<ii; i++) {
			FX fx = Main.ROOT.levelManager.debrisPool.create(); 
			{ 
			ww = UnityEngine.Random.value * 10.0f + 1.0f;
			float g = UnityEngine.Random.value * 20.0f - 25.0f;
			// m spans -7 to 3, two lower than the first loop's -5 to 5.
			float m = UnityEngine.Random.value * 10.0f - 7.0f;
			float xx = nydus4_x;
			float yy = nydus4_y + 10.0f -(UnityEngine.Random.value * 20.0f);
			fx.init("FX_splashblob", xx, yy, g, m, ww, 1.0f);
			}
			fx.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
			fx.z = Main.NydusDepth + 0.01f;
		}
		
	}
}}
