/*
 * Places the nydus clips for this 760x500 path and sprays splash particles from the same spots.
 * nydusInit builds four clips: two "mobNydusLeft" ends at the left and right edges and two
 * "mobNydusNode" nodes. Each clip is appended to the root's nydusList and placed at NydusDepth.
 * nydusBleed takes three particles from the level's debris pool for each of four points. The two
 * edge bursts move inward; the two node bursts drift slightly at the node coordinates (92,370) and
 * (709,155). Every particle uses a half-transparent grey tint and a z offset 0.01 from the nydus
 * depth.
 */
using Transcripted.fxs;
using Transcripted.levels;
using UnityEngine;
using MovieClip = ZentaLix.Display.MovieClip;

namespace Transcripted.puzzle
{
	/// <summary>
	/// x=760
	/// y=500
	/// </summary>
	public partial class Path2_760x500 : Path {
		public override void nydusInit(LevelManager p_levelManagerRef) {
			MovieClip clip = new MovieClip();
			clip.init("mobNydusLeft");
			Main.ROOT.nydusList.append(clip);
			clip.x = -5f;
			clip.y = 25f;
			clip.z = Main.NydusDepth;
			
			MovieClip clip2 = new MovieClip();
			clip2.init("mobNydusLeft");
			Main.ROOT.nydusList.append(clip2);
			clip2.x = 765f;
			clip2.y = 435f;
			clip2.z = Main.NydusDepth;
			// Reuses the left-end animation, turned 180 degrees, for the clip at the right edge
			// (x=765).
			clip2.rotation = 180f;
			
			MovieClip clip3 = new MovieClip();
			clip3.init("mobNydusNode");
			Main.ROOT.nydusList.append(clip3);
			clip3.x = 92f;
			clip3.y = 370f;
			clip3.z = Main.NydusDepth;
			
			MovieClip clip4 = new MovieClip();
			clip4.init("mobNydusNode");
			Main.ROOT.nydusList.append(clip4);
			clip4.x = 709f;
			clip4.y = 155f;
			clip4.z = Main.NydusDepth;
		}
		
		public override void nydusBleed() {
			int i = 0;
			int num = 3;
			FX fx;
			float speed, vitx, vitr, xx, yy;
			for (; i < num; i++){
				fx = Main.ROOT.levelManager.debrisPool.create();
				// Left edge burst: speed from 1 to 11, x velocity from +5 to +25 (inward), the
				// next value from -5 to 5, and y between 100 and 120 at x=40.
				speed = Random.value*10f + 1f;
				vitx = Random.value*20f+5f;
				vitr = 5f - Random.value*10f;
				xx = 40f;
				yy = 120f - Random.value*20f;
				fx.init("FX_splashblob", xx, yy, vitx, vitr, speed, 1f);
				fx.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				fx.z = Main.NydusDepth + 0.01f;
			}
			
			i = 0;
			for (; i < num; i++){
				fx = Main.ROOT.levelManager.debrisPool.create();
				speed = Random.value*10f + 1f;
				// Mirror of the first burst: x velocity from -5 to -25, emitted at x=760 with y
				// between 350 and 370.
				vitx = -Random.value*20f-5f;
				vitr = 5f - Random.value*10f;
				xx = 760f;
				yy = 370f - Random.value*20f;
				fx.init("FX_splashblob", xx, yy, vitx, vitr, speed, 1f);
				fx.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				fx.z = Main.NydusDepth + 0.01f;
			}
			
			i = 0;
			for (; i < num; i++){
				fx = Main.ROOT.levelManager.debrisPool.create();
				speed = Random.value*10f + 1f;
				// Node bursts pass both velocity values in -1..1, so the blobs stay close to the
				// node they start on.
				vitx = Random.value*2f-1f;
				vitr = Random.value*2f-1f;
				xx = 92f;
				yy = 370f;
				fx.init("FX_splashblob", xx, yy, vitx, vitr, speed, 1f);
				fx.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				fx.z = Main.NydusDepth + 0.01f;
			}
			
			i = 0;
			for (; i < num; i++){
				fx = Main.ROOT.levelManager.debrisPool.create();
				speed = Random.value*10f + 1f;
				vitx = Random.value*2f-1f;
				vitr = Random.value*2f-1f;
				xx = 709f;
				yy = 155f;
				fx.init("FX_splashblob", xx, yy, vitx, vitr, speed, 1f);
				fx.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				fx.z = Main.NydusDepth + 0.01f;
			}
		}
	}
}
