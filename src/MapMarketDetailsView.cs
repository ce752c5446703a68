/*
 * Shows an item detail popup from a GKView.ObtainViewVO. It sets the icon, the background for
 * materials, the texts and the confirm button, and fills a list view with the VO's items. When
 * playAnim is set, the window scales in. The first tween finish marks the window as opened. A
 * close request then plays the tween in reverse, and the second finish destroys the tween and
 * closes the window. Without playAnim, closing happens at once.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using UnityEngine;

[RequireComponent(typeof(__RegisterMediator))]
[SELSAVIO.MVC.Register(typeof(MapMarketDetailsViewMediator))]
[ContentID("map_market_content_details")]
public class MapMarketDetailsView : GKContent
{
    public UITexture icoItem;
    public UITexture icoBG;
    public UILabel lblItemName;
    public UILabel lblDesc;
    public UIButton btnConfirm;
    public UILabel lblConfirm;
    public GKListView listView;
    public ObtainItem itemTemplate;
    public UILabel lblTitle;

    private GKView.ObtainViewVO vo;
    /// <summary>
    /// False until the scale-in tween has finished once; it decides whether OnFinish ends the
    /// opening or the closing.
    /// </summary>
    private bool isReverse;

    void Awake()
    {
        // The list view pulls its rows through these callbacks, so they must be set before InitUI
        // calls ReloadData.
        listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;
        listView.numOfRows = GetTotalNum;
    }

    public void InitUI(GKView.ObtainViewVO vo)
    {
        this.vo = vo;
        icoItem.mainTexture = Resources.Load<Texture2D>(vo.headVO.item.getIcoPath());
        // Only material items get a tinted background using their quality colour; other items hide
        // it.
        if (vo.headVO.item.IsMaterial)
        {
            icoBG.gameObject.SetActive(true);
            icoBG.mainTexture = ItemProxy.Instance.loadIcoBGTexture(vo.headVO.item);
            icoBG.color = Utils.getQualityColor(vo.headVO.item.getIcoQuality());
        }
        else
        {
            icoBG.gameObject.SetActive(false);
        }


        lblItemName.text = vo.headVO.itemDesc;
        lblDesc.text = vo.headVO.exchangeDesc;
        lblTitle.text = vo.title;
        lblConfirm.text = vo.btnLabel;
        btnConfirm.gameObject.SetActive(vo.displayButton);
        gameObject.SetActive(true);

        listView.ReloadData();

        if (vo.playAnim)
            PlayAnimation();
    }

    private void PlayAnimation()
    {
        // Scales the window from 0.25 to 1 over 0.15 seconds and routes both forward and reverse
        // completion to OnFinish by method name.
        TweenScale tw = window.gameObject.AddComponent<TweenScale>();
        tw.duration = 0.15f;
        tw.from = new Vector3(0.25f, 0.25f, 0.25f);
        tw.to = new Vector3(1f, 1f, 1f);
        EventDelegate onFinish = new EventDelegate();
        onFinish.target = this;
        onFinish.methodName = "OnFinish";
        tw.onFinished.Add(onFinish);
    }

    public void OnClose()
    {
        // With animation, close requests are ignored until the opening tween is done; the reverse
        // tween then closes the window via OnFinish.
        if (vo.playAnim)
        {
            if (!isReverse) return;
            window.gameObject.GetComponent<TweenScale>().PlayReverse();
        }
        else
        {
            window.CloseWindow();
        }
    }

    void OnFinish()
    {
        // First completion ends the opening; the next completion, from the reverse play, tears the
        // window down.
        if (!isReverse)
        {
            isReverse = true;
        }
        else
        {
            Dispose();
        }
    }

    void Dispose()
    {
        // The tween component added in PlayAnimation is removed before the window closes.
        Destroy(window.gameObject.GetComponent<TweenScale>());
        window.CloseWindow();
    }

    public IListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        // Rows are recycled by ObtainItem.TypeName; a new one is created from the template only
        // when none is free.
        ObtainItem listItem = listView.DequeueReusableItem(ObtainItem.TypeName) as ObtainItem;

        if (listItem == null)
        {
            listItem = listView.CreateNewItem(itemTemplate) as ObtainItem;
        }

        listItem.SetData(vo.items[index], index);

        return listItem;
    }

    public int GetTotalNum(GKListView listView)
    {
        return vo.items.Count;
    }

    public void OnConfirm()
    {
        // The VO's callback runs before closing, so with animation it runs even while the close is
        // ignored.
        if (vo.callBack != null)
        {
            vo.callBack();
        }
        OnClose();
    }
}
