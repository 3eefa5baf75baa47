using System.Collections.Generic;
using ZentaLix.DataS;
using Transcripted.ships;

namespace Transcripted.bullets
{
	/// <summary>
	/// An opponent's laser, driven by the Laser* actions. Each shot given by shoot(delay) shows
	/// the aiming beam, waits delay frames, blinks the beam as a warning, then fires for duration
	/// frames and is ready to shoot again. It stays active until its shooter dies.
	/// </summary>
	public class OpponentLaserRay : BaseLaserRay<OpponentLaserRay>, INodeListable<OpponentLaserRay>
	{
		public CollideBeam collideBeam;
		public bool isReadyToShoot;

		private bool _isWaiting;
		private bool _isCharging;
		private int _delayCount;

		public OpponentLaserRay() : base()
		{
			collideBeam = new CollideBeam();
		}

		public void init(CollideType p_collideWith, BaseEntity p_shooter, float p_dirX, float p_dirY, string p_raySkin, Damage[] p_damages, int p_width, int p_duration, List<string> p_beamAnimations)
		{
			init(p_collideWith, p_shooter, p_dirX, p_dirY, p_raySkin, p_damages, p_width, p_duration);
			collideBeam.init(p_collideWith, p_shooter, p_dirX, p_dirY, p_beamAnimations);
			// The beam only warns; it has no damage and is not tested against the avatar.
			collideBeam.collidable = false;
			isReadyToShoot = true;
			_isWaiting = false;
			_isCharging = false;
		}

		public void shoot(int p_delay)
		{
			isReadyToShoot = false;
			_isWaiting = true;
			_delayCount = p_delay;
			collideBeam.fadeIn();
		}

		public void stopShoot(OpponentShip p_opponent)
		{
			if (collidable) endFire();
			hideBeam();
		}

		public override void update()
		{
			if (shooter.HP <= 0)
			{
				// Its action has dropped it: the ray ends and goes back to its pool.
				if (collidable) endFire();
				hideBeam();
				active = false;
				return;
			}
			// The beam's state is the one its last update left, so a shot fires on the frame after
			// the warning ends and hits on exactly duration frames.
			if (_isWaiting)
			{
				if (_delayCount > 0)
				{
					_delayCount--;
				}
				else
				{
					_isWaiting = false;
					_isCharging = true;
					collideBeam.blink();
				}
			}
			else if (_isCharging && !collideBeam.isBlinking)
			{
				_isCharging = false;
				collideBeam.container.go.SetActiveRecursively(false);
				startFire();
			}

			base.update();
			// The beam shows the path the ray will take, so it has the same aim and ignore lists.
			collideBeam.angle = angle;
			collideBeam.ignoredShips = ignoredShips;
			collideBeam.ignoredPrefabs = ignoredPrefabs;
			collideBeam.update();
		}

		protected override void endFire()
		{
			base.endFire();
			isReadyToShoot = true;
		}

		private void hideBeam()
		{
			_isWaiting = false;
			_isCharging = false;
			collideBeam.isBlinking = false;
			collideBeam.container.go.SetActiveRecursively(false);
			isReadyToShoot = true;
		}

		public override void clear()
		{
			collideBeam.clear();
			base.clear();
		}

		public override void destroy()
		{
			base.destroy();
			collideBeam.destroy();
		}
	}
}
