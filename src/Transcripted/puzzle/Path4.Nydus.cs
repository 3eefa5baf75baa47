/*
 * Places the nydus graphics for this path and spawns splash debris from them. nydusInit puts three
 * clips at fixed points, and nydusBleed emits blobs from those same three points, so both methods
 * depend on the same nydusLeft1, nydusLeft2 and nydusNode coordinates.
 */
using UnityEngine;
using ZentaLix.Display;
using Transcripted.levels;
using Transcripted.gui;
using Transcripted.scripting;
using Transcripted.ships;
using Transcripted.bullets;
using Transcripted.fxs;

namespace Transcripted.puzzle
{
	public partial class Path4 : Path
	{
		/// <summary>
		/// Creates one clip per nydus point, all sharing Main.NydusDepth.
		/// </summary>
		public override void nydusInit( LevelManager p_levelManagerRef )
		{
			MovieClip clip;
			
			clip = new MovieClip();
			clip.init( "mobNydusLeft" );
			Main.ROOT.nydusList.append( clip );
			clip.x = nydusLeft1X;
			clip.y = nydusLeft1Y;
			clip.z = Main.NydusDepth;
			
			clip = new MovieClip();
			clip.init( "mobNydusLeft" );
			Main.ROOT.nydusList.append( clip );
			clip.x = nydusLeft2X;
			clip.y = nydusLeft2Y;
			clip.z = Main.NydusDepth;
			
			clip = new MovieClip();
			clip.init( "mobNydusNode" );
			Main.ROOT.nydusList.append( clip );
			clip.x = nydusNodeX;
			clip.y = nydusNodeY;
			clip.z = Main.NydusDepth;
		}
		
		public override void nydusBleed()
		{
			int nb = 3;
			int c;
			FX pFX;
			float spd;
			float scale;
			float angle;
			float X;
			float Y;
			
			// Three pooled blobs per point: speed 1 to 11, scale 5 to 25, angle -5 to 5, starting
			// at a y offset of +65 to +85.
			for ( c=0; c<nb; c++ )
			{
				pFX = Main.ROOT.levelManager.debrisPool.create();
				spd		= Random.value*10f +  1f;
				scale 	= Random.value*20f + 5f;
				angle	= 5f - Random.value*10f;
				X		= nydusLeft1X;
				Y		= nydusLeft1Y + 85f - Random.value*20f;
				pFX.init( "FX_splashblob", X, Y, scale, angle, spd, 1f );
				pFX.color = new Color( 0.5f, 0.5f, 0.5f, 0.5f );
				// Offset by 0.01 so the blobs sit at a different z from the clips.
				pFX.z = Main.NydusDepth + 0.01f;
			}
			
			for ( c=0; c<nb; c++ )
			{
				pFX = Main.ROOT.levelManager.debrisPool.create();
				spd		= Random.value*10f +  1f;
				scale 	= Random.value*20f + 5f;
				angle	= 5f - Random.value*10f;
				X		= nydusLeft2X;
				// Same as the first loop, but the y offset band is +60 to +80.
				Y		= nydusLeft2Y + 80f - Random.value*20f;
				pFX.init( "FX_splashblob", X, Y, scale, angle, spd, 1f );
				pFX.color = new Color( 0.5f, 0.5f, 0.5f, 0.5f );
				pFX.z = Main.NydusDepth + 0.01f;
			}
			
			for ( c=0; c<nb; c++ )
			{
				pFX = Main.ROOT.levelManager.debrisPool.create();
				spd		= Random.value*10f +  1f;
				// At the node, the blobs start exactly on its point, with scale and angle each
				// between -1 and 1.
				scale 	= Random.value*2f - 1f;
				angle	= Random.value*2f - 1f;
				X		= nydusNodeX;
				Y		= nydusNodeY;
				pFX.init( "FX_splashblob", X, Y, scale, angle, spd, 1f );
				pFX.color = new Color( 0.5f, 0.5f, 0.5f, 0.5f );
				pFX.z = Main.NydusDepth + 0.01f;
			}
		}
	}
}
