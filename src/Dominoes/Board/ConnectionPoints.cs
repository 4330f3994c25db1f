namespace Dominoes.Board
{
    /// <summary>
    /// The four joints of a tile or tile side.
    /// </summary>
    public class ConnectionPoints
    {
        public PivotPoint Left { get; set; }
        public PivotPoint Up { get; set; }
        public PivotPoint Right { get; set; }
        public PivotPoint Down { get; set; }
    }
}
