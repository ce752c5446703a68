/*
 * One cell in the block-list grid, filled from either a blocked player record or a blocked
 * alliance record. It keeps that record and its subchannel, so that a click can send an OnUnBlock
 * message with the record's block id up the hierarchy.
 */
using UnityEngine;
using I18N = SELSAVIO.I18N.I18n;

public class AllianceBlockItem : ViewListItem
{
	public AllianceBadge badge;
	public UITexture avatar;
	public UILabel UpName;
	public UILabel DownName;

	private object Blockdata;
	private BLACK_LIST_SUBCHANNEL EnumType;

	public override void initUI()
	{
		transform.Reset();
	}

	public void InitPlayerData(GKServer.ApiBlackList_player player)
	{
		// Player cells show the avatar and hide the badge; alliance cells do the opposite.
		avatar.mainTexture = Resources.Load<Texture2D>(PlayerProxy.Instance.getIcoPath(player.player_icon));
		UpName.text = player.player_name;
		DownName.text =string.Format("{0}:{1}", I18N.T("common.power"), player.player_power.FormatWithComma());
		badge.gameObject.SetActive(false);
		avatar.gameObject.SetActive(true);
		Blockdata = player;
		EnumType =BLACK_LIST_SUBCHANNEL.ALLIANCE_PLAYER;

	}
	public void InitAllianceData(GKServer.ApiBlackList_alliance alliance)
	{
		badge.SetBadge(new WelveLia.AllianceBadgeVO(alliance.alliance_icon));
		UpName.text = string.Format("({0})",alliance.alliance_tag)+alliance.alliance_name;
		DownName.text = string.Format("{0}:{1}",I18N.T("alliance.leader"),alliance.alliance_leader);
		badge.gameObject.SetActive(true);
		avatar.gameObject.SetActive(false);
		Blockdata = alliance;
		EnumType = BLACK_LIST_SUBCHANNEL.ALLIANCE_ALL;
	}

	public void OnClick()
	{
		long blockID = 0;
		// The subchannel set by the last Init call decides how Blockdata is cast, so the two must
		// stay paired.
		if (EnumType == BLACK_LIST_SUBCHANNEL.ALLIANCE_ALL)
		{
			blockID = ((GKServer.ApiBlackList_alliance)Blockdata).blockid;
		}
		else
		{
			blockID = ((GKServer.ApiBlackList_player)Blockdata).blockid;
		}
		SendMessageUpwards("OnUnBlock", new AllianceUnBlock { type = (int)EnumType, blockID = blockID });

	}
}

/// <summary>
/// Payload of the OnUnBlock message: type holds the subchannel as an int, and blockID is the id to
/// remove.
/// </summary>
public class AllianceUnBlock
{
	public int type;
	public long blockID;
}
