/*
 * Renders one RankVO row. Setting Data calls SetData, which fills name, tag and badge or avatar
 * depending on whether the entry is an alliance rank. It then sets the rank marker by Style, then
 * one of three change labels, then the score. A click sends the row's player_id upward to
 * getUserInfo.
 */
using System;
using WelveLia;
using UnityEngine;
using I18N = SELSAVIO.I18N.I18n;

public class RankViewItem : ViewListItem
{
    public static string TypeName = "RankViewItem";
    RankVO rankVo;
    /// <summary>
    /// Set per prefab; Style 1 picks a medal sprite, Style 2 writes the rank number, and any other
    /// value leaves the marker as the prefab has it.
    /// </summary>
    public int Style;
    public UILabel lblTagName;
    public UILabel lblTag;
    public UILabel lblName;
    public UILabel lblUp;
    public UILabel lblDown;
    public UILabel lblBalance;
    public UILabel lblScore;
    public AllianceBadge badge;
    public UITexture icon;
    public GameObject avatar;
    public UISprite rank_bg;
    public UILabel lblRank;

    public override string Type
    {
        get { return TypeName; }
    }

    public override object Data
    {
        get
        {
            return data;
        }
        set
        {
            data = null;
            data = value;
            SetData(data as RankVO);
        }
    }

    public void SetData(RankVO vo)
    {
        rankVo = vo;
        // Alliance entries show the badge, alliance name and leader; player entries show the
        // avatar, player name and alliance.
        if (rankVo.is_alliance_rank)
        {
            badge.gameObject.SetActive(true);
            avatar.gameObject.SetActive(false);
            badge.SetBadge(new AllianceBadgeVO(rankVo.badge));
            lblName.text = rankVo.title_alliance_name;
            lblTagName.text = I18N.T("alliance.leader") + ":";
            lblTag.text = rankVo.leader_name;
            badge.SetBadge(new AllianceBadgeVO(rankVo.badge));
        }
        else
        {
            badge.gameObject.SetActive(false);
            avatar.gameObject.SetActive(true);
            // Both branches use the alliance caption; only the tag differs, the alliance name or
            // the "none" text.
            if (rankVo.in_alliance)
            {
                lblName.text = rankVo.player_name;
                lblTagName.text = I18N.T("common.alliance") + ":";
                lblTag.text = rankVo.title_alliance_name;
            }
            else
            {
                lblName.text = rankVo.player_name;
                lblTagName.text = I18N.T("common.alliance") + ":";
                lblTag.text = I18N.T("common.none");
            }
            icon.mainTexture = Resources.Load<Texture2D>(PlayerProxy.Instance.getIcoPath(rankVo.avatar));
        }
        if (Style == 1)
        {
            // Rank 2 gets rank_2; any other rank, such as 3, gets rank_3.
            if (vo.rank == 2)
            {
                rank_bg.spriteName = "rank_2";
            }
            else
            {
                rank_bg.spriteName = "rank_3";
            }
        }
        else if (Style == 2)
        {
            lblRank.text = ExtraMethods.FormatWithComma(vo.rank);
        }

        // A new entry shows the new label in place of any rank change.
        if (Convert.ToBoolean(vo.is_new))
        {
            this.lblUp.gameObject.SetActive(true);
            this.lblDown.gameObject.SetActive(false);
            this.lblBalance.gameObject.SetActive(false);
            this.lblUp.text = I18N.T("common.new");
        }
        else
        {
            // Exactly one of the three labels stays active: a delta of -3 shows "3" in lblDown, +3
            // shows "3" in lblUp, and 0 shows lblBalance.
            if (vo.rank_delta < 0)
            {
                this.lblUp.gameObject.SetActive(false);
                this.lblBalance.gameObject.SetActive(false);
                this.lblDown.gameObject.SetActive(true);
                this.lblDown.text = ExtraMethods.FormatWithComma(Math.Abs(vo.rank_delta));
            }
            else if (vo.rank_delta > 0)
            {
                this.lblBalance.gameObject.SetActive(false);
                this.lblUp.gameObject.SetActive(true);
                this.lblDown.gameObject.SetActive(false);
                this.lblUp.text = ExtraMethods.FormatWithComma(vo.rank_delta);
            }
            else
            {
                this.lblBalance.gameObject.SetActive(true);
                this.lblUp.gameObject.SetActive(false);
                this.lblDown.gameObject.SetActive(false);
            }
        }

        this.lblScore.text = ExtraMethods.FormatWithComma(rankVo.score);
    }

    public void Click()
    {
        // RankView.getUserInfo on a parent object receives this.
        SendMessageUpwards("getUserInfo", rankVo.player_id);
    }
}
