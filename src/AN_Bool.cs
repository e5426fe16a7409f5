/// <summary>
/// Two-valued yes/no choice where Yes has the default value zero.
/// </summary>
public enum AN_Bool
{
Yes,
No,
}
