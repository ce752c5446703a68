/*
 * One row of the join-alliance list. initData renders a recommended alliance's badge, tagged name,
 * leader, power, member count against the maximum and language, and picks the button text. Clicks
 * travel up the hierarchy by SendMessageUpwards to JoinAllianceView's clickAllianceItem and
 * OnClickAllianceJoin.
 */
using System;
using SELSAVIO;
using GKServer;
using SELSAVIO.MVC;
using UnityEngine;
using I18N = SELSAVIO.I18N.I18n;


public class JoinAllianceItem : ViewListItem {
    public static string TypeName = "JoinAllianceItem";

    public override string Type {
        get {
            return TypeName;
        }
    }

	public AllianceBadge badge;
	public UILabel nameLabel;
	public UILabel lblLeader;
	public UILabel powerLabel;
	public UILabel numberLabel;
	public UILabel languageLabel;
	public UILabel lblJoin;

	private AllianceInfoVO allianceRecommentVO;

    public override void initUI() {
		ExtraMethods.Reset(transform);
	}

    public void initData(AllianceInfoVO allianceRecommentVO) {
		this.allianceRecommentVO = allianceRecommentVO;
		WelveLia.AllianceBadgeVO badgeVO=new WelveLia.AllianceBadgeVO(allianceRecommentVO.icon);
		badge.SetBadge(badgeVO);
		nameLabel.text = Utils.AddBrackets(allianceRecommentVO.tag,allianceRecommentVO.name);
		lblLeader.text = I18N.T("alliance.leader") + ": " + allianceRecommentVO.leader_name;
		powerLabel.text = allianceRecommentVO.alliance_power.FormatWithComma();
		numberLabel.text = allianceRecommentVO.member_count.FormatWithComma() + "/" + WelveLia.AllianceVO.MAX_MEMBER_COUNT;
		languageLabel.text = LanguageManager.GetEscapeLang(allianceRecommentVO.language);
		// AppliedDictionary is keyed by the alliance id as a string, so the long id is converted
		// before lookup.
		bool isApplied = AllianceProxy.Instance.AppliedDictionary.ContainsKey(allianceRecommentVO.id.ToString());
		// A pending application shows cancel; otherwise need_check 1 shows apply, and any other
		// value shows join.
		lblJoin.text = isApplied ? I18N.T("common.cancel") : allianceRecommentVO.need_check == 1 ? I18N.T("common.apply") : I18N.T("common.join");
		// A player already in an alliance gets the button's parent object hidden.
		if (PlayerProxy.Instance.allianceID > 0) {
			lblJoin.transform.parent.gameObject.SetActive(false);
		}
	}

	public void onClickAlliance() {
		// The message name must match a public method on an ancestor component, or nothing
		// receives it.
		SendMessageUpwards("clickAllianceItem", allianceRecommentVO.id);
	}

	public void onClickJoinButton() {
		SendMessageUpwards("OnClickAllianceJoin", allianceRecommentVO.id);
	}
}
