/*
 * Top-level game states: menu, game, game over, score screen, paused, high scores.
 */
namespace Transcripted
{
	public enum GameState
	{
		MENU,
		GAME,
		GAMEOVER,
		SCREEN_SCORE,
		GAME_PAUSED,
		HIGHSCORES
	}
}
