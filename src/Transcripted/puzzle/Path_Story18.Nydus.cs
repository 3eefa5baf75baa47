/*
 * Adds the nydus visuals to Path_Story18. nydusInit creates two "mobNydusLeft" movie clips,
 * registers them in Main.ROOT.nydusList at Main.NydusDepth and gives them the position, rotation
 * and uniform scale stored in the nydus3_ and nydus4_ fields. nydusBleed uses the same two
 * positions to emit three gray splash particles from each mouth.
 */
using System;
using UnityEngine;
using ZentaLix.Display;
using Transcripted.fxs;

namespace Transcripted.puzzle
{
	public partial class Path_Story18 : Path
	{
		public override void nydusInit(Transcripted.levels.LevelManager p_levelManagerRef)
		{
			MovieClip nydus3 = new MovieClip();
			nydus3.init("mobNydusLeft");
			// Each clip is appended to the shared list right after init and before it is
			// positioned.
			Main.ROOT.nydusList.append(nydus3);
			nydus3.x = this.nydus3_x;
			nydus3.y = this.nydus3_y;
			nydus3.z = Main.NydusDepth;
			nydus3.rotation = this.nydus3_r;
			nydus3.scaleX = nydus3.scaleY = this.nydus3_s;
			MovieClip nydus4 = new MovieClip();
			nydus4.init("mobNydusLeft");
			Main.ROOT.nydusList.append(nydus4);
			nydus4.x = this.nydus4_x;
			nydus4.y = this.nydus4_y;
			nydus4.z = Main.NydusDepth;
			nydus4.rotation = this.nydus4_r;
			nydus4.scaleX = nydus4.scaleY = this.nydus4_s;
		}
		
		/// <summary>
		/// Each particle gets a scale from 1 to 11, a horizontal speed from -5 to 0 and a vertical
		/// speed from -5 to 15. Its x falls within 10 of the mouth and its y sits 5 below it. For
		/// example, a roll of 0.5 gives scale 6, velX -2.5 and velY 5.
		/// </summary>
		public override void nydusBleed()
		{
			int i;
			int count = 3;
			i = 0;
			while (i < count)
			{
				Transcripted.fxs.FX fx = Main.ROOT.levelManager.debrisPool.create();
				float scale = ((UnityEngine.Random.value * 10f) + 1f);
				float velX = ((UnityEngine.Random.value * 5f) - 5f);
				float velY = ((UnityEngine.Random.value * 20f) - 5f);
				float posX = ((this.nydus3_x + 10f) - (UnityEngine.Random.value * 20f));
				float posY = (this.nydus3_y - 5f);
				fx.init("FX_splashblob", posX, posY, velX, velY, scale, 1f);
				// A half-transparent gray tint, with z offset by 0.01 from the mouths' depth.
				fx.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				fx.z = (Main.NydusDepth + 0.01f);
				i++;
			}
			i = 0;
			while (i < count)
			{
				Transcripted.fxs.FX fx = Main.ROOT.levelManager.debrisPool.create();
				float scale = ((UnityEngine.Random.value * 10f) + 1f);
				float velX = ((UnityEngine.Random.value * 5f) - 5f);
				float velY = ((UnityEngine.Random.value * 20f) - 5f);
				float posX = ((this.nydus4_x + 10f) - (UnityEngine.Random.value * 20f));
				float posY = (this.nydus4_y - 5f);
				fx.init("FX_splashblob", posX, posY, velX, velY, scale, 1f);
				fx.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				fx.z = (Main.NydusDepth + 0.01f);
				i++;
			}
		}
	}
}
