/*
 * Connects an ActivityBuilding view to notifications. It subscribes to the view's events on
 * register and unsubscribes on removal. A click sends a MovePosNotification for the building's
 * position, with a callback that opens the activity dialog. The listed notifications close the
 * highlight, refresh the tip state or move to the building.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using SELSAVIO;
using SELSAVIO.MVC;

using WelveLia;

public class ActivityBuildingMediator : Mediator {
	public const string NAME = "ActivityBuildingMediator";

	static Action bcs;

	public ActivityBuildingMediator (object viewComponent) : base(NAME, viewComponent) {
	}

	public override void OnRegister()
	{
		base.OnRegister ();

		view.UpdateCityTipHandler += UpdateCityTipHandler;

		view.ClickActivityBuildingHandler += ClickActivityBuildingHandler;
	}

	private void ClickActivityBuildingHandler()
	{
		SendNotification(new MovePosNotification(view.gameObject.transform.localPosition, 0.5f, true, () => {
			GKFrameManager.Instance.Show("activity_dialog", "activity_content", null, "popbigwindow");
		}));
	}

	private void UpdateCityTipHandler(bool obj)
	{
	}

	public override void OnRemove()
	{
		base.OnRemove ();

		view.UpdateCityTipHandler -= UpdateCityTipHandler;
		view.ClickActivityBuildingHandler -= ClickActivityBuildingHandler;
	}

	public void CloseView(INotification noti)
	{
		view.OnCloseView();
	}

	public void UpdateState(INotification noti)
	{
		view.CheckState();
	}

	void MoveBuilding (INotification noti)
	{
		SendNotification(new MovePosNotification(view.gameObject.transform.localPosition, 1, true));
	}

	/// <summary>
	/// Maps each notification name to its handler. Both showCityNotification and
	/// update_activity_state rerun CheckState on the view.
	/// </summary>
	public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
		return new Dictionary<string, Action<INotification>>() {
			{"close_activity_view", CloseView},
			{"update_activity_state", UpdateState},
			{"click_activity_tip", MoveBuilding},

			{"showCityNotification", arg => {
				view.CheckState();
			}}
		};
	}

	/// <summary>
	/// Typed access to the view component; the cast yields null if the component is not an
	/// ActivityBuilding.
	/// </summary>
	public new ActivityBuilding view {
		get {
			return (ViewComponent as ActivityBuilding);
		}
	}


}
