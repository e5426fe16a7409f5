using UnityEngine;

/// <summary>
/// Every button carries one. A click goes up the hierarchy as OnButtonClick(button), so the
/// window holding the button compares it against its own button fields.
/// </summary>
public class StandardButton : MonoBehaviour
{
    // Public so the engine finds it on subclasses such as FileItem too.
    public void OnClick()
    {
        UIManager.PlayButtonClick();
        SendMessageUpwards("OnButtonClick", gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
