/// <summary>
/// 基础槽
/// </summary>
using System.Collections.Generic;
using UnityEngine;

public class BaseSlot : MonoBehaviour
{
    public SpriteRenderer[] level1;
    public SpriteRenderer[] level2;
    public SpriteRenderer[] level3;
    public SpriteRenderer[] level4;

    /// <summary>
    /// Every sprite under this slot, inactive ones included, gathered once in Awake.
    /// </summary>
    private SpriteRenderer[] rendererList;
    /// <summary>
    /// Maps texture index 1–4 to that level's renderer list.
    /// </summary>
    private Dictionary<int, SpriteRenderer[]> dic;

    private void Awake()
    {
        rendererList = GetComponentsInChildren<SpriteRenderer>(true);
        dic = new Dictionary<int, SpriteRenderer[]>()
        {
            {1, level1},
            {2, level2},
            {3, level3},
            {4, level4}
        };
    }

    /// <summary>
    /// 更新材质颜色
    /// </summary>
    /// <param name="color"></param>
    public void UpdateColor(Color color)
    {
        // Renderer.material gives each renderer its own material instance, so the tint leaves
        // shared materials unchanged.
        foreach(SpriteRenderer sr in rendererList)
        {
            sr.material.color = color;
        }
    }

    /// <summary>
    /// Converts the level to a texture index, then activates each renderer whose name matches an
    /// entry in that index's list and hides the rest. An index outside 1–4 throws
    /// KeyNotFoundException.
    /// </summary>
    public void ShowLevel(int level)
    {
        int type = ResourceManager.Instance.GetCityBuildingTextureIndexByLevel(level);
        SpriteRenderer[] srList = dic[type];
        foreach (SpriteRenderer sr1 in rendererList)
        {
            bool find = false;
            foreach (SpriteRenderer sr2 in srList)
            {
                if (sr1.name == sr2.name)
                {
                    find = true;
                    break;
                }
            }
            sr1.gameObject.SetActive(find);
        }
    }
}
