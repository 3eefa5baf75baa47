/*
 * Base for movement actions on level entities. It adds two helpers: picking a random point near an
 * actor, and testing whether the straight path to a point crosses an obstacle's round colliders.
 * The random point is folded back toward the playable area, by pulling it toward the centre on a
 * LevelRound or by mirroring each axis on a rectangular level.
 */
using System.Collections.Generic;
using UnityEngine;
using Transcripted.levels;
using Transcripted.ships;

namespace Transcripted.scripting
{
	/**
	 * base for all the Moves
	 * random move is supplied here
	 */
	public abstract class BaseMove<T> : Action<T> where T : BaseEntity
	{
		//external params can be assigned after init    
		protected Vector2 _from;
		protected Vector2 _to;
		
		//==================================
		public BaseMove( string p_what = "BASE_MOVE" ) : base( p_what )
		{
		}
		
		public override void init() 
		{
			base.init();
		}	
		
		public override void Do( T p_actor ) 
		{
			base.Do( p_actor );
		}
		//==================================
		 
		protected virtual Vector2 getRandomLevelPoint( T p_actor, float p_minDist, float p_maxDist )
		{ 
			// The distance is random in [p_minDist, p_maxDist) with a random sign, in a random
			// direction.
			float dist = ( (Random.value<0.5f)?-1:1 ) * (Random.value * ( p_maxDist - p_minDist ) + p_minDist );
			float angle = Random.value * 2 * Mathf.PI;
			float deltaX = dist * Mathf.Cos( angle );
			float deltaY = dist * Mathf.Sin( angle );
			Vector2 tempPosition = new Vector2();
			
			//cas du roundMap, 2eme type de level t alohs !!!
			if( Main.ROOT.levelManager is LevelRound )
			{
				tempPosition = new Vector2( p_actor.x + deltaX, p_actor.y + deltaY ); 
				LevelRound levelRound = Main.ROOT.levelManager as LevelRound;
				Vector2 toLevelCenter = tempPosition - levelRound.levelCenter;
				// A point outside the circle is moved toward the centre by twice |dist|, once,
				// without re-checking. Example: centre (800,800), radius 800, actor at (1500,800)
				// and dist 300 at angle 0 give (1800,800), which is 1000 from the centre and is
				// moved to (1200,800).
				if(toLevelCenter.magnitude > levelRound.levelRadius )
				{
					tempPosition += -toLevelCenter.normalized *2* Mathf.Abs(dist);
				}
			}
			else
			{
				tempPosition.x = p_actor.x + deltaX;
				// Each axis that falls beyond the inner area plus padding is mirrored back by
				// twice its offset.
				if(tempPosition.x > Main.ROOT.levelManager.innerLevelSize.x + Main.ROOT.levelManager.levelPadding.x ) tempPosition.x -= 2* Mathf.Abs(deltaX);
				if(tempPosition.x < Main.ROOT.levelManager.levelPadding.x ) tempPosition.x += 2* Mathf.Abs(deltaX);
				
				tempPosition.y = p_actor.y + deltaY;
				if(tempPosition.y > Main.ROOT.levelManager.innerLevelSize.y + Main.ROOT.levelManager.levelPadding.y ) tempPosition.y -= 2* Mathf.Abs(deltaY);
				else if(tempPosition.y < Main.ROOT.levelManager.levelPadding.y ) tempPosition.y += 2* Mathf.Abs(deltaY);
			}
			return tempPosition;
		}
		
		
		
		/**
		 * try to compute collision with decorations
		 * @return true : no collision
		 */
		protected virtual bool computeLOS( T p_actor, Vector2 p_to, float p_actorRadius = 0 )
		{
			bool collision = false;
			// Only Obstacle entries whose collideWith mask shares a bit with the actor's
			// collideTypes can block. An empty obstacle list means a clear path.
			List<OpponentShip> ignoredList = Main.ROOT.levelManager.obstacles;
			
			int len = ignoredList.Count;
			if( len == 0 )
			{
				return true;
			}
			Vector2 from = new Vector2( p_actor.x, p_actor.y );
			Vector2 to = p_to;
			Vector2 toToFrom = to - from;
			float distToTo = toToFrom.sqrMagnitude;
			
			
			//math from http://mathworld.wolfram.com/Point-LineDistance2-Dimensional.html
			float distanceLine;
			float tempb;				//just for return
			int tempx;
			int tempy;
			float extra;		//just for computing distance
			
			int i = 0;
			for( i = 0; i < len; ++i )
			{
				Obstacle currSpecificRect = ignoredList[i] as Obstacle;
				if( currSpecificRect != null && ( (int)currSpecificRect.collideWith & (int)p_actor.collideTypes ) > 0 )
				{
					foreach( RoundCollider roundCollide in currSpecificRect.roundColliders )
					{
						///////////////version circles u know...//////////
						tempx = (int)( currSpecificRect.x + roundCollide.decal.x );
						tempy = (int)( currSpecificRect.y + roundCollide.decal.y );
						float minDistanceToCollide = roundCollide.radius + p_actorRadius;
						
						
						// The cross product of the path with the centre offset, divided by the
						// path length, gives the perpendicular distance from the collider centre
						// to the infinite line through from and to.
						extra = (from.y - tempy) * toToFrom.x - (from.x - tempx) * toToFrom.y;
						distanceLine = extra / toToFrom.magnitude;
						if(distanceLine<0) distanceLine = -distanceLine;
						if(distanceLine < minDistanceToCollide )
						{
							// Projection parameter along the segment: between 0 and 1, the closest
							// point lies between the ends. Example: from (0,0) to (100,0) with a
							// collider at (50,10) of radius 20 gives distance 10 < 20 and t 0.5,
							// so the path is blocked.
							tempb = ((tempx - from.x) * toToFrom.x + (tempy - from.y) * toToFrom.y)/distToTo;
							if( tempb > 0 && tempb < 1)
							{
								collision = true;
							}
							else
							{	
								// Outside the segment, the path still counts as blocked if the
								// destination lies within twice the combined radius of the
								// collider centre; squared distances are compared.
								if( ( tempx - to.x )*( tempx - to.x )+( tempy - to.y )*(tempy-to.y) < minDistanceToCollide*2*(minDistanceToCollide*2))
								{
									collision = true;
								}
							}
						}
					}
				}
			}
			return !collision;
		}
	}
}
