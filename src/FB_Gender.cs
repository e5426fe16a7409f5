/// <summary>
/// Gender values start at one, so a zero value matches neither.
/// </summary>
public enum FB_Gender
{
Male = 1,
Female,
}
