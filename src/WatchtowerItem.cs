/*
 * Renders one incoming march as a list cell. Assigning Data stores the value and restyles the cell
 * from the WatchTowerVO: march-type colors, target icon or castle slot, and arrival label
 * visibility by watchtower level. A repeating one-second invoke then keeps the countdown and
 * progress bar current until the march arrives. Clicking the cell raises OnClickItemHandler with
 * the same VO for any subscriber.
 */
using System;

using UnityEngine;

public class WatchtowerItem : ViewListItem
{
    public UITexture lordIco;
    public UILabel lblLordName;
    public UILabel lblMarchType;
    public UITexture resIco;
    public UILabel lblResType;
    public UILabel lblArrive;
    public UISlider marchProgress;
    public UISprite progressbg;
    public NGUICastleSlot slot;

    private GKView.WatchTowerVO vo;
    public static String TypeName = "WatchtowerItem";
    public override string Type
    {
        get { return TypeName; }
    }

    public event Action<GKView.WatchTowerVO> OnClickItemHandler;

    /// <summary>
    /// Setting Data is the only path into SetData, so every rebind restyles the cell and restarts
    /// its timer.
    /// </summary>
    public override object Data
    {
        get
        {
            return base.Data;
        }
        set
        {
            base.Data = value;
            SetData(value as GKView.WatchTowerVO);
        }
    }

    void SetData(GKView.WatchTowerVO vo)
    {
        this.vo = vo;
        lordIco.mainTexture = Resources.Load<Texture2D>(vo.attacker_ico);
        lblLordName.text = vo.lorder_name;

        Color color = Color.white;
        string progressColor = string.Empty; 
        // Attack and rally-attack-leader share one style, and reinforce and rally-join share
        // another; any other type stays white with an empty sprite name.
        if (vo.march_type == MarchSubType.ATTACK || vo.march_type == MarchSubType.RALLY_ATTACK_MASTER)
        {
            color = NGUIText.ParseColor("ff6815");
            progressColor = "hongtiao";
        }
        else if (vo.march_type == MarchSubType.TRANSPORT)
        {
            color = NGUIText.ParseColor("66ff71");
            progressColor = "lvtiao";
        }
        else if (vo.march_type == MarchSubType.REINFORCE || vo.march_type ==  MarchSubType.RALLY_JOIN)
        {
            color = NGUIText.ParseColor("52a4ff");
            progressColor = "lantiao";
        }
        else if (vo.march_type == MarchSubType.SPY)
        {
            color = NGUIText.ParseColor("cc45e6");
            progressColor = "zitiao";
        }

        lblMarchType.color = color;
        lblArrive.color = color;
        lblMarchType.text = SELSAVIO.I18N.I18n.T("common." +vo.march_type.ToString().ToLower());

        progressbg.spriteName = progressColor;

        lblResType.gameObject.SetActive(false);
        // A castle target shows the castle level from CityProxy; any other grid type shows a
        // resource icon chosen by the object type.
        if (vo.target_objtype != (int)GRID_TYPE.CASTLE)
        {
            resIco.gameObject.SetActive(true);
            MapProxy.Instance.setMapResMaterial(resIco, vo.target_objtype);
            slot.gameObject.SetActive(false);
        }
        else
        {
            resIco.gameObject.SetActive(false);
            slot.gameObject.SetActive(true);
            slot.ShowLevel(CityProxy.Instance.City.getCastleBuilding().level);
        }

        // Below TIMEBEFOREATTACK the arrival label is hidden, so updateProgress then leaves its
        // text untouched.
        if (WatcherTowerProxy.Instapnce.watchtowerLevel >= (int)WATCHTOWER_LEVEL.TIMEBEFOREATTACK)
        {
            lblArrive.gameObject.SetActive(true);
        }
        else
        {
            lblArrive.gameObject.SetActive(false);
        }

        updateProgress();//先手动刷新一次
        // Cancelling before restarting keeps a single repeating tick when a pooled cell is rebound
        // to another march.
        if (IsInvoking("updateProgress"))
        {
            CancelInvoke("updateProgress");
        }
        InvokeRepeating("updateProgress", 0f, 1.0f);
    }

    /// <summary>
    /// Stops repeating once arrive_lefttime is no longer positive, leaving the bar full and the
    /// arrived text in the label.
    /// </summary>
    void updateProgress()
    {
        if (vo.arrive_lefttime > 0)
        {
            if (lblArrive.gameObject.activeInHierarchy)
            {
                lblArrive.text = SELSAVIO.I18N.I18n.T("dialog.watchtower.arrivein") + ": " + Formatter.FormatTime(vo.arrive_lefttime, false);
            }
            marchProgress.value = vo.arrive_progress;
        }
        else
        {
            if (lblArrive.gameObject.activeInHierarchy)
            {
                lblArrive.text = SELSAVIO.I18N.I18n.T("dialog.watchtower.havearrive");
            }
            marchProgress.value = 1.0f;
            CancelInvoke("updateProgress");
        }

    }

    public void OnClickItem()
    {
        Debug.Log("onClickitem");
        if (OnClickItemHandler != null)
        {
            OnClickItemHandler(vo);
        }
    }
}
