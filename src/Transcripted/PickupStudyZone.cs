/*
 * Ties a study zone to one pickup: the zone follows the pickup every frame, turns off the pickup's
 * collisions, sets its effect trigger when the avatar takes control, and removes and destroys
 * itself once the pickup is over.
 */
using System.Collections.Generic;
using ZentaLix;
using ZentaLix.Display;
using ManagedSteam;
using UnityEngine;
using Transcripted.bullets;
using Transcripted.fxs;
using Transcripted.pickUps;
using Transcripted.ships;


namespace Transcripted
{
	class PickupStudyZone : StudyZone
	{
		private PickUp pickup;
		
		public PickupStudyZone(PickUp p_pickUp, int p_totalFrameDuration) : base(p_totalFrameDuration, 1) // 1 penalty multiplicateur
		{
			pickup = p_pickUp;
			pickup.collideTypes = CollideType.NONE;
			
			onAvatarControl = new hackZoneDelegate(addPickup);
		}
		
		public override void update()
		{
			base.update ();

			if (isDisputedBy == HackZoneState.AVATAR)
			{
				pickup.duration++;
			}
			
			if (pickup.isOver)
			{
				Main.ROOT.levelManager.hackzones.Remove(this);
				destroy();
				// The early return skips the position copy, so a zone that has just been destroyed
				// is not moved again.
				return;
			}
			
			this.x = pickup.x;
			this.y = pickup.y;	
		
		}
		
		private void addPickup()
		{
			pickup.triggerEffect = true;
		}
	}
}
