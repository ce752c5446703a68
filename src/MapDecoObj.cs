/*
 * Draws decoration tiles chosen by vo.dectype, with the texture path built from that number. Only
 * dectype 31–51 and 58–77 are displayed; any other value hides the object. Landmark types listed
 * in MapConstants.stonetypes get a larger, offset footprint, and each gets its own render queue so
 * they sort in a fixed order.
 */
using UnityEngine;

public class MapDecoObj : MapRenderObj
{
    public DepthAdjust storeDepth;

    public MapDecoObj()
    {
    }

    /// <summary>
    /// 取得默认图位置及大小
    /// </summary>
    protected override void Layout()
    {
        // Replaces the base Layout entirely. The rotation is not reset and LayoutWithMove is not
        // called for decorations.
        Vector3 pos = tile.transform.localPosition;
        // 四个地标需要位置偏移
        bool isStone = MapConstants.stonetypes.Contains(vo.dectype);
        // Stone tiles are shifted by (173, 50) and scaled to 519×400. Other tiles sit at (0, 0)
        // with a size of 173×200.
        pos.x = isStone ? 173 : 0;
        pos.z = isStone ? 50 : 0;
        tile.transform.localPosition = pos;
        tile.transform.localScale = isStone ? new Vector3(519, 1, 400) : new Vector3(173, 1, 200);
    }

    /// <summary>
    /// 更新显示
    /// </summary>
    protected override void Display()
    {
        int dectype = vo.dectype;

        // Both ranges are inclusive, so 31, 51, 58 and 77 are all displayed. A dectype of 52–57
        // falls through to Hide.
        if ((dectype >= 31 && dectype <= 51) || (dectype >= 58 && dectype <= 77))
        {
            base.Display();
        }
        else
        {
            Hide();
        }
    }


    /// <summary>
    /// 更新物件贴图显示名称
    /// </summary>
    protected override void DisplayName()
    {
        tile.name = vo.dectype + "";
    }

    /// <summary>
    /// 更新物件贴图路径
    /// </summary>
    protected override void DisplayPath()
    {
        // A dectype of 40 gives "Textures/Map/tile/deco/40", which also becomes the materialLib
        // cache key.
        this.tilePath = "Textures/Map/tile/deco/" + vo.dectype;
    }

    protected override void DisplayTexture()
    {
        base.DisplayTexture();
        bool isStone = MapConstants.stonetypes.Contains(vo.dectype);
        if (isStone)
        {
            // The queue is 3010 plus the type's index in stonetypes. The type at index 2 gets
            // 3012, and non-stone types share 3010.
            storeDepth.renderQueue = 3010 + MapConstants.stonetypes.FindIndex(t => t == vo.dectype);
        }
        else
        {
            storeDepth.renderQueue = 3010;
        }
    }
}
