/*
 * Sets up the scene's analytics: one root object carries InGameAnalytics and GameplayStatistics,
 * and each key field on them is set to a ParameterNameSource asset loaded from Analytics/ by name.
 */
using Ellavik.Analytics;
using UnityEngine;
using static DominoesHost.Scenes.Build;

namespace DominoesHost.Scenes
{
    public static partial class GameplayScene
    {
        /// <summary>The scene's analytics parameter providers, InGameAnalytics and GameplayStatistics, with their key assets.</summary>
        static partial void BuildAnalytics(Transform canvas)
        {
            var root = Root("Analytics");
            var inGame = root.AddComponent<InGameAnalytics>();
            var gameplay = root.AddComponent<GameplayStatistics>();
            Parameters(inGame, "gamesStartedKey", "GamesStarted", "gamesFinishedKey", "GamesFinished", "gamesWonKey", "GamesWon",
                "modeKey", "Mode", "scoreKey", "Score", "difficultyKey", "Difficulty");
            Parameters(gameplay, "opponentScoreKey", "OpponentScore", "timerKey", "GameDuration");
        }

        /// <summary>Sets the provider's key fields to the named ParameterNameSource assets (Analytics/&lt;name&gt;).</summary>
        private static void Parameters(Component provider, params string[] fieldsAndAssets)
        {
            // Arguments come in field/asset pairs and the loop steps by two, so a lone trailing
            // field name would read past the array's end.
            for (int i = 0; i < fieldsAndAssets.Length; i += 2)
            {
                var key = Asset<ParameterNameSource>("Analytics/" + fieldsAndAssets[i + 1]);
                Set(provider, fieldsAndAssets[i], key);
            }
        }
    }
}
