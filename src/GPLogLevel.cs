/**
     * Log level enum with the following values:
     * <ul>
     * <li>VERBOSE = 0</li>
     * <li>INFO = 1</li>
     * <li>WARNING = 2</li>
     * <li>ERROR = 3</li>
     * </ul>
     */

public enum GPLogLevel {
/// <summary>
/// Higher values are more severe, so a threshold comparison filters by level.
/// </summary>
VERBOSE = 0,
INFO,
WARNING,
ERROR,
}
