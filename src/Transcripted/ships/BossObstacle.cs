/*
 * Boss parts that behave as obstacles. The base type adds the BOSS and OBSTACLE flags to the
 * collide types. One scale part, once its boss is assigned, builds an idle script, four circle
 * colliders, invulnerability and a shared material.
 */
using System.Collections.Generic;
using ZentaLix.Display;
using Transcripted.scripting;
using Transcripted.bullets;

namespace Transcripted.ships
{
    public class BossObstacle : BossModule, IBossPart
    {
        public BossObstacle()
            : base()
        {
            // The |= keeps whatever collide types the base constructor already set.
            collideTypes |= CollideType.BOSS;
            collideTypes |= CollideType.OBSTACLE;
            armageddonSurvivor = true;
        }
    }

    class BossScale1 : BossObstacle
    {
        public BossScale1()
            : base()
        { }
            
        public override void setBoss(Boss p_boss)
        {
            base.setBoss(p_boss);

            List<Action<OpponentShip>> actions = new List<Action<OpponentShip>>();

            actions.Add(new Wait(300));

            // The script is a single 300-frame wait in a collection whose done type is NEVER.
            ActionsCollection<OpponentShip> actionsCollection = new ActionsCollection<OpponentShip>(actions, ActionCollectionDoneType.NEVER);

            alwaysCollidable = true;

            // Four circles with radii from 47 to 58, placed by offsets on the clip's transform.
            roundColliders = new RoundCollider[]{ new RoundCollider(50, new UnityEngine.Vector2( -63,61 ), clip.go.transform),
                                                  new RoundCollider(58, new UnityEngine.Vector2( 0,-4 ), clip.go.transform),
                                                  new RoundCollider(47, new UnityEngine.Vector2( -20,-60 ), clip.go.transform),
                                                  new RoundCollider(47, new UnityEngine.Vector2( 70,20 ), clip.go.transform)
            };  
            
            
            alwaysActive = true;
            alwaysHostile = true;
            alwaysCollidable = false;
            invulnerable = true;
            armageddonSurvivor = true;

            // 1000000 is passed as the max HP.
            initOpponent("BossScale1", actionsCollection, "boss1Scale", 1000000 );

            mainMaterial = AssetManager.instance.scaleMaterial;
            // The rim uses the same scale material as the body.
            rimMaterial = mainMaterial;
        }
    }
}
