/*
 * Builds the trap section of a scout report: a header with the trap count and a grid of two-trap
 * rows whose size sets the background, border and height. In rough mode ShowHeader collapses the
 * section to its header. SetData then reactivates tab and body and rebuilds the grid, and only an
 * empty trap list collapses the section again. bottom and height expose the resulting extent so a
 * caller can place what follows.
 */
using System;
using System.Collections.Generic;
using WelveLia;
using SELSAVIO.I18N;
using UnityEngine;

public class ScoutTrap : MonoBehaviour {

	public UILabel lblTitle;
	public UILabel lblDefenseNumber;
	public UIGrid grid;
	public UISprite header;
	public UISprite bg;
	public UISprite border;
	public UISprite tab;
	public UISprite decbar;
	public GameObject body;
	
	public ScoutDefenseDoubleTroopItem itemTemplate;

	private List<TroopVO> trapList;
	private float itemHeight;

	public void Awake () {
		lblTitle.text = I18n.T("common.scouttraps");
	}

	public void ShowHeader(ScoutContent content, bool isRough)
	{
		if (isRough)
		{
			this.lblDefenseNumber.text = content.roughTrapCount;
			this.tab.gameObject.SetActive(false);
			this.decbar.gameObject.SetActive(true);
			this.border.height = this.header.height;
			this.bg.height = this.header.height;
			this.body.SetActive(false);
			this.itemHeight = this.header.height;
		}
		else
		{
			this.lblDefenseNumber.text = content.trapCount;
		}
	}

	public void SetData (ScoutContent content, bool isRough)
	{
		ShowHeader(content, isRough);
		this.tab.gameObject.SetActive(true);
		this.decbar.gameObject.SetActive(false);
		this.body.SetActive(true);
		this.trapList = content.defenseTraps;
		// Rows of an earlier report are removed first, so a reused row shows only its own traps.
		while (this.grid.transform.childCount > 0)
		{
			UnityEngine.Object.DestroyImmediate(this.grid.transform.GetChild(0).gameObject);
		}
		// Two traps per row, rounded up: 5 traps give 3 rows, the last with its right slot hidden.
		var len = Mathf.CeilToInt((float)this.trapList.Count / 2);
		for (int i = 0; i < len; i++)
		{
			var item = UnityEngine.Object.Instantiate(this.itemTemplate) as ScoutDefenseDoubleTroopItem;
			this.grid.AddChild(item.transform);
			item.transform.localScale = Vector3.one;

			var k = i * 2;
			item.left.SetData(this.trapList[k], isRough);

			var j = i * 2 + 1;
			// False only on the last row of an odd-sized list.
			var is_right = j < this.trapList.Count;

			if (is_right)
				item.right.SetData(this.trapList[j], isRough);

			item.right.gameObject.SetActive(is_right);
		}

		// The first row uses base heights 216 and 215, and each further row adds grid.cellHeight;
		// with a cellHeight of 100 and 3 rows, bg is 416 and border and itemHeight are 415.
		if (len >= 1) {
			//背景
			this.bg.height = 216 + (int)this.grid.cellHeight * (len - 1);
			//边框
			this.border.height = 215 + (int)this.grid.cellHeight * (len - 1);
			this.itemHeight = this.border.height;
		}
		else
		{
			// An empty trap list collapses the section to the header's height and hides the body.
			this.tab.gameObject.SetActive(false);
			this.decbar.gameObject.SetActive(true);
			this.border.height = this.header.height;
			this.bg.height = this.header.height;
			this.body.SetActive(false);
			this.itemHeight = this.header.height;
		}
	}

	public float bottom {
		get {
			// Local y minus the section's height: the y at which the next section can start.
			return this.transform.localPosition.y - this.itemHeight;
		}
	}
	
	public float height {
		get {
			return this.itemHeight;
		}
	}
}
