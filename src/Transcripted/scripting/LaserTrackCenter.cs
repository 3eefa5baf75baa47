/*
 * Makes an opponent ship fire a pooled laser ray while its clip is active. On the first active
 * frame with no ray, it saves the ship's invulnerability once and makes it invulnerable. It then
 * takes a ray from opponentRayPool, configured from the rayConfSet, duration and ignore lists. On
 * later frames the ray is re-aimed, shot with the cooldown whenever ready, and the ship stays
 * invulnerable only while the ray is collidable. When the clip is inactive, the action finishes
 * directly or after the optional actionOOR completes. In both cases it restores the saved
 * invulnerability, and a depop ship drops the ray and finishes.
 */
using System.Collections.Generic;
using ZentaLix.DataS;
using Transcripted.bullets;
using Transcripted.config;
using Transcripted.ships;
using UnityEngine;

namespace Transcripted.scripting
{
	internal class LaserTrackCenter : Action<OpponentShip> {
		
		private OpponentLaserRay ray;
		private float angle;
		private Action<OpponentShip> actionOOR;
		private rayConfSet _rayConfSet;
		/// <summary>
		/// Ship's invulnerability captured before the first ray; written back whenever the ray is
		/// not collidable and when the action finishes.
		/// </summary>
		private bool _isInvulnerable;
		/// <summary>
		/// Ensures the capture happens only once per init, so the forced invulnerable state is
		/// never saved as the original.
		/// </summary>
		private bool _isInit;
 		
		
		private int _cooldown;
		private int _duration;
		
		private List<BaseShip> _ignoredships;
		private List<PrefabEntity> _ignoredPrefabs;
		
		public LaserTrackCenter(rayConfSet p_rayConfSet, int p_duration = 60, int p_coolDown = 150, Action<OpponentShip> p_actionOOR = null, List<BaseEntity> p_ignoredEntities = null) : base("LASER_TRACK_CENTER") {
			
			_rayConfSet = p_rayConfSet;
			
			// Ignored entities are split by runtime type into ships and prefabs; entries that are
			// neither are dropped, and with no list both stay null.
			if (p_ignoredEntities != null) {
				_ignoredships = new List<BaseShip>(); 
				_ignoredPrefabs = new List<PrefabEntity>(); 
				foreach(BaseEntity e in p_ignoredEntities) {
					if (e as BaseShip != null) {
						_ignoredships.Add(e as BaseShip);
					} else if (e as PrefabEntity != null) {
						_ignoredPrefabs.Add(e as PrefabEntity);
					}
				}
			}
			
			actionOOR = p_actionOOR;
			
			_duration = p_duration;
			_cooldown = p_coolDown;
		}
		
		public override void Do(OpponentShip p_opponent) {
			if (p_opponent.isDepop) {
				ray = null;
				done = true;
				return;
			}
			base.Do(p_opponent);
			
			if (ray != null) {
				// Angle from the ship to the point at half the inner level height on both axes,
				// recomputed each frame.
				float lastAngle = Mathf.Atan2(Main.ROOT.levelManager.innerLevelSize.y * 0.5f - p_opponent.y, Main.ROOT.levelManager.innerLevelSize.y * 0.5f - p_opponent.x);
				angle = lastAngle;
				if (ray.isReadyToShoot) {
					ray.shoot(_cooldown);
				}
				ray.angle = angle;
				
				if (!ray.collidable) {
					p_opponent.invulnerable = _isInvulnerable;
				} else {
					p_opponent.invulnerable = true;
				}
			}
			
			if (p_opponent.clip.go.active) {
				if (ray == null) {
					if (!_isInit) {
						_isInvulnerable = p_opponent.invulnerable;
						_isInit = true;
						p_opponent.invulnerable = true;
					}
					
					Pool<OpponentLaserRay> aRayPool = Main.ROOT.levelManager.opponentRayPool;
					ray = aRayPool.create() ;
					float angleCos = Mathf.Acos(angle);
					float angleSin = Mathf.Asin(angle);
					ray.init(p_opponent.rayCollideWith, p_opponent, angleCos, angleSin, _rayConfSet.raySkin, _rayConfSet.damages, _rayConfSet.width, _duration, new List<string> { "FX_aimingBeam1", "FX_aimingBeam2" });
					
					// Each ignore list is assigned to the ray only when it holds at least one
					// entry.
					if(_ignoredPrefabs != null && _ignoredPrefabs.Count > 0){
						ray.ignoredPrefabs = _ignoredPrefabs;
					}
					if (_ignoredships != null && _ignoredships.Count > 0) {
						ray.ignoredShips = _ignoredships;
					}
				}
			}else {
				if (actionOOR == null) {
					p_opponent.invulnerable = _isInvulnerable;
					done = true;
				}else {
					actionOOR.Do(p_opponent);
					if (actionOOR.isDone) {
						p_opponent.invulnerable = _isInvulnerable;
						done = true;
					}
				}
			}
		}
		
		/// <summary>
		/// Resets the capture flag and the out-of-range action so a rerun records the ship's
		/// invulnerability afresh.
		/// </summary>
		public override void init() {
			base.init();
			if(actionOOR != null){
				actionOOR.init();
			}
			_isInit = false;
		}
	}
}
