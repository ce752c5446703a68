/*
 * Draws reside cells with a fixed 191×159.5 footprint at x 6, resetting z to 0.2 unless moveState
 * is 1. They use a single texture path, which the base DisplayTexture checks against MapProxy's
 * resource types.
 */
using UnityEngine;

public class MapResideObj : MapRenderObj
{
    protected override void LayoutWithMove()
    {
        scale.x = 191;
        scale.z = 159.5f;
        pos.x = 6;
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
        this.tilePath = "Textures/Map/map_reside/map_reside";
    }
}
