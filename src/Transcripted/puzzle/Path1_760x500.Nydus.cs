using ZentaLix.Display;
using Transcripted.fxs;
using Transcripted.levels;
using UnityEngine;

namespace Transcripted.puzzle
{
	public partial class Path1_760x500 : Path
	{
		/// <summary>
		/// Places two mouths, each appended to Main.ROOT.nydusList. The second reuses the left clip
		/// at x 765, turned 180 degrees to face the other way.
		/// </summary>
		override public void nydusInit(LevelManager p_levelManagerRef)
		{
			MovieClip mov = new MovieClip();
			mov.init("mobNydusLeft");
			Main.ROOT.nydusList.append(mov);
			mov.x=-5;
			mov.y=50;
			mov.z=Main.NydusDepth;
			
			MovieClip nydusMov = new MovieClip();
			nydusMov.init("mobNydusLeft");
			Main.ROOT.nydusList.append(nydusMov);
			nydusMov.x=765;
			nydusMov.y=510;
			nydusMov.z=Main.NydusDepth;
			nydusMov.rotation=180;
		}
		
		/// <summary>
		/// Sprays three blobs per mouth. Right-mouth blobs take an aim in -25..-5, mirroring the
		/// 5..25 used on the left.
		/// </summary>
		override public void nydusBleed()
		{
			int i=0;
			int NUM=3;
			
			FX fx;
			float speed;
			float aim;
			float amp;
			float x;
			float y;
			
			//top left.
			for(i=0;i<NUM;i++)
			{
				fx=Main.ROOT.levelManager.debrisPool.create();
				speed=Random.value*10f+1;
				aim=Random.value*20f+5;
				amp=5-Random.value*10;
				x=40;
				y=130-Random.value*20;
				fx.init("FX_splashblob",x,y,aim,amp,speed,1);
				fx.color=new Color(0.5f,0.5f,0.5f,0.5f);
				fx.z=Main.NydusDepth+0.01f;
			}
			
			
			//bot right.
			for(i=0;i<NUM;i++)
			{
				fx=Main.ROOT.levelManager.debrisPool.create();
				speed=Random.value*10f+1;
				aim=-Random.value*20-5;
				amp=5-Random.value*10f;
				x=765;
				y=455-Random.value*20;
				fx.init("FX_splashblob",x,y,aim,amp,speed,1);
				fx.color=new Color(0.5f,0.5f,0.5f,0.5f);
				fx.z=Main.NydusDepth+0.01f;
			}
		}
	}
}
