/*
 * Inspector-serialized description of one ad placement: its application identifier, placement id
 * and PlacementType, exposed read-only, with AppId read from the identifier's Value.
 */
using System;
using UnityEngine;

namespace SELNOMEX.Ads.Implementation
{
    [Serializable]
    public class AdPlacementData
    {
        [SerializeField] private ApplicationIdentifier appId;
        [SerializeField] private string placementId;
        [SerializeField] private PlacementType placementType;

        public string AppId => appId.Value;
        public string PlacementId => placementId;
        public PlacementType PlacementType => placementType;
    }
}
