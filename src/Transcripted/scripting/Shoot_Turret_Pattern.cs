/*
 * Repeats a wrapped shooting action indefinitely: each call runs it and reinitialises it as soon
 * as it reports done. The wrapper itself finishes only when the ship is depopped.
 */
using Transcripted.bullets;
using Transcripted.config;
using Transcripted.ships;
using UnityEngine;



namespace Transcripted.scripting {
	public class Shoot_Turret_Pattern : Action<OpponentShip> {
		
		
		
		private Action<OpponentShip>	_shootPattern;
		

		public Shoot_Turret_Pattern( Action<OpponentShip> p_shootPattern) : base("SHOOT_TURRET_PATTERN") {
			
			_shootPattern = p_shootPattern;

			_shootPattern.init();
			
		}

		override public void Do(OpponentShip p_opponent) {
			if ( p_opponent.isDepop ) {
				this.done = true;
				return;
			}

			this._shootPattern.Do( p_opponent ); 

			if ( this._shootPattern.isDone ) {
				this._shootPattern.init();				
			}

		}

		override public void init() {
			
			base.init();
			
		}
		
	}
}
