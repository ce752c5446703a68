/*
 * Displays the bronze, silver and gold login chests and relays their clicks. Chest components send
 * OpenRewards, OpenChest or OpenLock up the hierarchy. These methods pass the chest on to
 * whichever handler the mediator attached, and do nothing if no handler is attached.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using WelveLia;
using UnityEngine;

[ContentID ("activity_login_content")]
[Register (typeof(ActivityLoginViewMediator))]
[RequireComponent (typeof(__RegisterMediator))]
public class ActivityLoginView : GKContent
{
	public Action<LoginChestVO> OpenRewardsHandler;
	public Action<LoginChestVO> OpenChestHandler;
	public Action<LoginChestVO> OpenLockHandler;
	public UILabel lblDesc;
	public UILabel lblbottomDesc;

	public BronzeLoginChest bronzeChest;
	public SilverLoginChest silverChest;
	public GoldLoginChest goldChest;

	private List<LoginChestVO> chests;

	public LoginChestRewards rewards;

	public void Awake ()
	{
		rewards.Hide ();
		lblDesc.text = I18n.T ("dialogs.loginchest.middledesc");
		lblbottomDesc.text = I18n.T ("dialogs.loginchest.rewarddesc");
	}

	public void SetData (List<LoginChestVO> chests)
	{
		this.chests = chests;
		// Expects at least three chests in bronze, silver, gold order: index 0 fills the bronze
		// slot, 1 the silver slot and 2 the gold slot.
		bronzeChest.SetData (this.chests [0]);
		silverChest.SetData (this.chests [1]);
		goldChest.SetData (this.chests [2]);
	}

	public void OpenRewards (LoginChestVO chest)
	{
		if (OpenRewardsHandler != null) {
			OpenRewardsHandler (chest);
		}
	}

	public void OpenChest (LoginChestVO chest)
	{
		if (OpenChestHandler != null) {
			OpenChestHandler (chest);
		}
	}

	public void OpenLock (LoginChestVO chest)
	{
		if (OpenLockHandler != null) {
			OpenLockHandler (chest);
		}
	}
}
