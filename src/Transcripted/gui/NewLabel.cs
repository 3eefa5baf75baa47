/*
 * Animated "MCE_New" clip whose grey tint pulses each frame between half and full brightness.
 */
using ZentaLix;
using ZentaLix.Display;
using UnityEngine;

namespace Transcripted.gui
{
    public class NewLabel : MovieClip
    {
        private float _colorTwinCount;

        public NewLabel()
        {
            base.init("MCE_New");
            _colorTwinCount = 0;
        }

        /// <summary>
        /// Ignores p_protoName, so re-initialising always restores the "MCE_New" clip.
        /// </summary>
        public override void init(string p_protoName)
        {
            base.init("MCE_New");
            _colorTwinCount = 0;
        }

        public override void _update(float p_deltaTime)
        {
            base._update(p_deltaTime);

            _colorTwinCount += p_deltaTime * 2;
            if (_colorTwinCount >= 360)
            {
                _colorTwinCount = 0;
            }

            // The absolute cosine lies in 0..1, so the factor runs between 1 and 0.5; at count 0
            // it is 0.5.
            float colorFactor = 1 - (Mathf.Abs(Mathf.Cos(_colorTwinCount)) / 2);
            this.color = new Color(colorFactor, colorFactor, colorFactor, 1);
        }
    }
}
