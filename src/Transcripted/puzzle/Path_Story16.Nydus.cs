/*
 * Places and animates the two nydus display clips of this path. nydusInit creates two clips from
 * the "mobNydusLeft" asset, appends them to ROOT.nydusList and sets each one's position, rotation
 * and scale from the nydus3 and nydus4 fields. nydusBleed reads the same fields to emit three grey
 * half-transparent splash debris effects at each clip.
 */
using System;
using UnityEngine;

namespace Transcripted.puzzle
{
	public partial class Path_Story16
		: Path
	{
		public override void nydusInit(global::Transcripted.levels.LevelManager p_levelManagerRef)
		{
			ZentaLix.Display.MovieClip mcNydus_3 = new ZentaLix.Display.MovieClip();
			mcNydus_3.init("mobNydusLeft");
			global::Transcripted.Main.ROOT.nydusList.append(mcNydus_3);
			mcNydus_3.x = nydus3_x;
			mcNydus_3.y = nydus3_y;
			mcNydus_3.z = Transcripted.Main.NydusDepth;
			mcNydus_3.rotation = nydus3_r;
			mcNydus_3.scaleX = mcNydus_3.scaleY = nydus3_s;
			
			ZentaLix.Display.MovieClip mcNydus_4 = new ZentaLix.Display.MovieClip();
			mcNydus_4.init("mobNydusLeft");
			global::Transcripted.Main.ROOT.nydusList.append(mcNydus_4);
			mcNydus_4.x = nydus4_x;
			mcNydus_4.y = nydus4_y;
			mcNydus_4.z = Transcripted.Main.NydusDepth;
			mcNydus_4.rotation = nydus4_r;
			mcNydus_4.scaleX = mcNydus_4.scaleY = nydus4_s;
		}
		
		public override void nydusBleed()
		{
			int num = 3;
			for (int i = 0; i < num; i++)
			{
				global::Transcripted.fxs.FX fx = global::Transcripted.Main.ROOT.levelManager.debrisPool.create();
				float value = UnityEngine.Random.value * 10 + 1;
				// Drawn from 5 to 25 here and from -25 to -5 for nydus4, so the two bursts take
				// mirrored signs.
				float value2 = UnityEngine.Random.value * 20 + 5;
				float value3 = UnityEngine.Random.value * 10 - 5;
				float num2 = this.nydus3_x;
				// Jitters y by up to 10 either side: 10 - value*20 spans 10 down to -10.
				float num3 = this.nydus3_y + 10 - UnityEngine.Random.value * 20;
				fx.init("FX_splashblob", num2, num3, value2, value3, value, 1f);
				fx.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				// Offset 0.01 from NydusDepth so the debris and the clips do not share a z.
				fx.z = Transcripted.Main.NydusDepth + 0.01f;
			}
			
			for (int i = 0; i < num; i++)
			{
				global::Transcripted.fxs.FX fx = global::Transcripted.Main.ROOT.levelManager.debrisPool.create();
				float value = UnityEngine.Random.value * 10 + 1;
				float value2 = UnityEngine.Random.value * 20 - 25;
				float value3 = UnityEngine.Random.value * 10 - 7;
				float num2 = this.nydus4_x;
				float num3 = this.nydus4_y + 10 - UnityEngine.Random.value * 20;
				fx.init("FX_splashblob", num2, num3, value2, value3, value, 1f);
				fx.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				fx.z = Transcripted.Main.NydusDepth + 0.01f;
			}
		}

	}

}
