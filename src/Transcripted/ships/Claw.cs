/*
 * Prefab-based parts of a toxic boss: each constructor loads its prefab, names the root and sets
 * HP to 10000. The small-claw part also caches the part1 and part2 children of four claws. On each
 * update it pulses them: part1 stretches along x, part2 shrinks by the same amount and slides, and
 * each claw runs on its own phase.
 */
using System;
using ZentaLix.Display;
using Transcripted.bullets;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Transcripted.ships
{
    class BossToxicBigClaw1 : BossToxicBigClaw
    {
        public BossToxicBigClaw1()
            : base("Prefabs/Claw1")
        {
            main.name = "Claw1";
            _HP = _maxHP = 10000f;
        }
    }

    class BossToxicSmallClaw : BossPrefabObstacle
    {
        private Transform claw1;
        private Transform claw2;
        private Transform claw3;
        private Transform claw4;
        private Transform[] part1List;
        private Transform[] part2List;
        /// <summary>
        /// Phase offsets in radians, one per claw, so the four claws pulse out of step.
        /// </summary>
        private float[] decal;

        /// <summary>
        /// Grows by 8 each update and is read as degrees, so the pulse repeats about every 45
        /// updates.
        /// </summary>
        private int _count;

        public BossToxicSmallClaw()
            : base("Prefabs/ToxicHeart_SmallClaws")
        {
            main.name = "ToxicHeart_SmallClaws";
            _HP = _maxHP = 10000f;

            // Find returns null if the prefab lacks SmallClaw1 to SmallClaw4 or their part1 and
            // part2 children; update would then fail.
            claw1 = main.transform.Find("SmallClaw1");
            claw2 = main.transform.Find("SmallClaw2");
            claw3 = main.transform.Find("SmallClaw3");
            claw4 = main.transform.Find("SmallClaw4");

            part1List = new Transform[4];
            part2List = new Transform[4];
            decal = new float[4];
            decal[0] = 1.57f;
            decal[1] = 3;
            decal[2] = 4.57f;
            decal[3] = 6;

            part1List[0] = claw1.Find("part1");
            part1List[1] = claw2.Find("part1");
            part1List[2] = claw3.Find("part1");
            part1List[3] = claw4.Find("part1");

            part2List[0] = claw1.Find("part2");
            part2List[1] = claw2.Find("part2");
            part2List[2] = claw3.Find("part2");
            part2List[3] = claw4.Find("part2");

            _count = 0;
        }

        public override void update()
        {
            base.update();

            _count += 8;

            float sinus;

            float damp = 1.0f;

            for (int i = 0; i < 4; ++i)
            {
                // Using 3.14 for pi turns _count into radians. The result stays within ±0.06, so
                // scales range from 0.94 to 1.06. A damp of 1 leaves the speed unchanged.
                sinus = Mathf.Sin(decal[i] + _count * damp * 3.14f / 180) * 0.06f;
                part1List[i].localScale = new Vector3(1 + sinus, 1, 1);
                part2List[i].localScale = new Vector3(1 - sinus, 1, 1);

                // The two halves use different gains, and the negative half moves part2 further.
                // For claw 0, sinus 0.06 gives x = -216, while sinus -0.06 gives x = -198.6.
                if (sinus > 0)
                {
                    switch (i)
                    {
                        case 0:
                            // Only x is recomputed; part2's current y and z are kept.
                            part2List[i].localPosition = new Vector3(-210 - 100 * sinus, part2List[i].localPosition.y, part2List[i].localPosition.z);
                            break;
                        case 1:
                            part2List[i].localPosition = new Vector3(-230 - 140 * sinus, part2List[i].localPosition.y, part2List[i].localPosition.z); ;
                            break;
                        case 2:
                            part2List[i].localPosition = new Vector3(-230 - 100 * sinus, part2List[i].localPosition.y, part2List[i].localPosition.z); ;
                            break;
                        case 3:
                            part2List[i].localPosition = new Vector3(-235 - 130 * sinus, part2List[i].localPosition.y, part2List[i].localPosition.z); ;
                            break;
                    }
                }
                else
                {
                    switch (i)
                    {
                        case 0:
                            part2List[i].localPosition = new Vector3(-210 - 190 * sinus, part2List[i].localPosition.y, part2List[i].localPosition.z); ;
                            break;
                        case 1:
                            part2List[i].localPosition = new Vector3(-230 - 190 * sinus, part2List[i].localPosition.y, part2List[i].localPosition.z); ;
                            break;
                        case 2:
                            part2List[i].localPosition = new Vector3(-230 - 230 * sinus, part2List[i].localPosition.y, part2List[i].localPosition.z); ;
                            break;
                        case 3:
                            part2List[i].localPosition = new Vector3(-235 - 220 * sinus, part2List[i].localPosition.y, part2List[i].localPosition.z); ;
                            break;
                    }
                }
            }

        }
    }

    class BossToxicShell : BossPrefabObstacle
    {
        public BossToxicShell()
            : base("Prefabs/ToxicHeart_TopShell")
        {
            main.name = "ToxicHeart_TopShell";
            _HP = _maxHP = 10000f;
        }
    }
}
