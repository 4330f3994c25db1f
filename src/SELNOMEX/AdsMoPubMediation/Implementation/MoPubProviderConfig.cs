/*
 * Scriptable asset, created from the editor asset menu, that adds two Android mediation keys to
 * the shared ads provider config.
 */
using SELNOMEX.Ads.Implementation;
using SELNOMEX.Utils;
using SELNOMEX.Utils.AndroidManifest;
using SELNOMEX.Utils.Configs.UnityScriptable;
using JetBrains.Annotations;
using UnityEngine;

namespace SELNOMEX.AdsMoPubMediation.Implementation
{
    [CreateAssetMenu(menuName = "SELNOMEX/Ads/MoPubProviderConfig", fileName = "MoPubProviderConfig")]
    public class MoPubProviderConfig :  AdsProviderConfig
    {
        public override string AndroidManifestTemplatePath =>
            "Assets/Plugins/Android/AdsMoPubMediation/AndroidManifestTemplate.xml";

        [PublicAPI] public string AndroidAdMobAppId => androidAdMobAppId;
        [PublicAPI] public string ApplovinSdkKey => applovinSdkKey;

        /// <summary>
        /// Each AndroidManifest attribute pairs its field with a meta-data tag's android:value and
        /// a placeholder token in the template at AndroidManifestTemplatePath.
        /// </summary>
        [UsedImplicitly]
        [AndroidManifest(Tag = "meta-data", Attribute = "android:value",
            ValueToReplace = "ADMOB_APP_ID")]
        [SerializeField] private string androidAdMobAppId;

        [AndroidManifest(Tag = "meta-data", Attribute = "android:value",
            ValueToReplace = "APPLOVIN_SDK_KEY")]
        [SerializeField] private string applovinSdkKey;
    }
}
