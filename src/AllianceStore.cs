/*
 * Main alliance store panel. On wake it fills its three button labels and clones a help popup
 * under itself. Its button callbacks forward to handler delegates, which AllianceStoreMediator
 * subscribes to. The mediator passes loyalty in through SetData, and the banner shows it in its
 * non-funds mode.
 */
using UnityEngine;
using System;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using WelveLia;
using GKServer;

[ContentID("alliance_store_content")]
[Register(typeof(AllianceStoreMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class AllianceStore : GKContent
{
	public AllianceStoreBanner banner;
	public UILabel lblStore;
	public UILabel lblCatalog;
	public UILabel lblHistory;
	public Action OnStoreHandler;
	public Action OnCataLogHandler;
	public Action OnStoreHistoryHandler;
	public UIHelpContent helpContent;
	public UIButton lblHelp;

	public void Awake()
	{
		lblStore.text = I18n.T("store.item.title");
		lblCatalog.text = I18n.T("common.catalog");
		lblHistory.text = I18n.T("common.history");
		InitHelpContent ();
	}

	public void InitHelpContent()
	{
		// Replaces the field with a clone of whatever it referenced and parents the clone here.
		// The close callback shows the help button again, which reverses OnClickHelp.
		helpContent = Instantiate (helpContent);
		helpContent.transform.parent = transform;
		helpContent.transform.Reset ();
		helpContent.transform.localPosition = new Vector3 (300, -190, 0);
		helpContent.Hide ();
		helpContent.SetAttr (I18n.T("dialogs.alliancestore.title"),I18n.T("alliance.store.main.helpcontent"), () => {
			lblHelp.gameObject.SetActive(true);
			helpContent.Hide ();
		},false);
	}
	public void SetData(int loyalt)
	{
		// Type 0 makes AllianceStoreBanner.SetData show the loyalty title and the common_sliver
		// sprite.
		banner.SetData(0, loyalt);
	}

	public void OnStoreList()
	{
		if (OnStoreHandler != null)
		{
			OnStoreHandler();
		}
	}

	public void OnCataLogList()
	{
		if (OnCataLogHandler != null)
		{
			OnCataLogHandler();
		}
	}

	public void OnStoreHistory()
	{
		if (OnStoreHistoryHandler != null)
		{
			OnStoreHistoryHandler();
		}
	}
	/// <summary>
	/// Hides the help button until the popup's close callback turns it back on.
	/// </summary>
	public void OnClickHelp()
	{
		helpContent.Show ();
		lblHelp.gameObject.SetActive (false);
	}
}
