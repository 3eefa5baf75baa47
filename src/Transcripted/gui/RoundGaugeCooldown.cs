/*
 * Extends the round gauge with a flash sprite at the fill centre. The sprite shows only while the
 * value is at or above the maximum, and on each update it pulses its alpha between 0 and 0.6.
 */
using ZentaLix.Display;
using UnityEngine;

namespace Transcripted.gui
{
	internal class RoundGaugeCooldown : RoundGauge
	{
		private MovieClip _flare;
		
		private float _alphaFlareTick;
		
		public RoundGaugeCooldown(string p_gaugePrefix, float p_startEulerAngle, float p_endEulerAngle, Vector2 iconOffset, float p_scale = 1, bool p_gaugeFillCW = false, int p_borderNum = 20) : base(p_gaugePrefix, p_startEulerAngle, p_endEulerAngle, iconOffset, p_scale, p_gaugeFillCW, p_borderNum)
		{
			_flare = new MovieClip();
			_flare.init("flares_blueFlash");
			
			
			_flare.go.transform.parent = _fillGO.transform;
			_flare.setPosition(0, 0);
			_flare.z = .001f;
			_flare.go.layer = _go.layer;
			_flare.isVisible = false;
			_flare.setScale(0.8f);
			_flare.alpha = 0;
			_alphaFlareTick = .03f;
			
		}
		
		public override float currentValue {
			get {
				return base.currentValue;
			}
			set {
				// This setter uses _flare, which exists only after this constructor runs; the base
				// constructor writes the field directly, so it never reaches here.
				_flare.isVisible = value >= _maxValue;
				base.currentValue = value;
			}
		}
		
		public override void update()
		{
			base.update();
			
			if(_flare.isVisible)
			{
				// Steps of .03 take about twenty updates to rise from 0 to the 0.6 cap, where the
				// step reverses.
				_flare.alpha += _alphaFlareTick;
				if(_flare.alpha >= 0.6F)
				{
					_flare.alpha = 0.6F;
					_alphaFlareTick *= -1;
				}else if(_flare.alpha <=0)
				{
					_alphaFlareTick *= -1;
					
				}
			}
			
			
		}
		
		public override void destroy()
		{
			_flare.destroy();
			_flare = null;
			
			
			base.destroy();
		}
	}
}
