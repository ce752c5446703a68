/*
 * Draws a research tree from the scene hierarchy and fills it with the player's research levels
 * for one research type. setData resets every ResearchNode under treeRoot to level 0, plays an
 * effect on the node being researched, then overwrites levels from ResearchProxy through
 * setPlayerResearch and setResearchNode. It also hooks the shared list shadow to the content
 * transform. Clicks on a node open the research info content in the same window.
 */
using System.Collections.Generic;
using UnityEngine;
using WelveLia;

public class ResearchView : GKContent
{
	public Transform content;
	public Transform treeRoot;
	
	/// <summary>
	/// Found once on the first setData and reused afterwards, so nodes added under treeRoot later
	/// are not picked up.
	/// </summary>
	private ResearchNode[] researchNodes;
	
	public GKListViewShadow shadow;
	
	private WelveLia.Worker worker;
	
	public int type
	{
		get;
		set;
	}

	public void setData(WelveLia.Worker worker, int type)
	{
		List<WelveLia.Worker> wokerList = CityProxy.Instance.GetWorkers(WorkerType.RESEARCH);
		
		// 判断当前是否有正在研究的科技
		this.worker = wokerList.Find(w => w.status == WorkerStatus.BUSY);

		this.type = type;
		if (researchNodes == null)
		{
			researchNodes = treeRoot.GetComponentsInChildren<ResearchNode>();
		}
		bool haveShowEffect = false;
		foreach (ResearchNode node in researchNodes)
		{
			// Resetting each node to level 0 first means nodes absent from the player's research
			// keep level 0 after setPlayerResearch runs.
			node.set(node.gameObject.name, 0, type, false, true);
			// The effect needs a worker with time left whose researched id, as a string, equals
			// the node ID; every other node has its effect stopped.
			if (this.worker != null && 
			    this.worker.Lefttime > 0 &&
			    this.worker.researchWorker != null &&
			    this.worker.researchWorker.t_id.ToString() == node.ID) {
				node.PlayEffect(this.worker);
				haveShowEffect = true;
				
			} else {
				node.StopEffect();
			}		
		}
		if (haveShowEffect == true) {
			// Window depth is refreshed only when at least one effect started.
			GKWindow.UpdateWindowDepth(gameObject, this.window);
		}
		setPlayerResearch(type);

		// The shadow reads positions through these callbacks, so they must be set before
		// UpdateShadow.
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
	
	public void setPlayerResearch(int type)
	{
		// Maps research ID to level; entries with level 0 or less are skipped, leaving those nodes
		// at the level 0 set in setData.
		Dictionary<string,int> researchDict = ResearchProxy.Instance.getResearchsByType(type);
		if(researchDict.Count>0)
		{
			foreach(var VARIABLE in researchDict)
			{
				// item1 = ID item2 = 等级
				if(VARIABLE.Value>0)
				{
					setResearchNode(VARIABLE.Key, VARIABLE.Value);
				}
			}
		}
	}

	/// <summary>
	/// Set research node.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="level">Level.</param>
	private void setResearchNode(string id, int level)
	{
		// Linear scan that stops at the first node with a matching ID; an ID with no node in the
		// tree is ignored.
		foreach (ResearchNode node in researchNodes)
		{
			if (id == node.ID) {
				node.set(id, level, type, false, true);
				break;
			}
		}
	}

	public void clearData()
	{
	}

	public void onResearchNodeClick(ResearchNode value)
	{
		window.ShowContent("researchinfoview_content", value);
	}
}
