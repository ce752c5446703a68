/*
 * History view with two tabs, Total (index 0) and History (index 1), which both show the same
 * historyPage object. It takes over the tab bar's selection event, so every tab change goes
 * through Tab_ToggleSelected. That method drops repeat selections and raises SelectTabHandler so
 * the mediator can load data.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using WelveLia;

[ContentID("alliance_store_history_content")]
[Register(typeof(AllianceStoreHistoryMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class AllianceStoreHistory : GKContent
{
	public System.Action<int> SelectTabHandler;

	public TabPanel tabPage;

	public AllianceStoreHistoryPage historyPage;

	/// <summary>
	/// Starts at -1 so the first selection, whatever its index, is never treated as a repeat.
	/// </summary>
	private int currentIndex = -1;

	public void Awake()
	{
		tabPage.TabPageOpenHandler += TabPageOpenHandler;
		
	}

	protected override void Start ()
	{
		base.Start ();
		tabPage.AddPage("Total", I18n.T("dialogs.alliancestore.total"), historyPage.gameObject);
		
		tabPage.AddPage("History", I18n.T("dialogs.alliancestore.history"), historyPage.gameObject);
		tabPage.tab.setButtonToggleGroup(2);
		tabPage.tab.setColorButtonColor(0);
		tabPage.DrawLayout();
		// Swaps the panel's own toggle handler for this class's handler so that every selection
		// passes the repeat check. OnDestroy removes this subscription.
		tabPage.tab.ToggleSelected -= tabPage.Tab_ToggleSelected;
		tabPage.tab.ToggleSelected += Tab_ToggleSelected;	
		currentIndex = -1;
		historyPage.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Tab opens from the panel take the same route as clicks, with an empty id.
	/// </summary>
	public void TabPageOpenHandler(int index)
	{
		Tab_ToggleSelected(index, string.Empty);
	}

	public void Tab_ToggleSelected(int index, string id)
	{
		if (currentIndex == index)
		{
			return;
		}
		historyPage.transform.localPosition = Vector3.zero;
		
		tabPage.tab.setColorButtonColor(index);
		
		currentIndex = index;
		
		if (SelectTabHandler != null)
		{
			SelectTabHandler(currentIndex);
		}
	}

	public void OnDestroy()
	{	
		tabPage.tab.ToggleSelected -= Tab_ToggleSelected;
	}
}
