/*
 * A crash-report config asset holding separate iOS and Android HockeyApp settings and the path of
 * the Android manifest template. The private PackageId property is tagged to fill the PACKAGE_ID
 * placeholder in the manifest element's package attribute with the Android package id.
 */
using SELNOMEX.Utils.AndroidManifest;
using SELNOMEX.Utils.Configs.API;
using JetBrains.Annotations;
using UnityEngine;

namespace SELNOMEX.CrashreportHockeyApp.Implementation
{
    [CreateAssetMenu(menuName = "SELNOMEX/Crashreport/HockeyAppConfig", fileName = "HockeyAppConfig.asset")]
    public class HockeyAppConfig : AndroidManifestKeysConfig
    {
        public HockeyAppSettingsIos IosSettings;
        public HockeyAppSettingsAndroid AndroidSettings;

        // ReSharper disable once InconsistentNaming - can't rename - used by other projects
        public override string AndroidManifestTemplatePath => "Assets/Plugins/HockeyAppUnityAndroid/AndroidManifestTemplate.xml";

        [UsedImplicitly]
        [AndroidManifest(Tag = "manifest", Attribute = "package", ValueToReplace = "PACKAGE_ID")]
        private string PackageId => AndroidSettings.PackageId;
    }
}
