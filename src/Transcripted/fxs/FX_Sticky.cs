/*
 * Effect clip pinned to a BaseEntity at a fixed offset. init stores the entity and offset and
 * places the clip; each update moves it back onto the entity's position plus the offset, and it
 * finishes when its animation reaches the last frame or when it has no entity to follow.
 */
using UnityEngine;

using Transcripted;
using Transcripted.ships;

using ZentaLix.Display;

using ZentaLix.DataS;

namespace Transcripted.fxs
{
    public class FX_Sticky : FX, INodeListable<FX_Sticky>
    {
        //info
        private BaseEntity _entity;
        private float _decalX;
        private float _decalY;

        #region implementation

        public new FX_Sticky next { get; set; }
        public new FX_Sticky prev { get; set; }
        public new TList<FX_Sticky> parentList { get; set; }

        #endregion


        public void init(string p_animation, BaseEntity p_entity,float p_decalX = 0, float p_decalY = 0)
        {
            _entity = p_entity;

            init(p_animation);

            //le fx ne peux pas ume soumettre a la rotation pour l'instant
            rotation = 0;

          

            //position
            _decalX = p_decalX;
            _decalY = p_decalY;
            // The offset is kept so each update can re-apply it to the entity's current position.
            this.setPosition(_entity.x + _decalX, _entity.y +_decalY);

            isOver = false;

            go.active = true;
            go.renderer.enabled = true;
        }

        public override void _update(float p_deltaTime)
        {
            base._update(p_deltaTime);

            // With no entity to follow, the effect is marked finished at once and not moved.
            if (_entity == null)
            {
                isOver = true;
                return;
            }

            // This runs after the base update, so it sets where the clip is shown.
            this.setPosition(_entity.x + _decalX, _entity.y + _decalY);


            //clip finished
            if (currentFrame == totalFrames)
            {
                isOver = true;
            }
        }

    }
}
