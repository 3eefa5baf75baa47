using Transcripted.bullets;
using Transcripted.ships;
using UnityEngine;
using System;

namespace Transcripted.scripting
{
	public class MoveToRange : BaseMove<OpponentShip>
	{
		private float _targetRange;
		
		protected bool _isNoLOSActionActive;
		protected Action<OpponentShip> _noLOSAction;
		
		private float _speedMultiplier=1.0f;
		
		public MoveToRange(float p_targetRange, float p_speedMultiplier=1, Action<OpponentShip> p_noLOSAction=null):base("MOVE_TO_AVATAR")
		{
			_speedMultiplier = p_speedMultiplier;
			_targetRange = p_targetRange;
			_noLOSAction = p_noLOSAction;
			_isNoLOSActionActive=false;
			
		}

		override public void init()
		{
			base.init();
		}
		

		
		override public void Do(OpponentShip p_opponent)
		{
			
			if(_isNoLOSActionActive)
			{
				_noLOSAction.Do(p_opponent);
				
				if(_noLOSAction.isDone == true)
				{
					_isNoLOSActionActive = false;
				}
			}
			else
			{
				if(p_opponent.alwaysHostile || ((int)Main.ROOT.avatar.visibility & (int)p_opponent.canSee) > 0)
				{
					base.Do(p_opponent);
					
					float ax,ay,dist;
					
					AvatarShip av = Main.ROOT.avatar;
					
					//LOS check.
					if(computeLOS(p_opponent, new Vector2(av.x,av.y), 0f))
					{
						float dx = av.x - p_opponent.x;
						float dy = av.y - p_opponent.y;
						
						dist = (float)Math.Sqrt(dx*dx+dy*dy);
						
						
						//If close enough, stop.
						if(dist<_targetRange)
						{
							done = true;
							return;
						}
						

						ax = p_opponent.acceleration * dx/dist * _speedMultiplier;
						ay = p_opponent.acceleration * dy/dist * _speedMultiplier;
						
						
						p_opponent.vx+=ax;
						p_opponent.vy+=ay;
						
					}
					else if(_noLOSAction != null)
					{
						//No LOS.
						_noLOSAction.init();
						_noLOSAction.Do(p_opponent);
						_isNoLOSActionActive = true;
					}
					else
					{
						done = true;
					}
				}
				else
				{
					//Invisible target.
					if(_noLOSAction != null)
					{
						//No LOS.
						_noLOSAction.init();
						_noLOSAction.Do(p_opponent);
						_isNoLOSActionActive = true;
					}
					else
					{
						done = true;
					}
				}
			}
		
		}
	}
}
