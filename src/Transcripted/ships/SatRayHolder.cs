/*
 * Keeps an empty clip at a satellite's world position so other clips can be hung on it. Both
 * attachToSat and update copy the satellite clip's Unity transform position, negating y back into
 * the game's coordinates. attachToSat must run before update, since update reads sat without a
 * check.
 */
using UnityEngine;
using ZentaLix;
using ZentaLix.Display;
using ZentaLix.Tween;
using ZentaLix.DataS;
using Transcripted.levels;
using Transcripted.bullets;
using Transcripted.puzzle;


namespace Transcripted.ships
{

    public class SatRayHolder:BaseEntity
    {

        public MovieClip clip;
        public Satellite sat;

        protected float _x;
        protected float _y;
        protected float _z;

        
        /// <summary>
        /// Each setter copies the value straight to the clip, so the clip always matches these
        /// fields.
        /// </summary>
        public override float x
        {
            get { return _x; }
            set { 
                _x = value;
                clip.x = value;
            }
        }

        public override float y
        {
            get { return _y; }
            set { 
                _y = value;
                clip.y = value;
            }
        }

        public override float z
        {
            get { return _z; }
            set { 
                _z = value;
                clip.z = value;
            }
        }

        /// <summary>
        /// Writes the fields directly and moves the clip in one call instead of going through the x
        /// and y setters.
        /// </summary>
        public override void setPosition(float p_x, float p_y)
        {
            _x = p_x;
            _y = p_y;
            clip.setPosition(_x, _y);
        }



        public SatRayHolder()
        {
            clip = new MovieClip();
            clip.go.name = "satRayHolder";
        }

        public void attachToSat(Satellite p_sat)
        {
            sat = p_sat;
            // The world position takes in the satellite container's rotation and offset, which
            // local coordinates would not.
            x = sat.satClip.go.transform.position.x;
            y = -sat.satClip.go.transform.position.y;
        }

        public void update()
        {
            x = sat.satClip.go.transform.position.x;
            y = -sat.satClip.go.transform.position.y;
        }

        public override void destroy()
        {
            // trueDestroy on the clip is this holder's only cleanup; the satellite is not
            // destroyed here.
            clip.trueDestroy();
        }


    }
}
