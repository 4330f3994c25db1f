/*
 * Three install kinds with implicit values; NotSpecified is 0 and so the default value.
 */
namespace SELNOMEX.AnalyticsAppsFlyer.API
{
    public enum InstallType
    {
        NotSpecified,
        Organic,
        NonOrganic
    }
}
