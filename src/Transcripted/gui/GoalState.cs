/*
 * Goal phases in order: delayed, POPING, displayed, two depop phases, over.
 */
namespace Transcripted.gui
{
	public enum GoalState
	{
		DELAYED,
		POPING,
		DISPLAYED,
		DEPOP_PHASE_1,
		DEPOP_PHASE_2,
		IS_OVER
	}
}
