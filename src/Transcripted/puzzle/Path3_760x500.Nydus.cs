/*
 * Places this layout's nydus sprites and, when asked, sprays grey splash blobs from their spots.
 * nydusInit creates two half-turned "mobNydusLeft" clips at x 760 and one "mobNydusNode" clip at
 * (60, 250), and adds each to the shared nydusList at the nydus depth. nydusBleed takes three
 * blobs per location from the level's debris pool. The blobs use the same x as the exits and the
 * node's exact point, so moving a clip in nydusInit means editing its blob coordinates by hand in
 * nydusBleed.
 */
using ZentaLix.Display;
using Transcripted.fxs;
using Transcripted.levels;

namespace Transcripted.puzzle
{
    public partial class Path3_760x500 : Path
    {
        public override void nydusInit(LevelManager p_levelManagerRef)
        {
            // Each clip is added to nydusList right after init and before its position is set. The
            // two exit clips differ only in y (498 and 148).
            MovieClip lowerNydus = new MovieClip();
            lowerNydus.init("mobNydusLeft");
            Main.ROOT.nydusList.append(lowerNydus);
            lowerNydus.x = 760f;
            lowerNydus.y = 498f;
            lowerNydus.z = Main.NydusDepth;
            // Half a turn, the same for both exit clips; the node clip keeps its default rotation.
            lowerNydus.rotation = 180f;

            MovieClip upperNydus = new MovieClip();
            upperNydus.init("mobNydusLeft");
            Main.ROOT.nydusList.append(upperNydus);
            upperNydus.x = 760f;
            upperNydus.y = 148f;
            upperNydus.z = Main.NydusDepth;
            upperNydus.rotation = 180f;

            MovieClip nydusNode = new MovieClip();
            nydusNode.init("mobNydusNode");
            Main.ROOT.nydusList.append(nydusNode);
            nydusNode.x = 60f;
            nydusNode.y = 250f;
            nydusNode.z = Main.NydusDepth;
        }

        public override void nydusBleed()
        {
            // Blobs per location, so each call takes nine objects from the debris pool.
            int blobCount = 3;
            int i;
            float velocity, vx, vy, posX, posY;
            FX blob;

            // upper exit
            for (i = 0; i < blobCount; i++)
            {
                blob = Main.ROOT.levelManager.debrisPool.create();
                // Random.value lies in [0, 1], so the speed argument lies in [1, 11].
                velocity = UnityEngine.Random.value * 10f + 1f;
                // vx lies in [-25, -5], so exit blobs always move left from the right edge. vy
                // lies in [-5, 5].
                vx = -UnityEngine.Random.value * 20f - 5f;
                vy = 5f - UnityEngine.Random.value * 10f;
                posX = 760f;
                // Upper exit blobs start between y 75 and 95.
                posY = 95f - UnityEngine.Random.value * 20f;
                blob.init("FX_splashblob", posX, posY, vx, vy, velocity, 1f);
                // Mid grey at half alpha; all nine blobs share this colour.
                blob.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
                // Offset a hundredth from the clips' depth, so the blobs never sit at exactly the
                // same depth as the nydus sprites.
                blob.z = Main.NydusDepth + 0.01f;
            }

            // lower exit
            for (i = 0; i < blobCount; i++)
            {
                blob = Main.ROOT.levelManager.debrisPool.create();
                velocity = UnityEngine.Random.value * 10f + 1f;
                vx = -UnityEngine.Random.value * 20f - 5f;
                vy = 5f - UnityEngine.Random.value * 10f;
                posX = 760f;
                // Lower exit blobs start between y 410 and 430.
                posY = 430f - UnityEngine.Random.value * 20f;
                blob.init("FX_splashblob", posX, posY, vx, vy, velocity, 1f);
                blob.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
                blob.z = Main.NydusDepth + 0.01f;
            }

            // node
            for (i = 0; i < blobCount; i++)
            {
                blob = Main.ROOT.levelManager.debrisPool.create();
                velocity = UnityEngine.Random.value * 10f + 1f;
                // The node blobs get vx and vy in [-1, 1] each, so they drift a little in any
                // direction instead of being thrown left.
                vx = UnityEngine.Random.value * 2f - 1f;
                vy = UnityEngine.Random.value * 2f - 1f;
                posX = 60f;
                posY = 250f;
                blob.init("FX_splashblob", posX, posY, vx, vy, velocity, 1f);
                blob.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
                blob.z = Main.NydusDepth + 0.01f;
            }
        }
    }
}
