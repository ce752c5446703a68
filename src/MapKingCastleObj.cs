/*
 * Draws the king's castle. The tile starts hidden, Layout shows a large protection mask instead of
 * arranging the tile, and DisplayTexture loads the king texture straight into the tile's material,
 * bypassing the shared material cache. Hide unloads that texture, so each later Show reloads it.
 */
using UnityEngine;

public class MapKingCastleObj : MapRenderObj
{
    /// <summary>
    /// 保护状态
    /// </summary>
    public MeshRenderer safeMask;

    public MapKingCastleObj()
    {
    }

    public void Awake()
    {
        tile.gameObject.SetActive(false);
    }

    protected override void Layout()
    {
        // The mask is reapplied on every Show because Hide turns it off.
        safeMask.gameObject.SetActive(true);
        safeMask.material.mainTexture = Resources.Load<Texture2D>("Textures/Map/map_king_safety");
        safeMask.transform.localPosition = new Vector3(-20, 2, 42);
        safeMask.transform.localScale = new Vector3(700f, 1f, 700f);
    }

    protected override void DisplayName()
    {
        base.DisplayName();
        // Overrides the base step, which names the tile by vo.type, by naming the whole GameObject
        // "king".
        this.name = "king";
    }

    protected override void DisplayPath()
    {
    }

    protected override void DisplayTexture()
    {
        // No cache is used, so the Hide step below can unload this texture without affecting tiles
        // that share cached materials.
        tile.material.mainTexture = Resources.Load<Texture2D>("Textures/Map/king");
    }

    public override void UpdateColor(Color color)
    {
        // Only the mask is tinted. The king tile keeps its own colour.
        safeMask.material.color = color;
    }

    public override void Hide()
    {
        base.Hide();
        if (tile.material.mainTexture !=null)
        {
            // Clearing the reference after unloading keeps later Hide calls from unloading it a
            // second time.
            Resources.UnloadAsset(tile.material.mainTexture);
            tile.material.mainTexture = null;
        }
        safeMask.gameObject.SetActive(false);
    }
}
