using System.Collections.Generic;

namespace Dominoes.Board
{
    /// <summary>
    /// The board layout: four lines leave the first tile (RIGHT_UP, LEFT_DOWN and, from the
    /// spinner, UP_LEFT and DOWN_RIGHT). Each runs straight for GameData.DefaultBoardStructureMultipleOfN
    /// tiles, then turns, first LEFT (RIGHT_UP goes up) then RIGHT (back to the right), and so on,
    /// so every line climbs a stair in its own quarter of the board and never meets another.
    /// </summary>
    public class BoardStructure
    {
        private static readonly Dictionary<LineType, int> tilesInLine = new Dictionary<LineType, int>();

        /// <summary>
        /// The line the next tile of lineType is laid on. Reading it changes nothing; AddTile
        /// counts the tile once it is laid.
        /// </summary>
        public static Line GetLine(LineType lineType)
        {
            tilesInLine.TryGetValue(lineType, out var count);
            var n = GameData.Instance.DefaultBoardStructureMultipleOfN;
            // E.g. with N = 3 the 4th, 7th, 10th... tile of a line turns: odd turns go LEFT, even RIGHT.
            return new Line
            {
                Type = lineType,
                IsTurn = count > 0 && count % n == 0,
                TurnType = count / n % 2 == 1 ? TurnEnum.LEFT : TurnEnum.RIGHT
            };
        }

        public static void AddTile(LineType lineType)
        {
            tilesInLine.TryGetValue(lineType, out var count);
            tilesInLine[lineType] = count + 1;
        }

        /// <summary>
        /// A new round starts every line afresh.
        /// </summary>
        public static void Reset()
        {
            tilesInLine.Clear();
        }
    }
}
