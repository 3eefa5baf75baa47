/*
 * A prefab-based entity turned into an obstacle: it adds OBSTACLE to its collide types, moves to
 * the prefab obstacle layer, and cannot take damage.
 */
using UnityEngine;

using Transcripted.scripting ; 

namespace Transcripted.ships {
    public class PrefabObstacle : PrefabEntity
    {
        public PrefabObstacle(string p_prefabPath)
            : base(p_prefabPath)
        {
            // Or-ing keeps any collide types the base constructor already set.
            collideTypes |= CollideType.OBSTACLE;
            defaultLayer = Main.prefabObstacleLayer;
            this.layer = this.defaultLayer;


            invulnerable = true; 


        }
    }
}
