/*
 * Immutable record passed to ad callbacks, naming the provider and placement an ad event came
 * from, along with its AdResult outcome.
 */
using SELNOMEX.Ads.API;

namespace SELNOMEX.Ads.Implementation
{
    public struct AdCallbackData : IAdCallbackData
    {
        public string ProviderId { get; }
        public string PlacementId { get; }
        public AdResult Result { get; }

        public AdCallbackData(string providerId, string placementId, AdResult result)
        {
            ProviderId = providerId;
            PlacementId = placementId;
            Result = result;
        }
    }
}
