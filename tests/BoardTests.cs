/*
 * Exercises the domino board of the host's Gameplay scene: the constructor loads that scene, runs
 * one frame and takes the GameManager's board and GameData. Human drops a tile made from the
 * prefab at a world point and Ai plays one through the board's AI call; both then wait half a
 * second so placement finishes. AssertChain compares world-space bounds of RectTransforms,
 * requiring that no two tiles overlap and that every joined pair of halves has equal values and
 * touches along an edge. Tests cover placement, connectable sides, highlights, All Fives sums and
 * hints, spinners, line turns, long chains, the fitting camera, and touch pan and zoom.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dominoes.Board;
using Dominoes.Gameplay;
using DominoesHost;
using DominoesHost.Scenes;
using Gameplay;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Object = UnityEngine.Object;

namespace Dominoes.Tests
{
    /// <summary>The board of the host's Gameplay scene, with its tile prefab and GameData.</summary>
    public class BoardTests : IDisposable
    {
        private readonly Board.Board board;
        private readonly GameData data;

        public BoardTests()
        {
            NewProcess.Start();
            Engine.ResourcesPath = Program.ResourcesFolder();
            Program.SetScreen(true);
            Program.RegisterScenes();
            Engine.LoadScene(GameplayScene.Name);
            Engine.Frame();
            board = GameManager.Instance.board;
            data = GameData.Instance;
        }

        public void Dispose() => Engine.Reset();

        /// <summary>
        /// Sets GameSettings by reflection to the AllFive mode with an easy AI.
        /// </summary>
        private static void AllFives()
        {
            typeof(GameManager).GetProperty(nameof(GameManager.GameSettings))
                .SetValue(GameManager.Instance, new GameSettings(GameManager.GameMode.AllFive, 100, 2, AIPlayer.AIPlayerDifficulty.Easy));
        }

        /// <summary>A human tile dropped at a world point (default: above the board's centre).</summary>
        private Tile Human(int x, int y, Vector3? at = null)
        {
            // Spawned under the hand so FirstTileLiesAtTheCentre can see PutTile move it under the
            // board.
            var tile = Object.Instantiate(data.tilePrefab, GameManager.Instance.hand.transform);
            tile.Init(new Vector2Int(x, y));
            tile.transform.position = at ?? board.transform.position;
            board.PutTile(tile);
            Engine.Wait(0.5f);
            return tile;
        }

        private Tile Ai(int x, int y)
        {
            board.AiPutsTile(new Vector2Int(x, y));
            Engine.Wait(0.5f);
            return board.TilesOnBoard.Last();
        }

        /// <summary>
        /// World bounds from the four corners, so a tile turned upright yields a tall rect and
        /// width-height comparisons show orientation.
        /// </summary>
        private static Rect WorldRect(Component c)
        {
            var corners = new Vector3[4];
            ((RectTransform)c.transform).GetWorldCorners(corners);
            return Rect.MinMaxRect(corners.Min(p => p.x), corners.Min(p => p.y), corners.Max(p => p.x), corners.Max(p => p.y));
        }

        /// <summary>Length of the common part on each axis (negative: a gap).</summary>
        private static Vector2 Common(Rect a, Rect b) => new Vector2(Mathf.Min(a.xMax, b.xMax) - Mathf.Max(a.xMin, b.xMin), Mathf.Min(a.yMax, b.yMax) - Mathf.Max(a.yMin, b.yMin));

        /// <summary>No two tiles overlap; every joint joins equal halves, each touching the other tile.</summary>
        private void AssertChain()
        {
            var tiles = board.TilesOnBoard;
            for (int i = 0; i < tiles.Count; i++)
                for (int j = i + 1; j < tiles.Count; j++)
                {
                    var common = Common(WorldRect(tiles[i]), WorldRect(tiles[j]));
                    // Overlap means more than half a unit of common length on both axes, so tiles
                    // that merely touch pass.
                    Assert.False(common.x > .5f && common.y > .5f, $"{tiles[i].ValueVector} overlaps {tiles[j].ValueVector}: " + string.Join(" ", tiles.Select(t => t.ValueVector + "@" + WorldRect(t))));
                }
            foreach (var side in tiles.SelectMany(t => t.TileSides).Where(s => s.ConnectedTileSide != null))
            {
                Assert.Equal(side.Value, side.ConnectedTileSide.Value);
                // A half touches the tile it is joined to; a double joins by any of its edges.
                var common = Common(WorldRect(side.ParentTile.IsDouble ? side.ParentTile : side), WorldRect(side.ConnectedTileSide.ParentTile));
                // Touching: the shorter common length is near zero, so they meet at an edge, and
                // the longer is at least 49, so they share a real stretch of it rather than a
                // corner.
                Assert.True(Mathf.Abs(Mathf.Min(common.x, common.y)) < .5f && Mathf.Max(common.x, common.y) >= 49f, "halves do not touch");
            }
        }

        private static float Glow(TileSide side) => side.GetComponentsInChildren<UnityEngine.UI.Image>().First(i => i.name == "Highlight").color.a;

        [Fact]
        public void FirstTileLiesAtTheCentre()
        {
            var tile = Human(6, 4);

            Assert.True(tile.IsFirst);
            Assert.Equal(board.transform, tile.transform.parent);
            Assert.Equal((Vector2)board.transform.position, WorldRect(tile).center);
            Assert.Equal(new List<int> { 6, 4 }, board.GetAvailableSideValues());
        }

        [Fact]
        public void DragPlaysAtTheNearerOfTwoEnds()
        {
            Human(6, 4);
            var centre = board.transform.position;
            // Dropped 400 to the left, 4|6 must join the 4 end there, leaving 6 at both ends.
            Human(4, 6, centre + new Vector3(-400, 0));
            Assert.Equal(new List<int> { 6, 6 }, board.GetAvailableSideValues());
            Assert.True(WorldRect(board.TilesOnBoard[1]).center.x < centre.x);
            // Both ends show 6 now, so only the drop point chooses; the left end takes 6|1 and
            // becomes 1.
            Human(6, 1, centre + new Vector3(-400, 0));
            Assert.Equal(new List<int> { 6, 1 }, board.GetAvailableSideValues());
            AssertChain();
        }

        [Fact]
        public void ConnectableSidesOfADoubleAndANonDouble()
        {
            Human(5, 5);
            var fits = Object.Instantiate(data.tilePrefab);
            fits.Init(new Vector2Int(5, 2));
            var misses = Object.Instantiate(data.tilePrefab);
            misses.Init(new Vector2Int(3, 2));

            // A lone double is open on both sides with 5, so 5|2 can join at two sides and 3|2 at
            // none.
            Assert.Equal(2, board.GetConnectableTileSides(fits).Count);
            Assert.Empty(board.GetConnectableTileSides(misses));

            Ai(5, 3);
            Assert.Equal(new[] { 3 }, board.GetConnectableTileSides(misses).Select(s => s.Value));
            board.HighlightTiles(fits);
            // Highlighting for 5|2 lights the double's sides at alpha 0.7 and leaves the 5|3
            // tile's side dark.
            Assert.Equal(.7f, Glow(board.TilesOnBoard[0].TopSide), 3);
            Assert.Equal(.7f, Glow(board.TilesOnBoard[0].BotSide), 3);
            Assert.Equal(0f, Glow(board.TilesOnBoard[1].TopSide), 3);
            board.UnHighlightTiles();
            Assert.Equal(0f, Glow(board.TilesOnBoard[0].TopSide), 3);
        }

        [Fact]
        public void AllFivesSumCountsADoubleEndTwice()
        {
            AllFives();
            Human(5, 5);
            // A lone double has both halves open: 5 + 5 = 10.
            Assert.Equal(10, board.GetAllFivesSum());
            Ai(5, 0);
            // 5|0 covers one side of the double; its other end still counts 5 twice and the new 0
            // end adds nothing: 10.
            Assert.Equal(10, board.GetAllFivesSum());

            var hinted = Object.Instantiate(data.tilePrefab);
            hinted.Init(new Vector2Int(0, 5));
            // 0|5 on the 0 end would leave a 5 there beside the double's 10, so its hint reads 15.
            board.ShowPointHints(hinted);
            var hint = board.TilesOnBoard[1].BotSide.HintPoint;
            Assert.True(hint.gameObject.activeSelf);
            Assert.Equal("15", hint.GetComponentInChildren<UnityEngine.UI.Text>().text);
            board.HidePointHints();
            Assert.False(hint.gameObject.activeSelf);

            Ai(5, 2);
            // 5|2 covers the double's last side, leaving ends 0 and 2: sum 2.
            Assert.Equal(2, board.GetAllFivesSum());
            Ai(2, 2);
            // 2|2 on the 2 end counts 2 twice: 0 + 4.
            Assert.Equal(4, board.GetAllFivesSum());
        }

        [Fact]
        public void SpinnerOpensUpAndDownOnceBothSidesAreJoined()
        {
            AllFives();
            var spinner = Human(3, 3);
            Ai(3, 1);
            Assert.False(spinner.IsSpinnerActivated);
            Ai(3, 4);

            Assert.True(spinner.IsSpinner && spinner.IsSpinnerActivated);
            // Ends 1 and 4, then the spinner's two open 3s; the sum counts only 1 + 4 = 5.
            Assert.Equal(new List<int> { 1, 4, 3, 3 }, board.GetAvailableSideValues());
            Assert.Equal(5, board.GetAllFivesSum());
            var up = Ai(3, 6);
            var down = Ai(3, 2);
            Assert.True(WorldRect(up).yMin >= WorldRect(spinner).yMax - .5f);
            Assert.True(WorldRect(down).yMax <= WorldRect(spinner).yMin + .5f);
            // Ends 1, 4, 6 and 2 now: 1 + 4 + 6 + 2 = 13.
            Assert.Equal(13, board.GetAllFivesSum());
            AssertChain();
        }

        [Fact]
        public void LineTurnsAfterNTiles()
        {
            Human(0, 1);
            var straight = new[] { Ai(0, 2), Ai(2, 3), Ai(3, 4) };
            // The fourth tile after 0|1 on this line turns: it stands upright and sits above the
            // third.
            var turned = Ai(4, 5);

            Assert.All(straight, t => Assert.True(WorldRect(t).width > WorldRect(t).height));
            Assert.True(WorldRect(turned).height > WorldRect(turned).width);
            Assert.True(WorldRect(turned).center.y > WorldRect(straight[2]).center.y);
            AssertChain();
        }

        [Theory]
        [InlineData(false, 24)]
        [InlineData(true, 30)]
        public void LongChainsWithDoublesNeverOverlap(bool allFives, int plays)
        {
            if (allFives) AllFives();
            var values = new[] { 2, 5, 0, 6, 1, 3, 4 };
            // Drop directions by end index: right, left, up and down, each tilted a little.
            var corners = new[] { new Vector3(1, .4f), new Vector3(-1, -.4f), new Vector3(-.4f, 1), new Vector3(.4f, -1) };
            Human(4, 4);
            var centre = board.transform.position;
            // Each line in turn, by a drop far off in its wedge of the board; every fifth tile a double.
            for (int n = 0; n < plays; n++)
            {
                var ends = board.GetAvailableSideValues();
                // n = 0: k = 0 and 0 % 5 == 0, so the tile is 4|4, a double on the first end; n =
                // 1 plays ends[1 % count] with values[1], which is 5.
                int k = n % ends.Count, next = n % 5 == 0 ? ends[k] : values[n % 7];
                Human(ends[k], next, centre + 5000 * corners[k]);
                Assert.Equal(next, board.GetAvailableSideValues()[k]);
            }
            Assert.Equal(plays + 1, board.TilesOnBoard.Count);
            AssertChain();
            Assert.All(board.TilesOnBoard, t => Assert.True((WorldRect(t).center - (Vector2)centre).magnitude < 3840));

            // The camera keeps every tile in view; a new round clears the board and resets it.
            Engine.Wait(1.1f);
            // After 1.1 s the camera has been fitted; the view rect starts at screen (0,0) mapped
            // to world and is twice the orthographic size tall, times the aspect wide.
            var camera = Camera.main;
            var view = new Rect(camera.ScreenToWorldPoint(Vector3.zero), 2 * camera.orthographicSize * new Vector2(Screen.width / (float)Screen.height, 1));
            Assert.All(board.TilesOnBoard, t => Assert.True(view.Contains(WorldRect(t).min) && view.Contains(WorldRect(t).max)));
            // Fitting the chain zoomed out past half the screen height, the size a new round
            // restores.
            Assert.True(camera.orthographicSize > Screen.height / 2f);
            GameEventExposer.InvokeRoundStarted();
            Engine.Frame();
            Assert.Empty(board.TilesOnBoard);
            Assert.False(BoardStructure.GetLine(LineType.RIGHT_UP).IsTurn);
            Assert.Equal(Screen.height / 2f, camera.orthographicSize);
        }

        [Fact]
        public void CameraPansAndPinchZoomsWithinTheBoard()
        {
            new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
            Build.Set(Object.FindObjectOfType<CameraManager>(), "manualAdjust", true);
            var camera = Camera.main.transform;
            var centre = board.transform.position;
            void Touches(params (float x, float y, TouchPhase phase)[] touches)
            {
                Input.SetTouches(touches.Select((t, i) => new Touch(i, new Vector2(t.x, t.y), t.phase)).ToArray());
                Engine.Frame();
            }

            Touches((500, 500, TouchPhase.Began));
            Touches((400, 450, TouchPhase.Moved));
            // The finger moved 100 left and 50 down, so the camera moves 100 right and 50 up: the
            // board follows the finger.
            Assert.Equal(centre.x + 100, camera.position.x, 1);
            Assert.Equal(centre.y + 50, camera.position.y, 1);
            Touches((-9000, 9000, TouchPhase.Moved));
            // A far drag is held at 1920 from the centre on each axis.
            Assert.Equal(centre.x + 1920, camera.position.x, 1);
            Assert.Equal(centre.y - 1920, camera.position.y, 1);
            Touches((0, 9000, TouchPhase.Ended));

            // The pinch starts with the fingers 200 apart; spreading them to 400 gives size 480.
            Touches((400, 500, TouchPhase.Began), (600, 500, TouchPhase.Began));
            Touches((300, 500, TouchPhase.Moved), (700, 500, TouchPhase.Moved));
            Assert.Equal(480f, Camera.main.orthographicSize, 1);
            // Closing from 400 to 100 apart multiplies the size by 4: 480 × 4 = 1920.
            Touches((300, 500, TouchPhase.Moved), (400, 500, TouchPhase.Moved));
            Assert.Equal(1920f, Camera.main.orthographicSize, 1);
        }
    }
}
