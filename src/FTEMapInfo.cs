/*
 * Pages through six fixed intro pages in a CoverTable. SetData loads ids 0–5 and selects
 * currentIndex without motion. The left and right buttons move the index within 0 to total-1,
 * animate the table, and hide both buttons until OnSelect records the new index and shows only the
 * directions still available.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;
using SELSAVIO.MVC;
using SELSAVIO;

[ContentIDAttribute("ftemapinfo")]
[SELSAVIO.MVC.Register(typeof(FTEMapInfoMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class FTEMapInfo : GKContent
{
    public CoverTable table;
    public FTEMapInfoPage itemTemplate;
    public UIButton btnLeft;
    public UIButton btnRight;
    /// <summary>
    /// The ids here and total must describe the same six pages.
    /// </summary>
    List<object> ids = new List<object>() { 0, 1, 2, 3, 4, 5 };

    int currentIndex = 0;
    // number of Item
    int total = 6;

    public void Awake()
    {
        table.OnSelectHandler = OnSelect;
   
    }

    public void SetData(bool isFirst)
    {
        table.LoadData(ids, 0);
        UpdateData(false);
        // Only on the first showing is the window's mask click event turned off.
        if (isFirst)
        {
            window.ChangeMaskClickEvent(false);
        }
        ShowButton();
    }

    void OnSelect(CoverItem coverItem)
    {
        currentIndex = coverItem.index;
        ShowButton();
    }

    void showCloseButton()
    {
        window.head.closeButton.gameObject.SetActive(true);
        CancelInvoke("showCloseButton");
    }

    void UpdateData(bool isMotion = true)
    {
        table.SelectIndex(currentIndex, isMotion);
    }

    int GetTotal(GKListView listView)
    {
        return total;
    }

    public void OnLeft()
    {
        // Clamped at 0, so pressing left on the first page reselects it.
        currentIndex--;
        if (currentIndex < 0)
        {
            currentIndex = 0;
        }
        UpdateData();
        HideButton();
    }
    public void OnRight()
    {
        currentIndex++;
        if (currentIndex > total-1)
        {
            currentIndex = total-1;
        }
        UpdateData();
        HideButton();
    }

    void ShowButton()
    {
        // Left hides on page 0 and right hides on the last page.
        btnLeft.gameObject.SetActive(currentIndex != 0);
        btnRight.gameObject.SetActive(currentIndex != total - 1);
    }

    void HideButton()
    {
        btnLeft.gameObject.SetActive(false);
        btnRight.gameObject.SetActive(false);
    }
}
