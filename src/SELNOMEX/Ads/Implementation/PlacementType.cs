namespace SELNOMEX.Ads.Implementation
{
    /// <summary>
    /// Three placement kinds with explicit int values 0 to 2; Banner is 0 and so the default.
    /// </summary>
    public enum PlacementType : int
    {
        Banner = 0,
        Interstitial = 1,
        Rewarded = 2
    }
}
