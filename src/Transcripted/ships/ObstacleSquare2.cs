/*
 * A static decor obstacle built as an opponent. Its only action is Wait(300) in a collection that
 * never completes. It drops no bubbles, uses the shared obstacles material with no rim, has one
 * collider of radius 120 and a body scaled to 1.35, and carries a halo child at twice scale. Both
 * are tinted with the background's border colour.
 */
using UnityEngine;

using ZentaLix.Display ;

using Transcripted.scripting ;
using Transcripted.levels ;
using System.Collections.Generic;

namespace Transcripted.ships
{
    class ObstacleSquare2 : Obstacle
    {
        MovieClip halo;

        public ObstacleSquare2()
        {
            List<Action<OpponentShip>> actions = new List<Action<OpponentShip>>();
            actions.Add(new Wait(300));

            ActionsCollection<OpponentShip> ac = new ActionsCollection<OpponentShip>(actions, ActionCollectionDoneType.NEVER);

            bubbleSmallNum = 0;
            bubbleMediumNum = 0;
            bubbleBigNum = 0;

            mainMaterial = AssetManager.instance.obstaclesMaterial;
            rimMaterial = null;

            this.initOpponent("obstacleSquare2", ac, "OBS_Square2", 120);
            z = Main.blackDecorDepth;

            halo = new MovieClip();
            this.halo.init("OBS_Halo");

            this.halo.scaleX = 2f;
            this.halo.scaleY = 2f;

            // As a child of the clip, the halo moves and scales with it. Its own depth is set
            // separately.
            this.clip.addChild(this.halo);

            halo.z = Main.dnaDepth;


            roundColliders = new RoundCollider[1];
            roundColliders[0] = new RoundCollider(120f, Vector2.zero, clip.go.transform);


            this.clip.scaleX = 1.35f;
            this.clip.scaleY = 1.35f;

            // Read at construction, so a later change to the border colour does not retint this
            // obstacle.
            baseColor = Main.ROOT.bg.bgBorderColor;

            this.halo.color = Main.ROOT.bg.bgBorderColor;
        }
    }
}
