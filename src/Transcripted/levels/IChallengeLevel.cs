/*
 * Internal contract for challenge levels: a challenge number, an avatar configuration set and
 * score thresholds.
 */
using Transcripted;
using Transcripted.ships;
using Transcripted.scripting;
using Transcripted.levels;
using Transcripted.config;


using UnityEngine;

namespace Transcripted.levels
{
	internal interface IChallengeLevel
	{
	
		int challengeNum { get; }
		AvatarConfSet levelAvatarConfSet { get; }
		int[] scoreThreshold{get;}
	}
}
