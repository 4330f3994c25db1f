/*
 * Four end outcomes with explicit values 4, 2, 1 and 0, declared in descending order; ROUND_LOST
 * is the default value.
 */
namespace Dominoes.Gameplay
{
	public enum GameEndStatusEnum
	{
		GAME_WON = 4,
		GAME_LOST = 2,
		ROUND_WON = 1,
		ROUND_LOST = 0
	}
}
