namespace GoogleMobileAds.Api
{
    // Position constants for placing a banner view.
    public enum AdPosition
    {
        /// Top center.
        Top,

        /// Bottom center.
        Bottom,

        /// Top left.
        TopLeft,

        /// Top right.
        TopRight,

        /// Bottom left.
        BottomLeft,

        /// Bottom right.
        BottomRight,

        /// Center.
        Center
    }
} 
