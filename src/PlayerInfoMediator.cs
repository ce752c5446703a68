/*
 * Mediator of the player info window. On creation it titles the window with the player's name and
 * level, initializes the view with the passed data and, for the local player, asks the server for
 * fresh info and pushes it into the view when the reply arrives. Status notifications refresh
 * experience, avatar, name, power and title on the own profile; an avatar change closes the avatar
 * picker if it is open; closing the alliance dialog calls the view's hideCallBack. On removal
 * pending invokes on the view are cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.MVC;
using WelveLia;
using GKServer;

/**
 * @brief 玩家信息mediator
 */
public class PlayerInfoMediator : GKContentMediator
{
	//mediator name
	new public const string NAME = "PlayerInfoMediator";
	
	public PlayerInfoMediator(object viewComponent)
		:base(NAME,viewComponent)
	{
	}

	public override void OnRegister()
	{
		base.OnRegister ();
	}

	public override void OnRemove()
	{
		base.OnRemove ();
		// Clearing runs after the base removal.
		PlayerInfoView.clearInvokes ();
	}

	protected override void OnCreate (object data)
	{
		// The cast throws if the creator passes data that is not an ApiPlayerInfoVO.
		ApiPlayerInfoVO apivo = (ApiPlayerInfoVO)data;
		setPlayerInfoTitle (apivo.name, apivo.level);
		PlayerInfoView.initUI (apivo);
		PlayerInfoView.initData (apivo);
		/**
		 * 请求玩家数据
		 */
		if(apivo.id == PlayerProxy.Instance.playerId)
		{
			NetProxy.Instance.getPlayerInfo (delegate() {
				// The view is checked again because the reply may arrive when the component is no
				// longer a PlayerInfoView.
				if(PlayerInfoView != null)
				{
					PlayerInfoView.apivo = PlayerProxy.Instance.getApiPlayerInfoVO();
					PlayerInfoView.setPlayerInfos();
				}
			});
		}
	}

	/**
	 * @brief 获取消息
	 */
	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		IDictionary<string, Action<INotification>> notifications = new Dictionary<string, Action<INotification>> ();
		notifications.Add ("player_status_change",UpdatePlayerStatus);
		notifications.Add ("player_avatar_change",UpdatePlayerAvatar);
		notifications.Add ("CloseWindowNotication", ShowPartile);
		return notifications;
	}

	private void ShowPartile(INotification obj)
	{
		var send = obj as CloseWindowNotication;
		// Only the close notice for the dialog with ID alliance_dialog triggers hideCallBack.
		if(PlayerInfoView != null && send.ID == "alliance_dialog")
		{
			PlayerInfoView.hideCallBack ();
		}
	}
	
	/**
	 * @brief 更新角色状态
	 */
	private void UpdatePlayerStatus(INotification obj = null)
	{
		// Runs only while the local player's own profile is shown.
		if(PlayerInfoView != null && PlayerInfoView.IsOwn)
		{
			PlayerInfoView.avatarView.setExp (PlayerProxy.Instance.CurrentExp,PlayerProxy.Instance.TotalExp);
			// Only starts the avatar fade-out; the picture is reloaded when endSetPlayerAvatar
			// runs.
			PlayerInfoView.avatarView.setPlayerAvatar();
			PlayerInfoView.avatarView.setPlayerName ();
			// Equipment power is recomputed from EquipProxy and stored in apivo with the total
			// before the description view shows both.
			int EquipmentPower = EquipProxy.Instance.equipmentsPower();
			PlayerInfoView.apivo.TotalPower = PlayerProxy.Instance.Power;
			PlayerInfoView.apivo.EquipmentPower = EquipmentPower;
			PlayerInfoView.descView.setEquipmentPower(PlayerInfoView.apivo.EquipmentPower,PlayerInfoView.apivo.TotalPower);
			setPlayerInfoTitle(PlayerProxy.Instance.Name,PlayerProxy.Instance.Level);

		}
	}

	/**
	 * @brief 更新角色头像
	 */
	private void UpdatePlayerAvatar(INotification obj = null)
	{
		// The picker is closed only when it is active.
		if(PlayerInfoView != null && PlayerInfoView.changeAvatarView.gameObject.activeSelf)
		{
			PlayerInfoView.clickChangePlayerAvatarClose();
		}
	}

	private void setPlayerInfoTitle(string name,int level)
	{
		// The localized title template receives the name and level as format arguments; the view
		// then copies the title label and resizes the window to fit.
		SetTitle (string.Format (SELSAVIO.I18N.I18n.T ("player.info.title"), name, level));
		PlayerInfoView.setWindowTitle (getTitleLabel ());
		PlayerInfoView.AfterResizeWindow ();
	}

	public PlayerInfoView PlayerInfoView
	{
		get
		{
			return ViewComponent as PlayerInfoView;
		}
	}
}
