/*
 * Makes sure this scroll view has an AdvanceListContent child, creating one named
 * ScrollViewContent when none exists, and keeps it in content.
 */
using UnityEngine;

[RequireComponent (typeof (UIPanel))]
public class AdvanceList : UIScrollView
{
	public AdvanceListContent content = null;
	
	void Awake ()
	{
		UIScrollView sv = GetComponent <UIScrollView>();
		if(sv == null)
		{
			sv = gameObject.AddComponent<UIScrollView>();
		}

		if (GetComponentInChildren <AdvanceListContent>() == null) {
			GameObject view = new GameObject ();
			view.name = "ScrollViewContent";
			// The new child gets zero local position and unit scale, so it sits on the panel's
			// origin.
			view.transform.parent = transform;
			view.transform.localPosition = Vector3.zero;
			view.transform.localScale = Vector3.one;
			view.AddComponent <AdvanceListContent>();
		}
		content = GetComponentInChildren <AdvanceListContent>();
	}
}
