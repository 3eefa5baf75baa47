/*
 * Drives a ToxicMine through a frame-counted state machine. The mine flies in an arc to a target
 * for 45 frames, then squashes on landing for 10 frames. It then wobbles for up to 180 frames. If
 * the avatar comes within 150 units while lacking DNA, it throbs for 30 frames and explodes.
 * Otherwise it shrinks away over 15 frames. Each state owns a counter that init resets, and the
 * action is done only once the opponent is flagged as depopped.
 */
using System;

using UnityEngine;

using ZentaLix.Display;
using ZentaLix.DataS;

using Transcripted.ships;
using Transcripted.fxs;
using Transcripted.levels;

namespace Transcripted.scripting
{
	public class ToxicMineBehavior : Action<OpponentShip>
	{
		private enum ToxicMine_State{
			FLYING,
			LANDING,
			WAITING,
			THROBBING,
			FADING
		};
		
		private ToxicMine_State currentState;
		
		private float _targetX;
		private float _targetY;
		private float _originX;
		private float _originY;
		private float _originZ;
		
		private int _flyDuration;
		private int _flyCnt;
		
		private int _landDuration;
		private int _landCnt;
		
		private int _lifeDuration;
		private int _lifeCnt;
		
		private int _throbDuration;
		private int _throbCnt;
		
		private int _fadeDuration;
		private int _fadeCnt;
		
		public ToxicMineBehavior(float p_targetX, float p_targetY) : base("TOXIC_MINE_BEHAVIOR")
		{
			_targetX = p_targetX;
			_targetY = p_targetY;
			_flyDuration = 45;
			_lifeDuration = 180;
			_landDuration = 10;
			_throbDuration = 30;
			_fadeDuration = 15;
		}
		
		public override void init()
		{
			base.init();
			currentState = ToxicMine_State.FLYING;
			_lifeCnt = 0;
			_landCnt = 0;
			_flyCnt = 0;
			_throbCnt = 0;
			_fadeCnt = 0;
		}
		
		public override void Do(OpponentShip p_opponent)
		{
			ToxicMine opp = p_opponent as ToxicMine;
			
			if(currentState == ToxicMine_State.FLYING)
			{
				// The start point is captured on the first flying frame, so the flight begins from
				// wherever the mine was spawned.
				if (_flyCnt == 0)
				{
					_originX = opp.x;
					_originY = opp.y;
					_originZ = opp.z;
				}
				
				// The sine of a quarter turn eases the move. At frame 22.5 of 45 the mine has
				// covered about 71% of the way. The height uses a half turn and peaks at 70 at
				// mid-flight.
				opp.x = _originX + (float)Math.Sin(_flyCnt * Mathf.PI / 2 / _flyDuration) * (_targetX - _originX);
				opp.y = _originY + (float)Math.Sin(_flyCnt * Mathf.PI / 2 / _flyDuration) * (_targetY - _originY);
				opp.z = Main.avatarDepth - 0.1f;
				opp.height = (float)Math.Sin(_flyCnt * Mathf.PI / _flyDuration) * 70;
				
				// At peak height 70, the color is 0.125 grey, cloud alpha 0.65 and scale 2.4, so
				// the mine looks darker, larger and less clouded in the air.
				opp.baseColor = new Color(0.3f - opp.height / 400, 0.3f - opp.height / 400, 0.3f - opp.height / 400);
				opp.cloudClip1.alpha = 1 - opp.height / 200;
				opp.cloudClip2.alpha = 1 - opp.height / 200;
				opp.clip.setScale(1 + opp.height / 50);
				
				_flyCnt++;
				
				// On the last frame it snaps exactly to the target and restores its original z,
				// scale and height.
				if (_flyCnt == _flyDuration)
				{
					currentState = ToxicMine_State.LANDING;
					Main.ROOT.soundManager.playWetSplat();
					opp.z = _originZ;
					opp.clip.setScale(1);
					opp.height = 0;
					opp.setPosition(_targetX, _targetY);
				}
			}
			else if(currentState == ToxicMine_State.LANDING)
			{
				opp.clip.setScale(1 + Mathf.Sin(_landCnt * Mathf.PI / _landDuration) * 0.3f);
				
				_landCnt++;
				
				if (_landCnt == _landDuration)
				{
					opp.clip.setScale(1);
					// Collisions with avatar, bullets, rays and splash are switched on only here,
					// after landing.
					opp.collideWith = CollideType.AVATAR | CollideType.BULLET | CollideType.RAY | CollideType.SPLASH;
					
					currentState = ToxicMine_State.WAITING;
				}
				
			}
			else if(currentState == ToxicMine_State.WAITING)
			{
				// Different periods on x and y (5 and 6) give an uneven wobble of about ±6% and
				// ±5%.
				opp.clip.scaleX = 1 + Mathf.Sin(_lifeCnt / 5f) * 0.06f;
				opp.clip.scaleY = 1 + Mathf.Sin(_lifeCnt / 6f) * 0.05f;
				
				_lifeCnt++;
				
				if (_lifeCnt == _lifeDuration)
				{
					currentState = ToxicMine_State.FADING;
				}
				
				// This check runs after the lifetime check, so if both trigger on the same frame,
				// THROBBING wins over FADING.
				if (!Main.ROOT.avatar.hasDNA)
				{
					float distance2 =
						(Main.ROOT.avatar.x - opp.x) * (Main.ROOT.avatar.x - opp.x) + 
						(Main.ROOT.avatar.y - opp.y) * (Main.ROOT.avatar.y - opp.y);
					
					// Squared comparison: 150 * 150 = 22500.
					if (distance2 < 150 * 150)
					{
						currentState = ToxicMine_State.THROBBING;
					}
				}
			}
			else if(currentState == ToxicMine_State.THROBBING)
			{
				// Scale oscillates between 0.8 and 1.2.
				opp.clip.setScale(1 + Mathf.Sin(_throbCnt / 1.5f) * 0.2f);
				_throbCnt++;
				
				// The equality test fires once. The state stays THROBBING, but the counter passes
				// 30 and never matches again.
				if (_throbCnt == _throbDuration)
				{
					opp.explode();
					opp.postUpdateRemoval = true;
				}
			}
			else if(currentState == ToxicMine_State.FADING)
			{
				// Scale drops from 1 to 1 - 0.9 * 14 / 15 ≈ 0.16 on the last fading frame.
				opp.clip.setScale(1 - 0.9f * _fadeCnt / _fadeDuration);
				_fadeCnt++;
				
				if (_fadeCnt == _fadeDuration)
				{
					opp.postUpdateRemoval = true;
				}
			}
			
			if (opp == null)
			{
				Debug.LogError("Try to execute ToxicMineBehavior on something that is not a ToxicMine !!!");
			}
			
			if (p_opponent.isDepop)
			{
				done = true;
			}
		}
	}
}
