/*
 * Computes a shake amplitude envelope, one step per update() call: currentAmplitude ramps linearly
 * from 0 up to amplitudeMax, holds there, then ramps back down, and isOver is raised once all
 * three phases have elapsed.
 */
namespace Transcripted.imageEffects {
	using UnityEngine;

	public class Shake {
		
		
		public float amplitudeMax;
		public int shakeCount;
		public int increaseDuration;
		public int duration;
		public int decreaseDuration;
		
		public float currentAmplitude;
		public bool isOver;
		
		public Shake(float p_amplitude, int p_increaseDuration, int p_duration, int p_decreaseDuration) {
			shakeCount = 0;
			amplitudeMax = p_amplitude;
			increaseDuration = p_increaseDuration;
			duration = p_duration;
			decreaseDuration = p_decreaseDuration;
			
			currentAmplitude = 0;
		}
		
		public void update() {
			shakeCount++;
			
			// The counter is incremented before the checks, so with increase 10, duration 20 and
			// decrease 10, ticks 1–9 ramp up, ticks 10–29 hold, ticks 30–39 ramp down, and tick 40
			// ends the shake. A zero phase length never reaches its division.
			if (shakeCount >= increaseDuration + duration + decreaseDuration) {
				isOver = true;
				return;
			}
			
			if (shakeCount < increaseDuration) {
				// Increase
				currentAmplitude = Mathf.Lerp(0, amplitudeMax, (float)shakeCount / increaseDuration);
				return;
			}
			
			if (shakeCount < increaseDuration + duration) {
				currentAmplitude = amplitudeMax;
				return;
			}
			
			// Decrease
			currentAmplitude = Mathf.Lerp(amplitudeMax, 0, (float)(shakeCount - increaseDuration - duration) / decreaseDuration);
		}
	}
}
