/// <summary>
/// Callback of a mnuMsg button (OK, Yes or No).
/// </summary>
public delegate void OnMsgButtonClicked();
