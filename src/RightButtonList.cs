/*
 * Right-hand button column that forwards offer, builder, IAP and chest clicks to subscribers
 * through events, and runs two once-per-second timers that start in Awake and are cancelled in
 * OnDestroy. One timer shows the countdown to the next hour beside the first special IAP offer and
 * requests a fresh offer list when the hour turns. OnIapChange reloads the offer picture only when
 * that offer's id changes. The other timer picks which login chest to show, then either counts
 * down to it or shows a claim label with the button animated. Both timers do nothing until
 * PlayerProxy reports FTEComplete.
 */
using System;
using SELSAVIO;
using SELSAVIO.I18N;
using UnityEngine;
using WelveLia;

public class RightButtonList : ButtonLayout
{
    public UILabel lblOffer;
    public UILabel job;
    public UILabel builder;

    public BuildingWorkerBar freeBuildingWorker;
    public BuildingWorkerBar payBuildingWorker;

    public event Action OnOfferHandler;
    public event Action OnBuilderHandler;
    public event Action OnIapHandler;
    public event Action OnOpenChestHandler;

    public UITexture iapTexture;
    public UILabel iapTimeLabel;
    public UITexture btnChest;
    public UILabel lblChestTime;
    public UISprite sprIAPEffect;

    /// <summary>
    /// Id of the offer whose picture was last requested; OnIapChange compares against it so a
    /// repeated list does not reload the texture.
    /// </summary>
    private int preIapID = 0;

    /// <summary>
    /// Grey default colour of the chest button while nothing is claimable; white replaces it when a
    /// chest is ready.
    /// </summary>
    private readonly Color CHEST_UNUSE_COLOR = new Color(0.78f, 0.78f, 0.78f);

    public void Awake()
    {
        if(!IsInvoking("refreshToNextHourTime"))
        {
            // 每秒更新倒计时
            InvokeRepeating("refreshToNextHourTime", 0, 1);
        }

        if (!IsInvoking("refreshChestTime"))
        {
            // 每秒更新倒计时
            InvokeRepeating("refreshChestTime", 0, 1);
        }

        Invoke ("InitChromeIap",1.58f);
        // Both labels start hidden; the timer methods and the Set...Visible methods turn them on
        // later.
        iapTimeLabel.gameObject.SetActive (false);
        lblChestTime.gameObject.SetActive (false);
    }

    public void OnOffer()
    {
        if (OnOfferHandler != null)
            OnOfferHandler();
    }

    public void OnBuilder()
    {
        if (OnBuilderHandler != null)
            OnBuilderHandler();
    }

    public void OnIap()
    {
        if(OnIapHandler != null)
            OnIapHandler();
    }

    public void OnOpenChest()
    {
        if(OnOpenChestHandler != null)
            OnOpenChestHandler();
    }

    public void SetChestButtonVisible(bool visible)
    {
        if (PlayerProxy.Instance.FTEComplete)
        {
            lblChestTime.gameObject.SetActive (visible);
        }
        else
        {
            lblChestTime.gameObject.SetActive (false);
        }
    }

    public void SetIapButtonVisible(bool visible)
    {
        if (PlayerProxy.Instance.FTEComplete)
        {
            iapTimeLabel.gameObject.SetActive (visible);
        }
        else
        {
            iapTimeLabel.gameObject.SetActive (false);
        }
    }

    protected void InitChromeIap(){
			
        MainGame.Instance.MainSceneLoadedCommandOnIapList();

        OnIapChange();
    }
	
    public void OnIapChange()
    {
        // Only the first special offer is considered; with none, the current picture and effect
        // stay as they were.
        IapVO vo = PaymentProxy.Instance.getFirstSpecialIapVO();
        if(vo != null)
        {
            if(vo.Id != preIapID)
            {
                PaymentProxy.Instance.setSmallAssetBundleTexture(this, iapTexture, vo.IapGDS.IAP_PIC_P);
                preIapID = vo.Id;

                if (!string.IsNullOrEmpty(vo.IapGDS.IAP_PIC_P))
                {
                    sprIAPEffect.color = PaymentProxy.Instance.getIAPEffectColor(vo.IapGDS.IAP_PIC_P);
                }
            }
        }
    }

    /// <summary>
    /// 刷新到刷新时间的倒计时
    /// </summary>
    protected void refreshToNextHourTime()
    {
        if(!PlayerProxy.Instance.FTEComplete)
            return;
        
        // Label and effect are shown only once an offer picture has been loaded into the texture.
        if(iapTexture.mainTexture != null)
        {
              iapTimeLabel.gameObject.SetActive (true);
            sprIAPEffect.gameObject.SetActive (true);

        }
        else
        {
            iapTimeLabel.gameObject.SetActive (false);
            sprIAPEffect.gameObject.SetActive (false);
        }

        int totalSeconds = Utils.getToNextHourSeconds();
		
        // 刷新倒计时
        if(totalSeconds <= 1)
            Invoke("timeRefreshIapList", 1.5f);
		
        iapTimeLabel.text = Formatter.FormatTime(totalSeconds, false);
    }



    /// <summary>
    /// 刷新到刷新时间的倒计时
    /// </summary>
    private void refreshChestTime()
    {
        if (!PlayerProxy.Instance.FTEComplete)
            return;
        if(ActivityLoginProxy.Instance.LoginChests != null)
        {
            // The countdown label is shown only while the player is in the city.
            lblChestTime.gameObject.SetActive(SceneProxy.Instance.inCity());
			
            // The unlocked gold chest is taken first, then silver and then bronze replace the
            // choice whenever they finish sooner, unless the chosen time is already 0 or less.
            // E.g. gold locked, silver 300 s and bronze 120 s gives bronze at 120; gold unlocked
            // at 0 keeps gold as claimable.
            LoginChestType type = LoginChestType.bronze;
            int totalSeconds = int.MaxValue;
            LoginChestVO vo = ActivityLoginProxy.Instance.GetLoginBoxByType(LoginChestType.bronze);
            LoginChestVO silver = ActivityLoginProxy.Instance.GetLoginBoxByType(LoginChestType.silver);
            LoginChestVO gold = ActivityLoginProxy.Instance.GetLoginBoxByType(LoginChestType.gold);
            if(!gold.IsLock)
            {
                type = LoginChestType.gold;
                totalSeconds = gold.LeftTime;
            }
            if(totalSeconds > 0 && totalSeconds > silver.LeftTime)
            {
                type = LoginChestType.silver;
                totalSeconds = silver.LeftTime;
            }
            if(totalSeconds > 0 && totalSeconds > vo.LeftTime)
            {
                type = LoginChestType.bronze;
                totalSeconds = vo.LeftTime;
            }
            // The texture path is the lowercased chest type followed by "chest", e.g.
            // Textures/LoginChest/silverchest.
            btnChest.mainTexture = Resources.Load (
                "Textures/LoginChest/" + type.ToString().ToLower() + "chest") as Texture2D;
			
            if(totalSeconds > 0)
            {
                // 显示倒计时
                lblChestTime.text = Formatter.FormatTime(totalSeconds, false);
                // 停止动画
                stopChestAnimation();
            }
            else // 结束
            {
                lblChestTime.text = I18n.T("common.claim");
                playChestAnimation();
            }
        }
        else
        {
            lblChestTime.gameObject.SetActive(false);
            // 停止动画
            stopChestAnimation();
        }
    }

    /// <summary>
    /// 发刷新礼包列表的请求
    /// </summary>
    protected void timeRefreshIapList()
    {
        // The answer callback is OnIapChange, which reloads the offer picture if the first special
        // offer changed.
        NetProxy.Instance.OnIapList(OnIapChange, null);
    }

    private void playChestAnimation()
    {
        var tr = btnChest.transform.parent.GetComponent<TweenRotation>();
        // Each tween is started only if it is not already running, so the per-second calls do not
        // restart it.
        if (!tr.enabled)
        {
            tr.enabled = true;
            tr.Play();
        }
        var ts = btnChest.transform.parent.GetComponent<TweenScale>();
        if (!ts.enabled)
        {
            ts.enabled = true;
            ts.Play();
        }
        var uibtn = btnChest.GetComponent<UIButton>();
        if (uibtn.defaultColor != Color.white)
        {
            uibtn.defaultColor = Color.white;
        }
    }

    private void stopChestAnimation()
    {
        // Each running tween is stopped, and rotation is reset to zero and scale to one, so the
        // button rests at its normal pose.
        var tr = btnChest.transform.parent.GetComponent<TweenRotation>();
        if (tr.enabled)
        {
            tr.enabled = false;
            tr.ResetToBeginning();
            btnChest.transform.parent.localRotation = Quaternion.Euler(Vector3.zero);
        }
        var ts = btnChest.transform.parent.GetComponent<TweenScale>();
        if (ts.enabled)
        {
            ts.enabled = false;
            ts.ResetToBeginning();
            btnChest.transform.parent.localScale = Vector3.one;
        }
        var uibtn = btnChest.GetComponent<UIButton>();
        if (uibtn.defaultColor != CHEST_UNUSE_COLOR)
        {
            uibtn.defaultColor = CHEST_UNUSE_COLOR;
        }
    }

    public void OnDestroy()
    {
        // Cancels both repeating timers and any pending InitChromeIap or timeRefreshIapList call.
        CancelInvoke();
    }
}
