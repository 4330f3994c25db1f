/*
 * Contract with a provider ID, an initialization flag, a bool-returning Init and a consent setter.
 */
using UnityEngine;

namespace SELNOMEX.Ads.API
{
    public interface IAdProvider
    {
        string ProviderId { get; }
        bool IsInitialized { get; }
        bool Init();
        void SetConsent(bool consentStatus);
    }
}
