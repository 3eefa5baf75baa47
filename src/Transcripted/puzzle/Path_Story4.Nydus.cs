/*
 * Places the nydus sprites for this path and spawns splash effects from them. nydusInit adds three
 * MovieClips to Main.ROOT.nydusList at Main.NydusDepth: two mobNydusLeft sprites, placed, rotated
 * and scaled by the nydus3_* and nydus4_* fields, and one mobNydusNode at a fixed point.
 * nydusBleed takes three FX from the level manager's debris pool for each of those three positions
 * and starts them as grey, half-transparent FX_splashblob effects.
 */
using ZentaLix.Display;
using Transcripted.fxs;
using Transcripted.levels;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Transcripted.puzzle 
{
    public partial class Path_Story4:Path  
    {
        /// <summary>
        /// The nydus3_* and nydus4_* fields place both sprites; their initializers in Path_Story4.cs
        /// set them.
        /// </summary>
        public override void nydusInit(LevelManager p_levelManagerRef)
        {
            // Each clip is appended to nydusList first; its position, depth, rotation and scale
            // are set afterwards.
            MovieClip nydus3 = new MovieClip();
            nydus3.init("mobNydusLeft");
            Main.ROOT.nydusList.append(nydus3);
            nydus3.x = nydus3_x;
            nydus3.y = nydus3_y;
            nydus3.z = Main.NydusDepth;
            nydus3.rotation = nydus3_r;
            nydus3.scaleX = nydus3.scaleY = nydus3_s;
			
            MovieClip nydus4 = new MovieClip();
            nydus4.init("mobNydusLeft");
            Main.ROOT.nydusList.append(nydus4);
            nydus4.x = nydus4_x;
            nydus4.y = nydus4_y;
            nydus4.z = Main.NydusDepth;
            nydus4.rotation = nydus4_r;
            nydus4.scaleX = nydus4.scaleY = nydus4_s;
			
            // The node has no rotation field. It sits at 1410, 800 with scale 1.4, the same point
            // used by nydusBleed's third burst.
            MovieClip nydus1 = new MovieClip();
            nydus1.init("mobNydusNode");
            Main.ROOT.nydusList.append(nydus1);
            nydus1.x = 1410f;
            nydus1.y = 800f;
            nydus1.z = Main.NydusDepth;
            nydus1.scaleX = nydus1.scaleY = 1.4f;
        }	
		
        public override void nydusBleed()
        {
            // Number of blobs per source, so one call draws 9 FX from the pool in total.
            int num = 3;
            for (int i = 0; i < num; ++i)
            {
                FX nfxg = Main.ROOT.levelManager.debrisPool.create();
                // Random.value lies in [0,1], so scale spans 1 to 11, jump 5 to 25 and rotation -2
                // to 8. py stays within 5 of nydus3_y.
                float scale = Random.value * 10f + 1f;
                float jump = Random.value * 20f + 5f;
                float rotation = Random.value * 10f - 2f;
                float px = nydus3_x;
                float py = nydus3_y + 5f - Random.value * 10f;
                nfxg.init("FX_splashblob", px, py, jump, rotation, scale, 1f);
                nfxg.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                // Set after init, so this is the blob's final depth, 0.01 away from the sprites'
                // NydusDepth.
                nfxg.z = Main.NydusDepth  + 0.01f;
            }
			
            for (int i = 0; i < num; ++i)
            {
                FX nfxg = Main.ROOT.levelManager.debrisPool.create();
                float scale = Random.value * 10f + 1f;
                float jump = Random.value * 20f + 5f;
                // The rotation range is -8 to 2, the negative of the first burst's -2 to 8.
                float rotation = Random.value * 10f - 8f;
                float px = nydus4_x;
                float py = nydus4_y + 5f - Random.value * 10f;
                nfxg.init("FX_splashblob", px, py, jump, rotation, scale, 1f);
                nfxg.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                nfxg.z = Main.NydusDepth + 0.01f;
            }
			
            for (int i = 0; i < num; ++i)
            {
                FX nfxg = Main.ROOT.levelManager.debrisPool.create();
                float scale = Random.value * 10f + 1f;
                // Jump and rotation both span -1 to 1, far smaller values than in the other two
                // bursts.
                float jump = Random.value * 2f - 1f;
                float rotation = Random.value * 2f - 1f;
                float px = 1410f;
                float py = 800f;
                nfxg.init("FX_splashblob", px, py, jump, rotation, scale, 1f);
                nfxg.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                nfxg.z = Main.NydusDepth + 0.01f;
            }
        }		
    }
}
