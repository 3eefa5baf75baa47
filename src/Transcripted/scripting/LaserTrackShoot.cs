/*
 * Runs an opponent laser beam that turns toward the avatar while it stays within range. Each Do
 * call steers the stored angle with capped angular acceleration, keeps the beam firing and sets
 * the opponent's invulnerability. The first in-range call takes a ray from the pool. When the
 * opponent's clip is inactive or the avatar is out of range, an optional fallback action runs
 * until it finishes; then the saved invulnerability is restored and the action ends. init must run
 * first to reset the angle and the saved-flag marker.
 */
using System;
using System.Collections.Generic;

using Transcripted.bullets;
using Transcripted.config;
using Transcripted.ships;

using UnityEngine;

namespace Transcripted.scripting {
    class LaserTrackShoot : Action<OpponentShip> {

        OpponentLaserRay ray;
        float angle;
        float startAngle;

        float vr_current;
        float vr_max, ar; 

        int range;

        Action<OpponentShip> actionOOR;

        rayConfSet _rayConfSet;

        bool _isInvulnerable;
        bool _isInit;

        int _cooldown;
        int _duration;

        List<BaseShip> _ignoredships;
        List<PrefabEntity> _ignoredPrefabs;

        /// <summary>
        /// Ignored entities are split into ships and prefabs; other entity kinds are dropped, and
        /// both lists stay null when none are given.
        /// </summary>
        public LaserTrackShoot(rayConfSet p_rayConfSet, int p_duration = 60, int p_coolDown = 150, float p_startAngle = 0, float p_max_rotationSpeed = 0.008f, float p_rotationAcceleration = 0.0005f, int p_range = 10000, Action<OpponentShip> p_actionOOR = null, List<BaseEntity> p_ignoredEntities = null)
            : base("LASER_TRACK_SHOOT")
        {
            _rayConfSet = p_rayConfSet;

            range = p_range;

            vr_current = 0;
            startAngle = p_startAngle;

            vr_max = p_max_rotationSpeed;
            ar = p_rotationAcceleration;

            if (p_ignoredEntities != null) {
                _ignoredships = new List<BaseShip>();
                _ignoredPrefabs = new List<PrefabEntity>();
                foreach (BaseEntity entity in p_ignoredEntities) {
                    if (entity is BaseShip)
                        _ignoredships.Add(entity as BaseShip);
                    else if (entity is PrefabEntity)
                        _ignoredPrefabs.Add(entity as PrefabEntity);
                }
            }

            actionOOR = p_actionOOR;

            _duration = p_duration;
            _cooldown = p_coolDown;
        }

        /// <summary>
        /// A depopped opponent drops its ray reference and ends the action at once.
        /// </summary>
        public override void Do(OpponentShip p_opponent) {

            if (p_opponent.isDepop) {
                ray = null;
                done = true;
                return;
            }

            base.Do(p_opponent);

            if (ray != null) {

                // Rotation
                float new_angle = (float)Math.Atan2(Main.ROOT.avatar.y - p_opponent.y, Main.ROOT.avatar.x - p_opponent.x);

                // A gap over PI means the shorter turn crosses the ±PI seam, so the turn direction
                // is reversed, e.g. angle 3.0 and target -3.0 turn positive through PI.
                if (Math.Abs(new_angle - angle) > (float)Math.PI) {
                    if (new_angle > angle)
                        vr_current = vr_current - ar < -vr_max ? -vr_max : vr_current - ar;
                    else
                        vr_current = vr_current + ar > vr_max ? vr_max : vr_current + ar;
                } else {
                    if (new_angle > angle)
                        vr_current = vr_current + ar > vr_max ? vr_max : vr_current + ar;
                    else
                        vr_current = vr_current - ar < -vr_max ? -vr_max : vr_current - ar;
                }

                // The beam holds its angle while it is collidable or blinking, so it only tracks
                // between shots.
                if (!ray.collidable && !ray.collideBeam.isBlinking)
                    angle += vr_current;

                // Limit the angle
                angle = (angle > (float)Math.PI ? angle - 2 * (float)Math.PI : angle);
                // One step is at most vr_max, so a single wrap keeps the angle within [-PI, PI].
                angle = (angle < -(float)Math.PI ? angle + 2 * (float)Math.PI : angle);


                if (ray.isReadyToShoot)
                    ray.shoot(_cooldown);

                // Applying angle to the bullet
                ray.angle = angle;

                // The opponent cannot be hurt while the beam is live; otherwise its saved flag
                // applies.
                if (!ray.collidable)
                    p_opponent.invulnerable = _isInvulnerable;
                else 
                    p_opponent.invulnerable = true;
            }

            // In range or not
            if (p_opponent.clip.go.active && range * range > (Main.ROOT.avatar.x - p_opponent.x) * (Main.ROOT.avatar.x - p_opponent.x) +
                                    (Main.ROOT.avatar.y - p_opponent.y) * (Main.ROOT.avatar.y - p_opponent.y)) {

                // Reached only when the clip is active and the avatar is within range, compared as
                // squared distances; a new ray is made only while none is held.
                if (ray == null) {

                    // Saves the opponent's own invulnerability once per init so later restores
                    // return to it.
                    if (!_isInit) {
                        _isInvulnerable = p_opponent.invulnerable;
                        _isInit = true;
                        p_opponent.invulnerable = true;
                    }

                    // Making the beam appear and following the opponent
                    ray = Main.ROOT.levelManager.opponentRayPool.create();
                    // The ray direction is given as the cosine and sine of the angle.
                    float dirX = Mathf.Cos(angle);
                    float dirY = Mathf.Sin(angle);

                    // The ray starts pointing along the current angle and lasts _duration; the
                    // cooldown is passed later to shoot.
                    ray.init(p_opponent.rayCollideWith, p_opponent, dirX, dirY, _rayConfSet.raySkin, _rayConfSet.damages, _rayConfSet.width, _duration, new List<string>() { "FX_aimingBeam1", "FX_aimingBeam2" });

                    // Ignore lists are assigned only when non-empty.
                    if (_ignoredPrefabs != null && _ignoredPrefabs.Count > 0)
                        ray.ignoredPrefabs = _ignoredPrefabs;

                    if (_ignoredships != null && _ignoredships.Count > 0)
                        ray.ignoredShips = _ignoredships;
                }
            } else {

                // 1/ Do some other actions, and I wait.
                if (actionOOR != null) {
                    // Out of range, the fallback action runs each frame and the laser ends only
                    // when it finishes.
                    actionOOR.Do(p_opponent);
                    if (actionOOR.isDone) {
                        p_opponent.invulnerable = _isInvulnerable;
                        done = true;
                    }

                // 2/ I'm finished.
                } else {
                    // With no fallback action, the laser ends on the first out-of-range frame.
                    p_opponent.invulnerable = _isInvulnerable;
                    done = true;
                }
            }
        }

        public override void init() {
            base.init();

            if (actionOOR != null)
                actionOOR.init();

            // Resets the aim to the start angle and allows the invulnerability flag to be saved
            // again.
            angle = startAngle;
            _isInit = false;
        }

    }
}
