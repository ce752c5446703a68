/*
 * Alliance tutorial panel. On start it fills seven description labels and the join and create
 * buttons. It can show a gold reward or hide it, and it raises OnJoinHandler or OnCreateHandler on
 * click. Each frame it keeps the flag's render queue one below the content panel's starting queue.
 */
using UnityEngine;
using SELSAVIO;
using System;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using System.Collections.Generic;

[ContentID("alliance_tutorial_content")]
[RequireComponent(typeof(__RegisterMediator))]
[SELSAVIO.MVC.Register(typeof(AllianceTutorialViewMediator))]
public class AllianceTutorialView : GKContent 
{
	public UILabel[] lblDescs;
	public UILabel lblGold;
	public UILabel lblDesc;
	public UILabel lblJoin;
	public UILabel lblCreate;
	public GameObject gold;
	public event Action OnJoinHandler;
	public event Action OnCreateHandler;
	public FlagFloat flag;
	public UILabel lblTitle;
	public UIPanel contentPanel;
	public DepthAdjust flagDepth;

	public GameObject btn_group;

	// Use this for initialization
	void Start () 
	{
		lblJoin.text = I18n.T("common.join");
		lblCreate.text = I18n.T("common.create");

		// Reads keys 0 to 6, so lblDescs needs at least seven entries.
		for (int i = 0; i < 7; i++) 
		{
			lblDescs [i].text = I18n.T("alliance.join.tutorial." + i.ToString());
		}

		flag.notRun = false;


	}

	public void LateUpdate()
	{

		// One below the panel's start, so a start of 3000 gives 2999 and the flag renders before
		// the panel's widgets. The value is assigned only when it differs.
		int renderQueue = contentPanel.startingRenderQueue - 1;
		if (flagDepth.renderQueue != renderQueue)
		{
			flagDepth.renderQueue = renderQueue;
		}
	}

	public void InitUI(int gold)
	{
		lblGold.text = gold.ToString ();
		lblDesc.text = I18n.T ("alliance.join.tutorial.gold", new Dictionary<string, object>{{"gold",gold}});
	}

	/// <summary>
	/// Hides the reward and its description and moves the button group to (0, 70, 0).
	/// </summary>
	public void HideGold()
	{
		gold.gameObject.SetActive (false);
		lblDesc.gameObject.SetActive (false);
		btn_group.gameObject.transform.localPosition = new Vector3 (0f, 70f, 0f);
	}

	public void OnClickJoin()
	{
		if (OnJoinHandler != null) 
		{
			OnJoinHandler ();
		}
	}

	public void OnClickCreate()
	{
		if (OnCreateHandler != null) 
		{
			OnCreateHandler ();
		}
	}

}
