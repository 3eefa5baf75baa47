/*
 * Holds an opponent for _duration Do calls, counting down once per call. It ends at zero, or at
 * once if the opponent is depopping; init restores the count so the action can run again.
 */
using System;

using Transcripted.levels;
using Transcripted.ships;

namespace Transcripted.scripting
{
    public class Wait : Action<OpponentShip>
    {
        private int _duration;

        private int _waitCount;
        
        public Wait(int p_duration = 0) : base("WAIT")
        {
            _duration = p_duration;
            _waitCount = _duration;
        }

        public override void init()
        {
            base.init();
            _waitCount = _duration;
        }

        public override void Do(OpponentShip p_opponent) 
        {
            if (p_opponent.isDepop)
            {
                done = true;
                return;
            }

            base.Do(p_opponent);
            _waitCount--;
            // A duration of 3 ends on the third Do; a duration of 0 ends on the first, since the
            // count drops to -1.
            if(_waitCount <= 0)
            {
                done = true;
            }
        }

    }//end Wait

}
