/*
 * Menu flags as bits: TRUC 1, CONTINUE 2, THREAT_LEVEL 4, combinable.
 */
using System;

namespace Transcripted.gui
{
	[Flags]
	public enum MenuEnum
	{
		NONE = 0,
		TRUC = 1,
		CONTINUE = 2,
		THREAT_LEVEL = 4,
	}
}
