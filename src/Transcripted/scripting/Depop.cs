/*
 * Plays a one-shot depop animation on an opponent ship, then restores its previous animation and
 * play mode and refills HP. If the ship is not flagged isDepop, the action finishes at once.
 */
using ZentaLix.Display;
using Transcripted.ships;

namespace Transcripted.scripting
{
	public class Depop : Action<OpponentShip> {
		private string _oldAnimation;
		private PlayMode _oldPlayMode;
		private string _depopAnimation;
		
		public Depop(string p_depopAnimation) : base("DEPOP")
		{
			_depopAnimation = p_depopAnimation;
			_oldAnimation = null;
		}
		
		public override void init() {
			base.init();
			_oldAnimation = null;
		}
		
		public override void Do(OpponentShip p_opponent) 
		{
			if(!p_opponent.isDepop){
				done = true;
				return;
			}
			base.Do(p_opponent);
			
			// _oldAnimation doubles as a started flag: the first call saves state, starts the clip
			// and turns collision off. init nulls it so a reused action saves state again.
			if (_oldAnimation == null) {
				_oldAnimation = p_opponent.clip.currentAnim.name;
				_oldPlayMode = p_opponent.clip.playMode;
				p_opponent.clip.gotoAndPlay(_depopAnimation);
				p_opponent.clip.playMode = PlayMode.ONCE_STAY;
				
				p_opponent.turnCollidableOff();
			}
			
			if (p_opponent.clip.currentFrame == p_opponent.clip.totalFrames) {
				done = true;
				p_opponent.HP = p_opponent.maxHP;
				p_opponent.clip.gotoAndPlay(_oldAnimation);
				p_opponent.clip.playMode = _oldPlayMode;
			}
		}
	}
}
