/**
     * @brief Holds list of all possible in-app purchase service resolutions
     */

public enum GADInAppResolution {
/// <summary>
/// RESOLUTION_SUCCESS is 0, so an unset resolution reads as success.
/// </summary>
RESOLUTION_SUCCESS = 0,
RESOLUTION_FAILURE,
RESOLUTION_INVALID_PRODUCT,
RESOLUTION_CANCELLED,
}
