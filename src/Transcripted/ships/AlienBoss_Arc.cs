/*
 * Drives one arc module of the alien boss: each update it feeds the shell material the level light
 * map and the camera's view rectangle in level-relative units, then spins the arc about z by
 * rotSpeed degrees.
 */
using System;
using System.Collections.Generic;

using ZentaLix.Display;
using ZentaLix.DataS;

using Transcripted.scripting;
using Transcripted.ships;

using UnityEngine;

namespace Transcripted.ships
{
	public class AlienBoss_Arc : BossPrefabModule
	{
		private Texture _lightMap;
		
		private Material shellMat;
		private float rotSpeed;
		
		
		
		public AlienBoss_Arc() : base("Prefabs/AlienBoss_Arc")
		{
			z = Main.dnaDepth - 1f;
			HP = 1.0f;
			rotSpeed = 0f;
			
			List<Transcripted.scripting.Action<PrefabEntity>> list = new List<Transcripted.scripting.Action<PrefabEntity>>();
			list.Add(new Wait_Prefab(3000));
			_actionsCollection = new ActionsCollection<PrefabEntity>(list, ActionCollectionDoneType.NEVER);
			_actionsCollection.init();
			
			// sharedMaterial is shared by every renderer using that material, so values set on it
			// apply to all of them.
			shellMat = main.transform.Find("BossAlien_Arc_Mesh").gameObject.GetComponent<Renderer>().sharedMaterial;
		}
		
		
		public override void update()
		{
			base.update();
			
			Transcripted.levels.LevelManager lm = Main.ROOT.levelManager;
			// Reassigns the texture only when the level manager's light map reference changes.
			if(_lightMap == null || _lightMap != lm.lightMap)
			{
				_lightMap = lm.lightMap;
				shellMat.SetTexture("_LightMap", _lightMap);
			}
			Rect r = Main.ROOT.camManager.viewBounds;
			// Example: a 2200×1800 level and view (100, 200, 800, 600) give (0.045, 0.778, 0.364,
			// 0.333); the y term is measured from the opposite edge of the level.
			Vector4 screenLevelSpace = new Vector4(r.x/lm.levelSize.x, (lm.levelSize.y - r.height + r.y) / lm.levelSize.y, r.width/lm.levelSize.x, r.height/lm.levelSize.y);
			shellMat.SetVector("_screenLevelSpace", screenLevelSpace);
			
			if(rotSpeed != 0f)
			{
				main.transform.Rotate(new Vector3(0f, 0f, rotSpeed));
			}
		}
		
		
		public void setRotSpeed(float p_value)
		{
			rotSpeed = p_value;
		}
		
		
		public override void destroy()
		{
			base.destroy();
			_lightMap = null;
			shellMat = null;
		}
	}
}
