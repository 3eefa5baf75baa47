using System;
using Transcripted.config;
using Transcripted.ships;
using UnityEngine;

namespace Transcripted.scripting
{
	public class AvoidLineOfFire : Action<OpponentShip>
	{
		private static int STOP_THRESHOLD=5;

		private int _duration;
		private int _durationCount;
		private float _speedMultiplier;

		public AvoidLineOfFire(int p_duration=-1, float p_speedMultiplier=1.0f):base("AVOID_LINE_OF_FIRE")
		{
			_duration = p_duration;
			_durationCount=_duration;
			_speedMultiplier = p_speedMultiplier;
		}

		override public void init()
		{
			base.init();
			_durationCount=_duration;
		}
		override public void Do(OpponentShip p_opponent)
		{
			if(!Main.ROOT.avatar.hasDNA)
			{
				base.Do(p_opponent);
				
				float ax,ay,dist;
				
				AvatarShip av = Main.ROOT.avatar;
				float mposX = Main.ROOT.mousePosition.x;
				float mposY = Main.ROOT.mousePosition.y;
				
				
				float dx = av.x - p_opponent.x;
				float dy = av.y - p_opponent.y;
				
				//Angle to bot from player.
				float playerToMouseAngle = (float)(Math.Atan2(mposY - av.y,mposX - av.x) / Math.PI*180);
				float botToPlayerAngle = (float)(Math.Atan2(-dy,-dx) / Math.PI*180);
				
				float deltaAngle = botToPlayerAngle - playerToMouseAngle;
				if(deltaAngle > 180) deltaAngle -= 360;
				if(deltaAngle < -180) deltaAngle += 360;
				
				dist = (float)Math.Sqrt(dx*dx+dy*dy);
				
				if(deltaAngle > 45 || deltaAngle < -45)
				{
					//Angle too far. Default behaviour.
					ax = p_opponent.acceleration * dx/dist * _speedMultiplier;
					ay = p_opponent.acceleration * dy/dist  * _speedMultiplier;
				}
				else if(deltaAngle > 0)
				{
					//Avoid by right.
					ax = p_opponent.acceleration * 3 * _speedMultiplier * (dy/dist + dx/500);
					ay = p_opponent.acceleration * 3 * _speedMultiplier * (-dx/dist + dy/500);
				}
				else
				{
					//Avoid by left.
					ax = p_opponent.acceleration * 3 * _speedMultiplier * (-dy/dist + dx/500);
					ay = p_opponent.acceleration * 3 * _speedMultiplier * (dx/dist + dy/500);
				}
				
				
				p_opponent.vx+=ax;
				p_opponent.vy+=ay;
				
				if(_durationCount > 0)
				{
					_durationCount--;
				}
				
				//Check if destination reached.
				if( dist < STOP_THRESHOLD || _durationCount==0)
				{
					//Stop.
					done = true;
				}
			}
		}
	}
}
