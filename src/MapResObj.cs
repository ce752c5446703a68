/*
 * Draws resource fields (food, wood, stone, ore) with the level badge from MapDataObj. The tile
 * gets a fixed footprint and a texture path chosen by obj_type, which the base DisplayTexture
 * passes to MapProxy's resource material setup. A gather flag marks who occupies the field. Show
 * hides that flag again when the cell is not viewable, after DisplayTexture may have shown it.
 */
using UnityEngine;
using WelveLia;

public class MapResObj : MapDataObj
{
    public UISprite flagSprite;

    public MapResObj()
    {

    }

    public void Awake()
    {
        flagSprite.gameObject.SetActive(false);
    }

    public override void Show(MapCellVO vo, int moveState = -1)
    {
        base.Show(vo, moveState);
        if (!vo.IsView)
        {
            flagSprite.gameObject.SetActive(false);
        }
    }

    protected override void LayoutWithMove()
    {
        // The footprint is 191×159.5 at x −1. The z is reset to 0.2 unless moveState is 1, in
        // which case the current z is kept.
        scale.x = 191;
        scale.z = 159.5f;
        pos.x = -1;
        //moveType:0上移，1下移,2默认不移动
        if (moveState != 1)
        {
            pos.z = 0.2f;
        }
    }

    /// <summary>
    /// 更新物件贴图路径
    /// </summary>
    protected override void DisplayPath()
    {
        // An obj_type other than these four leaves tilePath as set by an earlier Show. On first
        // use that value is null.
        switch ((MapTypeConstants)vo.obj_type)
        {
            case MapTypeConstants.FOOD:
                this.tilePath = "Textures/Map/map_food/map_food";
                break;
            case MapTypeConstants.WOOD:
                this.tilePath = "Textures/Map/map_wood/map_wood";
                break;
            case MapTypeConstants.STONE:
                this.tilePath = "Textures/Map/map_stone/map_stone";
                break;
            case MapTypeConstants.ORE:
                this.tilePath = "Textures/Map/map_ore/map_ore";
                break;
        }

    }

    /// <summary>
    /// 探矿中 prefab 里名为flagSprite的UI组件
    /// </summary>
    protected override void DisplayTexture()
    {
        base.DisplayTexture();
        // The flag appears only on occupied resource cells. The sprite priority is own gathering,
        // then same alliance, then any other occupier.
        if (vo.isResource && vo.IsOccupy)
        {
            flagSprite.gameObject.SetActive(true);
            if (vo.IsBySelfOccupy)
            {
                flagSprite.spriteName = "ico_gather_tip2";
            }
            else if (vo.IsSameAlliance)
            {
                flagSprite.spriteName = "ico_gather_tip1";
            }
            else
            {
                flagSprite.spriteName = "ico_gather_tip3";
            }
        }
        else
        {
            flagSprite.gameObject.SetActive(false);
        }
    }

    public override void Hide()
    {
        base.Hide();
        flagSprite.gameObject.SetActive(false);
    }
}
