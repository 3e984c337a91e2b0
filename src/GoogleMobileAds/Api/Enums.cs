namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Values of the Google Mobile Ads Gender enum; the order sets their underlying values.
    /// </summary>
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }

    // Set of values used to express horizontal positioning of an AdView on the screen.
    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }

    // Set of values used to express the desired type of native ad.
    public enum NativeAdType
    {
        CustomTemplate
    }
}
