/// <summary>
/// Plus button size options, small through standard, valued zero to three.
/// </summary>
public enum AN_PlusBtnSize
{
SIZE_SMALL,
SIZE_MEDIUM,
SIZE_TALL,
SIZE_STANDARD,
}
