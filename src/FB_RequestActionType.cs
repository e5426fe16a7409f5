/// <summary>
/// Request action kinds, with Undefined last at value three.
/// </summary>
public enum FB_RequestActionType
{
Send,
AskFor,
Turn,
Undefined,
}
