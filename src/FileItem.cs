using UnityEngine;

/// <summary>
/// A row of mnuImport's file list. Clicking it is a button click whose button is the row itself,
/// which mnuImport looks up in its fileItems map.
/// </summary>
public class FileItem : StandardButton
{
    public UILabel lblFilename;
    public UISprite sprBackground;
    public UIDragScrollView scrDrag;
}
