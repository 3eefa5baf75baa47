using System;
using Transcripted.bullets;
using Transcripted.ships;
using UnityEngine;

namespace Transcripted.scripting
{
	public class MoveToHackZone : BaseMove<OpponentShip>
	{
		private static int STOP_THRESHOLD=100;
		private HackZone _targetZone;
		private bool _hasReachedHZ;
		
		protected bool _isNoLOSActionActive;
		protected Action<OpponentShip> _noLOSAction; 
		private float _speedMultiplier=1.0f;
		
		public MoveToHackZone(float p_speedMultiplier=1, Action<OpponentShip> p_noLOSAction=null):base("MOVE_TO_HACKZONE")
		{
			_speedMultiplier = p_speedMultiplier;
			_noLOSAction = p_noLOSAction;
			_isNoLOSActionActive=false;
			_hasReachedHZ=false;
			
			_targetZone=null;
		}
		
		override public void init()
		{
			base.init();
			_targetZone=null;
			_isNoLOSActionActive=false;
			_hasReachedHZ=false;
		}
		
		
		override public void Do(OpponentShip p_opponent)
		{
			base.Do(p_opponent);
		
			//Search the nearest zone which is controlled by the avatar.
			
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
				//Find nearest HZ.
				
				
				if(_targetZone == null)
				{
					float nearestSquaredDist = 10000000000;
					
					for(int i = Main.ROOT.levelManager.hackzones.Count-1; i > -1; i--)
					{
						HackZone hz = Main.ROOT.levelManager.hackzones[i];
						if(hz.isControlledBy == HackZoneState.AVATAR)
						{
							float distHZSquared = (p_opponent.x-hz.x)*(p_opponent.x-hz.x)+(p_opponent.y-hz.y)*(p_opponent.y-hz.y);
							if(distHZSquared < nearestSquaredDist)
							{
								
								nearestSquaredDist = distHZSquared;
								_targetZone = hz;
								_hasReachedHZ=false;
							}
						}
					}
					
					if(_targetZone == null && _noLOSAction != null)
					{
						//No accessible HZ.
						_noLOSAction.init();
						_noLOSAction.Do(p_opponent);
						_isNoLOSActionActive = true;
						return;
					}
				}
				else
				{
					//GOTO HZ.
					float ax,ay,dist;
					
					float dx = _targetZone.x - p_opponent.x;
					float dy = _targetZone.y - p_opponent.y;
					
					dist = (float)Math.Sqrt(dx*dx+dy*dy);
					
					if(!_hasReachedHZ)
					{
						ax = p_opponent.acceleration * dx/dist * _speedMultiplier;
						ay = p_opponent.acceleration * dy/dist * _speedMultiplier;
						
						p_opponent.vx+=ax;
						p_opponent.vy+=ay;
						
						//Check if destination reached.
						if( dist < STOP_THRESHOLD)
						{
							_hasReachedHZ = true;
						}
					}
					
					if(_targetZone.isControlledBy == HackZoneState.OPPONENT)
					{
						//HZ : Stop.
						_targetZone = null;
					}
				}
			}
		}
		
		
	}
}
