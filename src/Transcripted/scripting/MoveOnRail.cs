/*
 * Moves a ship along the level's first rail, going back and forth or wrapping around. The
 * constructor fixes the progression range and step. init resets the progression to the range start
 * and the direction to forward, so it must run before Do. Each active Do steps the progression,
 * clamps or wraps it to [min, max], and asks the rail for a Vector3 that holds x, y and rotation
 * in z. Those values are written onto the ship, and Enzyme ships also receive the progression.
 */
using System;
using UnityEngine;
using Transcripted.puzzle;
using Transcripted.ships;
using Transcripted.levels;


namespace Transcripted.scripting
{
    public class MoveOnRail<T> : Action<T> where T : BaseShip
    {
        private static int STOP_THRESHOLD = 5;


        private int _currentProgression;
        private int _minProgression;
        private int _maxProgression;
        private int _speed;
        private Rail _rail;
        private bool _isGoingForward;
        private bool _isLooping;
        private Vector3 _posAndRot;

        public MoveOnRail(int p_minProgression, int p_maxProgression, int p_speed, bool p_isLooping = false)
            : base("MOVE_ON_RAIL")
        {
            // The rail is read when the action is constructed, so the level manager's rail array
            // must already hold an entry then.
            _rail = Main.ROOT.levelManager._rails_array[0];
            _minProgression = p_minProgression;
            _maxProgression = p_maxProgression;
            _isLooping = p_isLooping;
            _speed = p_speed;
        }

        public override void init()
        {
            base.init();
            _currentProgression = _minProgression;
            _isGoingForward = true;
        }

        public override void Do(T p_ship)
        {
            // The ship moves only if it is alwaysActive or the avatar's collideWith mask shares a
            // bit with its collideTypes. Otherwise it stays frozen and base.Do is skipped.
            if ((p_ship.alwaysActive) || ((Main.ROOT.avatar.collideWith & p_ship.collideTypes) > 0))
            {
                base.Do(p_ship);

                if (_isGoingForward)
                {
                    _currentProgression += _speed;
                }
                else
                {
                    _currentProgression -= _speed;
                }

                // Example with min 0, max 100 and speed 30, not looping: 90 steps to 120, is
                // clamped to 100 and turns back, then goes to 70. When looping, 120 jumps to 0 and
                // the overshoot is dropped.
                if (_currentProgression > _maxProgression)
                {
                    if (_isLooping)
                    {
                        _currentProgression = _minProgression;
                    }
                    else
                    {
                        _currentProgression = _maxProgression;
                        _isGoingForward = false;
                    }
                }
                if (_currentProgression < _minProgression)
                {
                    if (_isLooping)
                    {
                        _currentProgression = _maxProgression;
                    }
                    else
                    {
                        _currentProgression = _minProgression;
                        _isGoingForward = true;
                    }
                }

                // z carries the rotation, not a depth.
                _posAndRot = _rail.getPosAndRot(_currentProgression);
                p_ship.x = _posAndRot.x;
                p_ship.y = _posAndRot.y;
                p_ship.rotation = _posAndRot.z;

                if (p_ship is Enzyme)
                {
                    Enzyme enz = p_ship as Enzyme;
                    // Keeps the enzyme's own progression in step with the rail position just
                    // applied.
                    enz.currentProgression = _currentProgression;
                }
            }
        }
    }
}
