/*
 * Places this path's four nydus clips and emits splash debris from them. nydusInit creates four
 * mobNydusLeft clips at fixed level coordinates, registers each in Main.ROOT.nydusList and sets
 * them to Main.NydusDepth. nydusBleed draws FX_splashblob effects from the level manager's debris
 * pool at four points on the same two edges, all tinted half grey at half opacity.
 */
using System;
using ZentaLix.Display;
using UnityEngine;
using Transcripted.fxs;

namespace Transcripted.puzzle
{
	public partial class Path5_760x500 : Path
	{
		public override void nydusInit(Transcripted.levels.LevelManager p_levelManagerRef)
		{
			MovieClip l_nydus = new MovieClip();
			l_nydus.init("mobNydusLeft");
			Main.ROOT.nydusList.append(l_nydus);
			l_nydus.x = 765.0f;
			l_nydus.y = 508.0f;
			l_nydus.z = Main.NydusDepth;
			// The two clips at x 765 on the right edge are turned 180 degrees; the two at x -5 on
			// the left keep the clip's own orientation.
			l_nydus.rotation = 180.0f;

			MovieClip l_nydus1 = new MovieClip();
			l_nydus1.init("mobNydusLeft");
			Main.ROOT.nydusList.append(l_nydus1);
			l_nydus1.x = 765.0f;
			l_nydus1.y = 135.0f;
			l_nydus1.z = Main.NydusDepth;
			l_nydus1.rotation = 180.0f;

			MovieClip l_nydus2 = new MovieClip();
			l_nydus2.init("mobNydusLeft");
			Main.ROOT.nydusList.append(l_nydus2);
			l_nydus2.x = -5.0f;
			l_nydus2.y = 350.0f;
			l_nydus2.z = Main.NydusDepth;

			MovieClip l_nydus3 = new MovieClip();
			l_nydus3.init("mobNydusLeft");
			Main.ROOT.nydusList.append(l_nydus3);
			l_nydus3.x = -5.0f;
			l_nydus3.y = 10.0f;
			l_nydus3.z = Main.NydusDepth;
		}

		public override void nydusBleed()
		{
			int i;
			// Three blobs for each of four emission points, twelve in all.
			int l_num = 3;
			float l_alpha;
			float l_rotation;
			float l_velocity;
			float l_x;
			float l_y;
			FX l_fx;

			for(i = 0; i < l_num; i++)
			{
				l_fx = Main.ROOT.levelManager.debrisPool.create();
				// With Random.value between 0 and 1, l_alpha falls between 1 and 11, l_rotation
				// between -25 and -5, l_velocity between -4 and 4, and l_y between 47 and 67.
				l_alpha = UnityEngine.Random.value * 10.0f + 1.0f;
				l_rotation = -UnityEngine.Random.value * 20.0f - 5.0f;
				l_velocity = 4.0f - UnityEngine.Random.value * 8.0f;
				l_x = 760.0f;
				l_y = 67.0f - UnityEngine.Random.value * 20.0f;
				l_fx.init("FX_splashblob", l_x, l_y, l_rotation, l_velocity, l_alpha, 1.0f);
				l_fx.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
				// Offset 0.01 from the nydus depth, so blobs and clips never share the same z.
				l_fx.z = Main.NydusDepth + 0.01f;
			}

			for(i = 0; i < l_num; i++)
			{
				l_fx = Main.ROOT.levelManager.debrisPool.create();
				l_alpha = UnityEngine.Random.value * 10.0f + 1.0f;
				l_rotation = -UnityEngine.Random.value * 20.0f - 5.0f;
				l_velocity = 4.0f - UnityEngine.Random.value * 8.0f;
				l_x = 760.0f;
				// Same spread as above, with l_y between 420 and 440.
				l_y = 440.0f - UnityEngine.Random.value * 20.0f;
				l_fx.init("FX_splashblob", l_x, l_y, l_rotation, l_velocity, l_alpha, 1.0f);
				l_fx.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
				l_fx.z = Main.NydusDepth + 0.01f;
			}

			for (i = 0; i < l_num; i++)
			{
				l_fx = Main.ROOT.levelManager.debrisPool.create();
				l_alpha = UnityEngine.Random.value * 10.0f + 1.0f;
				// Left-edge blobs mirror the right side: l_rotation is positive, between 5 and 25,
				// and l_velocity spreads wider, between -5 and 5.
				l_rotation = UnityEngine.Random.value * 20.0f + 5.0f;
				l_velocity = 5.0f - UnityEngine.Random.value * 10.0f;
				l_x = 0.0f;
				// l_y falls between 70 and 90 here.
				l_y = 90.0f - UnityEngine.Random.value * 20.0f;
				l_fx.init("FX_splashblob", l_x, l_y, l_rotation, l_velocity, l_alpha, 1.0f);
				l_fx.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
				l_fx.z = Main.NydusDepth + 0.01f;
			}

			for (i = 0; i < l_num; i++)
			{
				l_fx = Main.ROOT.levelManager.debrisPool.create();
				l_alpha = UnityEngine.Random.value * 10.0f + 1.0f;
				l_rotation = UnityEngine.Random.value * 20.0f + 5.0f;
				l_velocity = 5.0f - UnityEngine.Random.value * 10.0f;
				l_x = 0.0f;
				l_y = 440.0f - UnityEngine.Random.value * 20.0f;
				l_fx.init("FX_splashblob", l_x, l_y, l_rotation, l_velocity, l_alpha, 1.0f);
				l_fx.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
				l_fx.z = Main.NydusDepth + 0.01f;
			}
		}
	}
}
