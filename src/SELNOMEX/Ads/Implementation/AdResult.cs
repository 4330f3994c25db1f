/*
 * Four ad outcomes with implicit values 0 to 3; None is 0 and thus the default.
 */
namespace SELNOMEX.Ads.Implementation
{
    public enum AdResult 
    {
        None,
        Completed,
        Skipped,
        Failed,
    }
}
