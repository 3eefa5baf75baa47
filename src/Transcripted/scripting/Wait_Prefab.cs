/*
 * Waits frames on a prefab: each Do decrements a counter, and the action finishes once it reaches
 * 0, on the first call for durations 0 or 1.
 */
using Transcripted.ships;

namespace Transcripted.scripting
{
	public class Wait_Prefab : Action<PrefabEntity> {
		private int _duration;
		private int _waitCount;
		
		public Wait_Prefab(int p_duration = 0) : base("WAIT_PREFAB") {
			_duration = p_duration;
			_waitCount = _duration;
		}
		
		public override void init() {
			base.init();
			_waitCount = _duration;
		}
		
		public override void Do(PrefabEntity p_prefab) 
		{
			base.Do(p_prefab);
			--_waitCount;
			if (_waitCount <= 0) {
				done = true;
			}
		}
	}
}
