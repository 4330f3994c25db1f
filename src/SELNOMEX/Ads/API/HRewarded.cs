/*
 * Only hands a rewarded provider to the shared ads service, which initializes it and applies any
 * consent already set; no events or calls are forwarded.
 */
namespace SELNOMEX.Ads.API
{
    /// <summary>
    /// Rewarded video facade.
    /// </summary>
    public class HRewarded
    {
        private readonly IAdsService service;

        public HRewarded(IAdsService service)
        {
            this.service = service;
        }

        public void RegisterAdProvider(IRewardedAdProvider rewardedProvider)
        {
            service.RegisterProvider(rewardedProvider);
        }
    }
}
