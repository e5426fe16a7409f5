/**
     * Connection state enum with the following values:
     * <ul>
     * <li>STATE_UNCONFIGURED = 0</li>
     * <li>STATE_DISCONNECTED = 1</li>
     * <li>STATE_CONNECTING = 2</li>
     * <li>STATE_CONNECTED = 3</li>
     * </ul>
     */

public enum GPConnectionState {
/// <summary>
/// A field that is never assigned reads as unconfigured.
/// </summary>
STATE_UNCONFIGURED = 0,
STATE_DISCONNECTED,
STATE_CONNECTING,
STATE_CONNECTED,
}
