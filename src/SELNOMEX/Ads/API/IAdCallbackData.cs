/*
 * Extends the base ad callback data, which carries provider and placement IDs, with an AdResult
 * outcome.
 */
using SELNOMEX.Ads.Implementation;

namespace SELNOMEX.Ads.API
{
    public interface IAdCallbackData : IBaseAdCallbackData
    {
        AdResult Result { get; }
    }
}
