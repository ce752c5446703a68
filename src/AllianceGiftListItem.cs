/*
 * Shows one alliance gift row and passes its clicks to whoever subscribes to its two events.
 * SetData chooses one of two layouts. A pending gift shows the open button and a countdown that
 * refreshes every second. An expired or already opened gift shows the clear button and its
 * description, and also the reward icon once it has been opened. Awake must run before SetData,
 * because it hooks the texture's render callback, which reads the current item to set a gray flag
 * on the material.
 */
using System;
using UnityEngine;
using SELSAVIO;
using WelveLia;
using GKView;
using I18N = SELSAVIO.I18N;

public class AllianceGiftListItem : ViewListItem 
{
    public static string TypeName = "AllianceGiftListItem";
    public UILabel lblExpired;
    public UITexture ico;
    public UISprite spriteIco;
    public UILabel lblName;

    public GameObject open;
    public UILabel lblEnding;
    public UILabel lblTime;

    public GameObject clear;
    public UILabel lblDesc;
    public UILabel lblBtn;
    public UIButton btnOpen;

    /// <summary>
    /// Holds the last gift passed to SetData. The render callback and the click handler both read
    /// it later, so it must be set before either runs.
    /// </summary>
    public AllianceGiftVO.GiftItem item;  
    #region items

    public override string Type
    {
        get { return TypeName; }
    }


    #endregion

    #region member methods


    public void Awake()
    {
        lblExpired.text = I18N.I18n.T("common.expired");
        lblEnding.text = I18N.I18n.T("common.ending");
        ico.onRender = HandleOnRenderCallback;
        spriteIco.gameObject.SetActive(false);
    }

	public void SetData(AllianceGiftVO.GiftItem item)
    {
        Utils.enabledButton(btnOpen);
        this.item = item;
        this.lblName.text = item.ItemName;
        // Rows are recycled, so any countdown still running for a previous gift is stopped before
        // the new gift is shown.
        if (IsInvoking("updateTime"))
        {
            CancelInvoke("updateTime");
        }
        if (item.IsExpired || item.HaveOpen)
        {
            this.lblExpired.gameObject.SetActive(item.IsExpired);
            this.open.SetActive(false);
            this.clear.SetActive(true);
            this.lblBtn.text = I18N.I18n.T("common.clear");
            SetItemDesc();
            if (item.HaveOpen)
            {
                object[] data = item.GetRwardIco();
                // Slot 2 of the reward data picks the icon kind: true loads slot 0 as a texture
                // from Resources, and false uses slot 0 as a sprite name.
                if (Convert.ToBoolean(data[2]))
                {
                    this.spriteIco.gameObject.SetActive(false);
                    this.ico.gameObject.SetActive(true);
                    this.ico.mainTexture = (Texture)Resources.Load<Texture2D>(data[0].ToString());
                }
                else
                {
                    this.spriteIco.gameObject.SetActive(true);
                    this.ico.gameObject.SetActive(false);
                    spriteIco.spriteName = data[0].ToString();
                    // The gift point sprite is forced to 100 by 100, while any other sprite takes
                    // its native size.
                    if (spriteIco.spriteName == "common_giftpoint")
                    {
                        spriteIco.width = spriteIco.height = 100;
                    }
                    else
                    {
                        spriteIco.MakePixelPerfect();
                    }
                }
            }
            else
            {
                this.spriteIco.gameObject.SetActive(false);
                this.ico.gameObject.SetActive(true);
                this.ico.mainTexture = (Texture)item.ItemIco;
            }
        }
        else
        {
            this.lblExpired.gameObject.SetActive(false);
            this.open.SetActive(true);
            this.clear.SetActive(false);
            this.lblBtn.text = I18N.I18n.T("common.open");
            SetLeftTime();
            this.spriteIco.gameObject.SetActive(false);
            this.ico.gameObject.SetActive(true);
            this.ico.mainTexture = (Texture)item.ItemIco;
        }
        
    }

    private void HandleOnRenderCallback(Material mat)
    {
        if (mat.HasProperty("_isGray"))
        {
            // Writes 0 for an expired gift and 1 otherwise, and only on materials that declare the
            // property.
            mat.SetInt("_isGray", item.IsExpired ? 0 : 1);
        }
    }

    private void SetItemDesc()
    {
        lblDesc.text = item.Desc;
    }

    private void SetLeftTime()
    {
        // The direct call fills the label at once, and the repeating call then refreshes it every
        // second until leftTime is no longer positive.
        updateTime();
        this.InvokeRepeating("updateTime", 0f, 1f);
    }

    private void updateTime()
    {
        if (item.leftTime > 0)
        {
            this.lblTime.text = Formatter.FormatTime(item.leftTime, false);
        }
        else
        {
            CancelInvoke("updateTime");
        }
    }

    public event Action<AllianceGiftListItem, UIButton> OpenHandler;
    public void OnGiftClick()
    {
        // Uses the same condition as SetData, so the event raised matches the button label: clear
        // for expired or opened gifts, open for pending ones.
        if (item.IsExpired || item.HaveOpen)
        {
            ClearHandler(this, btnOpen);
        }
        else
        {
            OpenHandler(this, btnOpen);
        }
    }

    public event Action<AllianceGiftListItem, UIButton> ClearHandler;

    #endregion
}
