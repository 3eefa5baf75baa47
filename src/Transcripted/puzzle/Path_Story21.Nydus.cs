/*
 * Places two nydus mouth clips for this path and sprays splash effects at both. nydusInit builds
 * each mouth from the same clip and appends it to the root's nydus list. It then sets the mouth's
 * position, depth, rotation and uniform scale from the nydus3_* and nydus4_* fields. nydusBleed
 * takes debris effects from the level manager's pool, three per mouth, scattered around the same
 * nydus3 and nydus4 coordinates, so the splashes line up with the mouths that nydusInit placed.
 */
using ZentaLix.Display;

namespace Transcripted.puzzle
{
    public partial class Path_Story21 : Path
    {
        public override void nydusInit(Transcripted.levels.LevelManager p_levelManagerRef)
        {
            MovieClip lNydus;

            // Both mouths reuse the "mobNydusLeft" clip and differ only by the position, rotation
            // and scale fields.
            lNydus = new MovieClip();
            lNydus.init("mobNydusLeft");
            Main.ROOT.nydusList.append(lNydus);
            lNydus.x = nydus3_x;
            lNydus.y = nydus3_y;
            // Both mouths share Main.NydusDepth; the bleed effects sit 0.01 past it.
            lNydus.z = Main.NydusDepth;
            lNydus.rotation = nydus3_r;
            lNydus.scaleX = lNydus.scaleY = nydus3_s;

            lNydus = new MovieClip();
            lNydus.init("mobNydusLeft");
            Main.ROOT.nydusList.append(lNydus);
            lNydus.x = nydus4_x;
            lNydus.y = nydus4_y;
            lNydus.z = Main.NydusDepth;
            lNydus.rotation = nydus4_r;
            lNydus.scaleX = lNydus.scaleY = nydus4_s;
        }

        public override void nydusBleed()
        {
            // num is the number of splashes per mouth, so each call creates 3 + 3 = 6 effects.
            int i, num = 3;
            float z, rs, a;
            float tx, ty;
            Transcripted.fxs.FX lFX;

            for (i = 0; i < num; i++)
            {
                lFX = Main.ROOT.levelManager.debrisPool.create();
                // For each splash: z lies in [1, 11], rs in [0, 10] and a in [-10, 0], and the
                // position is within 10 units of the mouth on each axis. For example, a value of
                // 0.25 for tx gives nydus3_x + 10 - 5 = nydus3_x + 5.
                z = UnityEngine.Random.value * 10 + 1;
                rs = 10 - UnityEngine.Random.value * 10;
                a = -UnityEngine.Random.value * 10;
                tx = nydus3_x + 10 - UnityEngine.Random.value * 20;
                ty = nydus3_y + 10 - UnityEngine.Random.value * 20;
                lFX.init("FX_splashblob", tx, ty, rs, a, z, 1);
                lFX.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
                // The depth field is set after init, separately from the local z passed into init.
                lFX.z = Main.NydusDepth + 0.01f;
            }

            for (i = 0; i < num; i++)
            {
                lFX = Main.ROOT.levelManager.debrisPool.create();
                z = UnityEngine.Random.value * 10 + 1;
                // The signs are flipped for this mouth, with rs in [-10, 0] and a in [0, 10], so
                // its splashes mirror the first mouth's.
                rs = UnityEngine.Random.value * 10 - 10;
                a = UnityEngine.Random.value * 10;
                tx = nydus4_x + 10 - UnityEngine.Random.value * 20;
                ty = nydus4_y + 10 - UnityEngine.Random.value * 20;
                lFX.init("FX_splashblob", tx, ty, rs, a, z, 1);
                lFX.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
                lFX.z = Main.NydusDepth + 0.01f;
            }
        }
    }
}
