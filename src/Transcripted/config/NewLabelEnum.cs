/*
 * Two label identifiers: RESEARCH_BUTTON and REPLAY_SAMPLE_BUTTON, numbered 0 and 1.
 */
namespace Transcripted.config
{
	public enum NewLabelEnum
	{
		RESEARCH_BUTTON,
		REPLAY_SAMPLE_BUTTON
	}
}
