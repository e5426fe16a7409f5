using UnityEngine;

/// <summary>
/// A check box. A click flips it; any change, also one set from code, is told upwards as
/// OnCheckChange(this), which is why mnuSettings ignores changes while it loads its values.
/// </summary>
public class CheckItem : MonoBehaviour
{
    public UISprite sprCheck;
    private bool _isChecked = false;

    public bool isChecked
    {
        get { return _isChecked; }
        set
        {
            if (value == _isChecked) return;
            _isChecked = value;
            if (sprCheck != null) sprCheck.alpha = _isChecked ? 1f : 0.1f;
            SendMessageUpwards("OnCheckChange", this, SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnClick()
    {
        UIManager.PlayButtonClick();
        isChecked = !isChecked;
    }
}
