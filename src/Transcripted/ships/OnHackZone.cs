/*
 * Declares hackZoneDelegate, a delegate with no parameters returning void.
 */
using Transcripted.gui;

namespace Transcripted.ships
{
	public delegate void hackZoneDelegate();
}
