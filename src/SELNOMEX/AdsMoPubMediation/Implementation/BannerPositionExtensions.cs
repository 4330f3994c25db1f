/*
 * Converts the package's own BannerPosition values into the matching MoPub ad positions, with one
 * case for each position of the same name, so callers never pass the SDK enum directly.
 */
using System;

using SELNOMEX.Ads.API;

namespace SELNOMEX.AdsMoPubMediation.Implementation
{
    public static class BannerPositionExtensions
    {
        public static MoPubBase.AdPosition ToMoPubBannerPosition(this BannerPosition position)
        {
            switch (position)
            {
                case BannerPosition.TopLeft:
                    return MoPubBase.AdPosition.TopLeft;
                case BannerPosition.TopCenter:
                    return MoPubBase.AdPosition.TopCenter;
                case BannerPosition.TopRight:
                    return MoPubBase.AdPosition.TopRight;
                case BannerPosition.Centered:
                    return MoPubBase.AdPosition.Centered;
                case BannerPosition.BottomLeft:
                    return MoPubBase.AdPosition.BottomLeft;
                case BannerPosition.BottomCenter:
                    return MoPubBase.AdPosition.BottomCenter;
                case BannerPosition.BottomRight:
                    return MoPubBase.AdPosition.BottomRight;
                // Any value outside the seven named positions, such as an integer cast to the
                // enum, throws here instead of falling back to some default place on screen.
                default:
                    throw new ArgumentOutOfRangeException(nameof(position), position, $"Given banner position {position} is not defined");
            }
        }
    }
}
