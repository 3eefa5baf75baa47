/*
 * Holds the leaderboard endpoint address as a constant; the class has no other state or behavior.
 */
namespace Transcripted.dormefen
{
	using FileHelpers;

	using ZentaLix;

	using Transcripted.gui;
	using Transcripted.levels;
	
	internal class DormefenLeaderboard
	{
		internal const string url = "http://scores.example/leaderboard/leaderboard.php";

		public DormefenLeaderboard()
		{
		}
	}
}
