namespace Dominoes.Board
{
    /// <summary>
    /// One line of the board layout: its type and, for a line that turns, the side it turns to.
    /// </summary>
    public class Line
    {
        public LineType Type { get; set; }
        public bool IsTurn { get; set; }
        /// <summary>
        /// Read only when IsTurn is true.
        /// </summary>
        public TurnEnum TurnType { get; set; }
    }
}
