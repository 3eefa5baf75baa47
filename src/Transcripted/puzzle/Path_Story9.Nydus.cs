/*
 * Places this path's two nydus mouths and sprays splash effects from them. nydusInit creates a
 * clip at the top end and one at the bottom; each takes its position, rotation and scale from the
 * path's nydusTop or nydusBottom fields. nydusBleed takes three splash effects per end from the
 * level's debris pool.
 */
namespace Transcripted.puzzle {
	using ZentaLix.Display;
	using Transcripted.fxs;
	using Transcripted.levels;
	using UnityEngine;

	public partial class Path_Story9 : Path {
		//--------------
		//-- METHODES --
		//--------------
		public override void nydusInit(LevelManager p_levelManagerRef) {
			MovieClip mcLeft = new MovieClip();
			mcLeft.init("mobNydusLeft");
			// Each clip is kept in Main.ROOT.nydusList and drawn at Main.NydusDepth.
			Main.ROOT.nydusList.append(mcLeft);
			mcLeft.x = this.nydusTopX;
			mcLeft.y = this.nydusTopY;
			mcLeft.z = Main.NydusDepth;
			mcLeft.rotation = this.nydusTopR;
			mcLeft.scaleX = mcLeft.scaleY = this.nydusTopS;

			MovieClip mcRight = new MovieClip();
			mcRight.init("mobNydusLeft");
			Main.ROOT.nydusList.append(mcRight);
			mcRight.x = this.nydusBottomX;
			mcRight.y = this.nydusBottomY;
			mcRight.z = Main.NydusDepth;
			mcRight.rotation = this.nydusBottomR;
			mcRight.scaleX = mcRight.scaleY = this.nydusBottomS;
		}

		public override void nydusBleed() {
			int i;
			int num = 3;
			//---------------
			//-- TOP LEFT --
			//---------------
			for(i = 0;i < num; i++) {
				FX meduse = Main.ROOT.levelManager.debrisPool.create();
				float scale = Random.value * 10.0f + 1;
				float rot = Random.value * 10.0f - 5;
				float speed = Random.value * 20.0f + 5;
				float posX = this.nydusTopX + 5 - Random.value * 10;
				float posY = this.nydusTopY;
				meduse.init("FX_splashblob", posX, posY, rot, speed, scale);
				meduse.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				meduse.z = Main.NydusDepth + 0.01f;
			}
			//------------------
			//-- BOTTOM RIGHT --
			//------------------
			for(i = 0;i < num; i++) {
				FX meduse = Main.ROOT.levelManager.debrisPool.create();
				float scale = Random.value * 10.0f + 1;
				float rot = Random.value * 10.0f - 5;
				// The speed is negated here (-5 to -25), so the bottom splashes move opposite to
				// the top ones.
				float speed = -Random.value * 20.0f - 5;
				float posX = this.nydusBottomX + 5 - Random.value * 10;
				float posY = this.nydusBottomY;
				meduse.init("FX_splashblob", posX, posY, rot, speed, scale);
				meduse.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				meduse.z = Main.NydusDepth + 0.01f;
			}
		}
	}
}
