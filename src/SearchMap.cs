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
        // Skips clamping while a field is empty, so the user can clear it and type a new value.
        if (string.IsNullOrEmpty(txtX.value) || string.IsNullOrEmpty(txtY.value))
        {
            return;
        }

        int posX = 0, posY = 0;
        int.TryParse(txtX.value, out posX);
        int.TryParse(txtY.value, out posY);
        // Keeps coordinates between 0 and 799. Text that does not parse becomes 0, so "abc" turns
        // into "0".
        txtX.value = Mathf.Clamp(posX, 0, 799).ToString();
        txtY.value = Mathf.Clamp(posY, 0, 799).ToString();
    }

    public void OnGoTo()
    {
        if (SearchMapHandler != null)
        {
            // int.Parse throws if the kingdom field is empty or not a number, because only X and Y
            // are clamped.
            int x = int.Parse(txtX.value);
            int y = int.Parse(txtY.value);
            int kingdom = int.Parse(txtKingDom.value);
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
