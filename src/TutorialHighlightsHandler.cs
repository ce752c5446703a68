/*
 * Prepares the scene for a tutorial step and later undoes those changes. MakeStepReady handles
 * tasks that cannot be aborted by disabling every collider except the speech button and the
 * ignore-list colliders, recording each one's previous state, and by disabling scroll views. It
 * then refreshes all markers and creates a highlight prefab over each marker whose ID matches one
 * of the step's highlights. Clear restores the recorded collider states, turns scroll views back
 * on and destroys the highlights, and it must run before the next MakeStepReady.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TutorialHighlightsHandler : MonoBehaviour
{
	private Dictionary<Collider, bool> colliderEnabledFlags = new Dictionary<Collider, bool>();

	public readonly List<Transform> CollidersIgnoreList = new List<Transform>();

	private List<GameObject> highlights = new List<GameObject>();
	
	
	public void MakeStepReady()
	{
		TutorialView view = TutorialView.Instance;
		if(!view.IsTaskAbordable)
		{
			UIButton speechButton = view.SpeechBox.Button;
			Collider speechButtonCollider = speechButton != null ? speechButton.GetComponent<Collider>() : null;
			Collider[] colliders = FindObjectsOfType<Collider>();
			for(int i = 0; i < colliders.Length; i++)
			{
				Collider collider = colliders[i];
				// A collider is skipped when it lies under any Transform in CollidersIgnoreList.
				bool isIgnored = CollidersIgnoreList.Find(arg => arg.GetComponentsInChildren<Collider>().Contains(collider)) != null;
				if(collider == speechButtonCollider || isIgnored)
					continue;

				// Add throws if a collider is already recorded, so a second non-abortable
				// MakeStepReady without a Clear in between fails here.
				colliderEnabledFlags.Add(collider, collider.enabled);
				collider.enabled = false;
			}
			SetScrollViewsEnabled(false);
		}

		TutorialHighlightTargetMarker[] markers = FindObjectsOfType<TutorialHighlightTargetMarker>();
		foreach(TutorialHighlightTargetMarker marker in markers)
		{
			marker.Refresh();
		}

		List<TutorialStepVO.HighlightVO> stepHighlights = view.CurrentStep.Highlights;
		if(stepHighlights == null)
			return;

		List<TutorialView.HighlightPrefab> prefabs = view.HighlightPrefabs;
		// If no prefab is marked default, the first one becomes default; an empty list throws on
		// the index here.
		if(!prefabs.Any(arg => arg.IsDefault))
		{
			TutorialView.HighlightPrefab firstPrefab = prefabs[0];
			firstPrefab.IsDefault = true;
			prefabs[0] = firstPrefab;
		}
		string defaultPrefabID = prefabs.Find(arg => arg.IsDefault).ID;

		foreach(TutorialStepVO.HighlightVO highlightVO in stepHighlights)
		{
			string highlightTargetID = highlightVO.TargetID;
			IEnumerable<TutorialHighlightTargetMarker> targets = markers.Where(arg => arg.ID == highlightTargetID);
			string highlightPrefabID = !string.IsNullOrEmpty(highlightVO.PrefabID) ? highlightVO.PrefabID : defaultPrefabID;
			GameObject prefab = prefabs.Find(arg => arg.ID == highlightPrefabID).Prefab;

			foreach(TutorialHighlightTargetMarker target in targets)
			{
				GameObject highlight = Instantiate(prefab);
				// Non-mesh highlights live under the view and are placed in UI space below; mesh
				// highlights sit at the target's local origin.
				if(!highlightVO.IsMeshRenderer)
					highlight.transform.parent = view.transform;
				else
					highlight.transform.parent = target.transform;

				highlight.transform.localScale = Vector3.one;
				highlight.transform.localEulerAngles = new Vector3(0f, 0f, highlightVO.Angle);
				highlight.transform.localPosition = Vector3.zero;
				highlights.Add(highlight);

				Collider targetCollider = target.Collider;
				if(!highlightVO.IsMeshRenderer)
				{
					Vector3 position;
					if(targetCollider != null && !highlightVO.UseWidgetBounds)
					{
						// A disabled collider reports empty bounds, so it is enabled briefly to
						// read the center and then set back to its previous state.
						bool wasEnabled = targetCollider.enabled;
						targetCollider.enabled = true;
						position = targetCollider.bounds.center;
						targetCollider.enabled = wasEnabled;
					}
					else
					{
						position = NGUIMath.CalculateAbsoluteWidgetBounds(target.transform).center;
					}
					AdaptPositionFromSpecialView<City>(target, ref position);
					AdaptPositionFromSpecialView<Map>(target, ref position);
					highlight.transform.position = position;
				}

				if(highlightVO.Clickable)
				{
					// Clickable targets get their collider re-enabled after the blanket disable
					// above; a target with no collider throws instead.
					if(targetCollider == null)
						throw new System.InvalidOperationException(string.Format("Couldn't find collider for clickable tutorial highlight {0}", highlightTargetID));
					targetCollider.enabled = true;
				}
			}
		}
	}

	/// <summary>
	/// Maps a world point seen by the camera under a City or Map ancestor into the UI camera's
	/// world space. It goes world to screen through that camera, then screen to world through the
	/// UIRoot camera, and sets z to 0. Nothing changes when there is no such ancestor.
	/// </summary>
	private void AdaptPositionFromSpecialView<TView>(Component comp, ref Vector3 position) where TView : Component
	{
		Component specialView = comp.GetComponentInParent<TView>();
		if(specialView == null)
			return;

		Camera viewCamera = specialView.GetComponentInChildren<Camera>();
		position = viewCamera.WorldToScreenPoint(position);
		Camera uiCamera = GetComponentInParent<UIRoot>().GetComponentInChildren<Camera>();
		position = uiCamera.ScreenToWorldPoint(position);
		position.z = 0f;
	}
	
	private void SetScrollViewsEnabled(bool isEnabled)
	{
		UIScrollView[] scrollViews = FindObjectsOfType<UIScrollView>();
		foreach(UIScrollView scrollView in scrollViews)
		{
			scrollView.enabled = isEnabled;
		}
	}
	
	public void Clear()
	{
		foreach(var pair in colliderEnabledFlags)
		{
			// Skips colliders destroyed since they were recorded, using Unity's null check on
			// destroyed objects.
			if(pair.Key != null)
				pair.Key.enabled = pair.Value;
		}
		colliderEnabledFlags.Clear();

		SetScrollViewsEnabled(true);

		foreach(GameObject highlight in highlights)
		{
			Destroy(highlight.gameObject);
		}
		highlights.Clear();
	}
}
