/// <summary>
/// Push notification service choices, three options with values zero to two.
/// </summary>
public enum AN_PushNotificationService
{
Google,
OneSignal,
Parse,
}
