/*
 * Draws one battle report in a list: a header with title, time and target link, then either a
 * failure notice or resources plus fold-out details. SetData picks the branch from the PvP report
 * type. The details path runs Layout, which places the two sides left or right, and then
 * SetDetails, which fills each side's panels and sizes the fold-out, the clip region and the
 * collider. OnDetails starts the slide tween, and TweenComplete flips the open state and reports
 * the new height. Share confirms, then posts a battle link as chat or opens the alliance tutorial.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using System;
using WelveLia;

public class ReportListItem : ViewListItem {

    public static string TypeName = "ReportListItem";
    /// <summary>
    /// The x offset of whichever side sits on the right; the left side sits at 0.
    /// </summary>
    public const float xcoord = 527f;

    public UILabel lblTitle;
    public UILabel lblTime;
    public LinkButton linkCoord;

    public GameObject playerInfo;
    public UILabel lblfailDesc;
    public UITexture npc_ico;

    public GameObject resGroup;
    public GameObject otherGroup;
    public ResourceReport resource;

    public GameObject player;
    public PlayerInfoReport attacker;
    public PlayerInfoReport defender;

    public TroopsReport attackerTroops;
    public TroopsReport defenderTroops;

    public BonusReport attackerBonus;
    public BonusReport defenderBonus;

    public GameObject details;
    public UIPanel detailsPanel;
    public UILabel lblDetails;
    public UISprite icoArrow;

    public TweenPosition detailsTween;

    private WelveLia.ReportContent content;

    /// <summary>
    /// Height of the taller detail column, set by SetDetails and added to 730 for the open row
    /// height.
    /// </summary>
    private float contentHeight;

    public UIButton shardBtn;

    private bool isAttacker;
    
    /// <summary>
    /// isOpen flips only when a tween finishes; istweening blocks new clicks until then.
    /// </summary>
    private bool isOpen;
    private bool istweening;

    public override string Type
    {
        get
        {
            return TypeName;
        }
    }

    public event Action<int> OnHeightChange;

    public void Awake()
    {
        lblDetails.text = I18n.T("dialogs.report.details.title");
        shardBtn.gameObject.SetActive(true);
    }

    public void SetData(ReportContent reportContent,bool isAttacker)
    {
        // A reused row that already shows this report is left as it is, so open details stay open.
        if (content == reportContent)
            return;
        content = reportContent;
        // A new report starts closed, with the arrow upright.
        isOpen = false;
        icoArrow.transform.localScale = Vector3.one;
        lblTitle.text = reportContent.subTitle;
        this.isAttacker = isAttacker;

        // City targets show no coordinate link.
        if (reportContent.TargetType == MapTypeConstants.CITY)
        {
            linkCoord.gameObject.SetActive(false);
        }
        else
        {
            linkCoord.gameObject.SetActive(true);
            linkCoord.SetLinkText(string.Format("x:{0} y:{1}", reportContent.x, reportContent.y), reportContent.x, reportContent.y);
            // The handler is removed first, so a reused row jumps to the map once.
            linkCoord.OnLinkHandler -= OnLinkHandler;
            linkCoord.OnLinkHandler += OnLinkHandler;
            Vector3 pos = linkCoord.transform.localPosition;
            // The link sits 2 units past the title's width: a title at x 20 that is 300 wide puts
            // the link at 322.
            pos.x = lblTitle.transform.localPosition.x + lblTitle.width + 2;
            linkCoord.transform.localPosition = pos;
        }
        

        lblTime.text = reportContent.formatTime();
        PvPReportTypeConstants type = reportContent.GetPvPReportType();

        // Both failure types show only the NPC portrait and a notice; Layout and SetDetails are
        // skipped, so the detail panels keep what they held.
        if (type == PvPReportTypeConstants.ATTACK_FAILED_COMPLETELY ||
            type == PvPReportTypeConstants.PROTECTION_FAILED)
        {
            playerInfo.gameObject.SetActive(true);
            resGroup.gameObject.SetActive(false);
            otherGroup.gameObject.SetActive(false);
            npc_ico.mainTexture = Resources.Load<Texture2D>(ResourceManager.Instance.GetMsgNPCIco());

            if (type == PvPReportTypeConstants.PROTECTION_FAILED)
            {
                lblfailDesc.text = I18n.T("dialogs.pvpreport.haveprotect");
            }
            else
            {
                lblfailDesc.text = I18n.T("dialogs.pvpreport.noreport");
            }
        }
        else
        {
            playerInfo.gameObject.SetActive(false);
            resGroup.gameObject.SetActive(true);
            otherGroup.gameObject.SetActive(true);

            // With resources, the resource group sits at y -60 and the other group at -60 or -10
            // depending on whether stone is displayed. Without resources, the resource group is
            // hidden and the other group moves up to 124.
            if (reportContent.HaveResource)
            {
                resGroup.gameObject.SetActive(true);
                resGroup.transform.localPosition = new Vector3(0, -60, 0);

                if (CityProxy.Instance.IsResDisplay(ResourceConstants.STONE))
                {
                    otherGroup.transform.localPosition = new Vector3(0, -60, 0);
                }
                else
                {
                    otherGroup.transform.localPosition = new Vector3(0, -10, 0);
                }

                resource.SetData(reportContent);
            }
            else
            {
                resGroup.gameObject.SetActive(false);
                otherGroup.transform.localPosition = new Vector3(0, 124, 0);
            }

            Layout();
            SetDetails();
        }
    }

    private void SetDetails()
    {
        float larger = 0;
        float smaller = 0;

        if (isAttacker)
        {
            // set account info
            attacker.SetData(content, isAttacker);
            // set attacker troops
            attackerTroops.SetData(content, isAttacker);
            //set attackerbonus
            attackerBonus.SetData(content, isAttacker, attackerTroops);

            // set account info
            defender.SetData(content, !isAttacker);
            // set defender troops
            defenderTroops.SetData(content, !isAttacker);
            //set defenderbonus
            defenderBonus.SetData(content, !isAttacker, defenderTroops);
        }
        else
        {
            // set account info
            attacker.SetData(content, !isAttacker);
            // set attacker troops
            attackerTroops.SetData(content, !isAttacker);
            //set attackerbonus
            attackerBonus.SetData(content, !isAttacker, attackerTroops);

            // set account info
            defender.SetData(content, isAttacker);
            // set defender troops
            defenderTroops.SetData(content, isAttacker);
            //set defenderbonus
            defenderBonus.SetData(content, isAttacker, defenderTroops);
        }

        // Each column adds its troops and bonus heights plus 10 after each one. Troops 300 and
        // bonus 230 give 550, against 350 and 130 giving 500, so contentHeight is 550.
        larger = attackerTroops.border.height + 10 + attackerBonus.border.height + 10;
        smaller = defenderTroops.border.height + 10 + defenderBonus.border.height + 10;

        contentHeight = Mathf.Max(larger, smaller);
        // Start and current position both take contentHeight, so each refill puts the fold-out
        // back at the tween's start.
        detailsTween.from = new Vector3(0, contentHeight, 0);
        detailsTween.transform.localPosition = new Vector3(0, contentHeight, 0);
        // The clip region is 1040 wide and spans from the panel's y 0 down to -contentHeight.
        detailsPanel.baseClipRegion = new Vector4(520, -contentHeight / 2, 1040, contentHeight);

        // The collider covers the 730-unit row plus the details: contentHeight 550 gives a height
        // of 1280, centred at y -640. The int division drops the half unit for odd heights.
        int itemHeight = 730 + (int)contentHeight;
        BoxCollider boxCollider = GetComponent<BoxCollider>();
        boxCollider.center = new Vector2(519, -itemHeight / 2);
        boxCollider.size = new Vector2(1038, itemHeight);
    }

    private void Layout()
    {
        int role = content.GetRoleByPlayerId();
        bool attackerLeft = false;

        // A role of 0 or -1 puts the attacking side on the left; any other role puts it on the
        // right.
        if (role == 0 || role == -1)
        {
            attackerLeft = true;
        }
        else
        {
            attackerLeft = false;
        }

        ChangePos(attackerLeft);
    }

    public void ChangePos(bool attackerLeft)
    {
        Vector3 tempPos = Vector3.zero;

        tempPos = attacker.transform.localPosition;
        tempPos.x = attackerLeft ? 0f : xcoord;
        attacker.transform.localPosition = tempPos;

        tempPos = attackerTroops.transform.localPosition;
        tempPos.x = attackerLeft ? 0f : xcoord;
        attackerTroops.transform.localPosition = tempPos;

        tempPos = attackerBonus.transform.localPosition;
        tempPos.x = attackerLeft ? 0f : xcoord;
        attackerBonus.transform.localPosition = tempPos;

        tempPos = defender.transform.localPosition;
        tempPos.x = attackerLeft ? xcoord : 0f;
        defender.transform.localPosition = tempPos;

        tempPos = defenderTroops.transform.localPosition;
        tempPos.x = attackerLeft ? xcoord : 0f;
        defenderTroops.transform.localPosition = tempPos;

        tempPos = defenderBonus.transform.localPosition;
        tempPos.x = attackerLeft ? xcoord : 0f;
        defenderBonus.transform.localPosition = tempPos;
    }

    void OnLinkHandler(int x, int y)
    {
        MessageProxy.Instance.LinkToMapCoord(x, y);
    }

    public void OnDetails()
    {
        // Clicks during a running tween are ignored.
        if (istweening)
        {
            return;
        }
        istweening = true;

        // isOpen still holds the old state throughout this method, so the arrow flips to y scale
        // -1 on opening and back to 1 on closing.
        if (isOpen)
        {
            detailsTween.PlayReverse();
        }
        else
        {
            detailsTween.PlayForward();
        }

        // flip icon arrow
        icoArrow.transform.localScale = new Vector3(1, isOpen ? 1 : -1, 1);
    }

    public void TweenComplete()
    {
        istweening = false; 
        isOpen = !isOpen;
        if (OnHeightChange != null)
        {
            if (isOpen)
            {
                // Open rows report 730 plus the details height and closed rows report 730; nothing
                // is sent when no handler is subscribed.
                OnHeightChange(730 + (int)contentHeight);
            }
            else
            {
                OnHeightChange(730);
            }
        }
    }

    public void Share()
    {
        GKAlert.Show(I18n.T("alert.notice.share.confirm"), I18n.T("common.notice"), WelveLia.ALERT_LEVEL.NOTICE, 6, I18n.T("common.confirm"),
                        ConfirmShare, null, I18n.T("common.cancel"), NGUIText.Alignment.Center);
    }

    private void ConfirmShare()
    {
        // A player whose alliance id is not above 0 gets the alliance tutorial, and the message
        // dialog closes instead of sharing.
        if (PlayerProxy.Instance.playerVO.allianceID <= 0)
        {
            GKFrameManager.Instance.Show("alliance_tutorial_dialog", "alliance_tutorial_content", null, "popalliancewindow");
            GKFrameManager.Instance.Hide("messagedialog");
        }
        else
        {
            Dictionary<string, object> para = new Dictionary<string, object>();
            // player1 is the name on the report's own side, chosen by content.isAttacker, and
            // player2 is the other side.
            para.Add("player1", content.isAttacker ? content.attackername : content.defendername);
            para.Add("player2", content.isAttacker ? content.defendername : content.attackername);
            ToasterProxy.Instance.ShowToaster(I18n.T("toaster.share.battlefield"), "common_tanhao", 0f);
            // The chat text is an NGUI url link carrying the id, the type and 1 or 0 for the side,
            // wrapping the underlined, coloured translated title.
            NetProxy.Instance.OnSendChatMessage(12002, "[url=" + content.id + "*" + content.type + "*" + (content.isAttacker ? "1" : "0") +
                                                           "][u][9d1e0c]" + I18n.T("share.battlefield.name", para) + "[-][/u][/url]");
        }
    }
}
