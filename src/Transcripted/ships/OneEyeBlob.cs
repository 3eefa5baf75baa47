/*
 * Opponent whose constructor assembles its action script, collision masks, movement values, zero
 * resistances, one round collider and an eye-light child clip. update runs the base behaviour and
 * then, while the light animation rests on its last frame, rolls a chance to replay it that grows
 * with each failed update.
 */
using ZentaLix;
using ZentaLix.Display;
using Transcripted.bullets;
using Transcripted.config;
using Transcripted.scripting;
using UnityEngine;
using System.Collections.Generic;

namespace Transcripted.ships
{
    public class OneEyeBlob : OpponentShip
    {
        public MovieClip lightClip;
        public float eyeGlanceChance;

        public OneEyeBlob(ActionsCollection<OpponentShip> p_actions = null)
            : base(p_actions)
        {
            List<Action<OpponentShip>> actions = new List<Action<OpponentShip>>();

            actions.Add(new MoveRandom(250, 1f));
            actions.Add(new Wait(30));
            // The Story1 level closes to 400 and adds an extra short random move; every other
            // level closes to 550.
            if (Main.ROOT.levelManager.lvlName == "Story1")
            {
                actions.Add(new MoveToRange_Story1(400, 1f, new MoveRandom(250, 0.75f)));
                actions.Add(new MoveRandom(100, 1f));
            }
            else
            {
                actions.Add(new MoveToRange(550, 1f, new MoveRandom(250, 0.75f)));
            }
            // The spread argument is 2π/3 radians, which is 120 degrees.
            actions.Add(new Shoot_Arc(WeaponConfig.PLASMA2, 5, Mathf.PI * 2f / 3f, 4, 600, null, null));
            actions.Add(new Wait(30));

            ActionsCollection<OpponentShip> actionColl = new ActionsCollection<OpponentShip>(actions, ActionCollectionDoneType.NEVER);

            // Same values as ShipConfig's SO_ masks but written inline, so changes to one set do
            // not reach the other.
            this.collideTypes = CollideType.OPPONENT;
            this.baseCollideWith = CollideType.AVATAR | CollideType.BULLET | CollideType.RAY | CollideType.SPLASH; 
            this.collideWith = this.baseCollideWith;

            this.bulletCollideWith = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
            this.rayCollideWith = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
            this.splashCollideWith = CollideType.AVATAR;

            this.bubbleSmallNum = 5;
            this.bubbleMediumNum = 3;
            this.bubbleBigNum = 1;

            this.acceleration = 0.3f;
            this.decelerationFactor = 0.95f;

            this.alwaysActive = false;

            this.resis = new Dictionary<DamageType, float>
            {
                {DamageType.BASE, 0},
                {DamageType.BURNING, 0},
                {DamageType.EMP, 0},
                {DamageType.ENERGY, 0},
                {DamageType.GHOST, 0},
                {DamageType.SNARE, 0},
                {DamageType.TOXIN, 0}
            };

            this.roundColliders = new RoundCollider[1];
            // Radius 25 at the clip's origin, tied to clip.go.transform, so clip must already
            // exist here, before initOpponent runs.
            this.roundColliders[0] = new RoundCollider(25, Vector2.zero, clip.go.transform);

            this.initOpponent("oneEyeBlob", actionColl, "mobRoundBlob", 60);
            clip.scaleX = 0.7f;
            clip.scaleY = 0.7f;

            this.lightClip = new MovieClip();
            this.lightClip.init("mobCyclopLights");
            this.clip.addChild(this.lightClip);
            this.lightClip.playMode = PlayMode.Forward;
            // A tiny z offset against the parent keeps the light from sharing the body's depth.
            this.lightClip.z = -0.0001f;
            this.eyeGlanceChance = 0.002f;

            this._frostScale = 0.85f;
        }

        public override void update()
        {
            base.update();
            // Example: the chance runs 0.002, 0.003, 0.004 as rolls fail; after 998 failures it
            // reaches about 1, and any success resets it to 0.002 and replays from frame 1.
            if (lightClip.currentFrame == lightClip.totalFrames)
            {
                if (UnityEngine.Random.value < eyeGlanceChance)
                {
                    eyeGlanceChance = 0.002f;
                    lightClip.gotoAndPlay(1);
                }
                else
                {
                    eyeGlanceChance += 0.001f;
                }
            }
        }
    }
}
