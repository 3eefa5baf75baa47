using ZentaLix.DataS;
using Transcripted.ships;

namespace Transcripted.bullets
{
	/// <summary>
	/// The avatar's (or a satellite's) laser: it fires as soon as it is made and, once its shot
	/// is over, is no longer active, so the level manager returns it to its pool and the avatar
	/// may fire again.
	/// </summary>
	public class AvatarLaserRay : BaseLaserRay<AvatarLaserRay>, INodeListable<AvatarLaserRay>
	{
		public override void init(CollideType p_collideWith, BaseEntity p_shooter, float p_dirX, float p_dirY, string p_raySkin, Damage[] p_damages, int p_width, int p_duration)
		{
			base.init(p_collideWith, p_shooter, p_dirX, p_dirY, p_raySkin, p_damages, p_width, p_duration);
			startFire();
		}

		protected override void endFire()
		{
			base.endFire();
			active = false;
		}
	}
}
