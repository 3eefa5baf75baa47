/*
 * Places two nydus portals at x 1285 and a nydus node at x 240, and sprays grey blobs from those
 * three spots. The constructor sets the six coordinates that both nydusInit and nydusBleed read,
 * so moving a portal there moves its clip and its debris together.
 */
using System;

using UnityEngine;

using ZentaLix.Display;

using Transcripted.levels;
using Transcripted.ships;
using Transcripted.bullets;
using Transcripted.fxs;
using Transcripted.scripting;

namespace Transcripted.puzzle
{
	public partial class Path3 : Path
	{
		private float nydusRight1X;
		private float nydusRight1Y;
		private float nydusRight2X;
		private float nydusRight2Y;
		private float nydusNodeX;
		private float nydusNodeY;

		public Path3()
		{
			// Both right portals share x 1285 and differ only in y, 255 and 590.
			nydusRight1X = 1285;
			nydusRight1Y = 255;
			nydusRight2X = 1285;
			nydusRight2Y = 590;
			nydusNodeX = 240;
			nydusNodeY = 360;
			spaceBetween = 155;
			init();
		}

		/// <summary>
		/// Places the two right portals and the node at the six nydus coordinates set in the
		/// constructor.
		/// </summary>
		override public void nydusInit(LevelManager p_levelManagerRef)
		{

			// The right portals reuse the mobNydusLeft clip turned 180 degrees.
			MovieClip nyduseRightClip1 = new MovieClip();
			nyduseRightClip1.init("mobNydusLeft");
			// Each clip is appended to the shared Main.ROOT.nydusList rather than kept in a field
			// of this class.
			Main.ROOT.nydusList.append(nyduseRightClip1);
			nyduseRightClip1.x = nydusRight1X;
			nyduseRightClip1.y = nydusRight1Y;
			nyduseRightClip1.z = Main.NydusDepth;
			nyduseRightClip1.rotation = 180;

			MovieClip nyduseRightClip2 = new MovieClip();
			nyduseRightClip2.init("mobNydusLeft");
			Main.ROOT.nydusList.append(nyduseRightClip2);
			nyduseRightClip2.x = nydusRight2X;
			nyduseRightClip2.y = nydusRight2Y;
			nyduseRightClip2.z = Main.NydusDepth;
			nyduseRightClip2.rotation = 180;

			MovieClip nydusNodeClip = new MovieClip();
			nydusNodeClip.init("mobNydusNode");
			Main.ROOT.nydusList.append(nydusNodeClip);
			nydusNodeClip.x = nydusNodeX;
			nydusNodeClip.y = nydusNodeY;
			nydusNodeClip.z = Main.NydusDepth;

		}



		/// <summary>
		/// Takes three blobs per spot from the level's debris pool, nine per call. All are grey at
		/// half alpha and drawn at Main.NydusDepth + 0.01, so they sit at one depth just off the
		/// clips.
		/// </summary>
		override public void nydusBleed()
		{
			int i;
			int num = 3;
			i=0;
			for(; i < num; i++)
			{ 
				FX fx = Main.ROOT.levelManager.debrisPool.create();
				float speed = UnityEngine.Random.value * 10 + 1;
				// Portal blobs get a direction between -25 and -5, a spin between -5 and 5 and a
				// speed between 1 and 11.
				float direction = -UnityEngine.Random.value * 20 - 5;
				float rot_speed = 5 - UnityEngine.Random.value * 10;
				float p_x = nydusRight1X;
				// For the first portal this puts the blobs between y 182 and 202, 53 to 73 less
				// than its y of 255.
				float p_y = nydusRight1Y - 53 - UnityEngine.Random.value * 20; //fake gravity
				fx.init("FX_splashblob", p_x, p_y, direction, rot_speed, speed, 1);

				fx.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				fx.z = Main.NydusDepth + 0.01f;

			}
			i=0;
			for(; i < num; i++)
			{ 
				FX fx = Main.ROOT.levelManager.debrisPool.create();
				float speed = UnityEngine.Random.value * 10 + 1;
				float direction = -UnityEngine.Random.value * 20 - 5;
				float rot_speed = 5 - UnityEngine.Random.value * 10;
				float p_x = nydusRight2X;
				// The second portal uses a larger offset of 68, giving y 502 to 522.
				float p_y = nydusRight2Y - 68 - UnityEngine.Random.value * 20; // fake gravity
				fx.init("FX_splashblob", p_x, p_y, direction, rot_speed, speed, 1);

				fx.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				fx.z = Main.NydusDepth + 0.01f;

			}
			i=0;
			for(; i < num; i++)
			{ 
				FX fx = Main.ROOT.levelManager.debrisPool.create();
				float speed = UnityEngine.Random.value * 10 + 1;
				// Node blobs leave from the node's exact point, with direction and spin both kept
				// within -1 to 1.
				float direction = UnityEngine.Random.value * 2 - 1;
				float rot_speed = UnityEngine.Random.value * 2 - 1;
				float p_x = nydusNodeX;
				float p_y = nydusNodeY;
				fx.init("FX_splashblob", p_x, p_y, direction, rot_speed, speed, 1);

				fx.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				fx.z = Main.NydusDepth + 0.01f;

			}

		}

	}

}
