/*
 * Shows one bookmark as a swipeable row with a type icon, name and coordinates, and slides its
 * content left to reveal a delete button. A drag starts a position tween, and Update turns the
 * tween's current offset into the button's horizontal scale each frame. TweenComplete then fixes
 * the final state and writes it to the entry's showDelete flag, so SetData can restore it when the
 * row is filled again. A click on an open row closes it, and the edit, go-to and delete buttons
 * raise events carrying the bound entry.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using GKView;
using System;

public class BookMarkListItem : ViewListItem
{
    public static string TypeName = "BookMarkListItem";
    public UISprite icoType;
    public UILabel lblName;
    public UILabel lblCoord;
    public UILabel lblgoto;
    public UIButton btnDelete;
    public UILabel lblDelete;
    public TweenPosition tween;

    private BookMarkVO vo;

    public event Action<BookMarkVO> editHandler;

    public event Action<BookMarkVO> gotoMapHandler;

    public event Action<BookMarkVO> deleteHandler;

    public override string Type
    {
        get
        {
            return TypeName;
        }
    }

    public void Awake()
    {
        lblDelete.text = I18n.T("common.delete");
        // The button starts hidden, with its collider off and zero width, so it cannot be hit
        // until the menu opens.
        btnDelete.GetComponent<BoxCollider>().enabled = false;
        btnDelete.transform.localScale = new Vector3(0f, 1f, 1f);
        lblgoto.text = I18n.T("common.goto");
    }

    public void SetData(BookMarkVO vo)
    {
        this.vo = vo;
        // The sprite name comes from the type, e.g. FAVORITE gives "bm_favorite".
        icoType.spriteName = "bm_" + vo.type.ToString().ToLower();
        lblName.text = this.vo.name;
        lblCoord.text = I18n.T("common.bookmarkcoord",
            new Dictionary<String, System.Object>(){
                {"kid", this.vo.kingdomId},
                {"x", this.vo.x},
                {"y", this.vo.y}
            }
        );
        // This restores the row's saved open or closed state, and UpdateMenu applies it without
        // animation.
        showMenu = this.vo.showDelete;
        UpdateMenu();
    }

    bool showMenu;
    bool tweenPlaying;

    public override void DragSwipMenu(Vector2 delta)
    {
        tweenPlaying = true;
        // A leftward swipe (negative x) plays the tween forward to open, and a rightward swipe
        // plays it in reverse to close.
        tween.Play(delta.x < 0f);
        showMenu = delta.x < 0f;
    }

    public void Update()
    {
        if (tweenPlaying)
        {
            var localPos = tween.transform.localPosition;
            if (Mathf.Abs(localPos.x) < float.Epsilon)
            {
                btnDelete.transform.localScale = new Vector3(0, 1, 1);
            }
            else
            {
                // An offset of 150 means fully open, so at x = -75 the button is drawn at half
                // width (0.5).
                var scale = Mathf.Abs(localPos.x) / 150;
                btnDelete.transform.localScale = new Vector3(scale, 1, 1);
            }
        }
    }

    public void TweenComplete()
    {
        // This settles the button at exactly full or zero width, enables its collider only when
        // open, and saves the state into the entry.
        vo.showDelete = showMenu;
        btnDelete.GetComponent<BoxCollider>().enabled = showMenu;
        btnDelete.transform.localScale = new Vector3(showMenu ? 1 : 0, 1, 1);
        tweenPlaying = false;
    }

    public void UpdateMenu()
    {
        TweenComplete();
        // This snaps the content straight to the open (-150) or closed (0) position, with no
        // tween.
        tween.transform.localPosition = new Vector3(showMenu ? -150 : 0, 0f, 0f);
    }

    public override bool UseSwipeMenu
    {
        get
        {
            return true;
        }
    }

    public void OnClick()
    {
        if (showMenu)
        {
            // A click on an open row closes it, using the same path as a rightward swipe.
            DragSwipMenu(new Vector2(1, 0));
        }
    }

    public void OnEdit()
    {
        if (this.editHandler != null)
        {
            this.editHandler(vo);
        }
    }

    public void OnGoto()
    {
        if (this.gotoMapHandler != null)
        {
            this.gotoMapHandler(vo);
        }
    }

    public void OnDelete()
    {
        if (this.deleteHandler != null)
        {
            this.deleteHandler(vo);
        }
    }
}
