/*
 * Steers a boss toward the avatar by adding acceleration along the unit vector to it, scaled by a
 * speed multiplier. It stops within 5 units, when the duration runs out, or when the boss has 0 HP
 * or is depopped.
 */
using System;
using Transcripted.ships;
using UnityEngine;
namespace Transcripted.scripting
{
	public class Boss1_MoveToAvatar : Action<OpponentShip>
	{
		private static int STOP_THRESHOLD = 5;
		
		private int _duration;
		private int _durationCount;
		private float _speedMultiplier=1f;

		/// <summary>
		/// A duration of -1 never counts down, so only distance, HP 0 or depop end the move. A
		/// duration of 3 ends it on the third active call.
		/// </summary>
		public Boss1_MoveToAvatar(float p_speedMultiplier=1, int p_duration=-1) : base("BOSS_MOVE_TO_AVATAR")
		{
			_duration = p_duration;
			_durationCount = _duration;
			_speedMultiplier = p_speedMultiplier;
		}
		public override void init(){
			base.init();
			_durationCount = _duration;
		}
		public override void Do(OpponentShip p_boss)
		{
			// The boss moves only while it is always hostile or the avatar's collision mask
			// overlaps the boss's collide types.
			if ( p_boss.alwaysHostile || ( (int)((BaseEntity)Main.ROOT.avatar).collideWith & (int)p_boss.collideTypes ) > 0 ) {
				if( p_boss.HP == 0 || p_boss.isDepop ){
					done = true;
					return;
				}
				base.Do(p_boss);
				float num;
				float num2;
				AvatarShip avatar = Main.ROOT.avatar;
				float dx = avatar.x - p_boss.x;
				float dy = avatar.y - p_boss.y;
				float dist = (float)Math.Sqrt((double)(dx * dx + dy * dy));
				if( _durationCount > 0 ){
					--_durationCount;
				}
				if ((dist < STOP_THRESHOLD) || (_durationCount == 0))
				{
					base.done = true;
				}
				else
				{
					num = (p_boss.acceleration * dx) / dist * _speedMultiplier;
					num2 = (p_boss.acceleration * dy) / dist * _speedMultiplier;
					p_boss.vx += num;
					p_boss.vy += num2;
				}
			}
		}
	}
}
