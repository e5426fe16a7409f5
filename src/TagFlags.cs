using System;

/// <summary>
/// Marks on a TagData; nothing sets any yet.
/// </summary>
[Flags]
public enum TagFlags
{
    None = 0
}
