using System.Collections.Generic;
using Ellavik.Analytics;
using Ellavik.Analytics.ComponentAnalytics;
using UnityEngine;
using static DominoesHost.Scenes.Build;

namespace DominoesHost.Scenes
{
    public static partial class GameplayScene
    {
        /// <summary>
        /// The analytics parameters the game's events carry, each with the provider that answers for
        /// it (the scene's InGameAnalytics and GameplayStatistics, the HBI settings and the A/B test
        /// group assets), as an event asset would list them.
        /// </summary>
        public static readonly List<KeyValuePair<ParameterNameSource, IAnalyticsParameterValueProvider>> AnalyticsParameters =
            new List<KeyValuePair<ParameterNameSource, IAnalyticsParameterValueProvider>>();

        static partial void BuildAnalytics(Transform canvas)
        {
            var root = Root("Analytics");
            var inGame = root.AddComponent<InGameAnalytics>();
            var gameplay = root.AddComponent<GameplayStatistics>();
            AnalyticsParameters.Clear();
            Parameters(inGame, "gamesStartedKey", "GamesStarted", "gamesFinishedKey", "GamesFinished", "gamesWonKey", "GamesWon",
                "modeKey", "Mode", "scoreKey", "Score", "difficultyKey", "Difficulty");
            Parameters(gameplay, "opponentScoreKey", "OpponentScore", "timerKey", "GameDuration");
            AnalyticsParameters.Add(new KeyValuePair<ParameterNameSource, IAnalyticsParameterValueProvider>(
                Asset<ParameterNameSource>("Analytics/Sku"), Resources.LoadAll<HBIAnalyticsSettings>("Ellavik")[0]));
            AnalyticsParameters.Add(new KeyValuePair<ParameterNameSource, IAnalyticsParameterValueProvider>(
                Asset<ParameterNameSource>("Analytics/ABTest"), Asset<ABTestGroupProvider>("ABTestGroupProvider")));
        }

        /// <summary>Sets the provider's key fields to the named ParameterNameSource assets (Analytics/&lt;name&gt;).</summary>
        private static void Parameters(Component provider, params string[] fieldsAndAssets)
        {
            for (int i = 0; i < fieldsAndAssets.Length; i += 2)
            {
                var key = Asset<ParameterNameSource>("Analytics/" + fieldsAndAssets[i + 1]);
                Set(provider, fieldsAndAssets[i], key);
                AnalyticsParameters.Add(new KeyValuePair<ParameterNameSource, IAnalyticsParameterValueProvider>(key, (IAnalyticsParameterValueProvider)provider));
            }
        }
    }
}
