namespace SELNOMEX.Ads.API
{
    /// <summary>
    /// Screen anchor of a banner. Providers map every member, so a new one needs a mapping too.
    /// </summary>
    public enum BannerPosition
    {
        TopLeft,
        TopCenter,
        TopRight,
        Centered,
        BottomLeft,
        BottomCenter,
        BottomRight
    }
}
