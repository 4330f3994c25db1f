/*
 * An iOS HockeyApp component whose Awake copies the iOS settings from HockeyAppConfig into the
 * inherited fields. It calls the base Awake last, so that call runs with the configured values.
 */
using SELNOMEX.Utils.Configs.API;

namespace SELNOMEX.CrashreportHockeyApp.Implementation
{
    public class HockeyAppIOSWrapper : HockeyAppIOS
    {
        protected override void Awake()
        {
            HockeyAppSettingsIos config = HConfigs.GetConfig<HockeyAppConfig>().IosSettings;
            
            appID = config.AppId;
            serverURL = config.ServerUrl;
            authenticatorType = config.AuthenticatorType;
            secret = config.Secret;
            autoUploadCrashes = config.AutoUploadCrashes;
            exceptionLogging = config.ExceptionLogging;
            userMetrics = config.UserMetrics;
            updateAlert = config.UpdateAlert;
            
            base.Awake();
        }
    }
}
