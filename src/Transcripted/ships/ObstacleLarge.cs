/*
 * A large static obstacle whose only script is a single Wait. It is drawn with the obstacle
 * material, carries a halo child and three round colliders, and is tinted to the background border
 * colour.
 */
using System.Collections.Generic;
using Transcripted.scripting;
using ZentaLix.Display;
using UnityEngine;

namespace Transcripted.ships
{
	internal class ObstacleLarge : Obstacle
	{
		private MovieClip halo;
		
		public ObstacleLarge() 
		{
			List<Action<OpponentShip>> actions = new List<Action<OpponentShip>>();
			actions.Add(new Wait(300));
			
			ActionsCollection<OpponentShip> actionsCollection = new ActionsCollection<OpponentShip>(actions, ActionCollectionDoneType.NEVER);
			
			bubbleSmallNum = 0;
			bubbleMediumNum = 0;
			bubbleBigNum = 0;
			mainMaterial = AssetManager.instance.obstaclesMaterial;
			rimMaterial = null;
			initOpponent("obstacleSquare3", actionsCollection,"OBS_Large1",100);
			
			z = Main.blackDecorDepth;
			halo = new MovieClip();
			halo.init("OBS_Halo");
			halo.scaleX = halo.scaleY = 1.5f;
			clip.addChild(halo);
			halo.z = Main.dnaDepth;
			// One radius-150 circle at the centre plus two radius-80 circles at (-100, 30) and
			// (100, 30) make up a wide collision shape.
			roundColliders = new RoundCollider[3];
			roundColliders[0] = new RoundCollider(150,new Vector2(0, 0),clip.go.transform);
			roundColliders[1] = new RoundCollider(80,new Vector2(-100, 30),clip.go.transform);
			roundColliders[2] = new RoundCollider(80,new Vector2(100, 30),clip.go.transform);
			clip.scaleX = clip.scaleY = 1.5f;
			
			baseColor = Main.ROOT.bg.bgBorderColor;
			halo.color = Main.ROOT.bg.bgBorderColor;
		}
		
	}

}
