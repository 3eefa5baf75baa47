/*
 * Logs the frame number and the action's text in debug builds, then marks itself done, so it
 * completes in a single call to Do.
 */
using System;
using UnityEngine;
using Transcripted.ships;

namespace Transcripted.scripting
{
    class ActionDebug : Action<OpponentShip>
    {
        public ActionDebug(String p_what)
            : base(p_what)
        {}

        override public void Do(OpponentShip p_actor)
        {
            base.Do(p_actor);

            if (Debug.isDebugBuild)
                Debug.Log(Time.frameCount + " - " + this._what);
            done = true;
        }
    }
}
