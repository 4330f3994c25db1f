/*
 * Four line directions with explicit values 1 to 4, plus None at 0, which is also the enum's
 * default.
 */
namespace Dominoes.Board
{
	public enum LineType
	{
		None = 0,
		RIGHT_UP = 1,
		LEFT_DOWN = 2,
		UP_LEFT = 3,
		DOWN_RIGHT = 4
	}
}
