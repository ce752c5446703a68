/*
 * Scout report section that lists held and uncollected amounts of wood, food, stone and ore. The
 * stone and ore rows are shown only when CityProxy reports them as displayed, and each one shown
 * makes the section taller.
 */
using UnityEngine;
using SELSAVIO.I18N;
using WelveLia;

public class ScoutResource : MonoBehaviour
{
    public UILabel lblRes;
    public UILabel lblHeld;
    public UILabel lblNotCollect;

    public GameObject resGroup;
    public ScoutResourceItem wood;
    public ScoutResourceItem food;
    public ScoutResourceItem stone;
    public ScoutResourceItem ore;

    public UISprite bg;
    public UISprite border;

    public void SetData(ScoutContent content)
    {
        lblRes.text = I18n.T("common.resource");
        lblHeld.text = I18n.T("common.scoutresheld");
        lblNotCollect.text = I18n.T("common.notcollect");

        wood.SetData(new ScoutRes(I18n.T("common.wood.name"), content.woodheld, content.woodNotCollect));
        food.SetData(new ScoutRes(I18n.T("common.food.name"), content.foodheld, content.foodNotCollect));
        stone.SetData(new ScoutRes(I18n.T("common.stone.name"), content.stoneheld, content.stoneNotCollect));
        ore.SetData(new ScoutRes(I18n.T("common.ore.name"), content.oreheld, content.oreNotCollect));

        stone.gameObject.SetActive(false);
        ore.gameObject.SetActive(false);

        // The base height of 180 covers wood and food. Stone and ore each add 50, so one of them
        // gives 230 and both give 280.
        border.height = bg.height = 180;
        if (CityProxy.Instance.IsResDisplay(ResourceConstants.STONE))
        {
            stone.gameObject.SetActive(true);
            bg.height += 50;
            border.height += 50;
        }

        if (CityProxy.Instance.IsResDisplay(ResourceConstants.ORE))
        {
            ore.gameObject.SetActive(true);
            bg.height += 50;
            border.height += 50;
        }
    }

    /// <summary>
    /// bottom and height both come from the border height, so a parent can place the next section
    /// below this one.
    /// </summary>
    public float bottom
    {
        get { return transform.localPosition.y - border.height; }
    }

    public float height
    {
        get { return border.height; }
    }
}
