/*
 * A "load more" row whose label becomes an animated loading text once clicked. ClickItem sets
 * Loading and raises clickItemHandler, and while the row is Loading, Update cycles the label
 * through up to three dots. Setting state back to Normal restores the load-more text.
 */
using System;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;

public class ListViewItemMore : ViewListItem {

	public static string TypeName = "ListViewItemMore";

	public UILabel loadMoreLabel;

	private State currentState;
	private string loadingStr;
	private float time;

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
				loadMoreLabel.text = I18n.T("common.loadmore");
			}
		}
	}

    public override string Type
    {
       get{
           return TypeName;
       }
   }

	public void Awake(){
		loadingStr = I18n.T("common.loading");
		currentState = State.Normal;
	}

	public event EventHandler<ItemEventArgs> clickItemHandler;
	public void ClickItem(){
		state = State.Loading;
		clickItemHandler(this, null);
	}

	void Update(){
		if(state == State.Loading){
			UpdateLoadingText();
		}
	}

	void UpdateLoadingText(){
		string p = string.Empty;
		// The timer loops every two seconds: under 0.5 no dots, under 1.0 one, under 1.5 two,
		// otherwise three. For example, 1.2 shows "..".
		if(time < 0.5F ){
			p = string.Empty;
		}else if(time < 1.0F){
			p = ".";
		}else if(time < 1.5F){
			p = "..";
		}else{
			p = "...";
		}
		loadMoreLabel.text = loadingStr+p;
		time += Time.deltaTime;
		// Subtracting rather than zeroing keeps the overshoot, e.g. 2.03 becomes 0.03.
		if(time >= 2)
			time -=2;
	}
}
