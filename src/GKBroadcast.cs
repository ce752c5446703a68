/*
 * Shows a timed text banner whose localized message embeds a clickable map coordinate. Show stores
 * the broadcast, cancels timers left from an earlier Show, draws the text, sizes the background,
 * and schedules a hide after showTime seconds. If the broadcast has remaining time, UpdateContent
 * also runs once per second, counting leftTime down and redrawing. Both timers are cancelled by
 * Hide. A click on the coordinate link jumps the map to the broadcast's x and y.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using UnityEngine;
using I18N = SELSAVIO.I18N;

public class GKBroadcast : MonoBehaviour {

    public UILabel lblContent;

    public UISprite sprBG;
    
    BroadCastVO broadcast;

    public int imgHeight = 40;

    private void Awake()
    {
    }

    public void Show(BroadCastVO vo)
    {
        gameObject.SetActive(true);
        broadcast = vo;

        // Cancelling the timers first means a banner shown again while visible starts its
        // countdown and hide delay over, instead of running two sets of timers.
        RemoveInvoke("UpdateContent");
        RemoveInvoke("UpdateTime");
        
        SetContent();

        if(vo.HasLeftTime)
            InvokeRepeating("UpdateContent", 0, 1);

        // Integer division turns the label height into a whole number of text lines, then scales
        // by imgHeight. For example, height 60 with fontSize 20 gives 3 lines, so 120; height 50
        // truncates to 2 lines, so 80.
        sprBG.height = lblContent.height / lblContent.fontSize * imgHeight;
        // This hides after showTime seconds even if the countdown is still running. Whichever of
        // this timer or the countdown ends first calls Hide.
        Invoke("UpdateTime", vo.showTime);
    }

    private void SetContent()
    {
        Dictionary<string, object> parms = new Dictionary<string, object>();
        // The x parameter opens the link and underline tags and y closes them. When the translated
        // text places x before y, the whole coordinate pair becomes one underlined link, and its
        // URL carries both values.
        parms["x"] = "[url=http://www.lorrato.com*" + broadcast.x + "*" + broadcast.y + "][u]" + broadcast.x;
        parms["y"] = broadcast.y + "[/u][/url]";
        // Reread on every redraw, so the text shows the latest countdown value.
        parms["left_seconds"] = broadcast.leftTime;
        
        lblContent.text = "[A9E5C8FF]" + I18N.I18n.T(broadcast.content, parms );
    }

    public void UpdateContent()
    {
        // Each call decrements and redraws while leftTime is zero or more, and hides once it has
        // dropped below zero. Starting from 1, it shows 0, then -1, then hides on the following
        // call.
        if (broadcast.leftTime >= 0)
        {
            broadcast.leftTime--;
            SetContent();
        }
        else
        {
            Hide();
        }
    }

    private void UpdateTime()
    {
        Hide();   
    }

    public void Hide()
    {
        RemoveInvoke("UpdateTime");
        RemoveInvoke("UpdateContent");

        gameObject.SetActive(false);
    }

    void RemoveInvoke(string methodName)
    {
        if (IsInvoking(methodName))
        {
            CancelInvoke(methodName);
        }
    }

    public void OnClick()
    {
        // This returns the link under the last UI hit point. Clicks on plain text give an empty
        // result and do nothing.
        string s = lblContent.GetUrlAtPosition(UICamera.lastHit.point);

        if (!string.IsNullOrEmpty(s))
        {
            // Leaves the world list view first when it is open, so the map jump is not hidden
            // behind it.
            if (MainGame.Instance.worldList.gameObject.activeInHierarchy)
            {
                Facade.Instance.SendNotification(new WorldNotication("exitworldnotification"));
            }

            // Navigation uses the stored broadcast coordinates, not values parsed back out of the
            // link text.
            MessageProxy.Instance.LinkToMapCoord(broadcast.x, broadcast.y);
        }
    }

}
