/*
 * Development skill tree: loads the player's normal skills into the shared tree view.
 */
using SELSAVIO.MVC;
using UnityEngine;

[ContentIDAttribute("skilltreeviewdevelop_content")]
[Register(typeof(SkillTreeViewDevelopMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class SkillTreeViewDevelop : SkillTreeView
{
    /// <summary>
    /// Hides the base setData; calls made through a SkillTreeViewDevelop reference run this
    /// version, which also loads the player's levels.
    /// </summary>
    public void setData()
    {
        base.setData();

        playerSkillChange();
    }

    public void playerSkillChange()
    {
        playerSkillChange(SkillProxy.Instance.getPlayerNormalSkills());

    }
}
