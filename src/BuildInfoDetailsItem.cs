/*
 * Lays out one row of the level table, or the header, as a set of pooled labels. Normal rows split
 * the width evenly among the columns. Special rows place each label after the previous one in the
 * header and align data rows to the header's label positions, wrapping the last column. The
 * current level's row is highlighted and the other rows alternate background sprites.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BuildInfoDetailsItem : ViewListItem
{
	public static string TypeName = "BuildInfoDetailsItem";
	public UISprite bg;
	public const string LIGHT = "common_table_light";
	public const string DARK = "common_table_dark";
	public const string SELECT = "common_table_select";
	public UILabel lblPrefab;
	//列表label前的偏移
	public float offset = 40;
	// BuildInfoDetails列表width
	public float width = 960;
	/// <summary>
	/// Pool of column labels; it grows as wider rows appear and is never shrunk.
	/// </summary>
	public List<UILabel> list = new List<UILabel>();

	public override string Type
	{
		get { return TypeName; }
	}

	public void Awake()
	{
		lblPrefab.gameObject.SetActive (false);
	}

	/// <summary>
	/// The special height measures the last column wrapped to the space right of the header's
	/// second-to-last label. E.g. 960 - x 500 - width 200 - 40 leaves a wrap width of 220, and the
	/// result is the text height plus 16. Other rows are 44.
	/// </summary>
	public int GetHeight(GKView.BuildingInfoDetailsVO vo, bool IsSpecial = false, BuildInfoDetailsItem header = null)
	{
		//特殊时，文本换行处理
		if ((IsSpecial) && header != null) {
			lblPrefab.overflowMethod = UILabel.Overflow.ResizeHeight;
			lblPrefab.maxLineCount = 0;
			var lbl = header.list [header.list.Count - 2];
			lblPrefab.width = (int)(width - lbl.transform.localPosition.x - lbl.width - offset);
			lblPrefab.text = vo.cols [vo.cols.Count - 1];
			return lblPrefab.height + 16;
		}
		return 44;
	}

	public void SetData(GKView.BuildingInfoDetailsVO vo, int level, bool IsSpecial = false, BuildInfoDetailsItem header = null)
	{
		//计算列宽
		float w = 0f;
		if (vo.cols.Count > 0) {
			// Even split, e.g. 4 columns give (960-40)/4 = 230, placed at x = 40, 270, 500, 730.
			w = (width - offset) / vo.cols.Count;
		}

		foreach (var lbl in list) {
			lbl.gameObject.SetActive (false);
		}

		// A row is highlighted when its first column equals the current level as text.
		var select = vo.cols [0] == level.ToString ();
		int _width = (int)(width * 1.0f / vo.cols.Count);
		for (int i = 0; i < vo.cols.Count; i++) {
			UILabel lbl = null;
			if (i < list.Count) {
				lbl = list [i];
			} else {
				lbl = Instantiate (lblPrefab);
				lbl.transform.parent = transform;
				lbl.transform.Reset ();
				lbl.transform.localPosition = lblPrefab.transform.localPosition;
				list.Add (lbl);
			}

			lbl.color = select ? new Color(1, 0.972549f, 0.2627451f): new Color(0.14117648f, 0.13333334f, 0.09019608f);
			lbl.effectColor = select ? new Color (0.39215687f,0.38039216f,0.29803923f): Color.black;
			lbl.effectStyle = select ? UILabel.Effect.Outline : UILabel.Effect.None;
			lbl.gameObject.SetActive (true);

			var localPos = lbl.transform.localPosition;
			// Special layout: the header chains labels left to right with the offset between them.
			// Data rows copy the header's x for each column, which needs the header to have at
			// least as many labels, and the last column wraps to the remaining width.
			if (IsSpecial) {
				lbl.pivot = UIWidget.Pivot.TopLeft;
				localPos.y = -8f;
				//头部
				if (header == null) {
					if (i > 0) {
						localPos.x = list [i - 1].transform.localPosition.x + list [i - 1].width + offset;
					} else {
						localPos.x = offset;
					}
					lbl.overflowMethod = UILabel.Overflow.ResizeFreely;
				} else {
					localPos.x = header.list [i].transform.localPosition.x;
				
					if (i == vo.cols.Count - 1) {
						lbl.overflowMethod = UILabel.Overflow.ResizeHeight;
						lbl.maxLineCount = 0;
						lbl.width = (int)(width - localPos.x);
					}
				}
			} else {
				localPos.x = offset + i * w;
				if (header == null)
					lbl.width = _width;
			}
			lbl.transform.localPosition = localPos;
			lbl.text = vo.cols [i];

			if (IsSpecial && header != null) {
				// The background grows to fit the wrapped text plus 16, matching GetHeight.
				bg.height = lbl.height + 16;
			}
		}
		if (bg != null)
			bg.spriteName = select ? SELECT : itemIndex % 2 == 0 ? LIGHT : DARK;
	}


}
