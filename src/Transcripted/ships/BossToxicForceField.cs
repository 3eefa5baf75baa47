/*
 * A boss shield obstacle that toggles between blocking and passive collision setups. Enabling
 * activates the object, swaps in the "enable" masks and a single 120-radius collider, and plays a
 * sound. Disabling swaps masks, drops the colliders and fires a light wave, screen shake and
 * explosion. update animates alpha and scale toward whichever state is current. isEnabled is
 * derived only from the current collideWith mask.
 */
using System;

using UnityEngine;

using ZentaLix.DataS;
using ZentaLix.Display;


using Transcripted.levels;
using Transcripted.fxs;
using Transcripted.puzzle;
using Transcripted.ships;

namespace Transcripted.ships
{
	internal class BossToxicForceField : BossPrefabObstacle
	{
		private static readonly Color alphaZero = new Color(1, 1, 1, 0);
		
		private static readonly Color alphaOne = new Color(1, 1, 1, 1);
		
		private CollideType _collideWidthIfEnable = CollideType.BULLET | CollideType.RAY | CollideType.DNA_PROJECTILE;
		
		private CollideType _collideWidthIfDisabled;
		
		private CollideType _collideTypesIfEnable = CollideType.OPPONENT | CollideType.OBSTACLE | CollideType.BOSS | CollideType.HACKER;
		
		private CollideType _collideTypesIfDisabled = CollideType.OPPONENT | CollideType.OBSTACLE | CollideType.BOSS;
		
		private UnityEngine.Mesh mesh;
		
		private Material mat;
		
		private RoundCollider[] _collidersIfEnable;
		
		private float _alpha;
		
		
		/// <summary>
		/// Exact mask equality: any other collideWith value, set anywhere, reads as disabled.
		/// </summary>
		public bool isEnabled
		{
			get
			{
				return collideWith == _collideWidthIfEnable;
			}
		}
		
		public BossToxicForceField() : base("Prefabs/ToxicHeart_ForceField")
		{
			main.name = "ToxicHeart_ForceField";
			
			_HP = _maxHP = 5000;
			
			_collidersIfEnable = new RoundCollider[1];
			_collidersIfEnable[0] = new RoundCollider(120, Vector2.zero, main.transform);
			
			// Called before mesh and mat are fetched, so the shield-up sound also plays at
			// construction.
			enableForceField();
			
			
			mesh = main.transform.Find("ToxicHeart_forceField").gameObject.GetComponent<MeshFilter>().mesh;
			
			mat = main.transform.Find("ToxicHeart_forceField").gameObject.gameObject.renderer.sharedMaterial;
			
			Color[] colors = new Color[mesh.colors.Length];
			int i;
			for (i = 0; i < colors.Length; i ++)
			{
				// Each vertex gets a random red between 0 and 0.5 with no green or blue.
				colors[i] = new Color(UnityEngine.Random.value * 0.5f, 0, 0, 1);
			}
			
			mesh.colors = colors;
			
			// Starting at 1 means the enabled branch of update does nothing until the field has
			// been disabled once.
			_alpha = 1;
			
			mat.SetColor("_Color", new Color(0, 0, 0, _alpha));
			
		}
		
		public void enableForceField()
		{
			main.gameObject.SetActiveRecursively(true);
			
			collideWith = _collideWidthIfEnable;
			collideTypes = _collideTypesIfEnable;
			
			roundColliders = _collidersIfEnable;

			Main.ROOT.soundManager.playBoss4ShieldUp();
		}
		
		public void disableForceField()
		{
			FX_OneFrame fx = Main.ROOT.levelManager.fxOneFramePool.create();
			fx.init("MCE_lightWave", boss.x, boss.y, 1, 1, 20, 0, 0, 0, 0, 2, 2, 4, 0, 0, 1, 0);
			fx.z = Main.fxAdditiveDepth;
			fx.color = new Color(0.5f, 0.5f, 1);
			
			Main.ROOT.startScreenShake(5, 1, 1, 30);
			
			collideWith = _collideWidthIfDisabled;
			collideTypes = _collideTypesIfDisabled;
			
			roundColliders = null;
			
			FX_ExplosionWave fxExplode = Main.ROOT.levelManager.fxExplosionPool.create();
			fxExplode.init(boss.x, boss.y, 26);
		}
		
		public override void update()
		{
			base.update();
			
			if (isEnabled)
			{
				if (_alpha < 1)
				{
					// Alpha closes 20% of its gap to 1 each update (0 → 0.2 → 0.36). Above 0.095
					// the material switches to opaque white rather than black with alpha. Scale
					// shrinks from 1.7 toward 1; alpha 0.2 gives 1.56.
					_alpha += (1 - _alpha) * 0.2f;
					if (_alpha > 0.095f)
					{
						mat.SetColor("_Color", alphaOne);
					}
					else
					{
						mat.SetColor("_Color", new Color(0, 0, 0, _alpha));
					}
					
					float localScale = 1.7f - _alpha * 0.7f;
					main.transform.localScale = new Vector3(localScale, localScale, 0);
				}
			}
			else
			{
				if (_alpha > 0)
				{
					// Alpha falls by 20% each update. From 1 it drops below 0.07 after 12 updates
					// (0.8^12 ≈ 0.069), at which point the object is deactivated. Scale grows
					// toward 1.7.
					_alpha *= 0.8f;
					if (_alpha < 0.07f)
					{
						mat.SetColor("_Color", alphaZero);
						main.gameObject.SetActiveRecursively(false);
					}
					else
					{
						mat.SetColor("_Color", new Color(0, 0, 0, _alpha));
					}
					
					float localScale = 1 + (1  - _alpha) * 0.7f;
					main.transform.localScale = new Vector3(localScale, localScale, 0);
				}
			}
		}
		
		/// <summary>
		/// The dnaColor is not used. The owning boss is cast to Boss4 and asked to drop the field.
		/// </summary>
		public override void interceptCube(DNA_Color dnaColor)
		{
			(boss as Boss4).disableForceField();
			
			Main.ROOT.soundManager.playPowerDown();
		}
		
		public override void invulnerableSFX()
		{
			Main.ROOT.soundManager.playShieldImpact();
		}
		
	}
}
