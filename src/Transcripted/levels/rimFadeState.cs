/*
 * Two fade targets: SPECULAR_COLOR or RIMLIGHT, numbered 0 and 1.
 */
namespace Transcripted.levels
{
	public enum rimFadeState
	{
		SPECULAR_COLOR,
		RIMLIGHT
	}
}
