/*
 * Monster skill tree: loads the player's monster skills and limits the scroll view to the panel's
 * clip area.
 */
using SELSAVIO.MVC;
using UnityEngine;

[ContentIDAttribute("skilltreeviewmonster_content")]
[Register(typeof(SkillTreeViewMonsterMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class SkillTreeViewMonster : SkillTreeView
{
    public void setData()
    {
        base.setData();
        playerSkillChange();

		// 手动设置UIScrollView, 用于只能上下拖动
		UIScrollView scrollView = GetComponentInChildren<UIScrollView>();
		float w = scrollView.panel.baseClipRegion.z;
		float h = scrollView.panel.baseClipRegion.w;
		// Bounds match the clip region with the top-left at the origin: w 600 and h 400 give
		// centre (300, -200) and size (600, 400).
		scrollView.bounds = new Bounds(new Vector3(w / 2, -h / 2, 0), new Vector3(w, h, 0));
		scrollView.RestrictWithinBounds(true);
    }

    public void playerSkillChange()
    {
        playerSkillChange(SkillProxy.Instance.getPlayerMonsterSkills());
    }
}
