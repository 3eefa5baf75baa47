/*
 * Depop sequence for a Rope prefab. Any other PrefabEntity throws, and it finishes at once unless
 * the rope is flagged isDepop with HP at or below 0. On the first frame it scatters 120 splash
 * particles along the rope. Next it eases the slider to _endX over _totalDuration frames and waits
 * _waitDuration more. Then it marks the rope invulnerable; it finishes only when canRepop is set,
 * after restoring full HP.
 */
using Transcripted.fxs;
using Transcripted.ships;
using UnityEngine;

namespace Transcripted.scripting
{
	public class DepopRope : Action<PrefabEntity> {
		private float _endX;
		
		private int _totalDuration;
		private int _currentDuration;
		private int _waitDuration;
		private int _currentWaitDuration;
		private bool _willRepop;
		
		public DepopRope(int p_duration, float p_endX, int p_waitDuration) : base("DEPOP_ROPE")
		{
			_endX = p_endX;
			_totalDuration = p_duration;
			_waitDuration = p_waitDuration;
		}
		
		public override void init() {
			base.init();
			_currentDuration = 0;
			_currentWaitDuration = 0;
		}
		
		public override void Do(PrefabEntity p_opponent) 
		{
			Rope rope = p_opponent as Rope;
			if (rope == null) {
				throw new System.Exception("This Action only take Prefab Rope");
			}
			base.Do(p_opponent);
			
			if(!rope.isDepop ||rope.HP>0f ){
				done = true;
				return;
			}
			
			// Only true before the first increment; with p_duration 0 the counter never leaves 0,
			// so the burst repeats every frame.
			if (_currentDuration == 0) {
				
				// partiiiiiicules ---------------------------------------------
				int i; float speed, vitx, vitr, xx, yy;
				float x =  rope.main.transform.position.x;
				float y =  -rope.main.transform.position.y;
				for (i=0; i < 120; i++){
					FX fx			=	Main.ROOT.levelManager.debrisPool.create();
					speed	=	Random.value*5f + 1f;
					vitr	=	5f - Random.value*10f;
					vitx	=	5f - Random.value*10f;
					// Particles sit 15 units apart along -_angle, so indices 0..119 span 1785
					// units from the rope's main position.
					xx		=	x + i*15*Mathf.Cos(-rope._angle);
					yy		=	y + i*15*Mathf.Sin(-rope._angle);
					fx.init("FX_splashblob", xx, yy, vitr, vitx, speed, 1f);
					fx.color		=	new Color(0.5f, 0.5f, 0.5f, 1f);
					fx.rotation = Random.value * 360f;
					fx.z		=	Main.fxAdditiveDepth;
				}
			}
			
			if (_currentDuration < _totalDuration) {
				_currentDuration++;
				// Counter increments before use: with _totalDuration 60, frame 30 gives
				// SmoothStep(0,_endX,0.5), and frame 60 lands on _endX.
				rope.slider.transform.localPosition = new Vector3(Mathf.SmoothStep(0f, _endX, _currentDuration/(float)_totalDuration), 0f, 0f);
			}else{
				if (_currentWaitDuration < _waitDuration ) {
					_currentWaitDuration++;
				}else {
					rope.invulnerable = true;
					if (rope.canRepop) {
						rope.isDepop = true;
						rope.HP = rope.maxHP;
						
						done = true;
					}
				}
			}
		}
	}
}
