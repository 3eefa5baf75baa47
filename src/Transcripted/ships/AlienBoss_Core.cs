/*
 * Drives the alien boss core prefab. Each update keeps its shell material's light map in step with
 * the level's and passes the current camera view to the shader as fractions of the level size.
 * setAttackPattern replaces the action list with a wait followed by a plasma shot tuned for a
 * threat level.
 */
using System.Collections.Generic;
using UnityEngine;
using Transcripted.scripting;
using Transcripted.config;
using Transcripted.levels;
using Transcripted.fxs;

namespace Transcripted.ships
{
	public class AlienBoss_Core : BossPrefabModule
	{
		private Texture _lightMap;
		private Material shellMat;
		
		public AlienBoss_Core() : base("Prefabs/AlienBoss_Core")
		{
			// Starts with 1 HP and the threat-0 pattern. The shell uses the sharedMaterial of the
			// child BossAlien_Core_Mesh, so texture and vector changes affect every renderer that
			// shares that material.
			z = Main.dnaDepth-1;
			HP = 1;
			setAttackPattern(0);
		
			shellMat = main.transform.Find("BossAlien_Core_Mesh").gameObject.GetComponent<Renderer>().sharedMaterial;
		}
		
		public override void update()
		{
			base.update();
			
			LevelManager l = Main.ROOT.levelManager;
			// Sets the texture again whenever the cached one is null or differs from the level's,
			// so a light map change reaches the shader.
			if(_lightMap == null || _lightMap != null && _lightMap != l.lightMap){
				_lightMap = l.lightMap;
				shellMat.SetTexture("_LightMap", _lightMap);
			}
			
			// diminish size of the light map
			Rect vr = Main.ROOT.camManager.viewBounds;
			// Example: a level of 1800x1800 and a view at (0, 0) sized 1600x900 give (0, 0.5,
			// 0.889, 0.5). The y term is measured from the level's far edge, which flips the
			// vertical axis.
			Vector4 lightVector = new Vector4(vr.x / l.levelSize.x,
												  (l.levelSize.y - vr.height + vr.y) / l.levelSize.y,
												   vr.width / l.levelSize.x,
												   vr.height / l.levelSize.y );
			shellMat.SetVector("_screenLevelSpace", lightVector);
		}
		
		public override void destroy()
		{
			base.destroy();
			_lightMap = null;
			shellMat = null;
		}
		
		public void setAttackPattern(int p_threatLevel)
		{
			// Waits run from 120 at level 0 to 40 at level 9, and shot values grow with threat.
			// Any level above 9 or below 0 uses the default pair.
			List<Action<PrefabEntity>> actions = new List<Action<PrefabEntity>>();
			
			switch(p_threatLevel)
			{
				case 0:
				actions.Add(new Wait_Prefab(120));
				actions.Add(new Shoot_AlienBoss(WeaponConfig.PLASMA4, 120, 30, 1, 0));
				break;
				
				case 1:
				actions.Add(new Wait_Prefab(100));
				actions.Add(new Shoot_AlienBoss(WeaponConfig.PLASMA4, 140, 28, 2, 12));
				break;
				
				case 2:
				actions.Add(new Wait_Prefab(110));
				actions.Add(new Shoot_AlienBoss(WeaponConfig.PLASMA4, 156, 26, 3, 8));
				break;
				
				case 3:
				actions.Add(new Wait_Prefab(100));
				actions.Add(new Shoot_AlienBoss(WeaponConfig.PLASMA4, 150, 25, 4, 8));
				break;
				
				case 4:
				actions.Add(new Wait_Prefab(90));
				actions.Add(new Shoot_AlienBoss(WeaponConfig.PLASMA4, 175, 25, 5, 6));
				break;
				
				case 5:
				actions.Add(new Wait_Prefab(80));
				actions.Add(new Shoot_AlienBoss(WeaponConfig.PLASMA4, 175, 25, 6, 5));
				break;
				
				case 6:
				actions.Add(new Wait_Prefab(70));
				actions.Add(new Shoot_AlienBoss(WeaponConfig.PLASMA4, 216, 24, 7, 4));
				break;
				
				case 7:
				actions.Add(new Wait_Prefab(60));
				actions.Add(new Shoot_AlienBoss(WeaponConfig.PLASMA4, 253, 23, 8, 4));
				break;
				
				case 8:
				actions.Add(new Wait_Prefab(50));
				actions.Add(new Shoot_AlienBoss(WeaponConfig.PLASMA4, 264, 22, 8, 4));
				break;
				
				case 9:
				actions.Add(new Wait_Prefab(40));
				actions.Add(new Shoot_AlienBoss(WeaponConfig.PLASMA4, 280, 20, 8, 4));
				break;
				
				default:
				actions.Add(new Wait_Prefab(30));
				actions.Add(new Shoot_AlienBoss(WeaponConfig.PLASMA4, 300, 20, 8, 4));
				break;
			}
			
			// The new collection replaces the previous one, so calling this again switches the
			// boss to the new pattern.
			_actionsCollection = new ActionsCollection<PrefabEntity>(actions, ActionCollectionDoneType.NEVER);
			_actionsCollection.init();
		}
	}
}
