/*
 * View flags: the NORMAL and GHOST bits can combine; NONE is zero.
 */
using System;

namespace Transcripted
{
	[Flags]
	public enum ViewType
	{
		NONE = 0,
		NORMAL = 1,
		GHOST = 2
	}

}
