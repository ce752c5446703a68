/*
 * Shows the resource and item costs of an action, each with an enough-or-not mark. Awake maps each
 * of the four resource kinds to its label, row object and mark sprite. SetData calls Reset to hide
 * every grid row and the item row, then shows and fills one row per resource cost. If an item cost
 * is present, it also shows the item row and resizes the background. PlayerProxy decides
 * sufficiency for resources and ItemProxy decides it for the item.
 */
using UnityEngine;
using System.Collections.Generic;
using WelveLia;

public class BuildCost : MonoBehaviour
{
    public int offset = 20;

    public GameObject foodGroup;
    public GameObject woodGroup;
    public GameObject stoneGroup;
    public GameObject oreGroup;
    public GameObject itemGroup;

    public UILabel lblFood;
    public UILabel lblWood;
    public UILabel lblStone;
    public UILabel lblOre;
    public UILabel lblItem;

    public UISprite woodright;
    public UISprite foodright;
    public UISprite stoneright;
    public UISprite oreright;
    public UISprite itemright;

    public UISprite bg;
    public UISprite border;

    public UITexture itemico;
    public UILabel lblItemName;

    public UIGrid grid;
    public UILabel lblCosts;

    /// <summary>
    /// Keyed only by the four resource constants. COST_ITEM is drawn through the dedicated item
    /// fields instead.
    /// </summary>
    Dictionary<CostConstants, UILabel> lblDic;
    Dictionary<CostConstants, GameObject> groupDic;
    Dictionary<CostConstants, UISprite> groupright;

    public void Awake()
    {
        lblDic = new Dictionary<CostConstants, UILabel>() { {CostConstants.COST_FOOD,lblFood}
                                                    , {CostConstants.COST_WOOD,lblWood}
                                                    , {CostConstants.COST_STONE,lblStone}
                                                    ,{CostConstants.COST_ORE,lblOre}};
        groupDic = new Dictionary<CostConstants, GameObject>() { {CostConstants.COST_FOOD,foodGroup}
                                                    , {CostConstants.COST_WOOD,woodGroup}
                                                    , {CostConstants.COST_STONE,stoneGroup}
                                                    ,{CostConstants.COST_ORE,oreGroup}};
        groupright = new Dictionary<CostConstants, UISprite>() { {CostConstants.COST_FOOD,foodright}
                                                    , {CostConstants.COST_WOOD,woodright}
                                                    , {CostConstants.COST_STONE,stoneright}
                                                    ,{CostConstants.COST_ORE,oreright}};
        // The localized heading is set once here and never changed by SetData.
        lblCosts.text = SELSAVIO.I18N.I18n.T("common.costs", null);
    }

    private void Reset()
    {
        itemGroup.gameObject.SetActive(false);
        // The grid origin goes back to zero here. SetData moves it down only when an item row is
        // shown, so every call starts from the same layout.
        grid.gameObject.transform.localPosition = new Vector3(0, 0, 0);
        List<Transform> tranList = grid.GetChildList();
        if (tranList != null && tranList.Count > 0)
        {
            foreach (Transform tran in tranList)
            {
                tran.gameObject.SetActive(false);
            }
        }
    }

    public void SetData(Dictionary<CostConstants, int> cost, int itemId = -1)
    {
        // A null cost returns before Reset, leaving the previous display untouched.
        if (cost == null)
            return;
        bool isShowItem = false;
        int count = 0;

        Reset();

        foreach (KeyValuePair<CostConstants, int> item in cost)
        {
            CostConstants key = item.Key;
            int value = item.Value;

            // The item cost needs itemId and the item row, so it is only flagged here and drawn
            // after the loop.
            if (key == CostConstants.COST_ITEM)
            {
                isShowItem = true;
                continue;
            }

            // Entries keyed 0 are skipped and do not add to count.
            if (key == 0)
                continue;


            UILabel label = null; GameObject group = null; UISprite right = null;
            if (groupDic.ContainsKey(key))
            {
                label = lblDic[key]; group = groupDic[key]; right = groupright[key];
            }
            group.gameObject.SetActive(true);
            group.gameObject.transform.Reset();
            label.text = value.FormatWithComma();
            // The cost key is cast to ResourceConstants, so each resource must have the same
            // numeric value in both enums.
            bool isEnough = PlayerProxy.Instance.IsEnoughRes((ResourceConstants)key, value);

            
            List<Transform> tranList = grid.GetChildList();
            if (tranList != null && tranList.Count > 0)
            {
                // Rows are matched to grid children by GameObject name. An existing child is
                // reactivated; otherwise the row is parented into the grid. Either way it ends up
                // active for Reposition.
                int index = tranList.FindIndex(o => o.name == group.name);
                if (index>=0)
                {
                    tranList[index].gameObject.SetActive(true);
                }
                else
                {
                    grid.AddChild(group.gameObject.transform);
                }
            }
            else
            {
                grid.AddChild(group.gameObject.transform);
            }

            if (isEnough)
            {
                // The first color with the gou sprite marks an affordable cost. The second color
                // with the cha sprite marks a shortfall.
                label.color = NGUIText.ParseColor("99ff99");
                right.spriteName = "gou";
            }
            else
            {
                label.color = NGUIText.ParseColor("9d1e00");
                right.spriteName = "cha";
            }
            right.MakePixelPerfect();
            // count tallies the resource rows drawn and later picks the background height.
            count += 1;
        }
        if (isShowItem)
        {
            itemGroup.gameObject.SetActive(true);
            // Enough means the owned count is at least the cost, so owning 5 against a cost of 5
            // passes.
            bool isEnoughItem = ItemProxy.Instance.getPlayerItemCount(itemId) < cost[CostConstants.COST_ITEM] ? false : true;
            WelveLia.ItemVO item = ItemProxy.Instance.getAllGdsItems()[itemId];
            if (item != null)
            {
                itemico.mainTexture = Resources.Load<Texture2D>(item.getIcoPath() + "_s");
                // Shows owned over required, for example 3/1,000 when 3 are owned and 1000 are
                // needed. Only the required part is comma-formatted.
                lblItem.text = string.Format(
                        "{0}/{1}",
                        ItemProxy.Instance.getPlayerItemCount(itemId),
                        cost[CostConstants.COST_ITEM].FormatWithComma());
                lblItemName.text = item.name;

                if (isEnoughItem)
                {
                    lblItem.color = NGUIText.ParseColor("99ff99");
                    lblItemName.color = NGUIText.ParseColor("99ff99");
                    itemright.spriteName = "gou";
                }
                else
                {
                    lblItem.color = NGUIText.ParseColor("9d1e00");
                    lblItemName.color = NGUIText.ParseColor("9d1e00");
                    itemright.spriteName = "cha";
                }
                itemright.MakePixelPerfect();

                // With the item row visible, the resource grid shifts down 35 units. The
                // background becomes 127 tall when more than two resource rows are drawn,
                // otherwise 90. Without an item cost, or if the item lookup returns null, these
                // heights keep their previous values.
                grid.gameObject.transform.localPosition = new Vector3(0, -35, 0);
                if (count > 2)
                {
                    bg.height = 127;
                    border.height = 127;
                }
                else
                {
                    bg.height = 90;
                    border.height = 90;
                }
            }
        }

        // Lays out the active grid children after the loop has toggled them.
        grid.Reposition();
    }
}
