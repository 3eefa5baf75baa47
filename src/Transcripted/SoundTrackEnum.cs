/*
 * Soundtrack identifiers, implicitly numbered 0 (BEYOND_THE_BLUE) to 16 (WATERFALL).
 */
namespace Transcripted
{
	public enum SoundTrackEnum
	{
		BEYOND_THE_BLUE,
		UNDER_SURVEILLANCE,
		DOC_DRONE,
		UNDERTONE,
		SPHERE,
		AMAZON,
		BARREN_LAND,
		BLACK_OUT,
		CONSPIRACY,
		DESIGNED_FOR_LIFE,
		DOC_DRONE5,
		HANGER,
		LOST_GARDEN,
		SURVIVOR,
		TREPIDATION,
		UNDERWORLD,
		WATERFALL
	}

}
