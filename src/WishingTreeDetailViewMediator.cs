/*
 * Mediator that builds the wishing-tree table from the game data records and passes it to
 * WishingTreeDetailView each time OnCreate runs. Each record becomes one row of seven
 * comma-formatted strings: level, wood, food, stone, ore, silver and free. It listens for no
 * notifications.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.MVC;

public class WishingTreeDetailViewMediator : GKContentMediator
{
    public const string NAME = "WishingTreeDetailViewMediator";

    /// <summary>
    /// Filled only while it is empty, so later OnCreate calls reuse the first build. Changes made
    /// to the records after that build do not appear.
    /// </summary>
    private List<List<string>> strList = new List<List<string>>();

    public WishingTreeDetailViewMediator(object viewComponent)
        : base(NAME, viewComponent)
    {

    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    protected override void OnCreate(object data)
    {
        if (strList.Count == 0)
        {
            foreach (var item in GDSManager.Instance.wishingGDS)
            {
                strList.Add(new List<string> { item.LEVEL.FormatWithComma(), item.WISH_WOOD.FormatWithComma(), item.WISH_FOOD.FormatWithComma(), item.WISH_STONE.FormatWithComma(), item.WISH_ORE.FormatWithComma(), item.WISH_SILVER.FormatWithComma(), item.FREE.FormatWithComma() });
            }
        }
        this.WishingTreeDetailView.initData(strList);
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        Dictionary<string, Action<INotification>> listInterest = new Dictionary<string, Action<INotification>>();
        return listInterest;
    }

    public WishingTreeDetailView WishingTreeDetailView
    {
        get { return (ViewComponent as WishingTreeDetailView); }
    }
}
