/*
 * Seven placements: the four corners, the top and bottom edges, and the center.
 */
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enum containing all the desired positions of the banner ad supported by AdMob.
    /// </summary>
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
}
