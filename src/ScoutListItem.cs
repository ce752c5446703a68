/*
 * Builds a scout report row by stacking sections vertically. SetData fills the player header,
 * hides every section, and on a successful scout calls ShowContentByWatchTowerLevel. That method
 * reveals sections gated by the watch tower level, places each one below the previous and adds its
 * height to itemHeight. The collider is then resized to the total, and the height is reported 0.2
 * seconds later through OnHeightChange. Share asks for confirmation. ConfirmShare then either
 * opens the alliance tutorial for a player without an alliance or posts a link to this report in
 * chat.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SELSAVIO;
using SELSAVIO.I18N;
using WelveLia;

public class ScoutListItem : ViewListItem {
    public static string TypeName = "ScoutListItem";

	public ScoutPlayer player;
	public ScoutResource resource;
	public ScoutDefenseCity city;
	public ScoutDefenseTroop troop;
	public ScoutReinforce reinforce;
	public ScoutTrap trap;
    public BonusReport bonus;
    /// <summary>
    /// Reuses the ScoutDefenseCity component to show the last-online line.
    /// </summary>
    public ScoutDefenseCity lastlogout;

    private ScoutContent content;
	
    public UIButton shardBtn;

    /// <summary>
    /// Running height of the stacked sections, starting at the player header's height.
    /// </summary>
    private float itemHeight;
	public ScoutListItem () {
	}
	
	public override string Type
	{
		get {return TypeName;}
	}

    public event Action<int> OnHeightChange;

    public void Awake()
    {
        shardBtn.gameObject.SetActive(true);
    }

    public void SetData(ScoutContent content)
    {
        // A reused row that already shows this report is left as it is.
        if (this.content == content)
            return;
        this.content = content;
        player.SetData(content);
        // The sections below add to this height as they are stacked.
        itemHeight = player.height;
        // Every section is hidden first, so a row reused for a new report shows none of the
        // sections from the previous one.
        resource.gameObject.SetActive(false);
        city.gameObject.SetActive(false);
        troop.gameObject.SetActive(false);
        reinforce.gameObject.SetActive(false);
        trap.gameObject.SetActive(false);
        bonus.gameObject.SetActive(false);
        lastlogout.gameObject.SetActive(false);

        if (content.scoutSuccess)
        {
            ShowContentByWatchTowerLevel();
        }
        
        // The collider spans itemHeight + 100, centred half of that below the origin, e.g.
        // itemHeight 600 gives size 700 and centre -350, so its top edge stays at 0.
        BoxCollider box=this.GetComponent<BoxCollider>();
        box.center=new Vector3(box.center.x,-(itemHeight+100)/2);
        box.size=new Vector3(box.size.x,itemHeight+100);

        Invoke("updateheight", 0.2f);
    }

    void updateheight()
    {
        if (OnHeightChange != null)
        {
            OnHeightChange((int)itemHeight);
        }
        CancelInvoke("updateheight");
    }

    private void ShowContentByWatchTowerLevel()
    {
        int level = content.watchTowerLevel;
        // City thresholds: 2 resources and city, 4 troop header, 10 and 18 troop details, 6 trap
        // header, 12 and 20 trap details, 8 reinforce header, 14 to 22 reinforce details, 28
        // bonus, 30 last online. Lower detail tiers pass true to SetData and the highest passes
        // false.
        if (content.isCity)
        {
            if (level >= 2)
            {
                //resource
                resource.gameObject.SetActive(true);
                resource.SetData(content);
                // The first section sits directly under the player header; each of the first two
                // sections adds a 5-unit gap to the height.
                resource.transform.localPosition = new Vector3(0, -itemHeight);
                itemHeight += resource.height+5;
                //city
                city.gameObject.SetActive(true);
                city.SetData(content);
                city.transform.localPosition = new Vector3(0, resource.bottom -5);
                itemHeight += city.height+5;
            }

            if (level >= 4)
            { 
                //troop
                troop.gameObject.SetActive(true);
                troop.ShowHeader(content, true);
                // Placed under the city section. That section is always shown here, because level
                // 4 or more also meets the level 2 gate.
                troop.transform.localPosition = new Vector3(0, city.bottom - 5);
            }

            if (level >= 18)
            {
                troop.gameObject.SetActive(true);
                troop.SetData(content, false);
            }
            else if (level >= 10)
            {
                troop.gameObject.SetActive(true);
                troop.SetData(content, true);
            }

            // The troop height counts only when one of the branches above activated the section.
            if (troop.gameObject.activeInHierarchy)
            {
                itemHeight += troop.height;
            }

            if (level >= 8)
            { 
                //reinforce
                reinforce.gameObject.SetActive(true);
                reinforce.ShowHeader(content, true);
                // The troop section is already active from level 4, so the reinforcements always
                // stack under it.
                reinforce.transform.localPosition = new Vector3(0, troop.bottom- 5);
            }

            if (level >= 22)
            {
                reinforce.gameObject.SetActive(true);
                reinforce.SetData(content, false);
            }
            else if (level >= 16)
            {
                reinforce.gameObject.SetActive(true);
                reinforce.SetData(content, true);
            }
            else if (level >= 14)
            {
                reinforce.gameObject.SetActive(true);
                reinforce.SetData(content, true);
            }
            
            if (reinforce.gameObject.activeInHierarchy)
            {
                itemHeight += reinforce.height;
            }

            if (level >= 6)
            {
                //trap
                trap.gameObject.SetActive(true);
                trap.ShowHeader(content, true);
                // Traps go under the reinforcements when those are shown, and otherwise under the
                // troops, which are active from level 4.
                if (reinforce.gameObject.activeInHierarchy)
                {
                    trap.transform.localPosition = new Vector3(0, reinforce.bottom - 5);
                }
                else
                {
                    trap.transform.localPosition = new Vector3(0, troop.bottom - 5);
                }
            }

            if (level >= 20)
            {
                trap.gameObject.SetActive(true);
                trap.SetData(content, false);
            }
            else if (level >= 12)
            {
                trap.gameObject.SetActive(true);
                trap.SetData(content, true);
            }
            if (trap.gameObject.activeInHierarchy)
            {
                itemHeight += trap.height;
            }

            if (level >= 28)
            {
                //bonus
                bonus.gameObject.SetActive(true);
                bonus.SetData(content);
                // At level 28 or more the trap section is active, so the bonus stacks under it.
                bonus.transform.localPosition = new Vector3(0, trap.bottom -5);
                itemHeight += bonus.height;
            }

            if (level >= 30)
            {
                //last logout
                lastlogout.gameObject.SetActive(true);
                lastlogout.SetData(I18n.T("dialogs.scout.lastonline.title"), content.lastonline);
                // Stacks under the bonus, which is shown from level 28.
                lastlogout.transform.localPosition = new Vector3(0, bonus.bottom -5);
                itemHeight += lastlogout.height;
            }
        }
        else
        {
            //troop
            if (level >= 4)
            {
                troop.gameObject.SetActive(true);
                troop.ShowHeader(content, true);
            }
            if (level >= 18)
            {
                troop.gameObject.SetActive(true);
                troop.SetData(content, false);
            }
            else if (level >= 10)
            {
                troop.gameObject.SetActive(true);
                troop.SetData(content, true);
            }
            troop.transform.localPosition = new Vector3(0, -itemHeight);
            if (troop.gameObject.activeInHierarchy)
            {
                itemHeight += troop.height+5;
            }
        }
    }


    public void Share()
    {
        GKAlert.Show(I18n.T("alert.notice.share.confirm"),I18n.T("common.notice"),
            ALERT_LEVEL.NOTICE,GKAlert.AlertType.CONFIRM_CANCEL,I18n.T("common.confirm"),ConfirmShare,null,I18n.T("common.cancel"));
    }
    private void ConfirmShare()
    {
        // An allianceID of zero or less opens the alliance tutorial and closes the message dialog
        // instead of sharing.
        if (PlayerProxy.Instance.playerVO.allianceID <= 0)
        {
            GKFrameManager.Instance.Show("alliance_tutorial_dialog", "alliance_tutorial_content", null, "popalliancewindow");
            GKFrameManager.Instance.Hide("messagedialog");
        }
        else
        { 
            Dictionary<string,object> dic=new Dictionary<string,object>();
            dic.Add("player1",content.playerName);
            
            ToasterProxy.Instance.ShowToaster(I18n.T("toaster.share.battlefield"), "common_tanhao", 0);
            // The chat text wraps the report's id and type as "url=id*type", e.g. id 55 and type 3
            // give [url=55*3], around underlined, coloured text naming the player.
            NetProxy.Instance.OnSendChatMessage(12002,"["+"url="+content.id+"*"+content.type+"]"+ "[u][9d1e0c]"+I18n.T("share.information.name",dic)+"[-][/u]"+"[/url]");    
        }
    }
}
