/*
 * Pooled clip that plays a two-phase burn-away effect. The flash phase ramps the tint from black
 * to 0.7 grey over _flashDuration updates. The burn phase then drives the material's "_Burn" value
 * from 0 to 1 over _duration updates, and during the first half of the burn it spawns dust smoke
 * and grain particles on both sides. isOver turns true once the count reaches _duration, and clear
 * hides and detaches the clip for reuse. next, prev and parentList let it sit in a TList.
 */
using System;
using UnityEngine;

using ZentaLix.Display;
using ZentaLix.DataS;

namespace Transcripted.fxs {
	public class FX_EntityToAshes : MovieClip, INodeListable<FX_EntityToAshes> {
		/// <summary>
		/// Smoothstepped burn progress, 0 to 1, passed to the shader each burn update.
		/// </summary>
		private float _burnValue;
		public bool isOver;
		private int _flashDuration;
		private bool _flashIsOver;
		private int _duration;
		/// <summary>
		/// One update counter shared by both phases; it goes back to 0 when the flash ends.
		/// </summary>
		private int _currentDuration;

		public FX_EntityToAshes next { get; set; }

		public FX_EntityToAshes prev { get; set; }

		public TList<FX_EntityToAshes> parentList { get; set; }

		public FX_EntityToAshes() {
			isOver = false;
		}

		/// <summary>
		/// Call this each time the clip is taken for use: it resets the counters and flags and
		/// reactivates the GameObject that clear deactivated.
		/// </summary>
		public void init(string p_animation, float p_x, float p_y, int p_duration, int p_flashDuration = 10) {
			init(p_animation);
			setPosition(p_x, p_y);
			isOver = false;
			go.active = true;
			go.renderer.enabled = true;
			_currentDuration = 0;
			_duration = p_duration;
			_flashDuration = p_flashDuration;
			_flashIsOver = false;
		}

		public override void _update(float p_deltaTime) {
			base._update(p_deltaTime);
			// This runs before the phase check, so a _duration shorter than _flashDuration ends
			// the effect during the flash.
			if (_currentDuration >= _duration) {
				isOver = true;
				return;
			}
			if (!_flashIsOver) {
				_currentDuration++;
				// With the default flash of 10 updates, update 5 gives SmoothStep(0, 0.7, 0.5) =
				// 0.35 grey.
				float c = Mathf.SmoothStep(0f, 0.7f, _currentDuration / (float)_flashDuration);
				color = new Color(c, c, c, 1);
				if (_currentDuration >= _flashDuration) {
					_flashIsOver = true;
					// The burn phase starts counting from 0 so that it measures its own _duration.
					_currentDuration = 0;
					return;
				}
			} else {
				_currentDuration++;
				_burnValue = Mathf.SmoothStep(0f, 1f, _currentDuration / (float)_duration);
				go.renderer.material.SetFloat("_Burn", _burnValue);
				// Particles spawn only while the smoothstepped burn is below 0.5.
				if (_burnValue < 0.5f) {
					float vel1 = UnityEngine.Random.value * 3 + 1f;
					float ddx = UnityEngine.Random.value * 4 - 2;
					float ddy = Mathf.Sqrt(vel1 * vel1 + ddx * ddx);
					FX_OneFrame fx = Main.ROOT.levelManager.fxOneFramePool.create();
					// The horizontal offset grows with burn: at 0.4 it is 0.4*255*1.5 = 153, plus
					// 10, with ±10 jitter. The mirrored spawns below use the negative offset and
					// angle 180.
					fx.init("midboss_dust_smoke", x + _burnValue * 255 * 1.5f + 10 + UnityEngine.Random.value * 20 - 10, y + UnityEngine.Random.value * 100 - 70, 5, 0, 45, vel1, ddx, ddy, 0, 0.5f, 1f, 1.5f, 0, 0, 1, 0);
					fx.z = Main.debrisDepth;
					vel1 = UnityEngine.Random.value * 3 - 1f;
					ddx = UnityEngine.Random.value * 4 - 2;
					ddy = Mathf.Sqrt(vel1 * vel1 + ddx * ddx);
					fx = Main.ROOT.levelManager.fxOneFramePool.create();
					fx.init("midboss_dust_smoke", x + (-_burnValue * 255 * 1.5f) - 10 + UnityEngine.Random.value * 20 - 10, y + UnityEngine.Random.value * 100 - 70, 5, 0, 45, vel1, ddx, ddy, 180, 0.5f, 1f, 1.5f, 0, 0, 1, 0);
					fx.z = Main.debrisDepth;
					vel1 = UnityEngine.Random.value * 3 + 1f;
					ddx = 0;
					ddy = vel1;
					fx = Main.ROOT.levelManager.fxOneFramePool.create();
					fx.init("midboss_dust_grain", x + _burnValue * 255 * 1.5f + 10 + UnityEngine.Random.value * 20 - 10, y + UnityEngine.Random.value * 100 - 70, 5, 0, 15, vel1, ddx, ddy, 0, 0.5f, 1f, 1.5f, 0, 0, 1, 0);
					fx.z = Main.debrisDepth;
					vel1 = UnityEngine.Random.value * 3 - 1f;
					ddx = 0;
					ddy = vel1;
					fx = Main.ROOT.levelManager.fxOneFramePool.create();
					fx.init("midboss_dust_grain", x + (-_burnValue * 255 * 1.5f) - 10 + UnityEngine.Random.value * 20 - 10, y + UnityEngine.Random.value * 100 - 70, 5, 0, 15, vel1, ddx, ddy, 180, 0.5f, 1f, 1.5f, 0, 0, 1, 0);
					fx.z = Main.debrisDepth;
				}
			}
		}

		/// <summary>
		/// Resets the tint to mid grey before the base clear, but only when graphics exist, so a
		/// reused clip starts neutral.
		/// </summary>
		public override void clear() {
			if (parent != null) {
				parent.removeChild(this);
			}
			go.active = false;
			go.renderer.enabled = false;
			if (graphics != null) {
				color = new Color(0.5f, 0.5f, 0.5f, 1);
			}
			base.clear();
		}

		public override void destroy() {
			base.destroy();
		}
	}
}
