/*
 * Dialog content for creating or editing a map bookmark. SetData fills the coordinate label, the
 * name field and the type toggles from a BookMarkVO. The text and toggle callbacks then recompute
 * isChange, which the mediator reads to decide whether to save. OnAddBookMark writes the chosen
 * type and any non-empty name back into that same VO and raises AddBookMarkHandler. currentIndex
 * holds the selected type index and is -1 when no toggle is on.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SELSAVIO;
using I18N = SELSAVIO.I18N.I18n;

[SELSAVIO.MVC.Register(typeof(AddBookMarkMediator))]
[ContentID("add_bookmark")]
[RequireComponent(typeof(__RegisterMediator))]
public class AddBookMark : GKContent
{
	public UILabel lblCoord;
	public UIInput txtName;
	public UILabel lblTypeDesc;
	public UIToggle[] toggles;
	public UISprite[] icos;
	public UILabel[] labels;
	public UILabel lblOk;
	public UIButton btnOK;

	public event Action<GKView.BookMarkVO> AddBookMarkHandler;
	private GKView.BookMarkVO vO;
	private bool isChange;

	/// <summary>
	/// -1 means no type is selected; Ico indexes icos with this value.
	/// </summary>
	private int currentIndex = -1;
	public void Awake()
	{
		lblTypeDesc.text = I18N.T("common.selectbookmarktype");
		for (int i = 0; i < labels.Length; i++)
		{
			// Label i takes its key from the lowercased name of BookMarkType value i, so the
			// labels array must follow the enum order.
			labels[i].text = I18N.T("common." + ((BookMarkType)i).ToString().ToLower());
		}
	}

	public void SetData(GKView.BookMarkVO vo)
	{
		vO = vo;
		lblCoord.text = I18N.T("common.bookmarkcoord", new Dictionary<string, object> { { "kid", vO.kingdomId }, { "x", vO.x }, { "y", vO.y } });
		txtName.value = vO.name;
		for (int i = 0; i < toggles.Length; i++)
		{
			var t = (int)vO.type;
			if (i == t)
			{
				// Only the toggle matching the VO's type sets currentIndex; if no toggle matches,
				// the previous value is kept.
				currentIndex = t;
				toggles[i].value = true;
			}
			else
			{
				toggles[i].value = false;
			}
		}

		// An id of 0 marks a bookmark that has not been stored yet, so the button reads "ok"
		// instead of "save".
		if (vo.id == 0)
		{
			lblOk.text = I18N.T("common.ok");
		}
		else
		{
			lblOk.text = I18N.T("common.save");
		}
		UpdateButtonState();
	}

	public void OnTextChange()
	{
		UpdateButtonState();
	}

	public void OnSelect()
	{
		currentIndex = -1;
		for (int i = 0; i < toggles.Length; i++)
		{
			if (toggles[i].value)
			{
				currentIndex = i;
				break;
			}
		}
		UpdateButtonState();
	}

	void UpdateButtonState()
	{
		// An empty name or no selected type always counts as no change.
		if (currentIndex == -1 || string.IsNullOrEmpty(txtName.value))
		{
			isChange = false;
			return;
		}

		var type = (BookMarkType)currentIndex;
		var name = txtName.value;
		// A new bookmark (id 0) with a name and a type counts as changed. An existing one whose
		// type and name are unchanged gives false, so the mediator skips saving.
		if (type != vO.type || name != vO.name || vO.id == 0)
		{
			isChange = true;
		}
		else
		{
			isChange = false;
		}
	}

	public UISprite Ico { get { return icos[currentIndex]; } }
	public bool IsChange { get { return isChange; } }
	public void OnAddBookMark()
	{
		if (AddBookMarkHandler != null)
		{
			// The VO handed to SetData is modified in place before subscribers receive it.
			vO.type = (BookMarkType)currentIndex;
			if (!string.IsNullOrEmpty(txtName.value))
			{
				vO.name = txtName.value;
			}
			AddBookMarkHandler(vO);
		}
	}
}
