/*
 * Decides, each time TryShowRater is called, whether to show the rate-us window, using counters
 * kept in PlayerPrefs. The window shows only if the game has not been rated, neither the total nor
 * the per-session impression cap is reached, enough requests have passed this session, and enough
 * requests have passed since the last dismissal. A request that does not show the window raises
 * OnRaterWillNotShow and, unless the game is rated, raises the request counters. A dismissed
 * window counts as an impression and restarts the since-dismissal count; rating stops all further
 * prompts.
 */
using Ellavik.Utils;
using SELNOMEX.Utils.Configs.API;
using UnityEngine;
using UnityEngine.Events;

namespace Ellavik.Rater
{
    [RequireComponent(typeof(RateUsWindow))]
    public class BasicRaterDisplayer : MonoBehaviour
    {
        [SerializeField] private InterfaceWrapper config = new InterfaceWrapper(typeof(IRaterSettings));

        private const string RATER_KEY = "raterRated";
        private const string TOTAL_DISPLAY_KEY = "raterDisplayedTotal";
        private const string SESSION_DISPLAY_KEY = "raterDisplayedSession";
        private const string TRY_LATER_KEY = "raterRequestsSinceLater";
        private const string SESSION_TRY_KEY = "raterRequestsSinceSession";

        
        public UnityEvent OnRaterWillNotShow;

        /// <summary>
        /// Static, so the session counters are reset only on the first TryShowRater of the process,
        /// shared across every instance.
        /// </summary>
        private static bool isInitialized;            

        private IRaterSettings Settings => config.As<IRaterSettings>();
        
        private static bool WasRated
        {
            get => PlayerPrefs.GetInt(RATER_KEY, 0) == 1;
            set => PlayerPrefs.SetInt(RATER_KEY, value? 1 : 0);
        }
        
        private static int TotalImpressions
        {
            get => PlayerPrefs.GetInt(TOTAL_DISPLAY_KEY, 0);
            set => PlayerPrefs.SetInt(TOTAL_DISPLAY_KEY, value);
        }
        
        private static int TriesAfterLater
        {
            // The int.MaxValue default means no dismissal is on record, so the since-dismissal
            // check passes.
            get => PlayerPrefs.GetInt(TRY_LATER_KEY, int.MaxValue);
            set => PlayerPrefs.SetInt(TRY_LATER_KEY, value);
        }
        
        private static int SessionTries
        {
            get => PlayerPrefs.GetInt(SESSION_TRY_KEY, 0);
            set => PlayerPrefs.SetInt(SESSION_TRY_KEY, value);
        }
        
        private static int SessionImpressions
        {
            get => PlayerPrefs.GetInt(SESSION_DISPLAY_KEY, 0);
            set => PlayerPrefs.SetInt(SESSION_DISPLAY_KEY, value);
        }
        
        [ContextMenu("Try Show")]
        public void TryShowRater()
        {
            if (!isInitialized)
            {
                Initialize();
            }

            if (!ShouldDisplay())
            {
                OnRaterWillNotShow.Invoke();

                if (!WasRated)
                {
                    AddTries();
                }
                
                return;    
            }
            
            GetComponent<RateUsWindow>().Show(RaterCallback);
        }

        private bool ShouldDisplay()
        {
            return !WasRated && CheckTotalImpressions() && CheckTotalImpressionsDelay()&& CheckSessionImpressions() && CheckImpressionsFromLater();
        }

        /// <summary>
        /// Uses session tries, so the initial delay applies again each session. With
        /// InitialRequestsDelay 3, the first three requests of a session only count up to 3, and
        /// the fourth may show the window.
        /// </summary>
        private bool CheckTotalImpressionsDelay()
        {
            return SessionTries >= Settings.InitialRequestsDelay;
        }

        private bool CheckImpressionsFromLater()
        {
            return TriesAfterLater >= Settings.LaterRequestsDelay;
        }

        private bool CheckTotalImpressions()
        {
            return TotalImpressions < Settings.MaxTotalImpressions;
        }

        private bool CheckSessionImpressions()
        {
            return SessionImpressions < Settings.MaxImpressionsPerSession;
        }

        private void RaterCallback(bool wasRated)
        {
            // Only a dismissal counts as an impression. With LaterRequestsDelay 2, a dismissal
            // sets TriesAfterLater to 0, two unshown requests raise it to 2, and the next request
            // may show the window.
            if (wasRated)
            {
                WasRated = true;
                return;
            }
            
            AddImpression();
        }

        private void AddImpression()
        {
            TotalImpressions++;
            SessionImpressions++;
            TriesAfterLater = 0;
        }

        private void AddTries()
        {
            // The guard keeps the increment from overflowing int.MaxValue to a negative value,
            // which would fail the since-dismissal check.
            if (TriesAfterLater < int.MaxValue)
            {
                TriesAfterLater++;
            }

            SessionTries++;
        }
        
        private void Initialize()
        {
            // Only session counters restart, and total impressions persist. Setting
            // TriesAfterLater back to int.MaxValue means a dismissal in an earlier session does
            // not hold back the first prompt of this one.
            SessionImpressions = 0;
            SessionTries = 0;
            TriesAfterLater = int.MaxValue;

            isInitialized = true;
        }
    }
}
