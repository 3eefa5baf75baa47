/*
 * Eases a rope's slider from a start x back to local x 0 over a set number of frames, then makes
 * the rope vulnerable again. Only Rope entities are accepted; any other PrefabEntity throws. init
 * resets the frame count before each run.
 */
using System;

using Transcripted.bullets;
using Transcripted.config;
using Transcripted.fxs;
using Transcripted.levels;
using Transcripted.ships;

namespace Transcripted.scripting
{
    public class PopRope : Action<PrefabEntity>
    {
        private bool _isInit;
        float _startX;
        int _totalDuration;
        int _currentDuration;

        public PopRope(int p_duration, float p_startX) : base("POP_ROPE")
        {
            _startX = p_startX;
            _totalDuration = p_duration;
        }

        public override void init()
        {
            base.init();
            _currentDuration = 0;
            _isInit = false;
        }

        public override void Do(PrefabEntity p_opponent)
        {
            Rope rope = p_opponent as Rope;
            if (rope == null)
            {
                throw new Exception("This Action only take Prefab Rope");
            }
            base.Do(p_opponent);
            // If the rope is not depopped or has lost any HP, the action ends at once and leaves
            // the slider where it is.
            if (!rope.isDepop || rope.HP < rope.maxHP)
            {
                done = true;
            }
            else
            {
                _isInit = true;

                if (_currentDuration < _totalDuration)
                {
                    _currentDuration++;
                    // SmoothStep eases in and out. With a duration of 10 at frame 5, t is 0.5 and
                    // the slider sits halfway between _startX and 0. With a zero duration, the
                    // first call goes straight to the else branch.
                    rope.slider.transform.localPosition = new UnityEngine.Vector3(UnityEngine.Mathf.SmoothStep(_startX, 0, _currentDuration / (float)_totalDuration), 0, 0);
                }
                else
                {
                    // Clearing isDepop also makes any later Do end at once through the check
                    // above.
                    rope.isDepop = false;
                    rope.invulnerable = false;
                    done = true;
                }
            }
        }
    }
}
