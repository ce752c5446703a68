/*
 * Draws one day's reward: its icon, a quality background for material items, the count, the day
 * label, and a gray icon with a claimed tag once that day is reached. The cell writes its own tag
 * into the shown value object. Clicks go up the hierarchy to OnClickCell with that object.
 */
using System.Collections.Generic;

using UnityEngine;
using Object = UnityEngine.Object;
using SELSAVIO;
using SELSAVIO.I18N;
public class SevenDaysLoginViewCell : MonoBehaviour
{
    public UILabel lblDays;
    public UILabel lblClaim;
    public UILabel lblCount;
    public UITexture ico;
    public UITexture quality;
    public GameObject effect;
    public UISprite ClaimTag;

    public int tag;
    private bool isClaimed;

    public GKView.SevenDayItemVO vo;

    void Awake()
    {
        lblClaim.text = I18n.T("common.claimed"); 
    }

    public void SetData(GKView.SevenDayItemVO itemvo, int Day)
    {
        vo = itemvo;
        vo.tag = tag;

        WelveLia.ItemVO item = ItemProxy.Instance.getGdsItemVO(itemvo.item_id);
        if (item.IsMaterial)
        {
            ico.mainTexture = Resources.Load<Texture2D>(item.getIcoPath());
            quality.mainTexture = Resources.Load<Texture2D>(item.getIcoBGPath());
            quality.color = Utils.getQualityColor(item.quality);
        }
        else
        {
            ico.mainTexture = Resources.Load<Texture2D>(item.getIcoPath());
        }

        // A cell counts as claimed when its tag is at most Day, so Day 0 leaves every cell with a
        // positive tag unclaimed.
        isClaimed = tag <= Day ? true : false;
        if (isClaimed)
        {
            ImageEffect.TurnGray(ico);
        }
        else
        {
            ImageEffect.TurnNormal(ico);
        }
        ClaimTag.gameObject.SetActive(isClaimed);
        // Cleared on every redraw, so only the cell the view then calls PlayerEffect on shows the
        // effect.
        if (effect.activeSelf)
        {
            effect.SetActive(false);
        }
        lblDays.text = I18n.T("dialog.sevendaylogin.day", new Dictionary<string, object>(1) { { "Day", tag } });
        lblCount.text = vo.item_count.ToString();
        
    }

    public void PlayerEffect()
    {
        effect.SetActive(true);
    }

    public void OnClick()
    {
        // SendMessageUpwards calls OnClickCell on this object and its ancestors, reaching
        // SevenDaysLoginView when it is one of them.
        SendMessageUpwards("OnClickCell", vo);
    }

}
