/*
 * Lays out alliance help requests in a list whose rows each hold two requests side by side, and
 * passes help clicks to the mediator through helpHandler and helpAllHandler. SetData is the single
 * entry point for new data: it updates the daily funds label, swaps in the list, reloads, and
 * toggles the empty sprite and the help-all button. The list view pulls rows through GetTotal and
 * GetItem, and both read the same helps field, so the list must be replaced before ReloadData
 * runs. A help panel is built once in Awake and toggled with the help button.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using WelveLia;
using SELSAVIO;
using SELSAVIO.MVC;
using I18N = SELSAVIO.I18N;

[ContentID("alliance_help_content")]
[Register(typeof(AllianceHelpMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class AllianceHelp : GKContent
{
    public Action helpAllHandler;
    public Action<long, UIButton> helpHandler;

    public UILabel lblDesc;

    public UILabel lblProgress;
    public UISlider slider;

    public GKListView listView;
    public UILabel lblHelpAll;
    public UIButton btnHelpAll;
    public UISprite empty;

    public DoubleAllianceHelpListItem itemTemplate;

    /// <summary>
    /// Starts empty so the list view can ask for its row count before the first SetData.
    /// </summary>
    List<AllianceHelpVO> helps = new List<AllianceHelpVO>();

    public UIHelpContent helpContent;
    public UIButton lblHelp;



    public void Awake()
    {
        lblDesc.text = I18N.I18n.T("dialogs.alliancehelp.desc");
        lblHelpAll.text = I18N.I18n.T("common.helpall");
        lblProgress.text = I18N.I18n.T("dialogs.alliancehelp.dailyfunds") + ": 0/0";
        empty.gameObject.SetActive(false);
        listView.itemForRowAtIndexPath = GetItem;
        listView.numOfRows = GetTotal;
        btnHelpAll.gameObject.SetActive(false);
        InitHelpContent();
    }

    public void InitHelpContent()
    {
        // The prefab reference in this field is replaced with a new instance parented under this
        // view, so later Show and Hide calls act on the copy.
        helpContent = Instantiate<UIHelpContent>(helpContent);
        helpContent.transform.parent = transform;
        helpContent.transform.Reset();
        helpContent.transform.localPosition = new Vector3(300f, -190f, 0f);
        helpContent.Hide();
        // Closing the panel brings the help button back, which undoes what OnClickHelp hid.
        helpContent.SetAttr(I18N.I18n.T("dialogs.alliancehelp.title"), I18N.I18n.T("alliance.help.helpcontent"), () => {
            lblHelp.gameObject.SetActive(true);
            helpContent.Hide();
        },false);
    }

    public void SetData(int currPoint,int totalPoint,List<AllianceHelpVO> helpList)
    {
        // Stops when the empty sprite is null, for instance after the view has been destroyed, so
        // the lines below never touch it.
        if(empty==null)
        {
            return;
        }
        lblProgress.text = I18N.I18n.T("dialogs.alliancehelp.dailyfunds") + ": " + currPoint + "/" + totalPoint.FormatWithComma();
        helps = helpList;
        if(helps == null || helps.Count == 0)
        {
            this.empty.gameObject.SetActive(true);
            this.listView.gameObject.SetActive(false);
            this.btnHelpAll.gameObject.SetActive(false);
        }
        else
        {
            this.empty.gameObject.SetActive(false);
            this.listView.gameObject.SetActive(true);
            this.listView.ReloadData();

            // Help all appears only when at least one request belongs to another player, since a
            // player's own requests show no help button.
            var helpSelf = helps.Find(vo => !vo.isSelf);
            this.btnHelpAll.gameObject.SetActive(helpSelf != null);
        }
    }

    private IListItem GetItem(GKListView listView, int index)
    {
        DoubleAllianceHelpListItem item = listView.DequeueReusableItem(DoubleAllianceHelpListItem.TypeName) as DoubleAllianceHelpListItem;
        if (item == null)
        {
            item = listView.CreateNewItem(itemTemplate) as DoubleAllianceHelpListItem;
            item.left.helpHandler += HelpHandler;
            item.right.helpHandler += HelpHandler;
        }
        // Two requests go in each row. With 5 requests, count is 3, and row 2 shows helps[4] on
        // the left and hides the right half because index 5 is past the end.
        int count = Mathf.CeilToInt(helps.Count / 2f);
        if (index < count)
        {
            int index1 = index * 2;
            item.left.SetData(helps[index1]);
            int index2 = index * 2 + 1;
            bool hasIndex2 = index2 < helps.Count;
            if (hasIndex2)
            {
                item.right.SetData(helps[index2]);
            }
            item.right.gameObject.SetActive(hasIndex2);
        }
        return item;
    }

    private void HelpHandler(long workerId, UIButton btnHelp)
    {
        if (helpHandler != null)
        {
            helpHandler(workerId, btnHelp);
        }
    }

    private int GetTotal(GKListView listView)
    {
        // Must match the count used in GetItem; for example, 4 requests give 2 rows and 0 requests
        // give 0 rows.
        int count = Mathf.CeilToInt(helps.Count / 2f);
        return count;
    }


    public void OnHelpAll()
    {
        if (helpAllHandler != null)
        {
            helpAllHandler();
        }
    }

    public void OnClickHelp()
    {
        lblHelp.gameObject.SetActive(false);
        helpContent.Show();
    }



}
