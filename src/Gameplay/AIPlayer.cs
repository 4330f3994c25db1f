/*
 * Computer opponent that scores every playable tile in its hand with GameData weights for its
 * difficulty and plays the highest-scoring one. AIPlayerTurn builds a pool of the opponent's hand
 * plus the deck, since the opponent's actual tiles may be any of these, and passes it with the
 * opponent's hand count. The score mixes pip value, estimated chances that this player can answer
 * and that the opponent is blocked, a bonus for doubles, sides the opponent drew against, and in
 * Classic mode a muggins bonus. AnyPlayerDrewTile stores the board's open ends when another player
 * draws, and those sides earn extra points on the next move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dominoes;
using Dominoes.Board;
using Dominoes.Gameplay;
using System;
using System.Linq;

namespace Gameplay
{
    public class AIPlayer : Player
    {
        private readonly Board board;
        private readonly Deck deck;
        private readonly AIPlayerDifficulty difficulty;
        /// <summary>
        /// The board's open ends at the moment another player drew. They are cleared after each
        /// scored move.
        /// </summary>
        List<int> preferedTileSides = new List<int>();

        public enum AIPlayerDifficulty
        {
            Easy,
            Medium,
            Hard,
        }

        public AIPlayer() { }

        public AIPlayer(Board board, Deck deck, AIPlayerDifficulty difficulty)
        {
            this.board = board;
            this.deck = deck;
            this.difficulty = difficulty;            
        }

        public void AnyPlayerDrewTile(Player player)
        {
            // Draws by this AI itself are ignored.
            if (player != this) 
            { 
                preferedTileSides = board.GetAvailableSideValues();
            }
        }

        public void AIPlayerTurn(List<Vector2Int> playerTiles)
        {
            // The opponent's hand plus the deck forms the pool of tiles the opponent might be
            // holding.
            var deckAndHand = new List<Vector2Int>(playerTiles);
            deckAndHand.AddRange(deck.Tiles);
            PutTile(playerTiles.Count, deckAndHand);
        }

        public override IEnumerator DrawTileAnimation()
        {
            yield return DeckManager.instance.AiDrawAnimation();
            yield break;
        }

        void PutTile(int playerTileCount, List<Vector2Int> possiblePlayerTiles)
        {
            GameData.AIPlayerCoefs botCoefs;
            // Any difficulty other than Easy or Medium uses the hard coefficients.
            switch (difficulty)
            {
                case AIPlayerDifficulty.Easy:
                    botCoefs = GameData.Instance.easyBot;
                    break;
                case AIPlayerDifficulty.Medium:
                    botCoefs = GameData.Instance.mediumBot;
                    break;
                default:
                    botCoefs = GameData.Instance.hardBot;
                    break;
            }

            var possibleTiles = new List<Vector2Int>();
            var possiblePoints = new List<float>();

            var availableSides = board.GetAvailableSideValues();
            Debug.LogWarning("avialable Sides From Board: " + availableSides.Count);

            // An empty board skips scoring entirely and goes to PutFirstTile.
            if (board.TilesOnBoard.Count == 0) { PutFirstTile(); return; }

            foreach (var tile in tiles)
            {
                // A tile is playable when either of its halves matches an open end.
                if (availableSides.Exists(side => side == tile.x || side == tile.y))
                {
                    possibleTiles.Add(tile);
                }
            }

            foreach (var tile in possibleTiles)
            {
                float possibilityIPut = PossibilityOfAIPutTile(tile, possiblePlayerTiles);
                float possibilityTheyCantPut = PossibilityOfPlayerCantPutTile(tile, possiblePlayerTiles, playerTileCount);
                float points = 0f;

                // Weight scaled by pip sum over 12. A 6|6 tile gets the full weight, and a 3|1
                // tile gets a third.
                points += botCoefs.pointsForTile * (tile.x + tile.y) / 12f;
                points += botCoefs.canAIPutTile * possibilityIPut;
                points += botCoefs.canPlayerPutTile * possibilityTheyCantPut;
                if (tile.x == tile.y)
                {
                    points += botCoefs.isTileDouble;
                }
                if (preferedTileSides.Count != 0)
                {
                    foreach (var side in preferedTileSides)
                    {
                        // The weight is halved with integer division, so a weight of 5 adds 2. The
                        // bonus is added once per matching half for each stored side.
                        if (tile.x == side) { points += botCoefs.playerDrewTile / 2; }
                        if (tile.y == side) { points += botCoefs.playerDrewTile / 2; }
                    }
                }
                // The block estimate ignores the candidate tile, so every candidate gets the same
                // decision here.
                if (WinChanceIfBlock(possiblePlayerTiles, playerTileCount) > 0.5f)
                {
                    points += botCoefs.winIfBlock * possibilityTheyCantPut * (1 - possibilityIPut);
                }
                if (tile.x == tile.y && GameManager.Instance.GameSettings.GameMode == GameManager.GameMode.Classic && board.TilesOnBoard.Count == 0) { points = 20000; }
                // The muggins sum is divided by 20 in integers, so a sum of 25 adds one weight and
                // a sum of 15 adds nothing.
                if (GameManager.Instance.GameSettings.GameMode == GameManager.GameMode.Classic) { points += botCoefs.mugginsPoints * (GetMugginsSumAfterPutTile(tile, availableSides) / 20); }
                possiblePoints.Add(points);
            }

            float maxPoints = 0;
            for (int i = 0; i < possiblePoints.Count; i++)
            {
                maxPoints = Mathf.Max(maxPoints, possiblePoints[i]);
            }
            if (possibleTiles.Count <= 0) { Debug.LogError("available tiles empty is 0 when it should not be"); }
            // IndexOf returns the first tile whose score equals maxPoints, so equal scores favour
            // the earlier tile in the hand.
            var tileToPut = possibleTiles[possiblePoints.IndexOf(maxPoints)];
            RemoveTile(tileToPut);
            board.AiPutsTile(tileToPut);
            preferedTileSides.Clear();
        }

        void PutFirstTile()
        {
            // Plays the first tile in the hand, or in all-fives mode the first double.
            var tileToPut = tiles.FirstOrDefault();
            if (GameManager.Instance.IsModeAllFives)
            {
                tileToPut = tiles.FirstOrDefault(t => t.x == t.y);
            }
            RemoveTile(tileToPut);
            board.AiPutsTile(tileToPut);
        }

        /// <summary>
        /// After this tile is played, counts each pair of a pool tile and an open end that matches.
        /// For each such pair, it also checks whether any other tile in this player's hand fits the
        /// ends left after the pool tile is played.
        /// </summary>
        float PossibilityOfAIPutTile(Vector2Int tile, List<Vector2Int> possiblePlayerTiles)
        {
            float possible = 0f;
            float nextPossible = 0f;
            List<int> newAvailableSides = GetAvailableSidesAfterPutTile(tile, board.GetAvailableSideValues());
            foreach (var playerTile in possiblePlayerTiles)
            {
                foreach (var side in newAvailableSides)
                {
                    if (side == playerTile.x || side == playerTile.y)
                    {
                        possible += 1;
                        foreach (var tileInHand in tiles)
                        {
                            if (tileInHand == tile) { continue; }
                            if (GetAvailableSidesAfterPutTile(playerTile, newAvailableSides).Exists(availableSide => availableSide == tileInHand.x || availableSide == tileInHand.y))
                            {
                                nextPossible += 1;
                                break;
                            }
                        }
                    }
                }
            }
            // Share of the opponent's playable tiles after which this player can still answer,
            // e.g. 2 of 4 gives 0.5; with no playable tiles it is 0.
            return possible == 0 ? 0f : nextPossible / possible;
        }

        /// <summary>
        /// Product over the new open ends of the chance that none of the opponent's playerTileCount
        /// tiles, each drawn from the pool, matches that end.
        /// </summary>
        float PossibilityOfPlayerCantPutTile(Vector2Int tile, List<Vector2Int> possiblePlayerTiles, int playerTileCount)
        {
            int possibleOfTile = 0;
            float possibleOfTiles = 0f;
            float possibilityOfPlayerUselessDraws = 1f;
            List<int> newAvailableSides = GetAvailableSidesAfterPutTile(tile, board.GetAvailableSideValues());
            foreach (var side in newAvailableSides)
            {
                possibleOfTile = 0;
                foreach (var playerTile in possiblePlayerTiles)
                {
                    if (side == playerTile.x || side == playerTile.y)
                    {
                        possibleOfTile += 1;
                        possibleOfTiles += (float)playerTileCount / possiblePlayerTiles.Count;
                    }
                }
                // Chance that all playerTileCount tiles miss this side, e.g. 3 of 12 matching with 2
                // tiles gives (0.75)^2 = 0.5625; sides multiply as if independent.
                possibilityOfPlayerUselessDraws *= Mathf.Pow(1f - (float)possibleOfTile / possiblePlayerTiles.Count, playerTileCount);
            }
            return possibilityOfPlayerUselessDraws;
        }

        /// <summary>
        /// Estimates the opponent's pips as the average pool tile sum times the opponent's hand
        /// count, then returns their share of both players' pips. Example: 10 pool tiles summing 60
        /// and 4 in hand give 24, and with 16 of its own the share is 24/40 = 0.6.
        /// </summary>
        float WinChanceIfBlock(List<Vector2Int> possiblePlayerTiles, int playerTileCount)
        {
            int sumOfPlayerTiles = 0;
            foreach (var tile in possiblePlayerTiles)
            {
                sumOfPlayerTiles += tile.x;
                sumOfPlayerTiles += tile.y;
            }
            float estimatedPlayerPips = (float)(sumOfPlayerTiles * playerTileCount) / possiblePlayerTiles.Count;
            return estimatedPlayerPips / (estimatedPlayerPips + SumOfTilesValue);
        }

        /// <summary>
        /// Copies the open ends, then replaces the first end that matches either half of the tile
        /// with the other half. Only the first match changes, and a tile with no match returns an
        /// unchanged copy. Example: ends [3,5] with tile (5,2) become [3,2].
        /// </summary>
        List<int> GetAvailableSidesAfterPutTile(Vector2Int tile, List<int> availableSides)
        {
            var sides = new List<int>();
            foreach (var side in availableSides)
            {
                sides.Add(side);
            }
            for (int i = 0; i < sides.Count; i++)
            {
                if (sides[i] == tile.x)
                {
                    sides[i] = tile.y;
                    return sides;
                }
                if (sides[i] == tile.y)
                {
                    sides[i] = tile.x;
                    return sides;
                }
            }
            return sides;
        }

        int GetMugginsSumAfterPutTile(Vector2Int tile, List<int> availableSides)
        {
            int mugginsSum = 0;
            foreach (var side in GetAvailableSidesAfterPutTile(tile, availableSides))
            {
                mugginsSum += side;
            }
            // Only a sum that is a multiple of 5 counts. Example: ends [3,2] give 5, while [3,4]
            // give 0.
            if (mugginsSum % 5 != 0) { return 0; }
            return mugginsSum;
        }
    }
}
