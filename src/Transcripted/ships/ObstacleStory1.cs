/*
 * Sets up a nearly invisible obstacle with one large offset round collider, no bubbles, the shared
 * obstacle material and no rim, scripted only to wait.
 */
using UnityEngine;
using ZentaLix.Display;
using System.Collections.Generic;
using Transcripted.scripting;
using Transcripted.fxs;
using Transcripted.bullets;

namespace Transcripted.ships
{
	class ObstacleStory1 : Obstacle	{
		public ObstacleStory1() : base(){
			
			
			List<Action<OpponentShip>> script1 = new List<Action<OpponentShip>>();
			script1.Add(new Wait(3000));
			
			// Built with the default NEVER done type, so the wait loops and the collection never
			// reports done.
			ActionsCollection<OpponentShip> actions1 = new ActionsCollection<OpponentShip>(script1);
			
			bubbleSmallNum = 0;
			bubbleMediumNum = 0;
			bubbleBigNum = 0;
			mainMaterial = AssetManager.instance.obstaclesMaterial;
			rimMaterial = null;
			initOpponent("obstacle_story1", actions1, "OBS_Square1", 120);
			roundColliders = new RoundCollider[1];
			roundColliders[0] = new RoundCollider(350, new Vector2(-2.5f,-69), clip.go.transform);
			clip.alpha = 0.01f;
		
		}
	}
}
