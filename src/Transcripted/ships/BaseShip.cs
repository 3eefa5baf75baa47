/*
 * Moves a ship by integrating vx and vy each update, and mirrors its position, scale and rotation
 * onto a display clip. update first pushes single-collider, non-obstacle ships out of obstacle
 * colliders. It then applies velocity within the level bounds, which are a circle for round levels
 * and a padded rectangle otherwise, and finally decays velocity by decelerationFactor. inertiaStop
 * records whether an obstacle or an edge stopped the ship during that frame.
 */
using ZentaLix.Display;

using Transcripted.fxs;
using Transcripted.levels;

namespace Transcripted.ships
{
	public class BaseShip : BaseEntity
	{
		/// <summary>
		/// Reset to false at the start of each update and set to true when an obstacle or a level
		/// edge blocks movement.
		/// </summary>
		public bool inertiaStop;

		public MovieClip clip;
		
		public float vx;
		public float vy;
		public float acceleration;
		public float decelerationFactor;
		public bool canLeaveLevel;

		protected float _rotation;
		protected float _x;
		protected float _y;
		protected float _z;

		////////////////////////////////////////////
		public override float x
		{
			get {
				return _x;
			}

			// Each position write goes through to the clip so the display follows the logical
			// position.
			set {
				_x = value;
				clip.x = value;
			}
		}
	
		public override float y
		{
			get {
				return _y;
			}
			
			set {
				_y = value;
				clip.y = value;
			}
		}
		
		public override float z
		{
			get {
				return _z;
			}
			
			set {
				_z = value;
				clip.z = value;
			}
		}

		////////////////////////////////////////////
		public override void setPosition(float p_x, float p_y)
		{
			// Writes the backing fields and moves the clip with a single call instead of two
			// separate setter writes.
			_x = p_x;
			_y = p_y;
			clip.setPosition(_x, _y);
		}
		
		public float scale
		{
			// Each collider offset is rebuilt by transforming baseDecal through the collider's
			// transform and removing the translation, with y negated. The radius is truncated to
			// int: a base of 40 at scale 1.5 gives 60.
			set {
				clip.scaleX = value;
				clip.scaleY = value;
				RoundCollider rc;
				for (int i = 0; i < roundColliders.Length; i++) {
					rc = roundColliders[i];
					UnityEngine.Vector3 v = rc.transform.TransformPoint(rc.baseDecal);
					v.x -= rc.transform.position.x;
					v.y -= rc.transform.position.y;
					rc.decal = new UnityEngine.Vector2(v.x, -v.y);
					rc.radius = (int)(rc.baseRadius * value);
				}
			}
		}
		
		public float rotation
		{
			get {
				return _rotation;
			}
			
			set {
				_rotation = value;
				clip.rotation = value;
				RoundCollider rc;
				for (int i = 0; i < roundColliders.Length; i++) {
					rc = roundColliders[i];
					// Offsets are rebuilt through the clip's transform, so they turn with the
					// displayed rotation.
					UnityEngine.Vector3 v = clip.go.transform.TransformPoint(rc.baseDecal);
					v.x -= clip.go.transform.position.x;
					v.y -= clip.go.transform.position.y;
					rc.decal = new UnityEngine.Vector2(v.x, -v.y);
				}
			}
		}

		public BaseShip()
		{
			clip = new MovieClip();
			// The backing fields are read from the new clip so that logic and display start at the
			// same position.
			_x = clip.x;
			_y = clip.y;
			_z = clip.z;
			vx = 0;
			vy = 0;
			canLeaveLevel = false;
		}

		public virtual void init()
		{

		}

		public override void update()
		{
			inertiaStop = false;
			LevelManager level = Main.ROOT.levelManager;
			
			// Only ships that are not obstacles and have exactly one collider get pushed; the rest
			// pass through obstacles.
			if(!(this is Obstacle) && roundColliders.Length == 1) {
				RoundCollider self = roundColliders[0];

				int rcX, rcY;
				int i;
				int count = level.obstacles.Count;
				for (i = count - 1; i > -1; i--) {
					Obstacle obstacle = level.obstacles[i] as Obstacle;
					if (obstacle != null) {
						foreach(RoundCollider rc in obstacle.roundColliders) {
							#region collision check
							rcX = (int)(obstacle.x + rc.decal.x);
							rcY = (int)(obstacle.y + rc.decal.y);

							UnityEngine.Vector2 vector = new UnityEngine.Vector2(x + vx - rcX, y + vy - rcY);
							// The test uses the next position (x + vx). A multi-collider obstacle
							// stops the ship. A single collider pushes the ship out along the line
							// between centers to a distance of the sum of the radii plus one,
							// which is 71 for radii 40 and 30, and cuts its speed to 80%.
							if(vector.sqrMagnitude < (self.radius + rc.radius) * (self.radius + rc.radius)) {
								if (obstacle.roundColliders.Length > 1) {
									vx = 0;
									vy = 0;
								}else{
									vector = vector.normalized * (self.radius + rc.radius + 1); //magic number
									x = vector.x + rcX;
									y = vector.y + rcY;
									vx *= 0.8f;
									vy *= 0.8f;
								}
								inertiaStop = true;
							}
							#endregion
						}
					}
				}
			}
			if (Main.ROOT.levelManager is LevelRound) {
				LevelRound levelRound = Main.ROOT.levelManager as LevelRound;
				UnityEngine.Vector2 outpos = new UnityEngine.Vector2(x + vx, y + vy);
				UnityEngine.Vector2 outdisplace = (outpos - levelRound.levelCenter);
				UnityEngine.Vector2 inpos = new UnityEngine.Vector2(x, y);
				UnityEngine.Vector2 indisplace = (inpos - levelRound.levelCenter);
				
				// A move is allowed when the next position is inside the circle, or no farther
				// from the center than now, which lets an outside ship come back in, or when
				// canLeaveLevel is set.
				if(outdisplace.sqrMagnitude < levelRound.levelRadius * levelRound.levelRadius || outdisplace.sqrMagnitude <= indisplace.sqrMagnitude || canLeaveLevel) {
					if (vx != 0f || vy != 0f) {
						x += vx;
						y += vy;
					}
				}else{
					inertiaStop = true;
					vx = 0;
					vy = 0;
				}
			}else{
				// Each axis is blocked only when the move would leave the padded area and is
				// heading outward, so a ship past an edge can still move back inside.
				if(((x + vx < level.levelPadding.x && x + vx < x) ||
				    (x + vx > level.levelPadding.x + level.innerLevelSize.x) && x + vx > x) &&
				   canLeaveLevel == false){
					inertiaStop = true;
				}else{
					x += vx;
				}
				
				if(((y + vy < level.levelPadding.y && y + vy < y) ||
				    (y + vy > level.levelPadding.y + level.innerLevelSize.y) && y + vy > y) &&
				   canLeaveLevel == false) {
					inertiaStop = true;
				}else{
					y += vy;
				}
				
			}
			
			// Speed shrinks by decelerationFactor each frame and snaps to zero near rest: at 0.95,
			// a vx of 1 becomes 0.95, then 0.9025.
			if (vx > 0f) {
				vx = vx < 0.01 ? 0f : vx * decelerationFactor;
			}else{
				vx = vx > -0.01 ? 0f : vx * decelerationFactor;
			}
			
			if (vy > 0) {
				vy = vy < 0.001 ? 0f : vy * decelerationFactor;
			}else{
				vy = vy > -0.01 ? 0f : vy * decelerationFactor;
			}
		}
	}
}
