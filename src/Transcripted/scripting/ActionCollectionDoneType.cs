/*
 * When an action collection counts as done: never, after each action, or after all.
 */
namespace Transcripted.scripting 
{
	public enum ActionCollectionDoneType
	{
		NEVER,
		EACH_ACTION,
		ALL_ACTIONS
	}
}
