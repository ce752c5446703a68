/*
 * A footer row that starts loading by itself when its loading icon becomes visible inside the
 * panel. While Normal, Update checks visibility and switches to Loading. On the first Update in
 * Loading it starts a rotation tween once, guarded by showTween, and when the tween completes it
 * raises clickItemHandler if the row is still Loading. Setting state to Normal clears showTween so
 * the next load animates again.
 */
using System;
using UnityEngine;
using SELSAVIO;

public class ListViewItemMoreLoading : ViewListItem {

	public static string TypeName = "ListViewItemMoreLoading";

	public GameObject loading;
	public UIWidget icoLoad;
	public UIPanel panel;

	private State currentState;
	private bool showTween;

	public enum State{
		Normal,
		Loading
	}

	public State state{
		get{
			return currentState;
		}
		set{
			currentState = value;
			if(currentState == State.Normal){
				showTween = false;
			}
		}
	}

	public void SetLoadingPositionX(float x){
		// Only x varies; the loading object keeps a fixed y of -65.
		loading.transform.localPosition = new Vector3(x, -65, 0);
	}

    public override string Type
    {
       get{
           return TypeName;
       }
   }

	public event EventHandler<ItemEventArgs> clickItemHandler;
	public void ClickItem(){
		state = State.Loading;
	}

	void Update(){
		if(state == State.Loading){
			if(!showTween){
				UpdateLoading();
				showTween = true;
			}
		}else{
			if(ReachLoadMore()){
				ClickItem();
			}
		}
	}

	void UpdateLoading(){

		// Rotates by 120 degrees in two iterations of 0.3 seconds each; the load request fires
		// only after both iterations finish.
		Go.to(loading.transform, 0.3f, new GoTweenConfig().localRotation(Quaternion.Euler(new Vector3(0,0,120)),true).setIterations(2))
			.setOnCompleteHandler( (tween)=>{
				if(state == State.Loading){
					clickItemHandler(this, null);
				}
			});
	}

	bool ReachLoadMore(){
		return panel.IsVisible(icoLoad);
	}
}
