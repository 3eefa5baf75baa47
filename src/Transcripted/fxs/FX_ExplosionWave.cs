/*
 * Shock-wave distortion effect that only runs when the refraction quality setting is on; otherwise
 * it is flagged finished at once. Each update it checks every other wave in the level manager's
 * fxExplosionPool, and when two overlap it finishes the smaller one, or on a size tie the one with
 * fewer updates, so overlapping waves do not stack.
 */
using UnityEngine;

using Transcripted;
using Transcripted.ships;

using ZentaLix.Display;

using ZentaLix.DataS;


namespace Transcripted.fxs
{
    public class FX_ExplosionWave : FX, INodeListable<FX_ExplosionWave>
    {
        /// <summary>
        /// Number of updates this wave has run while not finished; used as an age tie-break between
        /// equal-sized waves.
        /// </summary>
        public int ts;

        public new FX_ExplosionWave next { get; set; }
        public new FX_ExplosionWave prev { get; set; }
        public new TList<FX_ExplosionWave> parentList { get; set; }


        public void init(MovieClip clip, float scale = 3)
        {
            ts = 0;
            // With refraction off the wave is marked over before any animation or position is set.
            if (!QualityManager.instance.quality_settings.refraction)
            {
                this.isOver = true;
                return;
            }
            init("FX_ShockWaveBump", clip.x, clip.y, 0, 0, 0, 1);
            scaleX = scale;
            scaleY = scale;
            z = -0.1f;
        }

        public void init(float p_x, float p_y, float scale = 3)
        {
            ts = 0;
            if (!QualityManager.instance.quality_settings.refraction)
            {
                this.isOver = true;
                return;
            }
            init("FX_ShockWaveBump", p_x, p_y, 0, 0, 0, 1);
            scaleX = scale;
            scaleY = scale;
            z = -0.1f;
        }
        

        public override void _update(float p_deltaTime)
        {
            base._update(p_deltaTime);
            if (!isOver && Main.ROOT.levelManager != null)
            {
                ts++;
                int len = Main.ROOT.levelManager.fxExplosionPool.length;
                float r = this.width / 2;
                for (FX_ExplosionWave exp = Main.ROOT.levelManager.fxExplosionPool.head; exp != null; exp = exp.next)
                {
                    if (exp != this)
                    {
                        float r2 = exp.width / 2;
                        // Overlap is taken when the squared distance is under the product of the
                        // two radii: radii 40 and 10 overlap below a distance of 20.
                        if (r * r2 > (exp.x - this.x) * (exp.x - this.x) + (exp.y - this.y) * (exp.y - this.y))
                        {
                            if (r > r2)
                                exp.isOver = true;
                            else if (r < r2)
                                isOver = true;
                            else if (ts > exp.ts)
                                exp.isOver = true;
                            else
                                isOver = true;
                        }
                    }

                }
            }
        }

    }
}
