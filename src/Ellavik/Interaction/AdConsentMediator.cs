/*
 * Stores the personalised-ads consent flag in PlayerPrefs and passes it on to HAds.SetConsent. In
 * Awake, a Toggle on the same object takes its state from the stored flag, and its change listener
 * saves each new value and sends it on again. The static SetConsent re-sends the stored flag
 * without needing a toggle.
 */
using SELNOMEX.Ads.API;
using UnityEngine;
using UnityEngine.UI;

namespace Ellavik.Interaction
{
    [RequireComponent(typeof(Toggle))]
    public class AdConsentMediator : MonoBehaviour
    {
        private const string CONSENT_KEY = "PersAdsConsent";

        public static bool HasConsent
        {
            // A missing key reads as 1, so consent counts as granted until something stores false.
            get => PlayerPrefs.GetInt(CONSENT_KEY, 1) == 1;
            set => PlayerPrefs.SetInt(CONSENT_KEY, value? 1 : 0);
        }
        
        public static void SetConsent()
        {
            PropagateConsent(HasConsent);
        }

        public void SetConsent(bool consent)
        {
            HasConsent = consent;
            PropagateConsent(consent);
        }

        //----- Internal -------------------------------------------------------
        
        private void Awake()
        {
            var toggle = GetComponent<Toggle>();
            toggle.isOn = HasConsent;
            toggle.onValueChanged.AddListener(SetConsent);
            PropagateConsent(HasConsent);
        }

        private static void PropagateConsent(bool consent)
        {
            HAds.SetConsent(consent);
        }
    }
}
