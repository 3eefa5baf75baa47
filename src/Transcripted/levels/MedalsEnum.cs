/*
 * Medal categories: damages taken, time, combo, threat, upgrades, defense.
 */
namespace Transcripted.levels
{
	public enum MedalsEnum
	{
		DAMAGES_TAKEN,
		TIME,
		COMBO,
		THREAT,
		UPGRADES,
		DEFENSE
	}
}
