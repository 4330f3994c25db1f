/*
 * Two tile sides with implicit values, Top at 0 and Bot at 1, so Top is the default.
 */
namespace Dominoes.Board
{
	public enum TileSideTypeEnum
	{
		Top,
		Bot
	}
}
