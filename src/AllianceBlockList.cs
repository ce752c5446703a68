/*
 * Block-list screen content holding two AllianceBlackRank sections, ranks[0] for players and
 * ranks[1] for alliances, stacked vertically. The mediator calls initData, then
 * UpdateAllianceBlackList with the server lists, and calls DeleteBlackData for each delete
 * response. Title clicks toggle a section. Every change ends in setRanksTransform, because section
 * heights change. Unblock clicks from cells arrive as OnUnBlock messages and are passed on through
 * OnUnBlockHandler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WelveLia;
using SELSAVIO.I18N;

[RequireComponent(typeof(__RegisterMediator))]
[SELSAVIO.MVC.Register(typeof(AllianceBlockListMediator))]
[ContentID("alliance_block_list")]
public class AllianceBlockList : GKContent
{
	public long AllianceID;
	public event Action<AllianceUnBlock> OnUnBlockHandler;

	/// <summary>
	/// Vertical gap placed between stacked sections.
	/// </summary>
	private const int LINE_SPACE = 4;

	public AllianceBlackRank[] ranks;
	public UILabel playerRankName;
	public UILabel allianceRankName;

	public void initData(long data)
	{
		AllianceID = data;
		window.head.lblTitle.text = I18n.T("alliance.blacklist");
		playerRankName.text = I18n.T("alliance.block.players");
		allianceRankName.text = I18n.T("alliance.block.alliances");
		for (int i = 0; i < ranks.Length; i++)
		{
			ranks[i].initData();
		}
	}

	public void UpdateAllianceBlackList(List<GKServer.ApiBlackList_player> _playerList, List<GKServer.ApiBlackList_alliance> _AllianceList)
	{
		// The index order is fixed: players go to ranks[0] and alliances to ranks[1].
		ranks[0].setPlayerData(_playerList);
		ranks[1].setAllianceData(_AllianceList);
		setRanksTransform();
	}

	public void DeleteBlackData(GKServer.ApiAddOrDeleteBlackResponse response)
	{
		// Only channel 2 responses for this alliance are handled. Subchannel 2 removes an alliance
		// and subchannel 1 removes a player, each matched by blockid. If there is no match,
		// nothing is removed, but the sections are still restacked.
		if (response.channel != 2 || response.uid != AllianceID)
			return;
		if (response.subchannel == 2)
		{
			GKServer.ApiBlackList_alliance alliance = ranks[1].AllianceList.Find(m => m.blockid == response.blockid);
			if (alliance != null)
			{
				string name = string.Format("({0})", alliance.alliance_tag) + alliance.alliance_name;
				ToasterProxy.Instance.ShowToaster(string.Format(I18n.T("toaster.blacklist.unlock"), I18n.T("common.alliance"), name), "common_tanhao",0);
				ranks[1].AllianceList.Remove(alliance);
				ranks[1].refreshData();
			}
		}
		if (response.subchannel == 1)
		{
			GKServer.ApiBlackList_player player = ranks[0].PlayerList.Find(m => m.blockid == response.blockid);
			if (player != null)
			{
				ToasterProxy.Instance.ShowToaster(string.Format(I18n.T("toaster.blacklist.unlock"),I18n.T("common.lord"),player.player_name),"common_tanhao",0);
				ranks[0].PlayerList.Remove(player);
				ranks[0].refreshData();
			}
		}
		setRanksTransform();
	}

	private void getName()
	{
		
	}

	public void OnClickPlayer()
	{
		ranks[0].onClickTitle();
		setRanksTransform();
	}
	public void OnClickAlliance()
	{
		ranks[1].onClickTitle();
		setRanksTransform();
	}

	private void setRanksTransform()
	{
		// Each section is placed at a running offset: with heights 60 and 200, the first sits at y
		// 0 and the second at y -64.
		float deltaY = 0;
		for (int i = 0; i < ranks.Length; i++)
		{
			ranks[i].transform.localPosition = new Vector3(0, deltaY, 0);
			deltaY -= ranks[i].getHeight() + LINE_SPACE;
		}
	}

	/// <summary>
	/// Reached through SendMessageUpwards from a cell's OnClick; without subscribers the request is
	/// dropped.
	/// </summary>
	void OnUnBlock(AllianceUnBlock data)
	{
		if(OnUnBlockHandler != null)
		{
			OnUnBlockHandler(data);
		}
	}

}
