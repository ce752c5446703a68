/*
 * Shows the city defense screen: wall defense against capacity, the repair timer and button, trap
 * count against trap capacity, and a help popup. initUI reads everything from the city proxy,
 * onTime updates the repair countdown, and addDefense shows the effect of a repair request. Clicks
 * on trap cells arrive through ClickTrap and open the trap detail content.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using WelveLia;
using GKView;
using SELSAVIO;
using I18N = SELSAVIO.I18N;

[SELSAVIO.MVC.RegisterAttribute(typeof(TrapViewMediator))]
[ContentIDAttribute("defense_trap_content")]
[RequireComponent(typeof(__RegisterMediator))]
public class TrapView : GKContent
{
    public UISlider slider;
    public UIButton repairButton;
    public UILabel lbltrapCount;
    public UILabel lblRepairTime;
    public UILabel lblDefense;
    public UILabel lblRepairButton;
    public event Action<BuildingVO> OnRepairHandler;
    public GKListView listView;
    public TrapGridItem trapGridItemPrefab;

    private BuildingVO _buildVO;

    public UIHelpContent helpContent;

    public UIButton lblHelp;

    void Awake()
    {
        InitHelpContent();

    }

    public void InitHelpContent()
    {
        // The serialized field holds the prefab and is replaced by the instance here, so this must
        // run only once, as Awake does.
        helpContent = Instantiate(helpContent) as UIHelpContent;

        helpContent.transform.parent = this.transform;

        helpContent.transform.Reset();

        helpContent.transform.localPosition = new Vector3(250, -165, 0);

        helpContent.Hide();

        // Closing the popup brings the help button back, undoing OnClickHelp.
        helpContent.SetAttr(I18N.I18n.T("common.defense"),
           I18N.I18n.T("trap.desc"),
           () =>
           {
               lblHelp.gameObject.SetActive(true);
               helpContent.Hide();
           });
    }

    public void initData(BuildingVO buildVO)
    {
        if (buildVO != null)
        {
            _buildVO = buildVO;
            initUI();
        }
    }

    public void onRepair()
    {
        if (OnRepairHandler != null)
        {
            OnRepairHandler(_buildVO);
        }
    }

    public void ClickTrap(object obj)
    {
        // Receives the SendMessageUpwards call from TrapCellItem, so obj is the clicked cell's
        // TroopVO, passed on as the detail content's data.
        this.window.ShowContent("trap_info_content", obj);
    }

    private void SetRepairButtonState()
    {
        // Repair is offered only while defence is below capacity.
        if (CityProxy.Instance.City.defence < CityProxy.Instance.getTotalCityDefenseCapacity())
            Utils.enabledButton(repairButton);
        else
            Utils.disabledButton(repairButton);
    }

    public void addDefense()
    {
        int currentCount = CityProxy.Instance.City.defence;
        if (currentCount > CityProxy.Instance.getTotalCityDefenseCapacity())
        {
            currentCount = (int)CityProxy.Instance.getTotalCityDefenseCapacity();
            lblDefense.text = string.Format(I18N.I18n.T("wall.defense.value"), currentCount.FormatWithComma(), currentCount.FormatWithComma());
        }
        else
        {
            // Adds a fixed increment from the city defense repair config entry to the displayed value only.
            currentCount = currentCount + Convert.ToInt32(GDSManager.Instance.gameconfigGDS[GameConfigGDS.CITYDEFENSE_REPAIR]);
            // For example, defence 800, a repair increment of 100 and capacity 1000 display
            // 900/1000, while the slider below still uses the stored 800.
            lblDefense.text = string.Format(I18N.I18n.T("wall.defense.value"), currentCount.FormatWithComma(), ((int)CityProxy.Instance.getTotalCityDefenseCapacity()).FormatWithComma());
        }
        Utils.disabledButton(repairButton);
        slider.value = CityProxy.Instance.City.defence / CityProxy.Instance.getTotalCityDefenseCapacity();
    }

    public void onTime(int time)
    {
        // -1 ends the countdown: the label returns to the repair text and the button is re-enabled
        // only if defence is below capacity.
        if (time != -1)
        {
            lblRepairTime.text = Formatter.FormatTime(time, false);
        }
        else
        {
            SetRepairButtonState();
            lblRepairTime.text = I18N.I18n.T("wall.defense.repair");
        }
    }

    public void initUI()
    {
        window.head.lblTitle.text = I18N.I18n.T("common.defense");
        lblDefense.text = string.Format(I18N.I18n.T("wall.defense.value"), CityProxy.Instance.City.defence.FormatWithComma(), ((int)CityProxy.Instance.getTotalCityDefenseCapacity()).FormatWithComma());
        lbltrapCount.text = string.Format(I18N.I18n.T("trap.trapcount.value"), CityProxy.Instance.getTotalCityTrap().FormatWithComma(), ((int)CityProxy.Instance.getTotalTrapCapacity()).FormatWithComma());

        slider.value = CityProxy.Instance.City.defence / CityProxy.Instance.getTotalCityDefenseCapacity();

        lblRepairButton.text = I18N.I18n.T("common.trap.repair");

        // During a repair the button stays disabled and the label shows the remaining time until
        // onTime receives -1.
        if (CityProxy.Instance.City.isRepairWall)
        {
            lblRepairTime.text = Formatter.FormatTime(CityProxy.Instance.City.getRepairWallLeftTime(), false);
            Utils.disabledButton(repairButton);
        }
        else
        {
            lblRepairTime.text = I18N.I18n.T("wall.defense.repair");
            SetRepairButtonState();
        }
    }

    public float getHeight(List<TroopVO> list)
    {
        // Four traps per row at 270 each: 5 traps give ceil(1.25) = 2 rows, so 540.
        return 270 * Mathf.Ceil(list.Count / 4.0f);
    }

    public void OnClickHelp()
    {
        lblHelp.gameObject.SetActive(false);
        helpContent.Show();
    }
}
