/*
 * Base callback data naming the ad provider and the placement by string IDs.
 */
namespace SELNOMEX.Ads.API
{
    public interface IBaseAdCallbackData
    {
        string ProviderId { get; }
        string PlacementId { get; }
    }
}
