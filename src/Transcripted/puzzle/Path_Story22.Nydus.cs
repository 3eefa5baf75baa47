/*
 * Adds nydus visuals to a path: nydusInit creates two "mobNydusLeft" clips, appends them to the
 * root nydus list, and places them with the path's nydus3 and nydus4 position, rotation and scale
 * fields. nydusBleed spawns three grey half-transparent debris splashes around each of those two
 * positions, just above the nydus depth.
 */
using System;

using ZentaLix.Display;

using Transcripted.pickUps;
using Transcripted.levels;

namespace Transcripted.puzzle
{
	public partial class Path_Story22 : Path
	{
		public override void nydusInit(LevelManager p_levelManagerRef)
		{
			//nydus 3
			MovieClip nydus3 = new MovieClip();
			nydus3.init("mobNydusLeft");
			Main.ROOT.nydusList.append(nydus3);
			
			nydus3.x		= this.nydus3_x;
			nydus3.y		= this.nydus3_y;
			nydus3.z		= Main.NydusDepth;
			nydus3.rotation	= this.nydus3_r;
			// Uses one scale field for both axes, so the clip keeps its proportions.
			nydus3.scaleX	= nydus3.scaleY = this.nydus3_s;
			// END nydus 3
			
			//nydus 4
			MovieClip nydus4 = new MovieClip();
			nydus4.init("mobNydusLeft");
			Main.ROOT.nydusList.append(nydus4);
			
			nydus4.x		= this.nydus4_x;
			nydus4.y		= this.nydus4_y;
			nydus4.z		= Main.NydusDepth;
			nydus4.rotation	= this.nydus4_r;
			nydus4.scaleX	= nydus4.scaleY = this.nydus4_s;
			// END nydus 4
		}
		
		public override void nydusBleed()
		{
			int max		= 3;
			int i 		= 0;
			
			while(i < max)
			{
				Transcripted.fxs.FX debris	= Main.ROOT.levelManager.debrisPool.create();
				
				float _speed	= UnityEngine.Random.value * 10 + 1;
				// Values run from 0 to 10 here and from -10 to 0 at the second nydus, so the
				// debris of the two openings spins in opposite directions.
				float _rotSpeed	= 10 - UnityEngine.Random.value * 10;
				float _r	= UnityEngine.Random.value * 10;
				// Each splash starts within 10 units of the nydus on both axes.
				float _x	= nydus3_x + (10 - UnityEngine.Random.value * 20);
				float _y	= nydus3_y + (10 - UnityEngine.Random.value * 20);
				
				debris.init("FX_splashblob", _x, _y, _rotSpeed, _r, _speed, 1);
				debris.color	= new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
				// The small z offset puts the debris just above the nydus clips, which sit at
				// NydusDepth.
				debris.z	= Main.NydusDepth + 0.01f;
				
				i++;
			}
			
			i = 0;
			while(i < max)
			{

				Transcripted.fxs.FX debris = Main.ROOT.levelManager.debrisPool.create();
				
				float _speed	= UnityEngine.Random.value * 10 + 1;
				float _rotSpeed	= -10 + UnityEngine.Random.value * 10;
				float _r	= UnityEngine.Random.value * 10;
				float _x	= nydus4_x + (10 - UnityEngine.Random.value * 20);
				float _y	= nydus4_y + (10 - UnityEngine.Random.value * 20);
				
				debris.init("FX_splashblob", _x, _y, _rotSpeed, _r, _speed, 1);
				debris.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
				debris.z = Main.NydusDepth +0.01f;
				
				i++;
			}
		}
	}
}
