/*
 * Extends the base tile pipeline with a numeric level badge (lblGroup/lblLevel). Show runs the
 * full base layout and display, then shows the level only when the cell is viewable and hides it
 * otherwise. DisplayPath is empty here, so subclasses must set tilePath themselves before the base
 * DisplayTexture reads it.
 */
using UnityEngine;
using WelveLia;

public class MapDataObj : MapRenderObj
{
    /// <summary>
    /// 数值显示容器
    /// </summary>
    public GameObject lblGroup;
    /// <summary>
    /// 数值显示
    /// </summary>
    public UILabel lblLevel;

    public MapDataObj()
    {
    }

    public override void Show(MapCellVO vo, int moveState = -1)
    {
        base.Show(vo, moveState);
        if (vo.IsView == true)
        {
            showLevel();
        }
        else
        {
            hideLevel();
        }
    }

    /// <summary>
    /// 更新物件贴图路径
    /// </summary>
    protected override void DisplayPath()
    {
    }

    public virtual bool showLevel(MapTypeConstants mapType = MapTypeConstants.FOOD)
    {
        // Returns true only when the badge was shown. A null vo, a level of 0 or below, or a
        // NONE/MONSTER type leaves lblGroup in its previous state.
        bool r = false;
        if (mapType != MapTypeConstants.NONE && mapType != MapTypeConstants.MONSTER)
        {
            if (vo != null)
            {
                if (vo.level > 0)
                {
                    lblGroup.gameObject.SetActive(true);

                    // The label's depth (11) is set one above the background sprite's depth (10),
                    // so the number draws on top. The sprite is found by its child name "Sprite"
                    // on every call.
                    lblLevel.fontSize = 28;
                    lblLevel.depth = 11;

                    UISprite sprite = lblGroup.transform.FindChild("Sprite").GetComponent<UISprite>();
                    sprite.depth = 10;

                    lblLevel.text = vo.level.ToString();

                    r = true;
                }
            }
        }
        return r;
    }
    private void hideLevel()
    {
        lblGroup.gameObject.SetActive(false);
    }

    /// <summary>
    /// 取消选中物件
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        // The level group is hidden after the base has already turned the whole object off, so it
        // starts hidden the next time the object is shown.
        hideLevel();
    }
}
