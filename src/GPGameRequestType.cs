/**
     * @brief Holds the list of all possible game request types
     * 
     * possible values are:
     * - TYPE_GIFT = 1
     * - TYPE_WISH = 2
     */

public enum GPGameRequestType {
/// <summary>
/// The values are explicit from 1, so zero matches no request type.
/// </summary>
TYPE_GIFT = 1,
TYPE_WISH,
}
