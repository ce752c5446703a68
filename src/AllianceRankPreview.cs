/*
 * Screen content that lists the alliance permission labels and attaches a list shadow to the
 * content transform. init fills every label with its localized text, hooks three position
 * callbacks into the shadow and then asks the shadow to update once. The isInit flag makes every
 * later init call do nothing, and the mediator calls init when the content is created.
 */
using SELSAVIO;
using WelveLia;
using SELSAVIO.MVC;
using UnityEngine;
using SELSAVIO.I18N;

[RequireComponent(typeof(__RegisterMediator))]
[RegisterAttribute(typeof(AllianceRankPreviewMediator))]
[ContentIDAttribute("alliance_rank_preview")]
public class AllianceRankPreview: GKContent
{
    public UILabel lblChangeName;
    public UILabel lblChangeBadge;
    public UILabel lblPrimaryLanguage;
    public UILabel lblDisbandAlliance;
    public UILabel lblTransferLeadership;
    public UILabel lblEditAnnouncement;
    public UILabel lblEditDescription;
    public UILabel lblOpenRecruitment;
    public UILabel lblKickMembers;
    public UILabel lblSendAllianceInvite;
    public UILabel lblPurchaseItmesOnItemlist;
    public UILabel lblManageBlockList;
    public UILabel lblDemoteMembers;
    public UILabel lblPromoteMembers;
    public UILabel lblLeaveAlliance;
    public UILabel lblReceiveAllianceGifts;
    public GKListViewShadow shadow;
    public Transform content;

    /// <summary>
    /// Set on the first init so labels and shadow callbacks are assigned only once per instance.
    /// </summary>
    private bool isInit = false;

    public void init()
    {
        if (!isInit)
        {
            isInit = true;
            lblChangeName.text = I18n.T("common.change.name");
            lblChangeBadge.text = I18n.T("common.change.badge");
            lblPrimaryLanguage.text = I18n.T("common.primarylan");
            lblDisbandAlliance.text = I18n.T("common.disband.alliance");
            lblTransferLeadership.text = I18n.T("common.transfer.leadership");
            lblEditAnnouncement.text = I18n.T("common.edit.announcement");
            lblEditDescription.text = I18n.T("common.edit.description");
            lblOpenRecruitment.text = I18n.T("common.open.recruitment");
            lblKickMembers.text = I18n.T("common.kick.members");
            lblSendAllianceInvite.text = I18n.T("common.send.alliance.invite");
            lblPurchaseItmesOnItemlist.text = I18n.T("purchase.items.on.itemlist");
            lblManageBlockList.text = I18n.T("common.manage.block.list");
            lblDemoteMembers.text = I18n.T("common.demote.members");
            lblPromoteMembers.text = I18n.T("common.promote.members");
            lblLeaveAlliance.text = I18n.T("common.leave.alliance");
            lblReceiveAllianceGifts.text = I18n.T("common.receive.alliance.gifts");
            // The shadow reads positions through these delegates, so they are assigned before
            // UpdateShadow runs.
            shadow.GetTopItemY = GetTopItemY;
            shadow.GetBottomItemY = GetBottomItemY;
            shadow.GetBottomItemHeight = GetBottomItemHeight;
            shadow.UpdateShadow();

        }
    }

    /// <summary>
    /// Top and bottom Y return the same value, the content's local Y; GetBottomItemHeight supplies
    /// the height of that single block from its BoxCollider.
    /// </summary>
    float GetTopItemY()
    {
        return content.transform.localPosition.y;
    }
    float GetBottomItemY()
    {
        return content.transform.localPosition.y;
    }
    float GetBottomItemHeight()
    {
        return content.GetComponent<BoxCollider>().size.y;
    }
}
