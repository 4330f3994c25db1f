/*
 * Extends the base ad callback data, which carries provider and placement IDs, with a float
 * Height.
 */
namespace SELNOMEX.Ads.API
{
    public interface IBannerCallbackData : IBaseAdCallbackData
    {
        float Height { get; }
    }
}
