/*
 * A reusable DNA cube entity that owns one MovieClip and mirrors its position onto it. init resets
 * all state for a new use, tints the clip and, for effects other than NONE, attaches two bracket
 * child clips; clear undoes that and deactivates the cube while keeping the clip, and destroy ends
 * the clip itself. prev, next and parentList let the cube be linked into a TList, and static
 * helpers map DNA_Color values to a fixed palette.
 */
using System;
using ZentaLix.Display;
using Transcripted.bullets;
using Transcripted.ships;
using UnityEngine;
using ZentaLix.DataS;

namespace Transcripted.puzzle
{
    public class DNA_Puzzle : BaseEntity, INodeListable<DNA_Puzzle>
    {
        public MovieClip clip;
        public MovieClip clip_bracket1; 
        public MovieClip clip_bracket2;
        public MovieClip clip_icon;
        public MovieClip trail;

        public DNA_Color couleur;
        public DNA_Effect effect;  

        public bool isActive;      
        public bool hot;    
        
        public bool isOffseted;
        public float current_offset_x;
        public float current_offset_y;
        public float current_offset_rotation;

        public float x_origin;
        public float y_origin;

        public float x_impact;
        public float y_impact;

        protected float _x;
        /// <summary>
        /// The getter returns the cached field; the setter also moves the clip, so clip must exist,
        /// which the constructor ensures.
        /// </summary>
        public override float x
        {
            get { return _x; }
            set { _x = value; this.clip.x = value; }
        }

        protected float _y;
        public override float y
        {
            get { return _y; }
            set { _y = value; this.clip.y = value; }
        }

        protected float _z;
        public override float z
        {
            get { return _z; }
            set { _z = value; this.clip.z = value; }
        }

        /// <summary>
        /// Writes the fields directly and moves the clip once, instead of going through both
        /// setters.
        /// </summary>
        public void setPosition(float p_x, float p_y)
        {
            _x = p_x;
            _y = p_y;
            this.clip.setPosition(_x, _y);
        }

        
        /// <summary>
        /// init and clear both reset isProjectileFlying to false.
        /// </summary>
        public bool isProjectileFlying;
        public float projectileXspeed;
        public float projectileYspeed;
        public Damage[] damages;

        // GETTERS COLOR

        public static UnityEngine.Color getDNAColor(DNA_Color p_color)
        {
            // Same colours as DNA_COLORIZE, so a palette change must be made in both; any value
            // without a case gives mid grey.
            switch(p_color)
            {
                case DNA_Color.BLUE:
                    return new UnityEngine.Color(0, 0.6f, 1);

                case DNA_Color.GREEN:
                    return new UnityEngine.Color(0.46f, 1, 0);

                case DNA_Color.RED:
                    return new UnityEngine.Color(1, 0, 0.2f);

                case DNA_Color.YELLOW:
                    return new UnityEngine.Color(1, 0.76f, 0);

                case DNA_Color.PURPLE:
                    return new UnityEngine.Color(1, 0.37f, 0.96f);

                case DNA_Color.WHITE:
                    return new UnityEngine.Color(1, 1, 1);

                default:
                    return new UnityEngine.Color(0.5f, 0.5f, 0.5f);
            }
        }
        
        public static int RADIUS = 15;

        /// <summary>
        /// Enum.GetValues returns the values sorted by underlying value; LevelRound2 indexes it
        /// from 1 upward when choosing drop colours.
        /// </summary>
        public static Array DNA_Color_Array = Enum.GetValues(typeof(DNA_Color));

        public static void DNA_COLORIZE(MovieClip p_mc, DNA_Color p_colorToApply)
        {
            switch (p_colorToApply)
            {
                case DNA_Color.BLUE:
                    p_mc.color = new UnityEngine.Color(0, 0.6f, 1);
                    break;

                case DNA_Color.GREEN:
                    p_mc.color = new UnityEngine.Color(0.46f, 1, 0);
                    break;

                case DNA_Color.RED:
                    p_mc.color = new UnityEngine.Color(1, 0, 0.2f);
                    break;

                case DNA_Color.YELLOW:
                    p_mc.color = new UnityEngine.Color(1, 0.76f, 0);
                    break;

                case DNA_Color.PURPLE:
                    p_mc.color = new UnityEngine.Color(1, 0.37f, 0.96f);
                    break;

                case DNA_Color.WHITE:
                    p_mc.color = new UnityEngine.Color(1, 1, 1);
                    break;

                default:
                    p_mc.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f);
                    break;
            }
        }

        // CONSTRUCTOR

        public DNA_Puzzle() : base()
        {
            // Created once and reused across init/clear cycles; only destroy ends it.
            this.clip = new MovieClip();
        }

        // FUNCTIONS

        public void init(DNA_Color p_colorNum = DNA_Color.BLUE, DNA_Effect p_effect = DNA_Effect.NONE, float p_x = 0, float p_y = 0)
        {
            // The clip is initialised before it is tinted, positioned and scaled, all of which
            // write to it.
            this.clip.init("dna_base");

            DNA_COLORIZE(this.clip, p_colorNum);
            
            this.couleur = p_colorNum;
            this.effect = p_effect;

            this.isOffseted = false;
            this.hot = false;

            this.current_offset_x = 0;
            this.current_offset_y = 0;
                       
            // These go through the setters, so the clip also moves to the spawn point and to
            // dnaDepth.
            this.x = p_x;
            this.y = p_y;
            this.z = Main.dnaDepth;

            this.clip.setScale(0.8f);

            this.x_origin = p_x;
            this.y_origin = p_y;

            this.clip.go.active = true;

            this.isProjectileFlying = false;

            if (this.effect != DNA_Effect.NONE)
            {
                // New bracket clips are made on every init and released in clear, so each init
                // must be followed by a clear before the next init.
                this.clip_bracket1 = new MovieClip();
                this.clip_bracket2 = new MovieClip();

                if (this.effect == DNA_Effect.COMPLETION)
                {
                    this.clip_bracket1.init("guiCube_bracket");
                    this.clip_bracket2.init("guiCube_bracket");
                }
                else if (this.effect == DNA_Effect.UNSTABLE)
                {
                    this.clip_bracket1.init("guiCube_bracketCharged");
                    this.clip_bracket2.init("guiCube_bracketCharged");
                }
                else if (this.effect == DNA_Effect.TOXIC)
                {
                    this.clip_bracket1.init("guiCube_bracketToxic");
                    this.clip_bracket2.init("guiCube_bracketToxic");
                }

                this.clip.addChild(this.clip_bracket1);
                this.clip.addChild(this.clip_bracket2);

                // The second bracket is turned 180 degrees so the pair face opposite ways around
                // the cube.
                this.clip_bracket2.rotation = 180;
            }

            if (this.effect == DNA_Effect.UNSTABLE)
            {
                // Four times the 30 FPS that clear restores.
                this.clip.FPS = 120f;
            }
            this.isActive = true;
        }

        public void openCube()
        {
            this.clip.gotoAndPlay("@open");
        }

        public void closeCube()
        {
            this.clip.gotoAndPlay("@close");
        }

        public void setOffset(float offset_x, float offset_y)
        {
            // Each offset component must lie within -80..80; one out-of-range value rejects the
            // whole call and keeps the previous offset and flag. Example: (90, 0) is ignored.
            if (offset_x > 80 || offset_x < -80 || offset_y > 80 || offset_y < -80)
            {
                return;
            }
            this.isOffseted = true;
            this.current_offset_x = offset_x;
            this.current_offset_y = offset_y;
        }

        public void clear()
        {
            this.hideTrail();

            // Mirrors init, where brackets exist only when effect is not NONE, so effect must not
            // change between init and clear.
            if (this.effect != DNA_Effect.NONE)
            {
                clip.removeChild(this.clip_bracket1);
                clip.removeChild(this.clip_bracket2);

                this.clip_bracket1.clear();
                this.clip_bracket2.clear();
                this.clip_bracket1 = null;
                this.clip_bracket2 = null;
            }

            // Resets the frame rate an UNSTABLE cube raised; the clip itself is kept for the next
            // init.
            this.clip.FPS = 30;
            this.clip.clear();
            
            this.isProjectileFlying = false;
            this.isActive = false;
        }

        public override void destroy()
        {
            // Unlike clear, which keeps the clip for reuse, this calls trueDestroy on it.
            this.clip.trueDestroy();
            this.trail = null;
            this.isActive = false;
        }

        public void hideTrail()
        {
            // The null check means repeated calls do nothing; clear calls this first every time.
            if (trail != null)
            {
                trail.trueDestroy();
                trail = null;
            }
        }

        #region INodeListable<DNA_Puzzle> Members

        public DNA_Puzzle prev
        {
            get;
            set;
        }

        public DNA_Puzzle next
        {
            get;
            set;
        }

        public TList<DNA_Puzzle> parentList
        {
            get;
            set;
        }

        #endregion
    }
}
