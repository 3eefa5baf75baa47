/*
 * Wander movement that picks a random point near the opponent that it can see, then accelerates
 * toward it until within 40 units. If twenty random picks in one call all lack line of sight, it
 * heads back to the last departure point. It ends the action instead when that point is unset or
 * also blocked.
 */
using System;
using UnityEngine;
using Transcripted.ships;

namespace Transcripted.scripting
{
    public class SatMove : BaseMove<OpponentShip>
    {
        private int _distance;
        private float _speedMultiplier;
        /// <summary>
        /// True while _to holds a chosen destination. init clears it so each run picks anew.
        /// </summary>
        private bool isTarget;

        private static int STOP_THRESHOLD = 40;

        public SatMove(int p_distance = 50, float p_speedMultiplier = 1) : base("MOVE_RANDOM")
        {
            this._speedMultiplier = p_speedMultiplier;
            this._distance = p_distance;
            this._from = Vector2.zero;
        }

        public override void init()
        {
            base.init();
            this.isTarget = false;
            _to = Vector2.zero;
        }

        public override void Do(OpponentShip p_opponent)
        {
            base.Do(p_opponent);

            // An inertia stop on the opponent cancels the current destination and consumes the
            // flag, forcing a fresh pick in this call.
            if (p_opponent.inertiaStop){
            	this.isTarget = false;
            	p_opponent.inertiaStop = false;
            }

            if (!this.isTarget)
            {
                int count = 0;
                while (!this.isTarget)
                {
                    this._to = getRandomLevelPoint(p_opponent, this._distance, this._distance);
                    if (this.computeLOS(p_opponent, this._to, 0f))
                    {
                        // _from records where this leg started, and later serves as the fallback
                        // destination.
                        this._from = new Vector2(p_opponent.x, p_opponent.y);
                        this.isTarget = true;
                    }else{
                        count++;
                        if(count >= 20){
                            // A zero _from means no earlier leg has set it, so there is no point
                            // to fall back to.
                            if ( this._from == Vector2.zero ){
                                if(UnityEngine.Debug.isDebugBuild){ UnityEngine.Debug.Log("STUUUUUUUUUUCKED!!!!!!!!!"); }
                                base.done = true;
                                return;
                            }
                            if(this.computeLOS(p_opponent, _from, 0.0f)){
                                this._to = this._from;
                            }else{
                                if(UnityEngine.Debug.isDebugBuild){ UnityEngine.Debug.Log("STUUUUUUUUUUCKED!!!!!!!!!"); }
                                base.done = true;
                                return;
                            }
                            
                            // The current position becomes the new fallback for the next leg.
                            this._from = new Vector2(p_opponent.x, p_opponent.y);
                            this.isTarget = true;
                            break;
                        }
                    }
                }
            }
            float posX = this._to.x - p_opponent.x;
            float posY = this._to.y - p_opponent.y;
            float num3 = (float)Math.Sqrt((double)((posX * posX) + (posY * posY)));
            if (num3 < STOP_THRESHOLD)
            {
                base.done = true;
            }
            else
            {
                // Acceleration is applied along the unit vector to _to, so its size is
                // acceleration times the multiplier whatever the distance.
                float num4 = p_opponent.acceleration * posX / num3 * this._speedMultiplier;
                float num5 = p_opponent.acceleration * posY / num3 * this._speedMultiplier;
                p_opponent.vx += num4;
                p_opponent.vy += num5;
            }
        }
    }
}
