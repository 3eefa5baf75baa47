/*
 * Difficulty levels with EASY as 0, MEDIUM as 1 and HARD as 2.
 */
using System;

using UnityEngine;

using Transcripted.gui;
using Transcripted.ships;
using Transcripted.bullets;
using Transcripted.puzzle;

namespace Transcripted.config
{
	[Flags]
	public enum DifficultySetting
	{
		EASY   = 0x0,
		MEDIUM = 0x1,
		HARD   = 0x2,
	}

}
