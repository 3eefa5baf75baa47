using System.Collections.Generic;
using UnityEngine;
using ZentaLix.DataS;
using ZentaLix.Display;
using Transcripted.ships;

namespace Transcripted.bullets
{
	/// <summary>
	/// A straight beam anchored on its shooter. It points along angle (radians, game axes), reaches
	/// rayMaxLength (the level diagonal) and is cut short at the first obstacle it meets, unless
	/// that obstacle is in its ignore lists. Its clips sit in container, which stands on the
	/// origin and turns with the beam.
	/// </summary>
	public class BaseRay<T> : INodeListable<T> where T : BaseRay<T>, new()
	{
		public MovieClip container;
		protected List<MovieClip> clips;

		public BaseEntity shooter;
		public CollideType collideWith;
		public Damage[] damage;
		public bool collidable;

		public float angle;
		public float rayLength;
		public float rayMaxLength;
		public float farX;
		public float farY;
		public Vector2 impactPoint;

		public List<BaseShip> ignoredShips;
		public List<PrefabEntity> ignoredPrefabs;

		protected float _x;
		protected float _y;
		public float x {
			get { return _x; }
		}
		public float y {
			get { return _y; }
		}

		public virtual T prev { get; set; }
		public virtual T next { get; set; }
		public virtual TList<T> parentList { get; set; }

		public BaseRay()
		{
			container = new MovieClip();
			container.go.name = "ray";
			container.go.active = false;
			clips = new List<MovieClip>();
		}

		/// <summary>
		/// p_targetX and p_targetY give the direction from the shooter; only their angle is kept.
		/// </summary>
		public virtual void init(CollideType p_collideWith, BaseEntity p_shooter, float p_targetX, float p_targetY, Damage[] p_damage)
		{
			collideWith = p_collideWith;
			shooter = p_shooter;
			damage = p_damage;
			angle = Mathf.Atan2(p_targetY, p_targetX);
			Vector2 levelSize = Main.ROOT.levelManager.levelSize;
			rayMaxLength = Mathf.Sqrt(levelSize.x * levelSize.x + levelSize.y * levelSize.y);
			collidable = true;
			container.z = Main.fxAdditiveDepth;
			updatePosition();
		}

		public virtual void update()
		{
			updatePosition();
			updateRayLength();
			impactPoint = new Vector2(_x + Mathf.Cos(angle) * rayLength, _y + Mathf.Sin(angle) * rayLength);
			updateRayRendering();
		}

		private void updatePosition()
		{
			_x = shooter.x;
			_y = shooter.y;
			farX = _x + Mathf.Cos(angle) * rayMaxLength;
			farY = _y + Mathf.Sin(angle) * rayMaxLength;
		}

		/// <summary>
		/// Obstacles count only when the ray collides with OBSTACLE and they take rays, the same
		/// tests the level manager makes for bullets.
		/// </summary>
		protected virtual void updateRayLength()
		{
			rayLength = rayMaxLength;
			if ((collideWith & CollideType.OBSTACLE) == 0) return;

			foreach (OpponentShip obstacle in Main.ROOT.levelManager.obstacles)
			{
				if ((collideWith & obstacle.collideTypes) == 0 || (obstacle.collideWith & CollideType.RAY) != CollideType.RAY) continue;
				if (ignoredShips != null && ignoredShips.Contains(obstacle)) continue;
				foreach (RoundCollider collider in obstacle.roundColliders)
				{
					cutAt(obstacle.x + collider.decal.x, obstacle.y + collider.decal.y, collider.radius);
				}
			}
			foreach (PrefabEntity prefab in Main.ROOT.levelManager.prefabObstacles)
			{
				if (prefab.roundColliders == null) continue;
				if ((collideWith & prefab.collideTypes) == 0 || (prefab.collideWith & CollideType.RAY) != CollideType.RAY) continue;
				if (ignoredPrefabs != null && ignoredPrefabs.Contains(prefab)) continue;
				// Boss prefab colliders are relative to the boss.
				BossPrefabObstacle bossPrefab = prefab as BossPrefabObstacle;
				float px = bossPrefab != null ? bossPrefab.x + bossPrefab.boss.x : prefab.x;
				float py = bossPrefab != null ? bossPrefab.y + bossPrefab.boss.y : prefab.y;
				foreach (RoundCollider collider in prefab.roundColliders)
				{
					cutAt(px + collider.decal.x, py + collider.decal.y, collider.radius);
				}
			}
		}

		/// <summary>
		/// Shortens the ray to where it enters the circle, if that is nearer; a ray starting
		/// inside the circle gets a length of 0.
		/// </summary>
		private void cutAt(float p_cx, float p_cy, float p_radius)
		{
			float dx = p_cx - _x;
			float dy = p_cy - _y;
			float along = dx * Mathf.Cos(angle) + dy * Mathf.Sin(angle);
			float side2 = dx * dx + dy * dy - along * along;
			if (side2 >= p_radius * p_radius) return;
			float half = Mathf.Sqrt(p_radius * p_radius - side2);
			// The whole circle lies behind the origin.
			if (along + half < 0) return;
			float entry = Mathf.Max(along - half, 0);
			if (entry < rayLength) rayLength = entry;
		}

		protected virtual void updateRayRendering()
		{
			container.setPosition(_x, _y);
			container.rotation = -angle * 180 / Mathf.PI;
		}

		/// <summary>
		/// The clips go back to the shared clip pool; a reused ray makes new ones.
		/// </summary>
		public virtual void clear()
		{
			foreach (MovieClip clip in clips)
			{
				Main.ROOT.mcPool.dispose(clip);
			}
			clips.Clear();
			container.go.SetActiveRecursively(false);
			collidable = false;
			shooter = null;
			damage = null;
			ignoredShips = null;
			ignoredPrefabs = null;
		}

		public virtual void destroy()
		{
			clear();
			container.trueDestroy();
		}
	}
}
