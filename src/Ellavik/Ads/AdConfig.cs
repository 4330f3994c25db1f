/*
 * Holds the tuning values for one ad placement as a Unity asset. These cover the wait and fade
 * timings, the fetch retry limit, how many first requests to skip, and the global and
 * per-displayer cooldowns, each with its own switch. AdDisplayer reads them through read-only
 * properties, and only CheckOwnCounter can also be changed at runtime.
 */
using SELNOMEX.Utils.Configs.API;
using UnityEngine;

namespace Ellavik.Ads {
    [CreateAssetMenu(fileName = "AdConfig", menuName = "Configs/Ad")]
    public class AdConfig : AbstractConfig {
		
		private const float DEFAULT_WAITING_TIME = 3f;
		private const float DEFAULT_FADE_TIME = 0.3f;
		private const float DEFAULT_OWN_DELAY = 0f;
		private const float DEFAULT_GLOBAL_DELAY = 15f;
		private const int DEFAULT_FETCH_RETRIES = 3;
		private const int DEFAULT_INITIAL_SKIP = 0;

		public float MaxWaitingTime => maxWaitingTime;

		public float FadeTime => fadeTime;

		public float GlobalDelay => globalDelay;

		public float OwnDelay => ownDelay;

		public int MaxFetchRetries => maxFetchRetries;

		public int SkipInitialRequests => skipInitialRequests;

		public bool HasFade => hasFade;

		public bool ResetsGlobalCounter => resetsGlobalCounter;

		public bool CheckGlobalCounter => checkGlobalCounter;

		/// <summary>
		/// This is the one writable setting. The asset is shared, so a change here affects every
		/// displayer that references this config.
		/// </summary>
		public bool CheckOwnCounter {
			get => checkOwnCounter;
			set => checkOwnCounter = value;
		}
		public string PlacementID => placementID;

		[SerializeField] private float maxWaitingTime = DEFAULT_WAITING_TIME;
		[SerializeField] private float fadeTime = DEFAULT_FADE_TIME;
		/// <summary>
		/// Cooldown in seconds since this displayer's last successful ad. With the default of 0,
		/// any elapsed time passes the check.
		/// </summary>
		[SerializeField] private float ownDelay = DEFAULT_OWN_DELAY;
		[SerializeField] private float globalDelay = DEFAULT_GLOBAL_DELAY;
		[SerializeField] private int maxFetchRetries = DEFAULT_FETCH_RETRIES;
		[SerializeField] private int skipInitialRequests = DEFAULT_INITIAL_SKIP;
		[SerializeField] private bool resetsGlobalCounter = true;
		[SerializeField] private bool checkGlobalCounter = true;
		[SerializeField] private bool hasFade;
		[SerializeField] private bool checkOwnCounter;
		[SerializeField] private string placementID;
	}
}
