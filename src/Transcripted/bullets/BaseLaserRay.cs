using UnityEngine;
using ZentaLix.Display;
using Transcripted.ships;

namespace Transcripted.bullets
{
	/// <summary>
	/// A damaging ray drawn with one skin clip stretched along its length and rayCollideWidth
	/// thick. A shot lasts duration frames, during which the ray is shown and collidable; active
	/// stays true until the ray is done with and may go back to its pool.
	/// </summary>
	public class BaseLaserRay<T> : BaseRay<T> where T : BaseLaserRay<T>, new()
	{
		public int rayCollideWidth;
		public bool active;

		protected int _duration;
		protected int _fireCount;

		public virtual void init(CollideType p_collideWith, BaseEntity p_shooter, float p_dirX, float p_dirY, string p_raySkin, Damage[] p_damages, int p_width, int p_duration)
		{
			base.init(p_collideWith, p_shooter, p_dirX, p_dirY, p_damages);

			MovieClip clip = Main.ROOT.mcPool.create();
			clip.init(p_raySkin);
			container.addChild(clip);
			clip.setPosition(0, 0);
			clips.Add(clip);

			rayCollideWidth = p_width;
			_duration = p_duration;
			active = true;
			collidable = false;
		}

		protected virtual void startFire()
		{
			collidable = true;
			_fireCount = 0;
			container.go.SetActiveRecursively(true);
		}

		protected virtual void endFire()
		{
			collidable = false;
			container.go.SetActiveRecursively(false);
		}

		/// <summary>
		/// The ray is collidable on exactly duration updates, then the shot ends.
		/// </summary>
		public override void update()
		{
			base.update();
			if (collidable)
			{
				if (_fireCount >= _duration)
				{
					endFire();
				}
				else
				{
					_fireCount++;
				}
			}
		}

		protected override void updateRayRendering()
		{
			base.updateRayRendering();
			foreach (MovieClip clip in clips)
			{
				clip.scaleX = rayLength / (clip.width / clip.scaleX);
				clip.scaleY = rayCollideWidth / (clip.height / clip.scaleY);
			}
		}

		public override void clear()
		{
			base.clear();
			active = false;
		}
	}
}
