using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Dominoes.Gameplay;
using UnityEngine;

namespace Dominoes.Board
{
    /// <summary>
    /// The tiles laid on the table and the open ends new tiles can join. Each line (LineType) has
    /// at most one open end: the free side of the last tile laid on it.
    /// </summary>
    public class Board : MonoBehaviour
    {
        private static readonly LineType[] Lines = { LineType.RIGHT_UP, LineType.LEFT_DOWN, LineType.UP_LEFT, LineType.DOWN_RIGHT };

        private readonly Dictionary<LineType, TileSide> ends = new Dictionary<LineType, TileSide>();

        /// <summary>
        /// In the order they were played.
        /// </summary>
        public List<Tile> TilesOnBoard { get; } = new List<Tile>();

        /// <summary>
        /// Open ends in line order (RIGHT_UP, LEFT_DOWN, UP_LEFT, DOWN_RIGHT).
        /// </summary>
        private IEnumerable<KeyValuePair<LineType, TileSide>> OpenEnds =>
            Lines.Where(ends.ContainsKey).Select(line => new KeyValuePair<LineType, TileSide>(line, ends[line]));

        /// <summary>
        /// Pip values of the open ends, one per end in line order (a lone first tile gives two).
        /// </summary>
        public List<int> GetAvailableSideValues()
        {
            return OpenEnds.Select(end => end.Value.Value).ToList();
        }

        /// <summary>
        /// Open-end sides the tile could join, in line order.
        /// </summary>
        public List<TileSide> GetConnectableTileSides(Tile tile)
        {
            return OpenEnds.Select(end => end.Value).Where(side => Fits(tile.ValueVector, side)).ToList();
        }

        /// <summary>
        /// Lays the human's tile: on an empty board at the centre, else at the one fitting end, or
        /// at the fitting end nearest where the tile was dropped.
        /// </summary>
        public void PutTile(Tile tile)
        {
            if (TilesOnBoard.Count == 0)
            {
                LayFirst(tile);
                return;
            }

            var sides = GetConnectableTileSides(tile);
            var side = sides[0];
            var baseTile = side.ParentTile;
            if (sides.Count > 1 && sides.All(s => s.ParentTile == baseTile) && baseTile.IsDouble
                && !baseTile.DoubleConnectionPoints.Left.IsBusy && !baseTile.DoubleConnectionPoints.Right.IsBusy)
            {
                // The lone first double: its Right joint starts RIGHT_UP and its Left LEFT_DOWN.
                var left = baseTile.GetDoubleNearestBasePoint(tile) == baseTile.DoubleConnectionPoints.Left;
                side = ends[left ? LineType.LEFT_DOWN : LineType.RIGHT_UP];
            }
            else if (sides.Count > 1)
            {
                side = sides.OrderBy(s => Vector2.SqrMagnitude(BaseWorldPosition(s) - tile.transform.position)).First();
            }

            Lay(tile, side);
        }

        /// <summary>
        /// Lays the AI's tile: a new board tile from GameData.tilePrefab, at the first end (line
        /// order) it fits, the same end AIPlayer.GetAvailableSidesAfterPutTile assumes.
        /// </summary>
        public void AiPutsTile(Vector2Int tile)
        {
            var newTile = Instantiate(GameData.Instance.tilePrefab, transform);
            newTile.Init(tile);
            var start = GameManager.Instance.AiPlayer?.TileStartPosition;
            if (start != null) newTile.transform.position = start.position;

            if (TilesOnBoard.Count == 0)
                LayFirst(newTile);
            else
                Lay(newTile, GetConnectableTileSides(newTile)[0]);
        }

        /// <summary>
        /// Highlights the open sides the tile fits; a double lying across an end lights both halves.
        /// </summary>
        public void HighlightTiles(Tile tile)
        {
            foreach (var side in GetConnectableTileSides(tile))
            {
                if (side.ParentTile.IsDouble) side.ParentTile.HighLightDouble();
                else side.Highlight();
            }
        }

        public void UnHighlightTiles()
        {
            foreach (var side in TilesOnBoard.SelectMany(t => t.TileSides)) side.UnHighlight();
        }

        /// <summary>
        /// All Fives: each fitting side's HintPoint shows what playing the tile there would score
        /// (the new open-end sum when it is a positive multiple of 5, else 0).
        /// </summary>
        public void ShowPointHints(Tile tile)
        {
            foreach (var side in GetConnectableTileSides(tile))
                side.HintPoint.Show(Score(SumAfter(tile.ValueVector, side)));
        }

        public void HidePointHints()
        {
            foreach (var side in TilesOnBoard.SelectMany(t => t.TileSides)) side.HintPoint.Hide();
        }

        /// <summary>
        /// All Fives sum of the open ends: each open end's pips, a double lying across an end
        /// counting both halves (once, even while both its ends are open). The spinner's Up and Down
        /// count only through the tiles laid on them. GameManager scores it when it is a positive
        /// multiple of 5 (then HighlightAllFivesTiles shows the tiles that made it).
        /// </summary>
        public int GetAllFivesSum()
        {
            return Sum(CountedEnds().Select(s => (Key(s), Pips(s))));
        }

        /// <summary>
        /// Plays the All Fives highlight (glow and particles) on the ends GetAllFivesSum counted.
        /// </summary>
        public void HighlightAllFivesTiles()
        {
            foreach (var side in CountedEnds())
            {
                if (side.ParentTile.IsDouble) side.ParentTile.HighLightDoubleAllFivePoints();
                else side.HighlightAllFivesPoints();
            }
        }

        /// <summary>
        /// Clears the board for a new round: tiles destroyed, no open ends, lines afresh. Also runs
        /// on GameEventExposer.OnRoundStarted.
        /// </summary>
        public void ResetBoard()
        {
            foreach (var tile in TilesOnBoard) Destroy(tile.gameObject);
            TilesOnBoard.Clear();
            ends.Clear();
            BoardStructure.Reset();
        }

        private void Awake()
        {
            BoardStructure.Reset();
            GameEventExposer.OnRoundStarted += ResetBoard;
        }

        private void OnDestroy()
        {
            GameEventExposer.OnRoundStarted -= ResetBoard;
        }

        private static bool Fits(Vector2Int tile, TileSide side)
        {
            return tile.x == side.Value || tile.y == side.Value;
        }

        /// <summary>
        /// What an All Fives sum scores: itself when it is a positive multiple of 5, else 0.
        /// </summary>
        public static int Score(int sum)
        {
            return sum > 0 && sum % 5 == 0 ? sum : 0;
        }

        /// <summary>
        /// Ends that count: all but the spinner's once both its sides are joined.
        /// </summary>
        private IEnumerable<TileSide> CountedEnds()
        {
            return OpenEnds.Select(end => end.Value).Where(side => !side.ParentTile.IsSpinnerActivated);
        }

        /// <summary>
        /// A double counts once, by tile; other ends by side.
        /// </summary>
        private static object Key(TileSide side) => side.ParentTile.IsDouble ? (object)side.ParentTile : side;

        private static int Pips(TileSide side) => side.ParentTile.IsDouble ? 2 * side.Value : side.Value;

        private static int Sum(IEnumerable<(object key, int pips)> ends)
        {
            return ends.GroupBy(e => e.key).Sum(g => g.First().pips);
        }

        /// <summary>
        /// The All Fives sum once a tile with these values is laid on side.
        /// </summary>
        private int SumAfter(Vector2Int tile, TileSide side)
        {
            var baseTile = side.ParentTile;
            // The second joint of the not yet opened spinner takes the spinner out of the count.
            var closesSpinner = baseTile.IsSpinner && !baseTile.IsSpinnerActivated
                && (baseTile.DoubleConnectionPoints.Left.IsBusy || baseTile.DoubleConnectionPoints.Right.IsBusy);
            var counted = CountedEnds().Where(s => s != side && !(closesSpinner && s.ParentTile == baseTile))
                .Select(s => (Key(s), Pips(s))).ToList();
            var other = tile.x == side.Value ? tile.y : tile.x;
            counted.Add((new object(), tile.x == tile.y ? 2 * other : other));
            return Sum(counted);
        }

        /// <summary>
        /// The first tile goes to the board's centre: a double upright (across both lines), any
        /// other tile lying with its top half to the right. Top starts RIGHT_UP, bottom LEFT_DOWN.
        /// </summary>
        private void LayFirst(Tile tile)
        {
            tile.IsFirst = true;
            tile.IsSpinner = tile.IsDouble && GameManager.Instance.IsModeAllFives;
            ends[LineType.RIGHT_UP] = tile.TopSide;
            ends[LineType.LEFT_DOWN] = tile.BotSide;
            var connectPoint = tile.GetConnectPoint(tile.TopSide.Value, null);
            Place(tile, connectPoint, tile.IsDouble ? 0f : 270f, LineType.None, transform.position);
        }

        /// <summary>
        /// Joins the tile to the open board side: marks both sides and joints taken, turns the tile
        /// so its matching half's end faces the base point and moves that end onto it.
        /// </summary>
        private void Lay(Tile tile, TileSide boardSide)
        {
            var lineType = ends.First(end => end.Value == boardSide).Key;
            var line = BoardStructure.GetLine(lineType);
            var baseTile = boardSide.ParentTile;
            var basePoint = BasePoint(boardSide, lineType, line);
            var connectPoint = tile.GetConnectPoint(boardSide.Value, boardSide);
            var tileSide = tile.GetConnectableSide(boardSide.Value);

            tileSide.IsAvailable = false;
            boardSide.IsAvailable = false;
            tileSide.ConnectedTileSide = boardSide;
            boardSide.ConnectedTileSide = tileSide;
            basePoint.IsBusy = true;
            connectPoint.IsBusy = true;
            tile.LineType = lineType;
            foreach (var side in tile.TileSides) side.LineType = lineType;

            // The tile's joint must face the opposite way to the board tile's joint.
            var baseNormal = baseTile.transform.rotation * (Vector3)Normal(basePoint.Position);
            var angle = Mathf.Atan2(-baseNormal.y, -baseNormal.x) * Mathf.Rad2Deg - Angle(Normal(connectPoint.Position));
            angle = Mathf.Repeat(Mathf.Round(angle / 90f) * 90f, 360f);

            ends[lineType] = tile.AvailableSide;
            BoardStructure.AddTile(lineType);
            if (baseTile.IsSpinner && !baseTile.IsSpinnerActivated && baseTile.DoubleConnectionPoints.Left.IsBusy
                && baseTile.DoubleConnectionPoints.Right.IsBusy)
            {
                // Both sides of the spinner are joined: its Up and Down open two more lines.
                baseTile.IsSpinnerActivated = true;
                ends[LineType.UP_LEFT] = baseTile.TopSide;
                ends[LineType.DOWN_RIGHT] = baseTile.BotSide;
            }

            Place(tile, connectPoint, angle, lineType, baseTile.GetPivotPointWorldPosition(basePoint.Position));
        }

        private void Place(Tile tile, PivotPoint connectPoint, float angle, LineType lineType, Vector3 target)
        {
            TilesOnBoard.Add(tile);
            tile.RotatedEulerAngle = new Vector3(0f, 0f, angle);
            tile.Effect3D.AdjustEffect(tile.RotatedEulerAngle, lineType);
            tile.transform.SetParent(transform);
            // A hand tile may carry the hand's scale (mirrored in landscape); on the board it has none.
            tile.transform.localScale = Vector3.one;
            tile.SetPivot(connectPoint.Position);
            tile.BecomeOnBoard();
            var time = GameData.Instance.PutAnimationTime;
            tile.transform.DORotateQuaternion(Quaternion.Euler(tile.RotatedEulerAngle), time);
            tile.transform.DOMove(target, time).OnComplete(() =>
            {
                tile.InvokeOnRotated();
                tile.SetTile();
            });
        }

        /// <summary>
        /// The joint of the board side the next tile of the line joins. For the lone first double
        /// LEFT_DOWN takes its Left (Tile.GetBasePoint would give the free Right).
        /// </summary>
        private static PivotPoint BasePoint(TileSide side, LineType lineType, Line line)
        {
            var tile = side.ParentTile;
            if (tile.IsDouble)
            {
                var points = tile.DoubleConnectionPoints;
                if (lineType == LineType.LEFT_DOWN && !points.Left.IsBusy && !points.Right.IsBusy) return points.Left;
                return tile.GetBasePoint(line);
            }

            if (!line.IsTurn) return side.ConnectPoints.Up;
            return line.TurnType == TurnEnum.LEFT ? side.ConnectPoints.Left : side.ConnectPoints.Right;
        }

        private Vector3 BaseWorldPosition(TileSide side)
        {
            var lineType = ends.First(end => end.Value == side).Key;
            return side.ParentTile.GetPivotPointWorldPosition(BasePoint(side, lineType, BoardStructure.GetLine(lineType)).Position);
        }

        /// <summary>
        /// Outward normal, in the tile's own frame, of the edge a joint lies on.
        /// </summary>
        private static Vector2 Normal(Vector2 joint)
        {
            if (joint.x <= 0f) return Vector2.left;
            if (joint.x >= 1f) return Vector2.right;
            return joint.y <= 0f ? Vector2.down : Vector2.up;
        }

        private static float Angle(Vector2 direction)
        {
            return Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        }
    }
}
