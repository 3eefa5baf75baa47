/*
 * Applies the effect of a collected pickup: each type changes the avatar or the score and shows a
 * floating text label, which goes into the level manager's text list and sits 50 units above the
 * pickup point. It also owns two one-shot timers, for pause and rewind. Their trigger methods set
 * a level manager flag, pause the rails and restart the timer, and the timer's completion callback
 * clears that flag again. update must run every frame or the timers never complete.
 */
using Transcripted.pickUps;
using Transcripted.ships;
using Transcripted.fxs;
using System;

namespace Transcripted {
	public class BonusManager {

		/// <summary>
		/// Score for XP1 pickups and for a WEAPON pickup that cannot upgrade; XP2 and XP3 add the
		/// two larger values.
		/// </summary>
		private const int XP_BONUS_VALUE_1 = 100;
		private const int XP_BONUS_VALUE_2 = 250;
		private const int XP_BONUS_VALUE_3 = 500;

		private Timer pauseTimer;
		private Timer rewindTimer;

		/// <summary>
		/// The callbacks are wired once here, and the same timers are reused through reset and
		/// start on every trigger.
		/// </summary>
		public BonusManager() {
			pauseTimer = new Timer(8f, 1);
			pauseTimer.onTimerComplete = endPause;
			rewindTimer = new Timer(3f, 1);
			rewindTimer.onTimerComplete = endRewind;
		}

		public void update() {
			pauseTimer.update();
			rewindTimer.update();
		}

		/// <summary>
		/// When the caller gives no point, the position is (400, 250); the label then lands at
		/// (400, 200).
		/// </summary>
		public void triggerEffect(Transcripted.pickUps.PickUpType p_effectType, float p_x = 400f, float p_y = 250f) {
			switch (p_effectType) {
				case Transcripted.pickUps.PickUpType.SATELLITE:
					Main.ROOT.avatar.addSatellite();
					FX_Text fxtxt = new FX_Text();
					Main.ROOT.levelManager.fxtextList.Add(fxtxt);
					fxtxt.init("fxtxt_HackingComplete");
					fxtxt.x = p_x;
					fxtxt.y = p_y - 50f;
					break;
				case Transcripted.pickUps.PickUpType.ENERGY:
					Main.ROOT.avatar.setInfiniteEnergyFor(300);
					FX_Text fxtxt2 = new FX_Text();
					Main.ROOT.levelManager.fxtextList.Add(fxtxt2);
					fxtxt2.init("fxtxt_Energy");
					fxtxt2.x = p_x;
					fxtxt2.y = p_y - 50f;
					break;
				case Transcripted.pickUps.PickUpType.WEAPON:
					// The label is registered before init because the text it gets depends on
					// which branch runs below.
					FX_Text fxtxt3 = new FX_Text();
					Main.ROOT.levelManager.fxtextList.Add(fxtxt3);
					// Upgrading needs the level to be still running and the weapon below its max
					// level; otherwise the pickup pays the XP1 score instead.
					if (!Main.ROOT.levelManager.isWon && Main.ROOT.avatar.currentPrimaryWeapon.currentLevel < Main.ROOT.avatar.currentPrimaryWeapon.maxLevel) {
						Main.ROOT.avatar.upgradeCurrentWeapon();
						fxtxt3.init("fxtxt_WeaponPowerUp");
					} else {
						// already max level
						Main.ROOT.score += XP_BONUS_VALUE_1;
						fxtxt3.init("fxtxt_xp1");
					}
					fxtxt3.x = p_x;
					fxtxt3.y = p_y - 50f;
					break;
				case Transcripted.pickUps.PickUpType.XP1:
					Main.ROOT.score += XP_BONUS_VALUE_1;
					FX_Text fxtxt4 = new FX_Text();
					Main.ROOT.levelManager.fxtextList.Add(fxtxt4);
					fxtxt4.init("fxtxt_xp1");
					fxtxt4.x = p_x;
					fxtxt4.y = p_y - 50f;
					break;
				case Transcripted.pickUps.PickUpType.XP2:
					Main.ROOT.score += XP_BONUS_VALUE_2;
					FX_Text fxtxt5 = new FX_Text();
					Main.ROOT.levelManager.fxtextList.Add(fxtxt5);
					fxtxt5.init("fxtxt_xp2");
					fxtxt5.x = p_x;
					fxtxt5.y = p_y - 50f;
					break;
				case Transcripted.pickUps.PickUpType.XP3:
					Main.ROOT.score += XP_BONUS_VALUE_3;
					FX_Text fxtxt6 = new FX_Text();
					Main.ROOT.levelManager.fxtextList.Add(fxtxt6);
					fxtxt6.init("fxtxt_xp3");
					fxtxt6.x = p_x;
					fxtxt6.y = p_y - 50f;
					break;
				// Any pickup type without a case throws, so a new enum value needs a case here.
				default:
					throw new Exception("Tentative de déclanchement d'un bonus non implémenté");
			}
		}

		/// <summary>
		/// Resetting before start makes a second trigger during an active pause restart the full
		/// count.
		/// </summary>
		private void triggerPauseMode() {
			Main.ROOT.levelManager.zumaRailPaused = true;
			Main.ROOT.levelManager.pauseRails();
			pauseTimer.reset();
			pauseTimer.start();
		}

		private void endPause() {
			Main.ROOT.levelManager.zumaRailPaused = false;
		}

		private void triggerRewindMode() {
			Main.ROOT.levelManager.isRewinding = true;
			Main.ROOT.levelManager.pauseRails();
			rewindTimer.reset();
			rewindTimer.start();
		}

		private void endRewind() {
			Main.ROOT.levelManager.isRewinding = false;
		}
	}
}
