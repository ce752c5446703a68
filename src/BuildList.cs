/*
 * Building list content. It sets its window title when shown and turns item info and build clicks
 * into events, which the registered mediator handles.
 */
using UnityEngine;
using System;
using SELSAVIO;
using SELSAVIO.MVC;

[ContentID("buildinglist")]
[Register(typeof(BuildListMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class BuildList : GKContent {
	public event Action<WelveLia.BuildingVO> OnInfoHandler;
	public event Action<WelveLia.BuildingVO> OnBuildHandler;

	public GKListView list;
	public BuildListItem itemTemplate;
	public override void Show(object data, bool isBack = false)
	{
		// The base Show always gets isBack as false, whatever was passed in.
		base.Show(data, false);
		window.head.title = SELSAVIO.I18N.I18n.T ("dialogs.buildinglist.title");
	}

	public void OnInfoClick (WelveLia.BuildingVO vo)
	{
		if (OnInfoHandler != null)
			OnInfoHandler (vo);
	}
	public void OnBuildClick (WelveLia.BuildingVO vo)
	{
		if (OnBuildHandler != null)
			OnBuildHandler (vo);
	}
}
