/*
 * Plays a pooled sprite effect through three frame-counted phases, fade-in, hold and fade-out,
 * each advanced by one per _update call. init resets every phase flag, counter and value, so an
 * instance taken from a pool can be reused, and it must run before _update. Scale and alpha are
 * interpolated between the init, display and end values, while an optional drift velocity is
 * damped by decelerationFactor. isOver is raised one call after fade-out ends, for whoever polls
 * it.
 */
using System;
using UnityEngine;

using ZentaLix;
using ZentaLix.DataS;
using ZentaLix.Display;

namespace Transcripted.fxs
{
	public class FX_OneFrame : MovieClip, INodeListable<FX_OneFrame>
	{
		//--------------------------------
		//	CLI
		//--------------------------------
		
		public FX_OneFrame next { get; set; }
		public FX_OneFrame prev { get; set; }
		public TList<FX_OneFrame> parentList { get; set; }
		
		//--------------------------------
		//	PRIV
		//--------------------------------
		
		private float _vx;
		private float _vy;
		private float _velocity;
		private int _currentDuration;
		private int _fadeInDuration;
		private bool _fadeInOk;
		private int _displayDuration;
		private bool _displayOk;
		private int _fadeOutDuration;
		private bool _fadeOutOk;
		private float _initScale;
		private float _displayScale;
		private float _endScale;
		private float _rotSpeed;
		private float _initAlpha;
		private float _displayAlpha;
		private float _endAlpha;
		
		//--------------------------------
		//	PUB
		//--------------------------------
		
		public bool isOver;
		/// <summary>
		/// Reset to 1 by init, so a caller that wants the drift to slow must set it after init.
		/// </summary>
		public float decelerationFactor;
		
		public FX_OneFrame()
		{
			isOver = false;
		}
		
		
		public void init(string p_animation, float p_x, float p_y, int p_fadeInDuration,
			int p_displayDuration, int p_fadeOutDuration, float p_dx = 0f, float p_dy = 0f, float p_velocity = 0f, float p_rotation = 0f,
			float p_initScale = 1f, float p_displayScale = 1f, float p_endScale = 1f, float p_rotSpeed = 0f,
			float p_initAlpha = 0.0f, float p_displayAlpha = 1.0f, float p_endAlpha = 0.0f
		)
		{
			init(p_animation);
			
			rotation = p_rotation;
			
			_velocity = p_velocity;
			// With zero velocity the direction is never normalized, which avoids dividing by a
			// zero-length (p_dx, p_dy); _update then skips movement.
			if(_velocity > 0f)
			{
				float norm = (float)Math.Sqrt(p_dx*p_dx + p_dy*p_dy);
				_vx = _velocity*p_dx/norm;
				_vy = _velocity*p_dy/norm;
			}
			
			setPosition(p_x, p_y);
			isOver = false;
			
			go.SetActive(true);
			go.GetComponent<Renderer>().enabled = true;
			
			_currentDuration = 0;
			_fadeInDuration = p_fadeInDuration;
			_displayDuration = p_displayDuration;
			_fadeOutDuration = p_fadeOutDuration;
			
			_initScale = p_initScale;
			_displayScale = p_displayScale;
			_endScale = p_endScale;
			_rotSpeed = p_rotSpeed;
			_fadeInOk = false;
			_displayOk = false;
			_fadeOutOk = false;
			
			_initAlpha = p_initAlpha;
			_displayAlpha = p_displayAlpha;
			_endAlpha = p_endAlpha;
			alpha = _initAlpha;
			
			decelerationFactor = 1f;
			go.layer = Main.defaultLayer;
		}
		
		
		public override void _update(float p_deltaTime)
		{
			base._update(p_deltaTime);
			
			if(_rotSpeed != 0f)
			{
				rotation += _rotSpeed;
			}
			
			// Each update scales the speed by decelerationFactor; movement stops once it falls to
			// 0.05 or below, and with the default factor 1 it never stops.
			if(_velocity > 0.05f)
			{
				_vx *= decelerationFactor;
				_vy *= decelerationFactor;
				_velocity *= decelerationFactor;
				setPosition(x + _vx, y + _vy);
			} 
			
			if(!_fadeInOk)
			{
				_currentDuration++;
				// Mathf.Lerp clamps n to [0,1], so a zero fade-in duration gives infinity here and
				// jumps to the display values in a single update.
				float n = _currentDuration/(float)_fadeInDuration;
				float scale = Mathf.Lerp(_initScale, _displayScale, n);
				alpha = Mathf.Lerp(_initAlpha, _displayAlpha, n);
				setScale(scale);
				if(_currentDuration >= _fadeInDuration)
				{
					alpha = _displayAlpha;
					_fadeInOk = true;
					_currentDuration = 0;
				}
			} else if(!_displayOk) {
				// The hold phase lasts at least one update even with a zero duration. Example:
				// durations 3, 5 and 10 take 18 updates, and isOver is set on the 19th.
				_currentDuration++;
				if(_currentDuration >= _displayDuration)
				{
					_displayOk = true;
					_currentDuration = 0;
				}
			} else if(!_fadeOutOk) {
				_currentDuration++;
				// n runs from just under 1 down to 0, so scale and alpha move from the display
				// values to the end values.
				float n = 1f - _currentDuration/(float)_fadeOutDuration;
				float scale = Mathf.Lerp(_endScale, _displayScale, n);
				alpha = Mathf.Lerp(_endAlpha, _displayAlpha, n);
				setScale(scale);
				if(_currentDuration >= _fadeOutDuration)
				{
					_fadeOutOk = true;
					_currentDuration = 0;
				}
			} else {
				isOver = true;
				return;
			}
		}
		
		
		public override void clear()
		{
			if(parent != null) parent.removeChild(this);
			
			go.SetActive(false);
			go.GetComponent<Renderer>().enabled = false;
			// Resets the tint that callers may set after init (Boss_Alien does), so it does not
			// carry into the next use of this pooled instance.
			if(graphics != null) color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
			
			base.clear();
		}
	}
}
