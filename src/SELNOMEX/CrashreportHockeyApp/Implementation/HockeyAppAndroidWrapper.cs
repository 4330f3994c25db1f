/*
 * An Android HockeyApp component whose Awake copies the Android settings from HockeyAppConfig into
 * the inherited fields before calling the base Awake, so the base runs with the configured values.
 * Its log headers are the base headers followed by every entry from
 * CrashAnalyticsDataFiller.GetAll(), in that order.
 */
using System.Collections.Generic;
using System.Linq;
using Ellavik.Utils;
using SELNOMEX.Utils.Configs.API;

namespace SELNOMEX.CrashreportHockeyApp.Implementation
{
    public class HockeyAppAndroidWrapper : HockeyAppAndroid
    {
        protected override void Awake()
        {
            HockeyAppSettingsAndroid config = HConfigs.GetConfig<HockeyAppConfig>().AndroidSettings;
            
            appID = config.AppId;
            packageID = config.PackageId;
            serverURL = config.ServerUrl;
            authenticatorType = config.AuthenticatorType;
            secret = config.Secret;
            autoUploadCrashes = config.AutoUploadCrashes;
            exceptionLogging = config.ExceptionLogging;
            userMetrics = config.UserMetrics;
            updateAlert = config.UpdateAlert;
            
            base.Awake();
        }

        protected override List<string> GetLogHeaders()
        {
            return base.GetLogHeaders().Concat(CrashAnalyticsDataFiller.GetAll()).ToList();
        }
    }
}
