/*
 * Collision categories as power-of-two flags combinable with |, e.g. AVATAR | BULLET = 1025.
 */
using System;

namespace Transcripted
{
	[Flags]
	public enum CollideType
	{
		NONE = 0,
		AVATAR = 1,
		OPPONENT = 2,
		OBSTACLE = 4,
		BOSS = 8,
		DNA_CUBE = 16,
		SHIELD = 32,
		GHOST = 64,
		HACK_ZONE = 128,
		HACKER = 256,
		SWITCH = 512,
		BULLET = 1024,
		RAY = 2048,
		SPLASH = 4096,
		DNA_PROJECTILE = 8192,
		PICK_UP = 16384
	}
}
