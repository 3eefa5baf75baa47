/*
 * A boss claw driven by a small state machine. dive arms it only while it is retracted. update
 * then shakes it under a growing flare (PREPARE), drops it fast from 1500 toward 950 (DIVING),
 * holds it there (WAIT) and raises it back at a fixed speed (RECTRACTING) until it is RETRACTED
 * again. The position setters move the child Claw transform instead of main, so the claw animates
 * inside a part whose main still follows the boss.
 */
using Transcripted;
using ZentaLix.Display;
using UnityEngine;

namespace Transcripted.ships 
{
	internal class BossToxicBigClaw : BossPrefabObstacle
	{
		private ClawState _state;
		private const float MAX_SHAKE_AMP = 4;
		
		private float _diving_ratio;
		private float _recrating_speed;
		private float _wait_duration;
		private float _prepare_duration;
		private float _shakeDirection;
		private float yCount;
		private float _wait_count;
		private float _prepare_count;
		
		private MovieClip _flare;
		
		override public float x
		{
			get
			{
				return _x;
			}
			set
			{
				claw.transform.localPosition = new Vector3(value,-_y,_z);
				_x = value;
			}
		}
		
		
		override public float y
		{
			get
			{
				return _y;
			}
			set
			{
				claw.transform.localPosition = new Vector3(_x,-value,_z);
				_y = value;
			}
		}
	
		public override float z
		{
			get
			{
				return _z;
			}
			set
			{
				claw.transform.localPosition = new Vector3(_x,-_y,value);
				_z = value;
			}
		}
	
		
		public Transform claw;
		
		private const float RETRACTED_Y = 1500;
		private const float DIVE_LENGTH = 550;
	
		public BossToxicBigClaw(string p_prefabName) : base(p_prefabName)
		{
			// Must be found before y is set below, because the setters write to claw.
			claw = main.transform.Find("Claw");
			main.name = "ToxicHeart_SmallClaws";
			_HP = _maxHP = 10000;
			y = RETRACTED_Y;
			_state = ClawState.RETRACTED;
			alwaysCollidable = true;
			alwaysHostile = true;
			
			
			_flare = new MovieClip();
			_flare.init("flares_portalLight");
			_flare.scaleY = 4;
			_flare.scaleX = 2;
			
			_flare.go.transform.parent = main.transform;
			_flare.setPosition(0, 1000);
			_flare.color = new Color(.5f,0,0,0);
		}
		
		/// <summary>
		/// Returns false and changes nothing unless the claw is retracted, so calls made during an
		/// attack are ignored.
		/// </summary>
		public bool dive(float p_diving_ratio = 0.75f, float p_recrating_speed = 2, float p_prepare_duration = 2, float p_wait_duration = 2)
		{
			if (_state != ClawState.RETRACTED) return false;
			
			_diving_ratio = p_diving_ratio;
			_recrating_speed = p_recrating_speed;
			_prepare_duration = p_prepare_duration;
			_wait_duration = p_wait_duration;
			_state = ClawState.PREPARE;
			_prepare_count = 0;
			_wait_count = 0;
			_shakeDirection = 1;
			
			
			
			yCount = DIVE_LENGTH;
			
			return true;
		}
		
		override public void destroy() 
		{
			// Detached first because destroying main's GameObject also destroys its children. The
			// flare is then destroyed through its own destroy.
			_flare.go.transform.parent = null;
			_flare.destroy();
			
			base.destroy();
		}
		
	
	
	
		override public void update()
		{
			base.update();
			switch (_state)
			{
				case ClawState.PREPARE:
					_prepare_count += 0.03f;
					_shakeDirection *= -1;
					// The sign flips every update while the amplitude grows linearly. With the
					// default duration of 2, _prepare_count reaches 2.01 after 67 updates, which
					// gives about the full 4 units.
					x = _shakeDirection*MAX_SHAKE_AMP *(_prepare_count / _prepare_duration);
					
					_flare.alpha = _prepare_count / _prepare_duration;
					_flare.scaleY = 5 + 7 * _flare.alpha;
					
					if (_prepare_count>=_prepare_duration)
					{
						x = 0;
						_state = ClawState.DIVING;
						Main.ROOT.soundManager.playBoss4ClawDive();
					}
					break;
				
				case ClawState.DIVING:
				
					
					// A geometric approach. With ratio 0.75, 550 falls below 0.5 after 25 updates,
					// and y goes 1362.5, 1259.4 and so on down to 950. With a ratio of 1 or more,
					// this state never ends.
					yCount *= _diving_ratio;
					
					if (_flare.alpha>0)
					{
						_flare.alpha-=0.1f;
					}
					
					
					if (yCount <= 0.5f)
					{
						y = 950;
						_state = ClawState.WAIT;
					}else {
						y = 950 + yCount;
					}
					
					break;
					
					case ClawState.WAIT:
						_wait_count += 0.03f;
						if (_flare.alpha>0)
						{
							_flare.alpha-=0.1f;
						}
						
						if (_wait_count>=_wait_duration)
						{
							_state = ClawState.RECTRACTING;
						}
					break;
					
					case ClawState.RECTRACTING:
						// At speed 2 the climb from 950 to 1500 takes 275 updates, and the value
						// is clamped to RETRACTED_Y.
						float newYValue = y + _recrating_speed;
						
						if (newYValue>=RETRACTED_Y)
						{
							y = RETRACTED_Y;
							_state = ClawState.RETRACTED;
						}else {
							y = newYValue;
						}
						
						if (_flare.alpha>0)
						{
							_flare.alpha-=0.1f;
						}
					break;
					
					case ClawState.RETRACTED:
					break;
			}
		}
	}

}
