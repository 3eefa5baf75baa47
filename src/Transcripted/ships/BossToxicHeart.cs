/*
 * Boss obstacle with 8000 HP and one 80-unit round collider that flashes brighter when hit. A
 * damage hit that base.resolveDamages accepts sets the flash to 1, raising the material color from
 * 0.5 to 1.5 grey, and plays a squishy sound. Each update scales the flash by 0.75 until it falls
 * below 0.05 and snaps to 0.
 */
using Transcripted.bullets;
using UnityEngine;

namespace Transcripted.ships
{
	internal class BossToxicHeart : BossPrefabObstacle {
		private static readonly Color BASE_COLOR = new Color(0.5f, 0.5f, 0.5f, 1f);
		
		private bool didExplode;
		private float _flashValue;
		private Color _color = new Color(0.5f, 0.5f, 0.5f, 1f);
		private Material mat;
		public BossToxicHeart() : base("Prefabs/ToxicHeart") {
			main.name = "ToxicHeart";
			
			_HP = _maxHP = 8000f;
			roundColliders = new RoundCollider[] { new RoundCollider(80f, Vector2.zero, main.transform) };
			
			invulnerable = false;
			
			didExplode = false;
			
			_flashValue = 0.5f;
			// Uses the renderer's sharedMaterial, so color changes apply to every renderer sharing
			// that material.
			mat = main.transform.Find("ToxicHeartMesh").GetComponent<MeshRenderer>().sharedMaterial;
		}
		
		public override void update() {
			base.update();
			
			if (_flashValue > 0f) {
				// From 1 the fade takes 11 updates: 0.75^10 ≈ 0.056 still shows, 0.75^11 ≈ 0.042
				// snaps to 0.
				_flashValue *= 0.75f;
				if (_flashValue < 0.05f) {
					_flashValue = 0f;
				}
				_color = new Color(0.5f+_flashValue, 0.5f+_flashValue, 0.5f+_flashValue, 1f);
				mat.SetColor("_Color", _color);
			}
		}
		
		public override bool resolveDamages(Damage[] damages, float p_impactX, float p_impactY, bool onShield = false) 
		{
			bool re = base.resolveDamages(damages, p_impactX, p_impactY, onShield);
			if (re) {
				_flashValue = 1f;
				_color = new Color(0.5f+_flashValue, 0.5f+_flashValue, 0.5f+_flashValue, 1f);
				mat.SetColor("_Color", _color);
				Main.ROOT.soundManager.playSquishyImpact();
			}
			return re;
		}
		
		public override void explode() {
			if (didExplode) {
				return;
			}
			
			base.explode();
		}
	}
}
