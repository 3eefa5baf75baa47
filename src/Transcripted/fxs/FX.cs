/*
 * Animated effect clip that can drift in a direction at a speed that shrinks by a constant factor
 * each update, and that flags itself finished once its animation shows its last frame. init starts
 * the animation, sets motion and position and re-enables the GameObject; _update advances the
 * clip, moves it and sets isOver; clear detaches and hides it and resets its color.
 */
using UnityEngine;

using Transcripted;
using Transcripted.ships;

using ZentaLix.Display;

using ZentaLix.DataS;


namespace Transcripted.fxs
{
    public class FX : MovieClip, INodeListable<FX>
    {
        #region implementation
                
        private float _vx;
        private float _vy;
        private float _velocity;
        private float _decelerationFactor;

        /// <summary>
        /// Reset to false by init and set to true by _update once the clip reaches its last frame.
        /// </summary>
        public bool isOver;

        public FX next { get; set; }
        public FX prev { get; set; }
        public TList<FX> parentList { get; set; }
        #endregion


        public FX()
            :base()
        {
            isOver = false;
        }

        
        public void init(string p_animation, float p_x, float p_y, float p_dx = 0, float p_dy = 0, float p_velocity = 0, float p_decelerationFactor = 1)
        {
            init(p_animation);

            //le fx ne peux pas ume soumettre a la rotation pour l'instant
            rotation = 0;

            //movement
            _velocity = p_velocity;
            _decelerationFactor = p_decelerationFactor;
            // The direction is normalised, then scaled by the speed: dx 3, dy 4 and velocity 10
            // give norm 5, so _vx 6 and _vy 8.
            if (_velocity > 0)
            {
                float m_norm = (float)System.Math.Sqrt(p_dx * p_dx + p_dy * p_dy);

                _vx = _velocity * p_dx / m_norm;
                _vy = _velocity * p_dy / m_norm;
            }

            //position
            this.setPosition(p_x, p_y);

            isOver = false;

            go.active = true;
            go.renderer.enabled = true;
        }

        public  override void _update(float p_deltaTime)
        {
            base._update(p_deltaTime);

            //Movement
            if (_velocity > 0.05f)
            {
                // Steps are per update, not scaled by delta time, and decay before the move:
                // velocity 10 with factor 0.5 falls to 5, 2.5 and so on, stopping after eight
                // updates.
                _vx *= _decelerationFactor;
                _vy *= _decelerationFactor;

                this.setPosition(x + _vx, y + _vy);

                _velocity *= _decelerationFactor;
            }

            //clip finished
            if (currentFrame == totalFrames)
            {
                isOver = true;
            }
        }

        public void testMethod()
        {
            next._width = 30;

            

            //clip finished
            if (currentFrame == totalFrames)
            {
                isOver = true;
            }
        }


        public override void clear()
        {
            if (parent != null)
                parent.removeChild(this);

            // The GameObject is turned off before base clearing, so a cleared effect stays hidden
            // until init turns it back on.
            go.active = false;
            go.renderer.enabled = false;

            //fix de la couleur
            if (graphics != null)
                color = new Color(0.5f,0.5f,0.5f ,1);

            base.clear();
        }

        public override void destroy()
        {
            base.destroy();
        }
    }
}
