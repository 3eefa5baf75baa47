/*
 * Sets up a test obstacle: a blob clip scaled four times, a centred round collider of radius 120,
 * ten small and two medium bubbles, and a script that only waits and loops without end under the
 * default done type.
 */
using UnityEngine;
using ZentaLix.Display;
using System.Collections.Generic;
using Transcripted.scripting;
using Transcripted.fxs;
using Transcripted.bullets;

namespace Transcripted.ships
{
	public class ObstacleTest : Obstacle	{
		
		public ObstacleTest() : base(){
			
			
			List<Action<OpponentShip>> script1 = new List<Action<OpponentShip>>();
			script1.Add(new Wait(300));
			
			ActionsCollection<OpponentShip> actions1 = new ActionsCollection<OpponentShip>(script1);
			
			bubbleSmallNum = 10;
			bubbleMediumNum = 2;
			bubbleBigNum = 0;
			
			initOpponent("bigBlobObstacle", actions1, "mobRoundBlob", 120);
			
			clip.scaleX = 4;
			clip.scaleY = 4;
			
			roundColliders = new RoundCollider[1];
			roundColliders[0] = new RoundCollider(120, Vector2.zero, clip.go.transform);
		}
	}
}
