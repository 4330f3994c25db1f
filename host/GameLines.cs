using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Dominoes.Gameplay;
using UnityEngine;
using Tile = Dominoes.Board.Tile;

namespace DominoesHost
{
    /// <summary>The game-specific lines of the screen print: hand, board, opponent and deck.</summary>
    public static class GameLines
    {
        /// <summary>"hand: 1 [6|4]* 2 [3|1]": * marks a tile that can be played now.</summary>
        public static string Hand(Hand hand)
        {
            var parts = hand.Tiles.Select((t, i) => (i + 1) + " " + Value(t) + (t.Interactable != null && t.Interactable.IsActive ? "*" : ""));
            return "hand: " + (hand.Tiles.Count == 0 ? "(empty)" : string.Join("  ", parts));
        }

        /// <summary>The board prints as one line (with world rects on request) instead of its objects.</summary>
        public static bool Skip(GameObject go, string pad, List<string> lines, bool rects)
        {
            var board = go.GetComponent<Dominoes.Board.Board>();
            if (board == null)
            {
                return false;
            }
            if (board.TilesOnBoard.Count == 0 && !Live.Find<Hand>().Any())
            {
                return true;
            }
            var tiles = board.TilesOnBoard.Select(t => $"[{Side(t.TopSide)}|{Side(t.BotSide)}]" + (rects ? Rect(t) : ""));
            lines.Add(pad + "board: " + (board.TilesOnBoard.Count == 0 ? "(empty)" : string.Join(" ", tiles)));
            return true;
        }

        public static void Add(List<string> lines, bool rects)
        {
            var game = GameManager.Instance;
            if (game != null && game.AiPlayer != null && Live.Find<Hand>().Any())
            {
                lines.Add("opponent: " + game.AiPlayer.tiles.Count + " tiles");
            }
            foreach (var revealer in Live.Find<TileRevealer>())
            {
                var shown = revealer.GetComponentsInChildren<Tile>().Select(Value).ToList();
                if (shown.Count > 0)
                {
                    lines.Add("opponent shows: " + string.Join(" ", shown));
                }
            }
            foreach (var deck in Live.Find<Deck>())
            {
                lines.Add("deck: " + deck.Tiles.Count + " tiles" + (deck.Tiles.Count > 0 && DeckManager.instance != null && DeckManager.instance.IsOpened ? " (open: tap with 'deck')" : ""));
            }
        }

        private static string Value(Tile tile)
        {
            return tile.TileSides.Count < 2 ? "[?]" : $"[{tile.ValueVector.x}|{tile.ValueVector.y}]";
        }

        /// <summary>A board half: its value, ! while highlighted, (+n) while its point hint shows.</summary>
        private static string Side(Dominoes.Board.TileSide side)
        {
            var glow = Scenes.Build.Get(side, "highLightImg") as UnityEngine.UI.Image;
            var hint = side.HintPoint != null && side.HintPoint.gameObject.activeSelf ? "(+" + ((UnityEngine.UI.Text)Scenes.Build.Get(side.HintPoint, "pointsText")).text + ")" : "";
            return side.Value + (glow != null && glow.color.a > 0.01f ? "!" : "") + hint;
        }

        /// <summary>The tile's world rect from its corners and where its top half lies: @(x,y w×h >).</summary>
        private static string Rect(Tile tile)
        {
            var corners = new Vector3[4];
            ((RectTransform)tile.transform).GetWorldCorners(corners);
            float xMin = corners.Min(c => c.x), xMax = corners.Max(c => c.x);
            float yMin = corners.Min(c => c.y), yMax = corners.Max(c => c.y);
            // Which way the top half (the first value) lies from the centre: ^ > v <.
            var top = corners[1] + corners[2] - corners[0] - corners[3];
            var way = Mathf.Abs(top.x) > Mathf.Abs(top.y) ? (top.x > 0 ? ">" : "<") : (top.y > 0 ? "^" : "v");
            return string.Format(CultureInfo.InvariantCulture, "@({0:0},{1:0} {2:0}x{3:0} {4})", xMin, yMin, xMax - xMin, yMax - yMin, way);
        }
    }
}
