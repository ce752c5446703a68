/*
 * A single row in the fog tower list. It shows a map point's coordinates and remaining time, and
 * refreshes the time once a second. On click it sends x, y and GKGameVO.kid upward by message to
 * the list.
 */
using UnityEngine;
using System.Collections.Generic;
using GKView;

public class BuildFogTowerItem : MonoBehaviour
{
    public UILabel lblCoord;
    public UILabel lblTime;

    MapViewPoint vo;

    public void SetData(MapViewPoint vo)
    {
        transform.Reset();
        this.vo = vo;
        lblCoord.text = SELSAVIO.I18N.I18n.T("coord.goto", new Dictionary<string, object> { { "x", vo.x }, { "y", vo.y } });
        UpdateTime();
        // Any running repeat is cancelled first, so a row given SetData again does not end up with
        // two timers.
        if (IsInvoking("UpdateTime"))
        {
            CancelInvoke("UpdateTime");
        }
        InvokeRepeating("UpdateTime", 0, 1f);
    }

    void UpdateTime()
    {
        // A zero or negative time leaves the label as it was, and so does an inactive label.
        if (vo.left_time > 0)
        {
            if (lblTime.gameObject.activeInHierarchy)
            {
                lblTime.text = Formatter.FormatTime(vo.left_time, false);
            }
        }
    }

    public void Click()
    {
        SendMessageUpwards("ClickUrl", new int[] { vo.x, vo.y, GKGameVO.kid });
    }
   
}
