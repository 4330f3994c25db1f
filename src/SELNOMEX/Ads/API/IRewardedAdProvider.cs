namespace SELNOMEX.Ads.API
{
    /// <summary>
    /// Rewarded video adapter of an ad network.
    /// </summary>
    public interface IRewardedAdProvider : IAdProvider
    {
    }
}
