/*
 * A test obstacle that loads a fixed prefab path, appends PrefabEntity.count to the instance name
 * so instances can be told apart, and rotates it 20 degrees about Z. Its update only calls the
 * base update.
 */
using UnityEngine;

using ZentaLix.Display;

using Transcripted.scripting;
using Transcripted.bullets;
namespace Transcripted.ships
{
    class PrefabObstacleTest : PrefabObstacle
    {
        public PrefabObstacleTest()
            : base("Prefabs/PrefabObstacleTest")

        {
            main.name = "PrefabObstacleTest" + PrefabEntity.count;
            this.main.transform.Rotate(0, 0, 20);

        }

        public override void update()
        {
            base.update();
        }

    }
}
