/*
 * Connects the alliance gift view to the gift proxy. On registration it subscribes to the view's
 * open, clear and clear-all events, and on creation it requests the list and keeps it in items.
 * Each action shows a busy indicator on the pressed button, calls the proxy, then edits items to
 * match the reply and pushes the whole list back to the view. Every callback first checks that the
 * view is still there and skips the update when it is not.
 */
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using WelveLia;
using GKView;
using I18N = SELSAVIO.I18N;

public class AllianceGiftMediator : GKContentMediator
{
    #region member properties
    public const string NAME = "AllianceGiftMediator";
    /// <summary>
    /// Local copy of the server list. Every callback edits it in place before handing it to
    /// UpdateGiftList, so it must be loaded before any open or clear reply arrives.
    /// </summary>
    private List<AllianceGiftVO.GiftItem> items;
    #endregion

    #region constructor and override methods
    public AllianceGiftMediator(object viewComponent)
        : base(NAME, viewComponent)
    {

    }

    public override void OnRegister()
    {
        base.OnRegister();

        AllianceGift.openGiftHandler += OpenGiftHandler;
        AllianceGift.clearGiftHandler += ClearGiftHandler;
        AllianceGift.clearAllHandler += ClearAllHandler;
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    protected override void OnCreate(object data)
    {
        base.OnCreate(data);
        SetTitle(I18N.I18n.T("dialogs.alliancegift.title"));
        // The view gets an empty model first, and the fetched list reaches it later through
        // UpdateGiftList.
        AllianceGiftVO model = new AllianceGiftVO();
        AllianceGift.SetData(model);
        NetIndicatorManager.Instance.ShowIndicator(16100, new NetIndicatorVO()
        {
            POS = INDICATOR_POS.LIST,
            Mask = true,
            trigger = AllianceGift.listView.gameObject
        });
        AllianceGiftProxy.Instance.GetAllianceGift((List<AllianceGiftVO.GiftItem> items) => {
            this.items = items;
            if (AllianceGift != null)
            {
                AllianceGift.UpdateGiftList(items);
            }
        });
    }


    private void OpenGiftHandler(AllianceGiftListItem item, UIButton btn)
    {
        NetIndicatorManager.Instance.ShowIndicator(16101, new NetIndicatorVO()
        {
            trigger = btn.gameObject
        });
        AllianceGiftProxy.Instance.OpenAllianceGift(item, (AllianceGiftVO.GiftItem newItem) => {
        	if(AllianceGift != null)
        	{
        		// The opened gift is matched by id and replaced at the same position, so its row
        		// keeps its place; for example, opening the third gift rewrites items[2].
        		var index = items.FindIndex(i => i.id == item.item.id);
            	this.items[index] = newItem;
            	AllianceGift.UpdateGiftList(items);
        	}
        });
    }

    private void ClearGiftHandler(AllianceGiftListItem item, UIButton btn)
    {
        NetIndicatorManager.Instance.ShowIndicator(16102, new NetIndicatorVO()
        {
            trigger = btn.gameObject
        });
        // Only the clicked gift's id is removed locally, and the ids in the reply are not read
        // here.
        AllianceGiftProxy.Instance.ClearAllianceGift(item.item.id, (List<long> delId) => {
        	if(AllianceGift != null)
        	{
        		var index = items.FindIndex(i => i.id == item.item.id);
            	this.items.RemoveAt(index);
            	AllianceGift.UpdateGiftList(items);
        	}
        });
    }

    private void ClearAllHandler()
    {
         NetIndicatorManager.Instance.ShowIndicator(16103, new NetIndicatorVO()
        {
            trigger = AllianceGift.btnClear.gameObject
        });
        AllianceGiftProxy.Instance.ClearAllAllianceGift((List<long> ids) => {
            if (AllianceGift != null)
            {
                // Each id returned by the server is removed in turn, and the view is refreshed
                // once at the end.
                foreach (long id in ids)
                {
                    var index = items.FindIndex(i => i.id == id);
                    this.items.RemoveAt(index);
                }
                AllianceGift.UpdateGiftList(items);
            }
        });
    }

    /// <summary>
    /// Null when the view component is not an AllianceGift, and the callbacks use this to skip
    /// their updates.
    /// </summary>
    public AllianceGift AllianceGift {
        get{
            return this.ViewComponent as AllianceGift;
        }
    }
    #endregion
}
