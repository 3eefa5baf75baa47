/*
 * Counts down a fixed 0.03 per update call while running, calling onTimerTick each time the delay
 * elapses and, when repeatCount is nonzero, calling onTimerComplete and stopping after that many
 * ticks.
 */
using UnityEngine;

namespace Transcripted {
	public class Timer {
		
		public  TimerDelegate onTimerTick;
		public  TimerDelegate onTimerComplete;
		public  float timeLeft;
		public  float delay;
		public  int repeatCount;
		public  int currentCount;
		public  bool isRunning;
		public  bool debugTimer;
		
		public Timer(float p_delay, int p_repeatCount) {
			delay = p_delay;
			timeLeft = delay;
			repeatCount = p_repeatCount;
			currentCount = 0;
		}

		public void stop() {
			Debug.Log("Timer stopped!");
			isRunning = false;
		}
		
		public void start() {
			isRunning = true;
		}

		public void reset() {
			currentCount = 0;
			timeLeft = delay;
		}

		public void update() {
			if (isRunning) {
				timeLeft -= 0.03f;
				if(timeLeft <= 0) {
					if( onTimerTick != null) onTimerTick();
					// The overshoot carries into the next period: a delay of 0.1 reaches -0.02 on
					// the fourth call, so the next tick is due at 0.08.
					timeLeft = delay + timeLeft;
					if (repeatCount != 0) {
						if (++currentCount == repeatCount) {
							if( onTimerComplete != null) onTimerComplete ();
							isRunning = false;
						}
					}
				}
			}
		}
	}
}
