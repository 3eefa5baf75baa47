/*
 * A hack zone preset with fixed extra arguments 3 and 2 that only the avatar can trigger and
 * completes once.
 */
using Transcripted.fxs;
using Transcripted.ships;

using UnityEngine;

using ZentaLix.DataS;
using ZentaLix.Display;

namespace Transcripted.ships {
    class StudyZone : HackZone {

        public StudyZone(int p_totalFrameDuration, float p_scale = 1)
            :base(p_totalFrameDuration, p_scale, 3f, 2f)
        {
            avatarOnly = true;
            oneTimeComplete = true;
        }

    }
}
