/*
 * Move that kills its ship in one call: it flags the ship for removal after the update, makes it
 * explode, sets HP to zero and finishes at once.
 */
using Transcripted.bullets;
using Transcripted.config;
using Transcripted.ships;
using UnityEngine;



namespace Transcripted.scripting {
	public class SatPop : BaseMove<OpponentShip> {
		
		
		public SatPop() : base("SAT_POP") {
		}
		
		override public void init() {
			
			base.init();
			
			
		}
		
		override public void Do(OpponentShip p_opponent) {

			p_opponent.postUpdateRemoval = true;

			p_opponent.explode();

			p_opponent.HP = 0;

			this.done = true;			

		}
		
		

		
		
		
	}
}
