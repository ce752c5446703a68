/*
 * Mediator for the main store panel. On create it sets the window title and shows the player's
 * loyalty, and it routes the panel's three buttons to other window contents.
 */
using UnityEngine;
using System.Collections;
using SELSAVIO;
using SELSAVIO.MVC;
using WelveLia;
using System.Collections.Generic;
using System;
using GKServer;
using SELSAVIO.I18N;

public class AllianceStoreMediator : GKContentMediator 
{
	public const string NAME = "AllianceStoreMediator";

	public AllianceStoreMediator(object viewComponent) : base(NAME, viewComponent)
	{

	}

	public override void OnRegister()
	{
		base.OnRegister ();
		AllianceStore.OnStoreHandler += OnStoreHandler;
		AllianceStore.OnCataLogHandler += OnCataLogHandler;
		AllianceStore.OnStoreHistoryHandler += OnStoreHistoryHandler;
	}

	public override void OnRemove ()
	{
		base.OnRemove ();
	}

	protected override void OnCreate (object data)
	{
		base.OnCreate (data);
		SetTitle(I18n.T("dialogs.alliancestore.title"));
		AllianceStore.SetData(PlayerProxy.Instance.Loyalty);
	}

	private void OnStoreHandler()
	{
		// The second argument becomes the list view's mode, read by
		// AllianceStoreListMediator.OnCreate: 0 opens the loyalty store and 1 the funds catalog.
		AllianceStore.window.ShowContent("alliance_store_list_content", 0);
	}

	private void OnCataLogHandler()
	{
		AllianceStore.window.ShowContent("alliance_store_list_content", 1);
	}

	private void OnStoreHistoryHandler()
	{
		// History opens with no data; selecting its tabs triggers the loading.
		AllianceStore.window.ShowContent("alliance_store_history_content");
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
		IDictionary<string, Action<INotification>> dic = base.ListNotificationInterests ();

		return dic;
	}

	private AllianceStore AllianceStore
	{
		get
		{
			return ViewComponent as AllianceStore;
		}
	}
}
