/*
 * Places the two nydus openings of the Story12 path and makes them bleed. nydusInit builds a top
 * and a bottom clip from the same asset and adds both to Main.ROOT.nydusList. It takes their
 * position, rotation and scale from the nydusTop and nydusBottom values. nydusBleed then sprays
 * splash debris at those same two points.
 */
using System;
using UnityEngine;
using ZentaLix.Display;

using Transcripted.levels;
using Transcripted.puzzle;
using Transcripted.scripting;
using Transcripted.fxs;
using Transcripted.ships;
using Transcripted.pickUps;



namespace Transcripted.puzzle
{
	public partial class Path_Story12 : Path
	{
		public override void nydusInit(LevelManager p_levelManagerRef)
		{
			MovieClip topNydus = new MovieClip();
			topNydus.init("mobNydusLeft");
			Main.ROOT.nydusList.append(topNydus);
			topNydus.x =  nydusTopX;
			topNydus.y =  nydusTopY;
			topNydus.z =  Main.NydusDepth;
			topNydus.rotation = nydusTopR;
			topNydus.scaleX = topNydus.scaleY = nydusTopS;
		
			MovieClip bottomNydus = new MovieClip();
			bottomNydus.init("mobNydusLeft");
			Main.ROOT.nydusList.append(bottomNydus);
			bottomNydus.x =  nydusBottomX;
			bottomNydus.y =  nydusBottomY;
			bottomNydus.z =  Main.NydusDepth;
			bottomNydus.rotation = nydusBottomR;
			bottomNydus.scaleX = bottomNydus.scaleY = nydusBottomS;
		}
		
		
		public override void nydusBleed()
		{	
			int i;
			// Each call takes nb = 3 splashes per opening from the debris pool, jittered up to 5
			// units sideways. The fourth init argument is 5 to 25 at the top and -5 to -25 at the
			// bottom. Setting z after init places each splash .01 off the nydus depth.
			int nb = 3;
			
			// Haut
			for( i = 0; i < nb; i++)
			{
				FX splash = Main.ROOT.levelManager.debrisPool.create();
				float s = UnityEngine.Random.value * 10 + 1;
				float z = UnityEngine.Random.value * 10 - 9;
				float r = UnityEngine.Random.value * 20 + 5;
				float x = nydusTopX + 5 - UnityEngine.Random.value * 10;
				float y = nydusTopY;
				
				splash.init("FX_splashblob", x, y, z, r, s, 1);
				splash.color = new Color(.5f, .5f, .5f, .5f);
				splash.z = Main.NydusDepth + .01f; 
		
			}
			
			for( i = 0; i < nb; i++)
			{
				FX splash = Main.ROOT.levelManager.debrisPool.create();
				float s = UnityEngine.Random.value * 10 + 1;
				float z = UnityEngine.Random.value * 10 - 9;
				float r = -UnityEngine.Random.value * 20 - 5;
				float x = nydusBottomX + 5 - UnityEngine.Random.value * 10;
				float y = nydusBottomY;
				
				splash.init("FX_splashblob", x, y, z, r, s, 1);
				splash.color = new Color(.5f, .5f, .5f, .5f);
				splash.z = Main.NydusDepth + .01f; 
		
			}
			
		}
	
	}
}
