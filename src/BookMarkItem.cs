/*
 * Shows one saved map bookmark as a list row: underlined kingdom and X/Y labels plus its name,
 * either as a read-only label or, in edit mode, as an input field with a delete button. SetData
 * stores the bookmark that the click, delete and save handlers pass on, so it must run before any
 * of them fires. Each handler forwards only when a subscriber is attached.
 */
using System;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;

public class BookMarkItem : ViewListItem
{
	public static string TypeName = "BookMarkItem";

	public UILabel lblK;
    public UILabel lblX;
    public UILabel lblY;
    public UILabel lblName;
    public UIInput txtName;
    public UIButton btnDelete;

	public UILabel newFlag;

    private GKView.BookMarkVO bookmark;
	public event Action<GKView.BookMarkVO, string> OnTextChangeHandler;
	public event Action<GKView.BookMarkVO> OnDeleteBookmarkHandler;
	public event Action<GKView.BookMarkVO> OnClickBookmarkHandler;

	public BookMarkItem()
	{

	}

	public override string Type
	{
		get
		{
			return TypeName;
		}
	}
    public void SetData(GKView.BookMarkVO bookmark, bool isEdit = false)
    {
		this.bookmark = bookmark;
        this.lblK.text = "[u]K: " + bookmark.kingdomId.ToString() + "[/u]";
        this.lblX.text = "[u]X: " + bookmark.x.ToString() + "[/u]";
        this.lblY.text = "[u]Y: " + bookmark.y.ToString() + "[/u]";
        this.lblName.text = bookmark.name;
        this.txtName.value = bookmark.name;
		

		this.newFlag.text = I18n.T("common.new");

		this.newFlag.gameObject.SetActive(bookmark.isNew);
        this.lblName.gameObject.SetActive(!isEdit);
        this.txtName.gameObject.SetActive(isEdit);
        this.btnDelete.gameObject.SetActive(isEdit);

        if (isEdit)
        {
            this.txtName.value = bookmark.name;
        }
    }

    public void OnDeleteBookMark()
    {
		if (OnDeleteBookmarkHandler != null)
		{
			OnDeleteBookmarkHandler(this.bookmark);
		}
	}

    public void OnClickBookMark()
    {
		if(OnClickBookmarkHandler != null)
		{
			OnClickBookmarkHandler(this.bookmark);
		}
	}

    /// <summary>
    /// Sends the input's current text, not the stored bookmark name, so subscribers get whatever
    /// the user typed in edit mode.
    /// </summary>
    public void SaveData()
    {
		if(OnTextChangeHandler != null)
		{
			OnTextChangeHandler(this.bookmark, txtName.value);
		}
	}
}
