/*
 * A script action that brings a depopped opponent back. It switches the clip to a birth animation
 * and turns collisions off. After the animation's last frame, or after a set number of Do calls,
 * it restores the earlier animation and play mode, turns collisions on, clears isDepop and marks
 * itself done. init must come before each run, because it picks the duration and clears the saved
 * animation that Do uses to spot its first call.
 */
using ZentaLix.Display;
using Transcripted.ships;

namespace Transcripted.scripting
{
    public class Pop : Action<OpponentShip>
    {
        /// <summary>
        /// True until the first run saves an animation; after that, init uses the repop duration.
        /// </summary>
        private bool _firstPop;
        private string _birthAnimation;
        private string _oldAnimation;
        private PlayMode _oldPlayMode;
        private int _firstPopDuration;
        private int _repopDuration;
        private int _popDuration;
        private int _currentDuration;
        private string _nextAnimation;

        public Pop( string p_popAnimation, int p_firstPopDuration = 0, int p_repopDuration = 0 ) : base( "POP" )
        {
            _firstPop = true;
            _firstPopDuration = p_firstPopDuration;
            _repopDuration = p_repopDuration;
            _birthAnimation = p_popAnimation;
            _oldAnimation = null;
        }

        public override void init()
        {
            base.init();
            _oldAnimation = null;
            if ( _firstPop )
            {
                _popDuration = _firstPopDuration;
            } else {
                // A repop duration of 0 falls back to the first-pop duration, so Pop("x", 300)
                // lasts 300 calls on every run.
                _popDuration = _repopDuration > 0 ? _repopDuration : _firstPopDuration;
            }
            _currentDuration = 0;
        }

        public override void Do( OpponentShip p_opponent )
        {
            base.Do( p_opponent );

            // An opponent that is already shown ends the action at once, and its clip is left
            // untouched.
            if ( !p_opponent.isDepop )
            {
                done = true;
                return;
            }

            // Null only on the first Do after init, so the current animation is saved once per
            // run.
            if ( _oldAnimation == null )
            {
                _firstPop = false;
                _oldAnimation = p_opponent.clip.currentAnim.name;
                _oldPlayMode = p_opponent.clip.playMode;
                p_opponent.clip.gotoAndPlay( _birthAnimation );
                p_opponent.turnCollidableOff();
                // With a duration, the clip loops until the count runs out. Without one, it plays
                // once so that reaching its last frame ends the action.
                if ( _popDuration > 0 )
                {
                    p_opponent.clip.playMode = PlayMode.LOOP;
                } else {
                    p_opponent.clip.playMode = PlayMode.ONCE;
                }
            }

            // In this branch the previous play mode is restored as well.
            if ( _popDuration == 0 && p_opponent.clip.currentFrame == p_opponent.clip.totalFrames )
            {
                p_opponent.turnCollidableOn();
                done = true;
                p_opponent.clip.gotoAndPlay( _oldAnimation );
                p_opponent.clip.playMode = _oldPlayMode;
                p_opponent.isDepop = false;
                return;
            }

            // Counts every Do call, including the first, so a duration of 300 finishes on the
            // 300th call.
            ++_currentDuration;
            if ( _popDuration != 0 && _currentDuration >= _popDuration )
            {
                _currentDuration = 0;
                p_opponent.turnCollidableOn();
                p_opponent.clip.gotoAndPlay( _oldAnimation );
                p_opponent.clip.playMode = _oldPlayMode;
                p_opponent.isDepop = false;
                done = true;
            }
        }
    }
}
