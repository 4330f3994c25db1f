/*
 * Immutable record for banner callbacks, carrying the provider and placement that raised the event
 * and the banner height it reported.
 */
using SELNOMEX.Ads.API;

namespace SELNOMEX.Ads.Implementation
{
    public struct BannerCallbackData : IBannerCallbackData
    {
        public string ProviderId { get; }
        public float Height { get; }
        public string PlacementId { get; }

        public BannerCallbackData(string providerId, string placementId, float height)
        {
            ProviderId = providerId;
            Height = height;
            PlacementId = placementId;
        }
    }
}
