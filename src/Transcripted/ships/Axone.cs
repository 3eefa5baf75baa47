/*
 * Shows a level entity whose material receives the level light map and the camera view in
 * level-relative terms on each update. A flare clip follows its position and rotation and can be
 * switched on or off.
 */
using UnityEngine;

using ZentaLix.Display;

using Transcripted;
using Transcripted.levels;

using Transcripted.bullets;

namespace Transcripted.ships
{
	public class Axone : PrefabEntity
	{
		private Material axoneMat;
		
		private MovieClip flareClip;

		
		private Texture _lightMap;
		
		public override float x
		{
			get {return _x;}
			set{		
				// Game y grows downward, so it is negated for the Unity transform, while the flare
				// gets the unnegated value.
				main.transform.localPosition = new Vector3(value, -_y, _z);
				_x = value;
				
				flareClip.x = x;
			}
		}
		
		public override float y
		{
			get {return _y;}
			set{		
				main.transform.localPosition = new Vector3(_x, -value, _z);
				_y = value;
				
				flareClip.y = y;
			}
		}
		
		public override float z
		{
			get {return _z;}
			set{		
				main.transform.localPosition = new Vector3(_x, -_y, value);
				_z = value;
			}
		}
		
		public Axone():base("Prefabs/Axone")
		{
			axoneMat = Resources.Load("Materials/Axone_Mat") as Material;
			
			z = Main.dnaDepth+1;
			
			flareClip = new MovieClip();
			flareClip.init("flares_portalLight");
			flareClip.setPosition(x,y);
			flareClip.z = z+0.01f;
			flareClip.go.active = true;
			flareClip.scaleX = 2;
			flareClip.scaleY = 4;
			flareClip.alpha = 0;
			HP = 1;
		}
		

		public void setRotation(float p_angle)
		{
			main.transform.Rotate(new Vector3(0,0,p_angle), Space.World);
			flareClip.rotation = p_angle;
			
		}
		
		public void open()
		{

		}
		
		public override void update()
		{
			base.update();
			
			LevelManager lv = Main.ROOT.levelManager;
			
			// Assigns the texture only when the level's light map reference changes.
			if(_lightMap == null || _lightMap != lv.lightMap)
			{
				_lightMap = lv.lightMap;
				axoneMat.SetTexture("_LightMap",_lightMap);
			}
			
			Rect viewBounds = Main.ROOT.camManager.viewBounds;
			
			// Normalises the view rectangle by level size. For example, a 2000×1000 level and a
			// view at x 500, y 200, sized 800×600, give (0.25, (1000-600+200)/1000 = 0.6, 0.4,
			// 0.6).
			Vector4 screenLevelSpace = new Vector4(viewBounds.x/lv.levelSize.x, (lv.levelSize.y-viewBounds.height+viewBounds.y)/lv.levelSize.y, 
			                                       viewBounds.width/lv.levelSize.x,viewBounds.height/lv.levelSize.y);
			
			axoneMat.SetVector("_screenLevelSpace", screenLevelSpace);

		}
		
		public override void destroy()
		{
			base.destroy();
			flareClip.destroy();
			axoneMat = null;
			_lightMap = null;
		}
		
		/// <summary>
		/// Shows the flare at half opacity or hides it by setting alpha to zero.
		/// </summary>
		public void setLight(bool p_value)
		{
			if(p_value)
			{
				flareClip.alpha = 0.5f;
			}
			else
			{
				flareClip.alpha = 0;
			}
		
		}
		
		

	}
}
