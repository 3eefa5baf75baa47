/*
 * Base class for bullets that keeps a logical position and mirrors each change onto its MovieClip.
 * It also carries velocity, collision data, damage entries and lists of ships and prefabs to
 * ignore, and it links into a typed list through prev, next and parentList. Subclasses override
 * update, explode, clear and destroy. clear keeps the clip but hides it, while destroy calls
 * trueDestroy on it.
 */
namespace Transcripted.bullets
{
    using ZentaLix;
    using ZentaLix.DataS;
    using ZentaLix.Display;
    using System.Collections.Generic;
    using Transcripted;
    using Transcripted.puzzle;
    using Transcripted.ships;
    using Transcripted.weapons;
    using UnityEngine;

    /// <summary>
    /// The self-referencing constraint makes T the concrete bullet type, so prev, next and
    /// parentList are typed by subclass; new() lets generic code construct T.
    /// </summary>
    public class BaseBullet<T> where T : BaseBullet<T>, INodeListable<T>, new()
    {
        public MovieClip clip;

        private float _x;
        /// <summary>
        /// Each setter writes the backing field and the clip, so moving through x, y or z keeps the
        /// display in step; the getter reads only the field.
        /// </summary>
        public float x
        {
            get
            {
                return (_x);
            }
            set
            {
                _x = value;
                clip.x = value;
            }
        }

        private float _y;
        public float y
        {
            get
            {
                return (_y);
            }
            set
            {
                _y = value;
                clip.y = value;
            }
        }

        private float _z;
        public float z
        {
            get
            {
                return (_z);
            }
            set
            {
                _z = value;
                clip.z = value;
            }
        }

        /// <summary>
        /// Sets both coordinates with a single clip call instead of two property writes.
        /// </summary>
        public void setPosition(float p_x, float p_y)
        {
            _x = p_x;
            _y = p_y;
            clip.setPosition(_x, _y);
        }

        public float vx;
        public float vy;
        /// <summary>
        /// Filled by update with the position at the time of the call, so a subclass that calls
        /// base.update before moving keeps the previous position here.
        /// </summary>
        public Vector2 lastPos;

        public bool collidable;
        public int collideRadius;

        public Damage[] damage;
        public CollideType collideWith;

        /// <summary>
        /// Assigned by ignoreTarget as references to the entity's own lists, and set back to null
        /// by clear and destroy.
        /// </summary>
        public List<BaseShip> ignoredShips;
        public List<PrefabEntity> ignoredPrefabs;

        protected float velocity;

        public virtual T prev { get; set; }
        public virtual T next { get; set; }
        public virtual TList<T> parentList { get; set; }
        

        public BaseBullet()
        {
            // Created here so the position setters never see a null clip.
            clip = new MovieClip();
        }

        internal void ignoreTarget(IMultiplePartsEntity entity)
        {
            ignoredShips = entity.shipParts;
            ignoredPrefabs = entity.prefabParts;
        }

        public virtual void update()
        {
            lastPos = new Vector2(x, y);
        }

        public virtual void explode()
        {
        }

        public virtual void clear()
        {
            ignoredPrefabs = null;
            ignoredShips = null;
            clip.clear();
            // Hides the object without destroying the clip, unlike destroy.
            clip.go.renderer.enabled = false;
        }

        public virtual void destroy()
        {
            ignoredPrefabs = null;
            ignoredShips = null;
            clip.trueDestroy();
        }
    }
}
