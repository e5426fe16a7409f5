/// <summary>
/// Image size names are lowercase, so ToString yields lowercase text.
/// </summary>
public enum FB_ProfileImageSize
{
large,
normal,
small,
square,
}
