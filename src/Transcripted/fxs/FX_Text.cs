/*
 * Plays a text sprite through a numbered phase sequence on each frame. It fades in from a dark,
 * transparent tint while a fourfold horizontal stretch eases back, then dims to mid grey and holds
 * for about one unit of delta time. After that it stretches vertically and fades out, drifting
 * upward the whole time. init resets the phase and timers and must run before _update;
 * attachToUIComponent parents it to a UI component and moves it onto that component's layer.
 */
using System;

using ZentaLix;
using ZentaLix.Display;
using ZentaLix.Display.GUI;
using ZentaLix.DataS;
using UnityEngine;

using Transcripted.levels;


namespace Transcripted.fxs
{
    public class FX_Text : MovieClip
    {
        /// <summary>
        /// 1 fade in, 2 dim, 3 hold, 4 fade out, 5 finished; no branch handles 5, so only the
        /// upward drift keeps running after that.
        /// </summary>
        public int _phaseNum;

        private float _fadeInSpeed;
        private float _fadeOutGlowSpeed;
        private float _fadeOutSpeed;
        private float _ySpeed;
        private float _delay;
        private float _globalScale;

        public void attachToUIComponent(MovieClip p_uic)
        {
            p_uic.addChild(this);
            // Places the text 0.01 below the parent's z so it sorts against the parent rather than
            // at its own depth.
            this.z = p_uic.z - 0.01f;
            go.layer = p_uic.go.layer;
        }

        public void init(String p_animation, float p_globalScale = 1.0f) 
        {
            base.init(p_animation);
            _phaseNum = 1;

            _fadeInSpeed = 3.0f;
            _fadeOutGlowSpeed = 0.5f;
            _fadeOutSpeed = 2.5f;
            _ySpeed = 1.0f;

            _globalScale = p_globalScale;

            // Starts four times wider than the target width; phase 1 lerps scaleX back to
            // _globalScale.
            this.scaleX *= 4.0f * _globalScale;
            this.scaleY *= _globalScale;

            this.color = new Color(0.1f, 0.1f, 0.1f, 0.0f);

            this.z = Main.guiDepthFront;

            _delay = 0;
        }

        public override void _update(float p_deltaTime) 
        {
            // PHASE 1 : Fade in
            if (_phaseNum == 1) 
            {
                this.scaleX = Mathf.Lerp(this.scaleX, 1.0f * _globalScale, p_deltaTime * 9);
                // RGB climbs at half the alpha rate. Alpha reaches 1 after about 1/3 unit of delta
                // time at speed 3, by which point RGB has gone from 0.1 to about 0.6. Phase 2 then
                // takes about 0.2 to dim it to 0.5.
                this.color = new Color(this.color.r + _fadeInSpeed * p_deltaTime * 0.5f, this.color.g + _fadeInSpeed * p_deltaTime * 0.5f, this.color.b + _fadeInSpeed * p_deltaTime * 0.5f, this.color.a + _fadeInSpeed * p_deltaTime);
                if (alpha >= 1.0f) 
                {
                    alpha = 1.0f;
                    _phaseNum = 2;
                }
            }

            // PHASE 2 : Fade out glow
            if (_phaseNum == 2) 
            {
                this.color = new Color(this.color.r - _fadeOutGlowSpeed * p_deltaTime, this.color.g - _fadeOutGlowSpeed * p_deltaTime, this.color.b - _fadeOutGlowSpeed * p_deltaTime, this.color.a);
                if (this.color.r <= 0.5f) 
                {
                    this.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
                    _phaseNum = 3;
                }
            }

            // Phase 3 holds until the accumulated delta time passes 1. The phases are separate if
            // blocks, not else-ifs, so a phase that ends hands over to the next within the same
            // call.
            if (_phaseNum == 3) 
            {
                _delay += p_deltaTime;
                if (_delay > 1f) _phaseNum = 4;
            }

            // PHASE 4 : Fade out
            if (_phaseNum == 4) 
            {
                // While fading out, the height grows by 0.2 times _globalScale per unit of delta
                // time.
                this.scaleY += 0.2f * p_deltaTime * _globalScale;
                this.alpha -= _fadeOutSpeed * p_deltaTime;
                if (this.alpha <= 0)
                {
                    this.alpha = 0;
                    _phaseNum = 5;
                }
            }

            // Mouvement
            this.y -= _ySpeed;
        }
    }
}
