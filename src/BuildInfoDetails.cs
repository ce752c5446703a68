/*
 * Shows a level-by-level table for either a building or a research node. The header and row labels
 * are built in memory and handed to a header item and a recycled list view. SetData and
 * SetResearchData each store their source and rebuild the rows. The list callbacks wired in Awake
 * read those rows back by index. The watchtower gets an extra wrapped description column.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using I18N = SELSAVIO.I18N;

[ContentID("buildinginfodetails")]
[Register(typeof(BuildInfoDetailsMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class BuildInfoDetails : GKContent {
	public GKListView listView;
	public BuildInfoDetailsItem header;
	public BuildInfoDetailsItem itemTemplate;
	WelveLia.BuildingVO buildVO;
	List<GKView.BuildingInfoDetailsVO> rows;

	ResearchNode researchNode;

	public void Awake()
	{
		rows = new List<GKView.BuildingInfoDetailsVO> ();
		// The list view pulls items, the row count and row heights through these callbacks, all
		// backed by the rows field.
		listView.itemForRowAtIndexPath = GetItem;
		listView.numOfRows = GetTotal;
		listView.heightForRowAtIndexPath = GetHeight;
	}

	private IListItem GetItem(GKListView listView, int index)
	{
		// Recycled items are reused by type name and new ones come from the template. The
		// highlighted level comes from the building when there is one, otherwise from the research
		// node.
		var item = listView.DequeueReusableItem(BuildInfoDetailsItem.TypeName) as BuildInfoDetailsItem;
		if (item == null) {
			item = listView.CreateNewItem(itemTemplate) as BuildInfoDetailsItem;
		}
		item.ItemIndex = index;

		if (buildVO != null) {
			item.SetData (rows [index], buildVO.level, IsSpecial, header);
		} else if (researchNode != null) {
			item.SetData (rows [index], researchNode.Level, IsSpecial, header);
		}
		return item;
	}

	private int GetTotal(GKListView listView)
	{
		return rows.Count;
	}

	private float GetHeight(GKListView listView, int index)
	{
		return itemTemplate.GetHeight (rows [index], IsSpecial, header);
	}

	/// <summary>
	/// 初始化listView
	/// </summary>
	public void SetData(WelveLia.BuildingVO buildVO)
	{
		this.buildVO = buildVO;
		ShowTables ();
	}

	/// <summary>
	/// Header columns come from the current building's effects while each row's come from that
	/// level's parsed effects, so both must list the same properties in the same order. Alliance
	/// help time is skipped in both.
	/// </summary>
	void ShowTables()
	{

		var header = new GKView.BuildingInfoDetailsVO ();
		var rows = new List<GKView.BuildingInfoDetailsVO> ();

		var gdss = GDSManager.Instance.GetBuildingLevels (buildVO.type_id);
		// 先插玩家信息再插配置信息
		header.cols.Add (I18N.I18n.T ("common.level"));

		foreach (var item in buildVO.effects) {
			var pce = PropertyProxy.Instance.GetProperyEnum((int)item.Key);
			if (pce == PropertyConstants.ALLIANCE_HELP_TIME) {
				continue;
			}

			var key = Utils.getPropertyName(item.Key);
			header.cols.Add (key);
		}
		header.cols.Add (I18N.I18n.T("common.power"));

		// Level data is 0-based, so level i reads entry i-1.
		for (int i = 1; i <= gdss.Count; i++) {
			var vo = new GKView.BuildingInfoDetailsVO ();
			vo.cols.Add (i.ToString());
			Dictionary<PropertyConstants, int> efs;
			gdss [i-1].ParseEffect (out efs);
			foreach (var item in efs) {

				var pce = PropertyProxy.Instance.GetProperyEnum((int)item.Key);
				if (pce == PropertyConstants.ALLIANCE_HELP_TIME) {
					continue;
				}

				// Speed and trade-tax values are shown as absolute percentages, e.g. -5 becomes
				// "5%"; others are shown as absolute numbers with separators.
				switch (pce) {
				case PropertyConstants.RESEARCH_SPEED:
				case PropertyConstants.FORGING_SPEED:
				case PropertyConstants.TRAINING_SPEED:
				case PropertyConstants.TRADE_TAX_RATE:
					vo.cols.Add (Mathf.Abs (item.Value) + "%");
					break;
				default:
					vo.cols.Add (Mathf.Abs(item.Value).FormatWithComma());
					break;
				}

			}
			vo.cols.Add (gdss[i -1].REWARD_POWER.FormatWithComma());
			rows.Add (vo);
		}

		// For a watchtower each level gets a description column keyed by its level number, e.g.
		// the first row uses "effect.watchtower-1.desc".
		if (IsSpecial) {
			header.cols.Add (I18N.I18n.T ("effect.watchtower"));
			for (int i = 0, j = rows.Count; i < j; i++) {
				rows [i].cols.Add (I18N.I18n.T ("effect.watchtower-" + (i + 1) + ".desc"));
			}
		}

		RenderHeader (header);
		RenderRows (rows);
	}

	void RenderHeader(GKView.BuildingInfoDetailsVO headerVO)
	{
		header.SetData (headerVO, buildVO.level, IsSpecial);
	}

	void RenderRows(List<GKView.BuildingInfoDetailsVO> rows)
	{
		this.rows = rows;
		listView.ReloadData ();
	}

	/// <summary>
	/// True only for a building that is a watchtower; research tables are never special.
	/// </summary>
	bool IsSpecial
	{
		get { 
			if (buildVO != null) {
				return buildVO.type_id == (int)BuildingConstants.WATCHTOWER;
			} else {
				return false;
			}
		}
	}

	// researchNode
	public void SetResearchData(ResearchNode researchNode)
	{
		this.researchNode = researchNode;
		ShowResearchTables ();
	}

	/// <summary>
	/// Research level data is keyed from 1. An unknown id logs an error and returns before
	/// rendering, so the previous table stays shown.
	/// </summary>
	void ShowResearchTables()
	{
		var header = new GKView.BuildingInfoDetailsVO ();
		var rows = new List<GKView.BuildingInfoDetailsVO> ();

		Dictionary<int, ResearchLevelGDS> gdss = null;
		if (GDSManager.Instance.researchLevelGDS.ContainsKey (researchNode.ID)) {
			gdss = GDSManager.Instance.researchLevelGDS [researchNode.ID];
		} else {
			Debug.LogError ("Research ID: " + researchNode.ID + " is error!");
			return;
		}

		header.cols.Add (I18N.I18n.T ("common.level"));

		var gds = gdss [1];
		var key =  Utils.getPropertyName (gds.EFFECT_1);
		header.cols.Add (key);
		header.cols.Add (I18N.I18n.T("common.power"));

		for (int i = 1; i <= gdss.Count; i++) {
			var vo = new GKView.BuildingInfoDetailsVO ();
			gds = gdss [i];
			vo.cols.Add (i.ToString());
			// A getPercent of 0 shows the value as a percentage; otherwise it is shown as a whole
			// number with separators.
			var percent = PropertyProxy.Instance.getPercent(gds.EFFECT_1);
			if (percent == 0) {
				vo.cols.Add (Mathf.Abs (gds.EFFECT_1_VALUE) + "%");
			} else {
				vo.cols.Add (Convert.ToInt32(Mathf.Abs (gds.EFFECT_1_VALUE)).FormatWithComma());
			}
			vo.cols.Add (gds.REWARD_POWER.FormatWithComma());
			rows.Add (vo);
		}

		RenderResearchHeader (header);
		RenderRows (rows);
	}

	void RenderResearchHeader(GKView.BuildingInfoDetailsVO headerVO)
	{
		header.SetData (headerVO, researchNode.Level, IsSpecial);
	}
}
