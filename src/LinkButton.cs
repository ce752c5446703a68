/*
 * Shows a label as an underlined, outlined link. When clicked, it raises an event that carries the
 * x and y coordinates last stored by SetLinkText.
 */
using UnityEngine;
using System;

public class LinkButton : MonoBehaviour
{
    public UILabel lblText;

    public UIButton btn;

    public int x;
    public int y;

    public event Action<int,int> OnLinkHandler;

    public void SetLinkText(string text, int x, int y)
    {
        // These stored coordinates are what OnLink later passes to listeners, so SetLinkText must
        // run before the link can report a useful position.
        this.x = x;
        this.y = y;
        lblText.applyGradient = false;
        lblText.effectStyle = UILabel.Effect.Outline;
        lblText.effectColor = NGUIText.ParseColor("061b12");
        lblText.color = NGUIText.ParseColor("52a4ff");
        btn.defaultColor = NGUIText.ParseColor("52a4ff");
        btn.hover = NGUIText.ParseColor("52a4ff");
        // The [u] and [/u] tags are NGUI label markup that underlines the wrapped text.
        lblText.text = "[u]" + text + "[/u]";
    }

    public void OnLink()
    {
        // With no subscribers, a click does nothing.
        if (OnLinkHandler != null)
        {
            OnLinkHandler(x, y);
        }
    }

    public void OnJoinAlliance()
    {
    }
}
