/*
 * Contract holding an app ID and a list of placement data, with single-placement lookup either by
 * string placement ID or by PlacementType.
 */
using System.Collections.Generic;
using SELNOMEX.Ads.Implementation;

namespace SELNOMEX.Ads.API
{
    public interface IAdsProviderConfig
    {
        string AppId { get; }
        List<AdPlacementData> AdPlacementData { get; }
        AdPlacementData GetPlacementData(string placementId);
        AdPlacementData GetPlacementData(PlacementType type);
    }
}
