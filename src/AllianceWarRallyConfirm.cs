/*
 * Confirmation popup for starting a war rally. It shows a set of toggles, each tied to one entry
 * of values. OnSelect turns the first checked toggle into currentMin and enables the Set button
 * only when a toggle is checked. OnSet then passes currentMin and the map cell given to SetData to
 * whoever subscribed to OnSetHandler, which is the mediator.
 */
using System.Collections.Generic;
using UnityEngine;
using GKView;
using WelveLia;
using GKServer;
using SELSAVIO;
using SELSAVIO.I18N;
using MVC = SELSAVIO.MVC;

[ContentID("alliancewarrally_confirm")]
[SELSAVIO.MVC.Register(typeof(AllianceWarRallyConfirmMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class AllianceWarRallyConfirm : GKContent
{
    public System.Action<int, MapCellVO> OnSetHandler;

    public UILabel lblTitle;
    public UILabel lblDesc;
    public UILabel lblSet;
    public UIButton btnSet;
    public UIToggle[] toggles;
    public UILabel[] labels;

    private MapCellVO mapcell;
    /// <summary>
    /// Each labels[i] looks up its text by values[i], so labels can hold at most five entries. The
    /// last option is 24 * 20 = 480.
    /// </summary>
    List<int> values = new List<int>() {5, 10, 30, 60, (24 * 20)}; 

    private int currentMin;
    private void Awake()
    {
        lblTitle.text = I18n.T("common.war_rally");
        lblDesc.text = I18n.T("march.warrally.desc");
        lblSet.text = I18n.T("common.set");

        for (int i = 0; i < labels.Length; i++)
        {
            labels[i].text = AllianceVO.rallyTimeMaping[values[i]];
        }

        // The first option is checked on open and OnSelect runs at once, so the Set button starts
        // enabled with currentMin 5.
        toggles[0].value = true;
        OnSelect();
    }

    public void SetData(MapCellVO mapcell)
    {
        this.mapcell = mapcell;
    }

    public void OnSelect()
    {
        int currentIndex = -1;
        for (int i = 0; i < toggles.Length; i++)
        {
            if (toggles[i].value)
            {
                currentIndex = i;
                break;
            }
        }

        // With no toggle checked, currentMin becomes 0, which disables the Set button below.
        if (currentIndex == -1)
        {
            currentMin = 0;
        }
        else
        {
            currentMin = values[currentIndex];
        }

        if (currentMin != 0)
        {
            Utils.enabledButton(btnSet);
        }
        else
        {
            Utils.disabledButton(btnSet);
        }
    }

    public void OnSet()
    {
        // Does nothing when no handler is subscribed. mapcell stays null if SetData was never
        // called.
        if (OnSetHandler != null)
        {
            OnSetHandler(currentMin, mapcell);
        }
    }
}
