/*
 * Shows and hides a window by tracking its first panel on the shared UIManager.me.activePanels
 * stack. Open fades the window in, gives its panels depths above every open one and, for dialogs,
 * places the shared touch blocker just beneath. Close pops the panel, fades it out, then
 * deactivates it and calls OnClose, and moves the blocker under the new top window or hides it.
 * Enabling the object re-translates its labels.
 */
using UnityEngine;
using System.Collections.Generic;

public class Window : MonoBehaviour
{
    public bool showInterstitialOnClose = true;
    /// <summary>
    /// Only panels[0] is tracked on the active stack, so this list must hold at least one panel.
    /// </summary>
    public List<UIPanel> panels = new List<UIPanel>();
    public List<UILabel> labels = new List<UILabel>();
    public bool isDialog = true;
    public bool canCancel = true;
    
    public virtual void Open(bool fade = true)
    {
        // Opening a window that is already open does nothing, so it is never stacked twice. One
        // still fading out after Close opens again, and Begin below drops its pending hide.
        if (gameObject.activeSelf && UIManager.me.activePanels.Contains(panels[0]))
            return;
        
        UIPanel panel = panels[0];
        
        if (UIManager.isPlanetsUnlocked)
        {
            if (transform.localPosition.y == -42f)
                transform.localPosition = Vector3.zero;
        }
        
        // Starting at zero alpha makes the 0.2 second tween below a fade-in.
        panel.alpha = 0;
        
        TweenAlpha.Begin(gameObject, 0.2f, 1f).onFinished.Clear();
        gameObject.SetActive(true);
        
        if (!UIManager.me.activePanels.Contains(panel))
        {
            // Each open window takes a band of ten depths: with two open, depth is 22, the blocker
            // gets 21, and the panels get 22, 23 and so on.
            int depth = (UIManager.me.activePanels.Count * 10) + 2;

            if (isDialog)
            {
                UIManager.me.touchBlocker.gameObject.SetActive(true);
                UIManager.me.touchBlocker.depth = depth-1;
                // Alpha 180 dims the screen behind the dialog, while alpha 1 leaves the blocker
                // nearly invisible but still catching touches.
                if (fade)
                    UIManager.me.touchBlocker.GetComponentInChildren<UISprite>().color = new Color32(0, 0, 0, 180);
                else UIManager.me.touchBlocker.GetComponentInChildren<UISprite>().color = new Color32(0, 0, 0, 1);
            }

            UIManager.me.activePanels.Add(panel);
            panel.depth = depth;
            foreach (UIPanel p in panels)
                p.depth = depth++;
            
            OnOpen();
        }
    }

    public void Close()
    {
        UIPanel panel = panels[0];
        
        if (UIManager.me.activePanels.Contains(panel))
        {
            UIManager.me.activePanels.Remove(panel);
            
            panel.alpha = 1f;
            // Deactivation and OnClose wait until the fade-out finishes.
            TweenAlpha.Begin(gameObject, 0.2f, 0).SetOnFinished(
	            new EventDelegate.Callback(
		            delegate {
			            gameObject.SetActive (false);
						OnClose();
		            }
				)
			);

            if (UIManager.me.activePanels.Count > 0)
            {
                // The blocker follows the new top window: it is hidden if that window is not a
                // dialog, or else set one depth below it, as Open places it.
                panel = UIManager.me.activePanels[UIManager.me.activePanels.Count - 1];

                if (!panel.GetComponent<Window>().isDialog)
                {
                    UIManager.me.touchBlocker.gameObject.SetActive(false);
                }
                else
                {
                    UIManager.me.touchBlocker.depth = UIManager.me.activePanels[UIManager.me.activePanels.Count - 1].depth - 1;
                }
            }
            else
            {
                UIManager.me.touchBlocker.gameObject.SetActive(false);
            }
        }
    }

    public virtual void OnOpen() { }
    public virtual void OnClose() { }

    void OnEnable()
    {
        Translate(false);
    }

    public virtual void Translate(bool isLanguageChanged)
    {
        UIManager.Translate(labels);
        OnTranslate(isLanguageChanged);
    }

    public virtual void OnTranslate(bool isLanguageChanged) { }
    
    void Update()
    {
        // Escape closes this window only if it is a cancelable dialog and on top.
        if (isDialog && Input.GetKeyUp(KeyCode.Escape) && canCancel && UIManager.IsTopmostWindow(this))
            Close();
    }
}
