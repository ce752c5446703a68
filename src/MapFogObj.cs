/*
 * Fog cells all use one fixed texture path, so the shared materialLib cache gives every fog tile
 * the same Material.
 */
using UnityEngine;

public class MapFogObj : MapRenderObj
{
    public MapFogObj()
    {
    }

    /// <summary>
    /// 更新物件贴图路径
    /// </summary>
    protected override void DisplayPath()
    {
        this.tilePath = "Textures/Map/tile/fog/fog_-1";
    }
}
