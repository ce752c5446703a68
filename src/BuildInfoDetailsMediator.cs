/*
 * Titles and fills the level-details view. It dispatches on whether the creation data is a
 * building VO or a research node, and calls the matching setup on the view. It listens to no
 * notifications.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO;
using UnityEngine;
using I18N = SELSAVIO.I18N;

public class BuildInfoDetailsMediator : GKContentMediator {
	public const string NAME = "BuildInfoDetailsMediator";

	WelveLia.BuildingVO buildVO;

	public BuildInfoDetailsMediator(object viewComponent) : base(NAME, viewComponent) {
	}

	public override void OnRegister() {
		base.OnRegister();
	}
	public override void OnRemove() {
		base.OnRemove();
	}
	protected override void OnCreate(object data) {
		
		if (data is WelveLia.BuildingVO) {
			buildVO = data as WelveLia.BuildingVO;
			// The building title is the localized name, a space, the level prefix and the number.
			var title = SELSAVIO.I18N.I18n.T ("building." + buildVO.type_name + ".name") + " " + I18N.I18n.T ("common.lv") + buildVO.level.ToString ();
			SetTitle (title);
			BuildInfoDetails.SetData (buildVO);
		} else if (data is ResearchNode) {
			var researchNode = data as ResearchNode;

			var title = researchNode.name.text;
			SetTitle (title);
			BuildInfoDetails.SetResearchData (researchNode);
		}
	}

	public override IDictionary<string, Action<INotification>>  ListNotificationInterests()
	{
		var m = new Dictionary<string, Action<INotification>>{
		};

		return m;
	}

	public BuildInfoDetails BuildInfoDetails { get { return ViewComponent as BuildInfoDetails; } }
}
