/*
 * Declares AchievementTrigger, a parameterless delegate that returns a bool.
 */
namespace Transcripted.save
{
	public delegate bool AchievementTrigger();
}
