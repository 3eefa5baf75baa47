/*
 * Keeps a boss part moving with its boss. Each update adds the change in position since the last
 * update, taken from an assigned transform slot or else from the boss itself, so the part's own
 * movement from base.update is kept. Slot positions are read with y negated.
 */
using UnityEngine;
using Transcripted.bullets;
using Transcripted.fxs;
using ZentaLix.Display;

namespace Transcripted.ships
{
	public class BossModule : OpponentShip, IBossPart
	{
		public Boss boss;

		private float _lastBossX;
		private float _lastBossY;
		
		private Transform _moduleSlot;
		private float _lastModuleSlotX;
		private float _lastModuleSlotY;
		public Transform moduleSlot
		{
			get { return(_moduleSlot); }
			// Setting a slot snaps the module onto it and stores that position as the baseline for
			// later deltas.
			set 
			{ 
				_moduleSlot = value;
				_lastModuleSlotX = _moduleSlot.position.x;
				_lastModuleSlotY = -_moduleSlot.position.y;
				this.x = _lastModuleSlotX;
				this.y = _lastModuleSlotY;
			}
		}
		
		public BossModule() : base(null)
    	{
			// The part collides as a boss and takes hits from DNA projectiles; the snare
			// resistance is set to 1.0.
			collideTypes |= CollideType.BOSS;
			collideWith |= CollideType.DNA_PROJECTILE;
			baseCollideWith = collideWith;
			rimMaterial = AssetManager.instance.rimOpaqueMaterial;
			resis[DamageType.SNARE] = 1.0f;
		}

		public virtual void setBoss(Boss p_boss)
		{
			boss = p_boss;
			this._lastBossX = boss.x;
			this._lastBossY = boss.y;
		}
		
		public override void update()
		{
			base.update();
			
			if (_moduleSlot != null)
			{
				this.x += _moduleSlot.position.x - _lastModuleSlotX;
				this.y += -_moduleSlot.position.y - _lastModuleSlotY;
				this._lastModuleSlotX = _moduleSlot.position.x;
				this._lastModuleSlotY = -_moduleSlot.position.y;
			}
			else
			{
				this.x += boss.x - _lastBossX;
				this.y += boss.y - _lastBossY;
				this._lastBossX = boss.x;
				this._lastBossY = boss.y;
			}
		}
	}
}
