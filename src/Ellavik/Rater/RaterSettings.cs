/*
 * Config asset that supplies the rater's impression caps and request delays through
 * IRaterSettings.
 */
using SELNOMEX.Utils.Configs.API;
using UnityEngine;

namespace Ellavik.Rater
{
    [CreateAssetMenu(fileName = "RaterSettings", menuName = "Configs/Rate Us")]
    public class RaterSettings : AbstractConfig, IRaterSettings
    {
        [SerializeField] private int maxImpressionsPerSession;
        [SerializeField] private int maxTotalImpressions;
        [SerializeField] private int initialWinsDelay;
        [SerializeField] private int laterWinsDelay;

        public int MaxImpressionsPerSession => maxImpressionsPerSession;
        public int MaxTotalImpressions => maxTotalImpressions;
        /// <summary>
        /// The two delay properties expose the serialized wins-delay fields; BasicRaterDisplayer
        /// compares them with its per-session and since-dismissal request counters.
        /// </summary>
        public int InitialRequestsDelay => initialWinsDelay;
        public int LaterRequestsDelay => laterWinsDelay;
    }
}
