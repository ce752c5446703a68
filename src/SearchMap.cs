/*
 * Form for searching the map by coordinates. It labels its fields, clamps typed coordinates to
 * 0–799, and on go-to parses kingdom, x and y and raises SearchMapHandler with them. A separate
 * button raises OpenBookMarkHandler, and nothing happens when no handler is subscribed.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using System;
using SELSAVIO.MVC;

[ContentID("search_map")]
[Register(typeof(SearchMapMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class SearchMap : GKContent
{
    public BookMarkItem itemTemplate;

    public UILabel lblKingDom;
    public UIInput txtKingDom;

    public UILabel lblX;
    public UIInput txtX;
    public UILabel lblY;
    public UIInput txtY;

    public UILabel lblGoto;

    public GameObject highLight;

    public event System.Action<int, int, int> SearchMapHandler;

    public event System.Action OpenBookMarkHandler;

    public void Awake()
    {
        lblGoto.text = I18n.T("common.goto");
        lblKingDom.text = I18n.T("common.kingdom");
    }

    public void OnChangeValue()
    {
        // Clamping runs only when both coordinate fields are filled.
        if (string.IsNullOrEmpty(txtX.value) || string.IsNullOrEmpty(txtY.value))
        {
            return;
        }

        int posX = 0, posY = 0;
        // Unparsable text leaves 0, so "abc" becomes "0" and 950 becomes "799".
        int.TryParse(txtX.value, out posX);
        int.TryParse(txtY.value, out posY);
        txtX.value = Mathf.Clamp(posX, 0, 799).ToString();
        txtY.value = Mathf.Clamp(posY, 0, 799).ToString();
    }

    public void OnGoTo()
    {
        if (SearchMapHandler != null)
        {
            // A field can be empty, and the kingdom is not clamped to a number; then no search is
            // made.
            int x, y, kingdom;
            if (!int.TryParse(txtX.value, out x) || !int.TryParse(txtY.value, out y) || !int.TryParse(txtKingDom.value, out kingdom))
            {
                return;
            }
            SearchMapHandler(x, y, kingdom);
        }
    }

    public void OnOpenBookmark()
    {
        if (OpenBookMarkHandler != null)
        {
            OpenBookMarkHandler();
        }
    }
}
