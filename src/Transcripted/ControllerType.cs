/*
 * Internal enum choosing the controller type: MOUSE or PAD.
 */
namespace Transcripted
{
	internal enum ControllerType
	{
		MOUSE,
		PAD
	}

}
