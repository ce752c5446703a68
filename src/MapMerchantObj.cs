/*
 * Shows a merchant on a map cell by reusing the monster show/remove flow. Instead of pooled
 * monster models, it toggles a fixed merchant GameObject and a status sprite. AddMonster
 * reactivates the object and picks the open/closed sprite. DestroyMonster deactivates the object
 * instead of returning a model to the pool. RemoveMoster always goes through ReadyRemoveMonster,
 * even though no model field is ever set for a merchant.
 */
using UnityEngine;

public class MapMerchantObj : MapMonsterObj, IMapBaseObj, IMoveObj
{
    /// <summary>
    /// 商人
    /// </summary>
    public GameObject merchant;
    /// <summary>
    /// 商人状态显示
    /// </summary>
    public UISprite merchantStatus;

    public MapMerchantObj()
    {
    }

    protected override void initAddMonster()
    {
        // The base only calls AddMonster and shows the progress widgets when no delayed removal is
        // pending. The status sprite's visibility is then set by IsView either way.
        base.initAddMonster();

        if (!vo.IsView)
        {
            hideMonsterProgress();
            merchantStatus.gameObject.SetActive(false);
        }
        else
        {
            merchantStatus.gameObject.SetActive(true);
        }
    }

    protected override void AddMonster()
    {
        // Turns the object back on after DestroyMonster turned it off.
        base.gameObject.SetActive(true);
        switch (vo.merchant.status)
        {
            // PREPARE and CLOSE share the closed sprite. Statuses not listed keep whichever sprite
            // was set last.
            case MapMerchantStatus.PREPARE:
            case MapMerchantStatus.CLOSE:
                merchantStatus.spriteName = "mapclose";
                break;
            case MapMerchantStatus.OPEN:
                merchantStatus.spriteName = "mapopen";
                break;
            default:
                break;
        }
        ShowRange();

    }

    private void ShowRange()
    {
    }

    private void HideRange()
    {
    }

    protected override void RemoveMoster(bool isForce)
    {
        // Skips the base's model null check, because a merchant never has a pooled model. When the
        // cell is not a monster type, every removal reaches DestroyMonster unless a delayed
        // removal is pending.
        ReadyRemoveMonster(isForce);
        hideMonsterProgress();
    }

    protected override void DestroyMonster()
    {
        // Deactivating the whole object stands in for pooling, and the matching reactivation
        // happens in AddMonster.
        base.gameObject.SetActive(false);
        HideRange();
    }

    /// <summary>
    /// Left empty so the base's model state forwarding does not run for merchants.
    /// </summary>
    public override void SetMonsterState(int startX, int startY, int state)
    {
    }

    public override void Move(int state, float time = .3f, float height = 10)
    {
        //moveType:0上移，1下移,2默认不移动
        Vector3 pos = merchant.transform.localPosition;
        // Moves the merchant child rather than a model. State 1 raises z by height, state 0 lowers
        // it, and other values do nothing.
        if (state == 1)
        {
            merchant.transform.localPosition = new Vector3(pos.x, pos.y, pos.z + height);
        }
        else if (state == 0)
        {
            merchant.transform.localPosition = new Vector3(pos.x, pos.y, pos.z - height);
        }
    }
}
