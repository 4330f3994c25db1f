using System;
using UnityEngine;

namespace SELNOMEX.Ads.Implementation
{
    /// <summary>
    /// An id the ad network gave the app or one of its ad units.
    /// </summary>
    [Serializable]
    public class ApplicationIdentifier
    {
        [SerializeField] private string value;

        public string Value => value;
    }
}
