using Transcripted.ships;
using UnityEngine;
using System;
using Transcripted.levels;

namespace Transcripted.scripting
{
	public class CrossLevelRandom : BaseMove<OpponentShip>
	{
		private static int STOP_THRESHOLD=5;
		
		private int _distance;
		private float _speedMultiplier;
		
		
		//States.
		private bool isTarget;
		
		
		public CrossLevelRandom(float p_speedMultiplier=1.0f):base("CROSS_LEVEL_RANDOM")
		{
			_speedMultiplier = p_speedMultiplier;
			_from=Vector2.zero;
		}
		
		override public void init()
		{
			base.init();
			isTarget = false;
			_to = Vector2.zero;
		}
		
		override public void Do(OpponentShip p_opponent)
		{
			base.Do(p_opponent);
			
			
			if(p_opponent.inertiaStop)
			{
				isTarget = false;
				p_opponent.inertiaStop = false;
			}
			
			if(!isTarget)
			{
				p_opponent.canLeaveLevel=true;
				//Calculate target position from a random position on circle.
				LevelRound lr = (LevelRound)Main.ROOT.levelManager;
				float lx = lr.levelCenter.x;
				float ly = lr.levelCenter.y;
				float diko = lr.levelRadius;
				
				
				//FROM
				while( ! isTarget )
				{
					float angleRad1 = UnityEngine.Random.value * 2 * Mathf.PI;
					p_opponent.x = (float)(lx + Math.Cos(angleRad1)*(diko+50));
					p_opponent.y = (float)(ly - Math.Sin(angleRad1)*(diko+50));
					
					//TO
					float angleRad2 = angleRad1+(float)Mathf.PI*0.75f + UnityEngine.Random.value * Mathf.PI * 0.5f;
					
					_to = new Vector2((float)(lx + Math.Cos(angleRad2)*(diko+50)),(float)(ly - Math.Sin(angleRad2)*(diko+50)));
					if(computeLOS(p_opponent, _to, p_opponent.roundColliders[0].radius))
					{
						_from = new Vector2(p_opponent.x,p_opponent.y);
						p_opponent.rotation = (float)(Math.Atan2(-(_to.y - _from.y),(_to.x - _from.x)) / Mathf.PI * 180 - 90);
						isTarget = true;
					}
				}
			}

			float ax,ay,dist;
			
			float dx = _to.x - p_opponent.x;
			float dy = _to.y - p_opponent.y;
			
			dist = (float)Math.Sqrt(dx*dx+dy*dy);
			
			//Check if destination reached.
			if( dist < STOP_THRESHOLD)
			{
				//Stop.
				p_opponent.canLeaveLevel = false;
				done = true;
				return;
			}
			
			ax = p_opponent.acceleration * dx/dist * _speedMultiplier;
			ay = p_opponent.acceleration * dy/dist * _speedMultiplier;
			
			
			
			p_opponent.vx+=ax;
			p_opponent.vy+=ay;
		}
	}
}
