/*
 * Fires the avatar's laser: a ray the length of the level's diagonal along the aim direction, plus
 * one level-1 ray from each satellite. setWeaponLevel loads cooldown, energy cost and ray settings
 * for levels 1 to 6, and widens the ray for gamepad play. update counts the cooldown down once per
 * tick. fire only works when that count is zero and the avatar is aiming. It takes energy,
 * restarts the cooldown, takes rays from the pool and shows a one-frame flare.
 */
using UnityEngine;

using ZentaLix.DataS;

using Transcripted.bullets;
using Transcripted.config;
using Transcripted.fxs;
using Transcripted.ships;

namespace Transcripted.weapons
{
	internal class LaserWeapon : Weapon 
	{
	
		private string _raySkin;
		private int _rayDuration;
		private int _rayWidth;
	
		public LaserWeapon()
		{
			animationId = "bullets_laser_core";
			// Sets the level-1 stats right away, so the weapon can fire before any upgrade.
			setWeaponLevel(1);
			neonColor = new Color(0.55f, 0.35f, 1f, 1.00f);
		}

		public override void setWeaponLevel(int p_level)
		{
			// Level and cooldown are reset for any value. A level outside 1 to 6 matches no case,
			// so the previous ray settings stay.
			currentLevel = p_level;
			_coolCount = 0;
		
			// Cooldown drops by level, from 28 ticks down to 21. Energy cost stays at 350
			// throughout.
			switch (p_level)
			{
				case 1:
					_coolDownDuration = 28;
					energyCost = 350;
					_raySkin = WeaponConfig.AVATAR_RAY_1.raySkin;
					_damages = WeaponConfig.AVATAR_RAY_1.damages;
					_rayWidth = WeaponConfig.AVATAR_RAY_1.width;
					_rayDuration = WeaponConfig.AVATAR_RAY_1.duration;
					break;
				case 2:
					_coolDownDuration = 26;
					energyCost = 350;
					_raySkin = WeaponConfig.AVATAR_RAY_2.raySkin;
					_damages = WeaponConfig.AVATAR_RAY_2.damages;
					_rayWidth = WeaponConfig.AVATAR_RAY_2.width;
					_rayDuration = WeaponConfig.AVATAR_RAY_2.duration;
					break;
				case 3:
					_coolDownDuration = 24;
					energyCost = 350;
					_raySkin = WeaponConfig.AVATAR_RAY_3.raySkin;
					_damages = WeaponConfig.AVATAR_RAY_3.damages;
					_rayWidth = WeaponConfig.AVATAR_RAY_3.width;
					_rayDuration = WeaponConfig.AVATAR_RAY_3.duration;
					break;
				case 4:
					_coolDownDuration = 23;
					energyCost = 350;
					_raySkin = WeaponConfig.AVATAR_RAY_4.raySkin;
					_damages = WeaponConfig.AVATAR_RAY_4.damages;
					_rayWidth = WeaponConfig.AVATAR_RAY_4.width;
					_rayDuration = WeaponConfig.AVATAR_RAY_5.duration;
					break;
				case 5:
					_coolDownDuration = 22;
					energyCost = 350;
					_raySkin = WeaponConfig.AVATAR_RAY_5.raySkin;
					_damages = WeaponConfig.AVATAR_RAY_5.damages;
					_rayWidth = WeaponConfig.AVATAR_RAY_5.width;
					_rayDuration = WeaponConfig.AVATAR_RAY_5.duration;
					break;
				case 6:
					_coolDownDuration = 21;
					energyCost = 350;
					_raySkin = WeaponConfig.AVATAR_RAY_6.raySkin;
					_damages = WeaponConfig.AVATAR_RAY_6.damages;
					_rayWidth = WeaponConfig.AVATAR_RAY_6.width;
					_rayDuration = WeaponConfig.AVATAR_RAY_6.duration;
					break;
			}
		
			// Gamepad rays are 1.5 times wider, truncated. A width of 20 becomes 30, and 15
			// becomes 22.
			if (Controller.CURRENT_CONTROLLER == ControllerType.PAD)
			{
				_rayWidth = (int)(_rayWidth * 1.5f);
			}
		}
	
		public override void update()
		{
			// Stops at zero, which is the value fire checks for.
			if (_coolCount > 0){
				_coolCount--;
			}
		}
	
		public override void fire(AvatarShip p_shootingAvatar)
		{
			if (_coolCount == 0 && p_shootingAvatar.isAiming == true)
			{
				Main.ROOT.soundManager.playWeaponLaser();
				// The energy cost is subtracted with no check on the current balance.
				Main.ROOT.avatar.currentEnergy -= energyCost;
				_coolCount = _coolDownDuration;
			
				Pool<AvatarLaserRay> laserRayPool = Main.ROOT.levelManager.avatarRayPool;
			
				p_shootingAvatar.currentLaserRay = laserRayPool.create();
			
				// The normalised aim is scaled to the level diagonal, so the ray reaches across
				// the whole level from any point. A 1600×900 level gives about 1835.8. A zero aim
				// normalises to zero in Unity, which makes the ray zero-length.
				Vector2 rayVector = new Vector2(p_shootingAvatar.aim_dx, p_shootingAvatar.aim_dy).normalized * Mathf.Sqrt(Main.ROOT.levelManager.levelSize.x * Main.ROOT.levelManager.levelSize.x + Main.ROOT.levelManager.levelSize.y * Main.ROOT.levelManager.levelSize.y);

				// The avatar keeps a reference to its live ray in currentLaserRay.
				p_shootingAvatar.currentLaserRay.init(p_shootingAvatar.rayCollideWith, p_shootingAvatar, rayVector.x, rayVector.y, _raySkin, _damages, _rayWidth, _rayDuration);
			
				int satIdx = 0;
				foreach (Satellite sat in p_shootingAvatar.satellites)
				{
					AvatarLaserRay satShootingRay = laserRayPool.create();
					// Satellite rays always use level-1 skin, damage, width and duration, whatever
					// the weapon's level. They start from each satellite's satRayHolder.
					satShootingRay.init(p_shootingAvatar.rayCollideWith, sat.satRayHolder, rayVector.x, rayVector.y, WeaponConfig.AVATAR_RAY_1.raySkin, WeaponConfig.AVATAR_RAY_1.damages, WeaponConfig.AVATAR_RAY_1.width, WeaponConfig.AVATAR_RAY_1.duration);
					// Pre-increment numbers the satellites from 1.
					satShootingRay.container.go.name = " laser satellite " + ++satIdx;
				}
		
				FX_OneFrame starFlare = Main.ROOT.levelManager.fxOneFramePool.create();
				starFlare.init("flares_purple", p_shootingAvatar.x, p_shootingAvatar.y, 2, 1, 10);
				starFlare.z = Main.fxAdditiveDepth;
			}
		}
	}
}
