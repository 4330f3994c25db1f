using System.Collections.Generic;
using SELNOMEX.Ads.API;
using SELNOMEX.Ads.Implementation;
using SELNOMEX.Utils.AndroidManifest;
using UnityEngine;

namespace SELNOMEX.Utils.Configs.UnityScriptable
{
    /// <summary>
    /// Config asset of one ad network: its app id and the placements it serves.
    /// </summary>
    public abstract class AdsProviderConfig : AndroidManifestKeysConfig, IAdsProviderConfig
    {
        [SerializeField] private ApplicationIdentifier appId;
        [SerializeField] private List<AdPlacementData> adPlacementData;

        public string AppId => appId.Value;
        public List<AdPlacementData> AdPlacementData => adPlacementData;

        /// <summary>
        /// The first placement with that id, or null.
        /// </summary>
        public AdPlacementData GetPlacementData(string placementId)
        {
            return adPlacementData.Find(data => data.PlacementId == placementId);
        }

        /// <summary>
        /// The first placement of that type, or null.
        /// </summary>
        public AdPlacementData GetPlacementData(PlacementType type)
        {
            return adPlacementData.Find(data => data.PlacementType == type);
        }
    }
}
