/*
 * Runs the startup splash. After Initialize is called, it waits out a minimum display time and
 * moves a legacy consent entry to the current key. It then either asks for GDPR consent or goes on
 * to an optional interstitial ad and gameplay. LoadGameplay records consent, may show a forced or
 * suggested update popup, and loads the gameplay scene additively; the sceneLoaded handler
 * registered in Awake fades the splash out and destroys it once that scene loads. The rotating
 * indicator shows while work is pending and hides whenever the user must act.
 */
using System;
using System.Collections;
using Ellavik.Ads;
using Ellavik.Analytics;
using Ellavik.Interaction;
using Ellavik.Interaction.PlayerPrefStorageSys;
using Ellavik.Interaction.PlayerPrefStorageSys.DefaultsManagement;
using Ellavik.Utils;
using SELNOMEX.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Ellavik.Splash
{
    public class SplashScreen : MonoBehaviour
    {
        private const string GAMEPLAY_NAME = "Gameplay";
        private const string OLD_GDPR_KEY = "HFramework.Privacy.GDPRConsent";
        private const string TIMESTAMP_KEY = "SplashAdTimestamp";
        /// <summary>
        /// Seconds the splash stays up before initialisation continues, counted from the time Start
        /// records.
        /// </summary>
        private const float MINIMUM_DISPLAY_TIME = 0.5f;
        /// <summary>
        /// Reference point for the splash-ad timestamp, which is stored as whole seconds since this
        /// moment.
        /// </summary>
        private static readonly DateTime referenceTimeframe = new DateTime(2019, 1, 1);
        
        [SerializeField] private GameObject gdprWindow;
        [SerializeField] private UpdatePopup updatePopup;
        [SerializeField] private VersionValidator versioner;
        [SerializeField] private Transform indicator;
        [SerializeField] private float rotationSpeed;
        [SerializeField] private float fadeTime;
        [SerializeField] private CanvasGroup group;
        [SerializeField] private SplashAdConfig splashAdConfig;
        [SerializeField] private InterstitialDisplayer splashAdDisplayer;
        [SerializeField] private PlayerPrefKey countriesWithoutGdprKey;
        [SerializeField] private PlayerPrefKey updateSkippedKey;
        
        /// <summary>
        /// Zero until Start's second yield finishes; if Initialize runs before then, elapsed time
        /// is measured from application startup instead.
        /// </summary>
        private float splashStartTime;
        
        private bool GDPRAccepted
        {
            // Reads as accepted when the device code, built as language_country, exactly matches
            // an entry in the comma-separated default stored under countriesWithoutGdprKey; for
            // example, en_US matches a default of "de_AT,en_US". Otherwise it reads the stored
            // flag, which defaults to not accepted. The setter writes only the stored flag.
            get
            {
                if (DefaultsStorage.Instance != null && countriesWithoutGdprKey != null)
                {
                    var countryCode = GetCountryCode();
                    var countriesWithoutGdpr = DefaultsStorage.Instance.GetStringDefault(countriesWithoutGdprKey);
                    // A null default gives an empty array, so the loop is skipped.
                    var countries = countriesWithoutGdpr?.Split(',')?? Array.Empty<string>();
                    foreach (var c in countries)
                    {
                        if (c == countryCode)
                        {
                            return true;
                        }
                    }
                }

                return PlayerPrefs.GetInt(SharedConsts.GDPR_KEY, 0) == 1;
            }
            set => PlayerPrefs.SetInt(SharedConsts.GDPR_KEY, value ? 1 : 0);
        }

        public void LoadGameplay()
        {
            // Turns the component back on, because the consent path disables it, which stops
            // Update from spinning the indicator.
            enabled = true;
            GDPRAccepted = true;
            Analytics.Analytics.Plugin.SetGDPRConsent(true);

            TryShowUpdate(delegate
            {
                // The additive load keeps the splash in place; OnLoadScene then fades it out and
                // destroys it.
                SceneManager.LoadSceneAsync(GAMEPLAY_NAME, LoadSceneMode.Additive);
            });
        }

        public void Initialize()
        {
            // Re-sends the stored ad consent before any splash ad is fetched.
            AdConsentMediator.SetConsent();

            // The ad is fetched early only when consent is already given and the installed version
            // meets the minimum, so a build that must update does not preload an ad.
            if (GDPRAccepted && splashAdConfig.ShowSplashAd)
            {
                if (versioner == null || versioner.HasMinimum)
                {
                    splashAdDisplayer.Fetch();
                }
            }

            CoroutineManager.StartCoroutine(InitializationRoutine());
        }

        private void Awake()
        {
            SceneManager.sceneLoaded += OnLoadScene;
            indicator.gameObject.SetActive(true);
        }

        private IEnumerator Start()
        {
            // Waits one frame and then the end of the next one, so the recorded time falls after
            // the splash's first frames have rendered.
            yield return null;
            yield return new WaitForEndOfFrame();
            splashStartTime = Time.realtimeSinceStartup;
        }

        private IEnumerator InitializationRoutine()
        {
            float elapsed = Time.realtimeSinceStartup - splashStartTime;
            // For example, if Initialize runs 0.2 s after splashStartTime, the routine waits
            // another 0.3 s; at 0.5 s or more it continues at once.
            if (elapsed < MINIMUM_DISPLAY_TIME)
            {
                yield return new WaitForSecondsRealtime(MINIMUM_DISPLAY_TIME - elapsed);
            }
            
            //Check if we still hold the legacy PP. Transfer it to the current key and delete the PP.
            if (PlayerPrefs.HasKey(OLD_GDPR_KEY))
            {
                GDPRAccepted = PlayerPrefs.GetInt(OLD_GDPR_KEY) == 1;
                PlayerPrefs.DeleteKey(OLD_GDPR_KEY);
            }
            
            //If accepted, show the ad only if wintime is outside the threshold
            if (GDPRAccepted)
            {
                if (splashAdConfig.ShowSplashAd)
                {
                    InvokeSplashAd();
                }
                else
                {
                    LoadGameplay();
                }
            }
            else
            {
                // Consent is still needed, so the window waits for the user. Disabling the
                // component stops Update from rotating the now-hidden indicator.
                gdprWindow.SetActive(true);
                indicator.gameObject.SetActive(false);
                enabled = false;
            }
        }

        private void TryShowUpdate(Action completionCallback)
        {
            // Below the minimum version, a forced popup is shown with no dismiss callback, so
            // completionCallback never runs and gameplay is not loaded from here.
            if (versioner != null && !versioner.HasMinimum)
            {
                updatePopup.Show(true, null, versioner.GetMessage(true));
                indicator.gameObject.SetActive(false);
                return;
            }

            if (versioner != null && !versioner.HasSuggested)
            {
                // The stored count tracks launches since the suggested popup was last dismissed: 0
                // shows the popup, while values from 1 up to CheckFrequency - 1 skip it and count
                // up. With CheckFrequency 3, a dismissal stores 1; the next launch stores 2 and
                // skips, the one after stores 3 and skips, and then 3 is not below 3, so the popup
                // shows again.
                var skippedLaunches = PlayerPrefs.GetInt(updateSkippedKey);
                if (skippedLaunches > 0 && skippedLaunches < versioner.CheckFrequency)
                {
                    PlayerPrefs.SetInt(updateSkippedKey, ++skippedLaunches);
                    completionCallback.Invoke();
                    return;
                }

                PlayerPrefs.SetInt(updateSkippedKey, 0);

                // Both added delegates run after the caller's callback when the popup is
                // dismissed: the indicator reappears and the skip count restarts at 1.
                completionCallback += delegate
                {
                    indicator.gameObject.SetActive(true);
                };
                completionCallback += delegate
                {
                    PlayerPrefs.SetInt(updateSkippedKey, 1);
                };
                
                updatePopup.Show(false, completionCallback, versioner.GetMessage(false));
                indicator.gameObject.SetActive(false);
                return;
            }

            completionCallback.Invoke();
        }

        private void InvokeSplashAd()
        {
            int timestamp = PlayerPrefs.GetInt(TIMESTAMP_KEY, 0);
            // Seconds since referenceTimeframe, in local time, truncated to int.
            int currentTime = (int) (DateTime.Now - referenceTimeframe).TotalSeconds;
            // The ad is tried only when more than TimeThreshold seconds have passed since the last
            // recorded one. With a threshold of 600, a last record of 1000 and a current time of
            // 1500, the gap is 500, so gameplay loads without an ad.
            if (currentTime - timestamp > splashAdConfig.TimeThreshold)
            {
                // The timestamp is stored only when the displayer raises OnCompleted.
                splashAdDisplayer.OnCompleted.AddListener(RecordSplashAd(currentTime));
                splashAdDisplayer.TryShow(LoadGameplay);
            }
            else
            {
                LoadGameplay();
            }
        }

        /// <summary>
        /// Captures the time the ad was attempted, not when it completed.
        /// </summary>
        private UnityEngine.Events.UnityAction<string> RecordSplashAd(int timestamp)
        {
            return delegate
            {
                PlayerPrefs.SetInt(TIMESTAMP_KEY, timestamp);
            };
        }

        private void Update()
        {
            indicator.Rotate(0.0f, 0.0f, rotationSpeed, Space.Self);
        }

        private void OnDestroy()
        {
            SceneManager.sceneLoaded -= OnLoadScene;
        }

        private void OnLoadScene(Scene scene, LoadSceneMode mode)
        {
            // Only the gameplay scene triggers hiding; other scene loads are ignored.
            if (scene.name == GAMEPLAY_NAME)
            {
                Hide();
            }
        }

        [ContextMenu("Hide")]
        private void Hide()
        {
            CoroutineManager.StartCoroutine(HidingRoutine());
        }

        private IEnumerator HidingRoutine()
        {
            float elapsed = 0.0f;
            var wait = new WaitForEndOfFrame();
            if (group != null)
            {
                // Alpha falls linearly with time: with fadeTime 0.5 s and 0.25 s elapsed, it is
                // 0.5. With no group, or a fadeTime of 0, there is no fade and the object is
                // destroyed after one frame.
                while (elapsed < fadeTime)
                {
                    yield return wait;
                    elapsed += Time.deltaTime;
                    SetFade(1.0f - elapsed / fadeTime);
                }
            }

            yield return null;
            Destroy(gameObject);
        }

        private void SetFade(float alpha)
        {
            // The routine runs on CoroutineManager and can outlive this component; Unity's null
            // check skips the fade once the splash is destroyed.
            if (this != null && group != null)
            {
                group.alpha = Mathf.Clamp(alpha, 0.0f, 1.0f);
            }
        }

        private string GetCountryCode()
        {
            // Reads the Java default locale and joins its language and country with an underscore;
            // an empty string is returned if the locale cannot be obtained.
            using (var localeClass = new AndroidJavaClass("java.util.Locale"))
            {
                if (localeClass != null)
                {
                    using (var locale = localeClass.CallStatic<AndroidJavaObject>("getDefault"))
                    {
                        if (locale != null)
                        {
                            return locale.Call<string>("getLanguage") + "_" + locale.Call<string>("getCountry");
                        }
                        else
                        {
                            Debug.Log("locale null");
                        }
                    }
                }
                else
                {
                    Debug.Log("cls null");
                }
            }

            return String.Empty;
        }
    }
}
