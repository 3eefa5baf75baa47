/*
 * A prefab part that rides along with a boss. Each update shifts its world position by how far the
 * boss moved since the previous update, and decal places it at an offset from the boss. setBoss
 * must run before update, decal or destroy, because all three read the boss.
 */
using Transcripted;
using Transcripted.bullets;
using UnityEngine;

namespace Transcripted.ships 
{
	public class BossPrefabModule : PrefabEntity, IBossPart 
	{
		
		protected Boss _boss;
		private float _lastBossX;
		private float _lastBossY;
		
		public Boss boss
		{
			get
			{
				return _boss;
			}
		}
		
		public Vector2 decal
		{
			set
			{
				main.transform.position = new Vector3(_boss.x + value.x,-_boss.y - value.y,main.transform.position.z);
			}
		}
		
		public BossPrefabModule(string p_prefabPath) : base(p_prefabPath)
		{
			collideTypes |= CollideType.BOSS;
			resis[DamageType.SNARE] = 1;
		}
		
		public virtual void setBoss(Boss p_boss)
		{
			_boss = p_boss;
			_lastBossX = _boss.x;
			_lastBossY = _boss.y;
			decal = Vector2.zero;
		}
		
		override public void update() 
		{
			base.update();
			
			// If the boss moves from x 200 to 205, the part moves 5 units along Unity x. The y
			// change is negated, as in every game-to-Unity conversion here.
			main.transform.position = new Vector3(main.transform.position.x + _boss.x - _lastBossX, main.transform.position.y - (_boss.y - _lastBossY), main.transform.position.z);
			
			_lastBossX = _boss.x; 
			_lastBossY = _boss.y;
		}
		
		override public void destroy()
		{
			_boss.prefabParts.Remove(this);
			Main.ROOT.levelManager.prefabHash.Remove(main);
			if (Main.ROOT.levelManager.prefabEntities.Contains(this)) Main.ROOT.levelManager.prefabEntities.Remove(this);
			
			base.destroy();
		}
	}

}
