/*
 * Two turn directions with implicit values, LEFT at 0 (the default) and RIGHT at 1.
 */
namespace Dominoes.Board
{
	public enum TurnEnum
	{
		LEFT,
		RIGHT
	}
}
