/**
     * @brief Holds the list of all possible sizes for a banner ad
     */

public enum GADBannerSize {
/// <summary>
/// BANNER starts at 1, so zero matches no banner size.
/// </summary>
BANNER = 1,
SMART_BANNER,
FULL_BANNER,
LEADERBOARD,
MEDIUM_RECTANGLE,
}
