/*
 * Base view for a skill tree laid out in the scene: it collects the SkillNodes under treeRoot and
 * hooks the list shadow to the content transform. playerSkillChange resets every node to level 0
 * and then applies the player's levels. A clicked node is stored as currentNode before the skill
 * info popup opens, which reads it in SkillInfoWindow.initData.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillTreeView : GKContent
{
	public Transform content;
	public Transform treeRoot;

    public GKListViewShadow shadow;
    protected SkillNode[] skillNodes;

    public SkillNode currentNode { get; set; }

    public void setData()
    {

        if (skillNodes == null)
        {
            // Cached on the first call, so later calls reuse the same nodes.
            skillNodes = treeRoot.GetComponentsInChildren<SkillNode>();
        }

		shadow.GetLeftItemX = GetLeftItemX;
		shadow.GetRightItemX = GetRightItemX;
		shadow.GetRightItemWidth = GetRightItemWidth;
        shadow.UpdateShadow();
    }

	protected virtual float GetLeftItemX()
	{
		return content.transform.localPosition.x;
	}

	protected virtual float GetRightItemX()
	{
		return content.transform.localPosition.x;
	}
	
	protected virtual float GetRightItemWidth()
	{
		return content.GetComponent<BoxCollider>().size.x;
	}

	public void setSkillNode(string id, int level) {
		
		foreach (SkillNode node in skillNodes) {
            if (id == node.ID)
            {
				node.set(id, level);
				break;
			}
		}
	}
	
	public void playerSkillChange(Dictionary<string,int>  playerSkills)
    {

        foreach (SkillNode node in skillNodes)
        {
			// Each node is reset using its game object name as the skill ID, which must match the
			// IDs in playerSkills for the levels to apply.
			node.set(node.gameObject.name, 0);
		}
		
		if (playerSkills.Count > 0) {
			foreach(KeyValuePair<string,  int> skill in playerSkills) {
				// Levels of 0 or less are skipped, leaving those nodes at the reset level 0.
				if (skill.Value > 0) {
					setSkillNode(skill.Key, skill.Value);
				}
			}
		}
	}


    public void clearData()
    {
    }

	public void showSkillInfoWindow(SkillNode main)
	{
		currentNode = main;
		QuickWindow.instance.Show("skillinfo_window_content", this);
	}
}
