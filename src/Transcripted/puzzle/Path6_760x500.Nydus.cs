/*
 * Places two mirrored nydus clips at the left and right edges of a 760x500 level and emits grey
 * splash blobs from both edges. nydusInit builds both clips from the same animation and adds each
 * to the shared nydus list. The right clip is turned 180 degrees to mirror the left one.
 * nydusBleed spawns three blobs per side from the debris pool on each call, drawn just behind the
 * nydus depth.
 */
using UnityEngine;
using ZentaLix.Display;
using Transcripted.fxs;
using Transcripted.ships;
using Transcripted.config;
using Transcripted.levels;
using Transcripted.scripting;
using Transcripted.puzzle;

namespace Transcripted.puzzle
{
    public partial class Path6_760x500 : Path
    {
		public override void nydusInit(LevelManager p_levelManagerRef)
		{
			MovieClip nydus_L = new MovieClip ();
			nydus_L.init ("mobNydusLeft");
			Main.ROOT.nydusList.append (nydus_L);
			nydus_L.x = -5f;
			nydus_L.y = 450 - 415;

			MovieClip nydus_R = new MovieClip ();
			nydus_R.init ("mobNydusLeft");
			Main.ROOT.nydusList.append (nydus_R);
			nydus_R.x = 765f;
			// After the 180-degree rotation the clip extends back up from its origin, so adding
			// its height lines it up with the left clip's y of 35.
			nydus_R.y = 450 - 415 + nydus_R.height;
			nydus_R.rotation = 180f;
		}

		public override void nydusBleed()
		{
			int i;
			int numBlub = 3;
			for (i = 0; i < numBlub; ++i) {
				FX fx = Main.ROOT.levelManager.debrisPool.create ();
				float _scale = Random.value * 10f + 1f;
				float _vscale = Random.value * 20f + 5f;
				float _rotation = 5f - Random.value * 10f;
				float _x = 20;
				// With 450 - 330 = 120, the left blobs start at a random y between 100 and 120.
				float _y = 450 - 330 - Random.value * 20f;
				fx.init ("FX_splashblob", _x, _y, _vscale, _rotation, _scale, 1f);
				fx.color = new Color (0.5f, 0.5f, 0.5f, 0.5f);
				fx.z = Main.NydusDepth + 0.01f;
			}

			for (i = 0; i < numBlub; ++i) {
				FX fx = Main.ROOT.levelManager.debrisPool.create ();
				float _scale = Random.value * 10f + 1f;
				// The right side negates the vertical scale range, giving -25 to -5 against the
				// left side's 5 to 25, so the blobs mirror the left ones.
				float _vscale = -Random.value * 20f - 5f;
				float _rotation = 5f - Random.value * 10f;
				float _x = 760;
				float _y = 450 - 342f - Random.value * 20f;
				fx.init ("FX_splashblob", _x, _y, _vscale, _rotation, _scale, 1f);
				fx.color = new Color (0.5f, 0.5f, 0.5f, 0.5f);
				fx.z = Main.NydusDepth + 0.01f;
			}
		}
    }
}
