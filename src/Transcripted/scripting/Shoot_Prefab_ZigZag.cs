/*
 * Fires radial plasma volleys from a PrefabEntity for a fixed number of frames. Every
 * shootFrameInterval frames it splits the circle into sectionNums equal sectors and fires
 * shotPerSection bolts per sector. The bolts fan over half a sector on one side of each sector
 * edge on even volleys and on the other side on odd volleys, so successive volleys zigzag. Each
 * volley also attaches a red flash to the shooter. The action is done once the frame counter
 * passes duration, and init resets the counters.
 */
using Transcripted.ships;
using Transcripted.config;
using Transcripted.levels;
using UnityEngine;
using Transcripted.bullets;
using Transcripted.fxs;

namespace Transcripted.scripting
{
    public class Shoot_Prefab_ZigZag : Action<PrefabEntity>
    {
        private bulletConfSet plasma;
        private int duration;
        private int durationCount;
        private int shootFrameInterval;
        private float shootCount;

        private int sectionNums;
        private int shotPerSection;

        private Action<PrefabEntity> actionOOR = null;

        public Shoot_Prefab_ZigZag(bulletConfSet p_plasma, int p_duration, int p_shootFrameInterval = 40, int p_sectionNums = 6, int p_shotPerSection = 10)
            : base("SHOOT_PREFAB_ZIGZAG")
        {
            plasma = p_plasma;
            durationCount = 0;
            duration = p_duration;

            shootFrameInterval = p_shootFrameInterval;

            sectionNums = p_sectionNums;
            shotPerSection = p_shotPerSection;
            shootCount = 0;
        }

        public override void init()
        {
            base.init();
            durationCount = 0;
            shootCount = 0;
        }

        public override void Do(PrefabEntity p_opponent)
        {
            base.Do(p_opponent);

            // Frames 0 to duration are counted inclusively. With duration 500 and interval 40,
            // volleys fire at frames 0, 40, … 480, which makes 13 volleys, and done is set on the
            // call where the counter reaches 501.
            if (durationCount <= duration)
            {
                // shootFrameInterval must be positive, because this line uses it as a modulus.
                if (durationCount % shootFrameInterval == 0)
                {
                    int i, j;
                    float _delta_theta;
                    float _theta;

                    float _angle;

                    for (i = 0; i < sectionNums; ++i)
                    {
                        _delta_theta = Mathf.PI * 2 / sectionNums;
                        _theta = _delta_theta * i;

                        for (j = 0; j < shotPerSection; ++j)
                        {
                            if (shootCount % 2 == 0)
                            {
                                // With the defaults, each sector is about 1.047 rad wide and shots
                                // are spaced about 0.052 rad apart. An even volley covers theta to
                                // theta + 0.471, and an odd volley covers theta - 0.052 to theta -
                                // 0.524.
                                _angle = _theta + _delta_theta * 0.5f / shotPerSection * j;
                            }
                            else
                            {
                                _angle = _theta - _delta_theta * 0.5f / shotPerSection * (j + 1);
                            }

                            var plasmaPool = Main.ROOT.levelManager.opponentPlasmaPool;
                            Plasma p = plasmaPool.create();
                            // The y component is negated so angles turn counter-clockwise on a
                            // screen whose y points down.
                            p.init(p_opponent.bulletCollideWith,
                                p_opponent.x, p_opponent.y,
                                (float)System.Math.Cos(_angle), -(float)System.Math.Sin(_angle),
                                plasma.bulletSkin,
                                plasma.velocity,
                                plasma.damages,
                                plasma.collideRadius,
                                plasma.fxImpactId);
                        }
                    }

                    FX_Sticky fx = Main.ROOT.levelManager.fxStickyPool.create();
                    fx.init("FX_redimpactQuick", p_opponent, 0f, 0f);
                    fx.z = Main.fxAdditiveDepth;

                    // shootCount only changes here, once per volley, and its parity selects the
                    // fan side.
                    shootCount ++;
                }
            }
            else
            {
                done = true;
            }
            durationCount++;
        }
    }
}
