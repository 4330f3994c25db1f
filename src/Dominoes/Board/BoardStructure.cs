namespace Dominoes.Board
{
    /// <summary>
    /// The board layout: which lines exist and where they turn.
    /// </summary>
    public class BoardStructure
    {
        /// <summary>
        /// The layout is not modelled yet, so every line comes back straight.
        /// </summary>
        public static Line GetLine(LineType lineType)
        {
            return new Line { Type = lineType };
        }
    }
}
