/*
 * Builds a square obstacle opponent with a never-ending wait script, no bubbles and one 120-unit
 * round collider. A halo clip is added as a child at dnaDepth and scaled by 2, while the body is
 * scaled by 1.35. The obstacle's base color and the halo are both tinted with the background
 * border color.
 */
using System.Collections.Generic;
using Transcripted.scripting;
using UnityEngine;
using MovieClip = ZentaLix.Display.MovieClip;

namespace Transcripted.ships
{
	internal class ObstacleSquare1 : Obstacle {
		private MovieClip halo;

		public ObstacleSquare1() {
			List<Action<OpponentShip>> actions = new List<Action<OpponentShip>> { new Wait(300) };
			ActionsCollection<OpponentShip> machine = new ActionsCollection<OpponentShip>(actions, ActionCollectionDoneType.NEVER);
			
			bubbleSmallNum = 0;
			bubbleMediumNum = 0;
			bubbleBigNum = 0;
			
			mainMaterial = AssetManager.instance.obstaclesMaterial;
			rimMaterial = null;
			
			initOpponent("obstacleSquare1", machine, "OBS_Square1", 100);
			z = Main.blackDecorDepth;
			
			halo = new MovieClip();
			halo.init("OBS_Halo");
			halo.scaleX = 2f;
			halo.scaleY = 2f;
			clip.addChild(halo);
			halo.z = Main.dnaDepth;
			
			
			roundColliders = new RoundCollider[] { new RoundCollider(120f, Vector2.zero, clip.go.transform) };
			
			clip.scaleX = 1.35f;
			clip.scaleY = 1.35f;
			
			baseColor = Main.ROOT.bg.bgBorderColor;
			halo.color = Main.ROOT.bg.bgBorderColor;
		}
	}
}
