/*
 * Stateless rules that each pick one player from a list. The ordering rules keep list order on
 * ties, so the earlier player in the list wins a draw.
 */
using System.Collections.Generic;
using System.Linq;
using Gameplay;

namespace Dominoes.Gameplay
{
    public static class DetermineWinner
    {
        public static Player ByTotalScore(List<Player> players)
        {
            return players.OrderByDescending(player => player.TotalPoints).First();
        }

        public static Player ByFinishingFirst(List<Player> players)
        {
            // First throws if no player has an empty hand.
            return players.First(player => player.tiles.Count == 0);
        }

        public static Player ByMinimumSumOfTilesValue(List<Player> players)
        {
            return players.OrderBy(player => player.SumOfTilesValue).First();
        }

        public static Player ByLightestTileInHand(List<Player> players)
        {
            return players.OrderBy(player => player.MinValueTileValue).First();
        }

        public static bool ArePlayersPointsEqual(List<Player> players)
        {
            // Compares only the first two players in the list.
            return (players[0].SumOfTilesValue == players[1].SumOfTilesValue);
        }
    }
}
