/*
 * Shows one toast: a message plus either a texture loaded from Resources, when the icon path
 * contains Textures/Item/, or a sprite looked up by name. The toast moves to y 295 over 0.5 s.
 * After a 1 s delay it fades its panel to half alpha over 0.5 s and then destroys itself.
 */
using UnityEngine;

public class ToasterView : MonoBehaviour
{
    public UILabel lblMsg;
    public UITexture icon_t;
    public UISprite icon_s;

    public UIPanel panel;
    public int offsetX;
    public int offsetY;
    public UISprite bg;

    public void Show(string msg, string icon)
    {
        lblMsg.text = msg;
        if (icon.Contains("Textures/Item/"))
        {
            icon_s.gameObject.SetActive(false);
            icon_t.gameObject.SetActive(true);
            icon_t.mainTexture = Resources.Load(icon) as Texture2D;
        }
        else
        {
            icon_s.gameObject.SetActive(true);
            icon_t.gameObject.SetActive(false);
            icon_s.spriteName = icon;
        }

        var config = new GoTweenConfig();
        config.localPosition(new Vector3(offsetX, 295, 0), false);
        config.setIterations(1);
        config.setEaseType(GoEaseType.CircInOut);
        config.onComplete(
            (tween) =>
            {
                Go.to(panel, 0.5f, new GoTweenConfig().floatProp(
                "alpha", 0.5f, false).setDelay(1).setEaseType(GoEaseType.Linear).setIterations(1)
                      .onComplete(tweenFinished));
            });
        Go.to(this.gameObject.transform, 0.5f, config);
        
    }

    void tweenFinished(AbstractGoTween tween)
    {
        Delete();
    }

    public void Delete()
    {
        // Unity compares a destroyed component equal to null, so a call arriving after the object
        // is gone does nothing.
        if (null != this)
        {
            this.gameObject.transform.localPosition = new Vector3(offsetX, offsetY, 0);
            panel.alpha = 1f;
            Destroy(this.gameObject);
        }
        
    }
}
