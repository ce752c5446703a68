/*
 * Tags a GameObject as a tutorial highlight target by its ID and routes clicks on its collider to
 * TutorialView. Refresh finds a collider on the object, its children or its parents, ensures that
 * collider has a UIEventTrigger, and attaches a single cached click delegate to it. The file also
 * holds TutorialTroops, which activates a walking group and fires the "walking" trigger on its
 * Animator.
 */
using UnityEngine;

public class TutorialHighlightTargetMarker : MonoBehaviour
{
	public string ID;

	/// <summary>
	/// Created lazily and then reused, so the Contains check in Refresh finds the same delegate and
	/// does not add a duplicate.
	/// </summary>
	private EventDelegate m_onClickEventTrigger;

	protected void RaiseTutorialClick(bool isPressClick = false)
	{
		TutorialView.Instance.OnClickHighlightTargetMarker(this,isPressClick);
	}

	public EventDelegate OnClickEventTrigger
	{
		get
		{
			if(m_onClickEventTrigger == null)
			{
				m_onClickEventTrigger = new EventDelegate(() => 
				                                          {
					RaiseTutorialClick();
				});
			}
			return m_onClickEventTrigger;
		}
	}

	public Collider Collider
	{
		get
		{
			// Searches children first and then parents; the result can be null.
			Collider collider = GetComponentInChildren<Collider>();
			if(collider == null)
			{
				collider = GetComponentInParent<Collider>();
			}
			return collider;
		}
	}

	/// <summary>
	/// TutorialHighlightsHandler.MakeStepReady calls this on every marker before it places
	/// highlights.
	/// </summary>
	public virtual void Refresh()
	{
		Collider collider = Collider;
		if(collider == null)
			return;
		
		UIEventTrigger uiTrigger = collider.GetComponent<UIEventTrigger>();
		if(uiTrigger == null)
			uiTrigger = collider.gameObject.AddComponent<UIEventTrigger>();

		EventDelegate onClickEventTrigger = OnClickEventTrigger;
		if(!uiTrigger.onClick.Contains(onClickEventTrigger))
		{
			uiTrigger.onClick.Add(onClickEventTrigger);
		}
	}	
}

public class TutorialTroops : MonoBehaviour
{
	public GameObject obj3d;
	public Transform gatherWalkingGroup;

	//movement Animation
	private void ShowGather()
	{
		gatherWalkingGroup.gameObject.SetActive (true);
		setGatherWalkingAnimation (gatherWalkingGroup);
	}
	
	private void setGatherWalkingAnimation(Transform general)
	{
		// ShowGather activates the group before calling this, so the check passes on that path.
		if(!this.gatherWalkingGroup.gameObject.activeSelf)
			return;
		
		Animator ani = this.gatherWalkingGroup.GetComponent<Animator>();
		ani.SetTrigger("walking");
	}
}
