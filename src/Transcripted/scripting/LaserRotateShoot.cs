using System;
using System.Collections.Generic;
using ZentaLix.DataS;
using Transcripted.ships;
using Transcripted.bullets;
using UnityEngine;
using Transcripted.config;

namespace Transcripted.scripting
{
	internal class LaserRotateShoot : Action<OpponentShip>
	{

		private OpponentLaserRay ray;
		
		private float angle;
		private float startAngle;
		private float sweepAngle;
		public float rotationSpeed;
		private bool isStartingCW;
		private bool isRotatingCW;
		private bool isPingPong;
		
		private int range;
		private Action<OpponentShip> actionOOR;
		
		private rayConfSet _rayConfSet;
		private bool _isInvulnerable;
		
		private bool _isInit;
		private int _cooldown;
		private int _duration;
		
		private List<BaseShip> _ignoredships; //Ignored ships.
		private List<PrefabEntity> _ignoredPrefabs; 
		
		
		public LaserRotateShoot(rayConfSet p_rayConfSet, int p_duration=100, int p_coolDown=2000, float p_startAngle=0, bool p_isStartingCW=true, float p_sweepAngle=(float)Math.PI, float p_rotationSpeed = 0.004f, bool p_isPingPong=true, int p_range=10000, Action<OpponentShip> p_actionOOR=null, List<BaseEntity> p_ignoredEntities=null):base("LASER_ROTATE_SHOOT")
		{
			_rayConfSet=p_rayConfSet;
			
			range = p_range;
			startAngle = p_startAngle;
			isStartingCW = p_isStartingCW;
			isRotatingCW = isStartingCW;
			sweepAngle = p_sweepAngle;
			rotationSpeed = p_rotationSpeed;
			isPingPong = p_isPingPong;
			
			if(p_ignoredEntities != null)
			{
				_ignoredships = new List<BaseShip>();
				_ignoredPrefabs = new List<PrefabEntity>();
				foreach(BaseEntity be in p_ignoredEntities)
				{
					if(be is BaseShip)
					{
						_ignoredships.Add(be as BaseShip);
					} else if(be is PrefabEntity)
					{
						_ignoredPrefabs.Add(be as PrefabEntity);
					}
				}
			}
		
			actionOOR = p_actionOOR;
			
			_duration=p_duration;
			_cooldown=p_coolDown;
		}
		
		override public void Do(OpponentShip p_opponent)
		{
			if(p_opponent.isDepop)
			{
				ray=null;
				done=true;
				return;
			}
			
			base.Do(p_opponent);
			
			
			if(ray != null)
			{
				
				if(p_opponent.stopShoot)
				{
					ray.stopShoot(p_opponent);
					return;
				}
				else
				{
				
					//Rotation.
					if(isRotatingCW)
					{
						angle+=rotationSpeed;
						if(isStartingCW)
						{
							//Check >.
							if( angle > startAngle+sweepAngle)
							{
								if(isPingPong)
								{
									//Back.
									isRotatingCW = false;
								}
								else
								{
									//Reset.
									angle = startAngle;
								}
							}
						}
						else
						{
							//Check >.
							if( angle > startAngle)
							{
								//Back.
								isRotatingCW = false;
							}
						}
					
					}
					else
					{
						angle-=rotationSpeed;
						if(isStartingCW)
						{
							//Check <.
							if( angle < startAngle)
							{
								//Back.
								isRotatingCW = true;
							}
						
						}
						else
						{
							//Check <.
							if( angle < startAngle - sweepAngle)
							{
								
								if(isPingPong)
								{
									//Back.
									isRotatingCW = true;
								}
								else
								{
									//Reset.
									angle = startAngle;
								}
								
								
							}
							
						}
					}
					
					
					
					//Shoot.
					if(ray.isReadyToShoot)
					{
						if(p_opponent.commandShoot)
						{
							//Shoot now.
							ray.shoot(0);
							p_opponent.commandShoot=false;
						}
						else
						{
							ray.shoot(_cooldown);
						}
						
					}
					
					
					// UPDATE RAY ANGLE.
					ray.angle =angle;
				}
				
				//Un-invincible if ray is not shooting.
				if(!ray.collidable)
				{
					p_opponent.invulnerable = _isInvulnerable;
				}
				else
				{
					p_opponent.invulnerable = true;
				}
			}
			
			//Range Check && those guys are on.
			if(p_opponent.clip.go.active && range*range > (Main.ROOT.avatar.x-p_opponent.x)*(Main.ROOT.avatar.x-p_opponent.x) + (Main.ROOT.avatar.y-p_opponent.y)*(Main.ROOT.avatar.y-p_opponent.y))
			{		
					
				if(ray == null)
				{
					if(!_isInit)
					{
						_isInvulnerable = p_opponent.invulnerable;
						_isInit=true;
						p_opponent.invulnerable=true;
					}
					//Start Shooting.
					Pool<OpponentLaserRay> rayPool = Main.ROOT.levelManager.opponentRayPool;
					
					ray=rayPool.create();
					
					float radAngle = Mathf.Acos(angle);
					
					float radAngleHardBug = Mathf.Asin(angle);
					
					
					ray.init(p_opponent.rayCollideWith, p_opponent, radAngle, radAngleHardBug,_rayConfSet.raySkin, _rayConfSet.damages,_rayConfSet.width,_duration,
						new List<string>(new string[] {"FX_aimingBeam1","FX_aimingBeam2"}));
					
					//Ignore list.
					if(_ignoredPrefabs != null && _ignoredPrefabs.Count > 0)
					{
						ray.ignoredPrefabs = _ignoredPrefabs;
					}
					
					if(_ignoredships != null && _ignoredships.Count > 0)
					{
						ray.ignoredShips = _ignoredships;
					}
				}
			}
			else
			{
				//Out of range.
				if(actionOOR != null)
				{
					actionOOR.Do(p_opponent);
					
					if(actionOOR.isDone)
					{
						p_opponent.invulnerable = _isInvulnerable;
						done=true;
					}
					
					
				}
				else
				{
					p_opponent.invulnerable = _isInvulnerable;
					//Even if we don't do anything.
					done = true;
				}
			}
		}
		
		override public void init()
		{
			base.init();
			
			if(actionOOR != null) actionOOR.init();
			
			angle = startAngle;
			isRotatingCW = isStartingCW;
			
			_isInit=false;
			
		}
		
		
	}
}
