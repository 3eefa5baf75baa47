/*
 * A boss part that also counts as an obstacle, collides with ghost types, starts invulnerable and
 * explodes at most once. Its destroy removes it from the level's obstacle list before the module
 * cleanup runs.
 */
using Transcripted;

namespace Transcripted.ships {
	class BossPrefabObstacle : BossPrefabModule
	{
		public bool didExplode;
		
		public BossPrefabObstacle(string p_prefabPath) : base(p_prefabPath)
		{
			collideTypes |= CollideType.OBSTACLE;
			collideWith |= CollideType.GHOST;
			invulnerable = true;
			didExplode = false;
		}
		
		override public void destroy()
		{
			if(Main.ROOT.levelManager.prefabObstacles.Contains(this))
				Main.ROOT.levelManager.prefabObstacles.Remove(this);
			
			base.destroy();
		}
		
		override public void explode() 
		{
			if(didExplode) return;
			
			didExplode = true;
			base.explode();
			UnityEngine.Debug.Log("BossPrefabObstacle explosion must be scripted !!!");
		}
		
		public virtual void invulnerableSFX()
		{
			
		}
	}
}
