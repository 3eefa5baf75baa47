/*
 * Internal four-value state enum: NO_SUB, NO_UPDATE, NEED_UPDATE, ALREADY_OFF.
 */
namespace Transcripted
{
	internal enum SUB_STATE
	{
		NO_SUB,
		NO_UPDATE,
		NEED_UPDATE,
		ALREADY_OFF
	}
}
