/*
 * Pictogram choices for the border: alert, energy, weapon, research, threat.
 */
namespace Transcripted.gui
{
	public enum BorderPicto {
		ALERT,
		ENERGY,
		WEAPON,
		RESEARCH,
		THREAT
	}
}
