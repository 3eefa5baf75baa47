/*
 * Makes an opponent ship drop toxic mines around the avatar in bursts. Calls alternate between an
 * active phase of durationPhaseOn calls and a quiet phase of durationPhaseOff calls. During the
 * active phase, every shootFrameInterval-th call spawns one ToxicMine plus poison-cloud and
 * splash-blob effects at the shooter. The move finishes once its counter exceeds duration, and
 * init resets the counter for reuse.
 */
using ZentaLix.DataS;
using ZentaLix.Display;
using Transcripted.bullets;
using Transcripted.config;
using Transcripted.fxs;
using Transcripted.ships;
using UnityEngine;



namespace Transcripted.scripting {
	public class Shoot_Toxin : Action<OpponentShip> {
		
		private int	duration;			// Total duration of the move
		private int	durationPhaseOn;
		private int	durationPhaseOff;
		private int	durationCount;		// To keep track of the current duration 
		private int	shootFrameInterval;		// Number of frames between each shootings
		private int armsNum;
		
		
		public Shoot_Toxin(int p_duration, int p_durationPhaseOn, int p_durationPhaseOff, 
		                          int p_shootFrameInterval = 20) : base("SHOOT_TOXIN") {
			
			this.durationCount			= 0;
			this.duration				= p_duration;
			this.durationPhaseOn		= p_durationPhaseOn;
			this.durationPhaseOff		= p_durationPhaseOff;
			this.shootFrameInterval		= p_shootFrameInterval;
			
		}
		
		override public void init() {
			base.init();
			
			this.durationCount		= 0;
			
		}
		
		override public void Do(OpponentShip p_opponent) {
			
			base.Do(p_opponent);

			// This finds the position in the cycle: with on 30 and off 20, counts 0–29, 50–79 and
			// 100–129 are active. The phase sum and shootFrameInterval must be nonzero for the
			// modulo operations.
			if(this.durationCount % (this.durationPhaseOff + this.durationPhaseOn) < this.durationPhaseOn){
				// The interval test uses the total count, not the position within the cycle, so
				// with interval 20 the example above fires on 0, 20, 60 and 100.
				if(this.durationCount % this.shootFrameInterval == 0){

					// The mine lands 100 to 300 units from the avatar in a random direction, and
					// spawnOpponent receives the shooter's position and parent list.
					float dist = 100 + UnityEngine.Random.value * 200;
					float angle = UnityEngine.Random.value * Mathf.PI * 2;
					float positionX = Main.ROOT.avatar.x + dist * (float) Mathf.Cos(angle);
					float positionY = Main.ROOT.avatar.y + dist * (float) Mathf.Sin(angle);
					Main.ROOT.levelManager.spawnOpponent(new ToxicMine(positionX, positionY), p_opponent.parentList, p_opponent.x, p_opponent.y);


					for (int i=0; i<30; i++) {
						FX_OneFrame fx = Main.ROOT.levelManager.fxOneFramePool.create();
						float col = 0.25f + UnityEngine.Random.value * 0.75f;
						fx.init("FX_Poison",
						        p_opponent.x + 30 - UnityEngine.Random.value*60, // Position
						        p_opponent.y + 30 - UnityEngine.Random.value*60, // Position
						        5, 3, 30,
						        1 - UnityEngine.Random.value*2, // Scale
						        1 - UnityEngine.Random.value*2, // Scale
						        UnityEngine.Random.value*3 + 2, // Duration
						        0, // Rotation
						        col,col,col, // RGB
						        0, 0, 1, 0
						        );
						fx.z = Main.fxAdditiveDepth;
					}

					for (int i=0; i<5; i++) {
						// CHERRY-FX
						FX fxCherry = Main.ROOT.levelManager.fxPool.create();	
						
						float angularSpeed = UnityEngine.Random.value * 5 + 1;
						float speedX = 10 - UnityEngine.Random.value * 20;
						float speedY = 10 - UnityEngine.Random.value * 20;
						float fxX = p_opponent.x + 10 - UnityEngine.Random.value * 20;
						float fxY = p_opponent.y + 10 - UnityEngine.Random.value * 20;
						fxCherry.init("FX_splashblob", fxX, fxY, speedX, speedY, angularSpeed, 1);
						fxCherry.color		= new Color(1,1,1);				
						fxCherry.z			= Main.fxAdditiveDepth;
					}
				}
			}

			// Done is checked after shooting, so the call on which the count first exceeds
			// duration can still fire.
			if(this.durationCount > this.duration){
				this.done = true;
			}

			this.durationCount ++;
		}
		
		
	}
}
