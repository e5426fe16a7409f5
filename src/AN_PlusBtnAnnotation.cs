/// <summary>
/// Plus button annotation styles: none, bubble or inline, values zero to two.
/// </summary>
public enum AN_PlusBtnAnnotation
{
ANNOTATION_NONE,
ANNOTATION_BUBBLE,
ANNOTATION_INLINE,
}
