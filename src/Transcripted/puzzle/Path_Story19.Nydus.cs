/*
 * nydusInit places two "mobNydusLeft" clips using this path's nydus3 and nydus4 position, rotation
 * and scale fields, and adds each to Main.ROOT.nydusList. nydusBleed spawns three grey,
 * half-transparent blob splashes from the debris pool at each of those two positions.
 */
using System;
using ZentaLix.Display;
using ZentaLix.DataS;
using UnityEngine;
using Transcripted.bullets;
using Transcripted.pickUps;
using Transcripted.ships;
using Transcripted.fxs;
using Transcripted.levels;

namespace Transcripted.puzzle
{
	public partial class Path_Story19 : Path
	{
		public override void nydusInit(LevelManager p_levelManagerRef)
		{
			// Nydus 3
			MovieClip nydus3 = new MovieClip();
			nydus3.init("mobNydusLeft");
			Main.ROOT.nydusList.append(nydus3);
			nydus3.x = nydus3_x;
			nydus3.y = nydus3_y;
			nydus3.z = Main.NydusDepth;
			nydus3.rotation = nydus3_r;
			nydus3.scaleX = nydus3.scaleY = nydus3_s;
			
			// Nydus 4
			MovieClip nydus4 = new MovieClip();
			nydus4.init("mobNydusLeft");
			Main.ROOT.nydusList.append(nydus4);
			nydus4.x = nydus4_x;
			nydus4.y = nydus4_y;
			nydus4.z = Main.NydusDepth;
			nydus4.rotation = nydus4_r;
			nydus4.scaleX = nydus4.scaleY = nydus4_s;
		}
		
		public override void nydusBleed()
		{
			int i = 0;
			// j sets three splashes per opening; i is reset between the two loops.
			int j = 3;
			for (; i < j; i++)
			{
				var fx = Main.ROOT.levelManager.debrisPool.create();
				float e = UnityEngine.Random.value*10+1;
				// g is drawn from 5 to 25 here and from -25 to -5 in the second loop, so the two
				// openings get opposite-signed values.
				float g = UnityEngine.Random.value*20+5;
				float r = UnityEngine.Random.value*10-5;
				float x = nydus3_x;
				// The vertical jitter is up to 10 px either way around the opening.
				float y = nydus3_y+10-UnityEngine.Random.value*20;
				fx.init("FX_splashblob", x, y , g , r , e , 1 );
				fx.color = new Color(0.5f,0.5f,0.5f,0.5f);
				// Placed just above the nydus depth so the splashes draw over the clips.
				fx.z = Main.NydusDepth+0.01f;
			}
			i = 0;
			for (; i < j; i++)
			{
				var fx = Main.ROOT.levelManager.debrisPool.create();
				float e = UnityEngine.Random.value*10+1;
				float g = UnityEngine.Random.value*20-25;
				float r = UnityEngine.Random.value*10-7;
				float x = nydus4_x;
				float y = nydus4_y+10-UnityEngine.Random.value*20;
				fx.init("FX_splashblob", x, y , g , r , e , 1 );
				fx.color = new Color(0.5f,0.5f,0.5f,0.5f);
				fx.z = Main.NydusDepth+0.01f;
			}
		}
	}
}
