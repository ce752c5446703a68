/*
 * Shows one tutorial step at a time and decides when the player has finished it. The mediator
 * hands a step to MakeStepReady; after that, a click on a highlight marked clickable, or any click
 * when the step has highlights but none are clickable, completes it. Completion turns NGUI input
 * off for one frame, clears the highlights and speech box, then raises OnCompleteStep. When
 * IsTaskAbordable is set, a mouse release that did not land on a clickable highlight raises
 * OnTaskAbort a frame later.
 */
using UnityEngine;
using System.Collections;
using SELSAVIO.MVC;
using System;
using System.Collections.Generic;
using System.Linq;

[Register(typeof(TutorialViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class TutorialView : MonoBehaviour
{
    [Serializable]
	public struct HighlightPrefab
	{
		public string ID;
		public GameObject Prefab;
		public bool IsDefault;
	}

	public List<HighlightPrefab> HighlightPrefabs = new List<HighlightPrefab>();

	public event EventHandler OnCompleteStep;

	public bool IsTaskAbordable;

	/// <summary>
	/// The setter switches mouse and touch on every NGUI camera in UICamera.list, so it blocks or
	/// restores all UI input, not only this view's.
	/// </summary>
	public bool IsInteractivityEnabled
	{
		get { return isInteractivityEnabled; }
		set
		{
			isInteractivityEnabled = value;
			foreach (UICamera cam in UICamera.list)
			{
				cam.useMouse = cam.useTouch = value;
			}
		}
	}

	private static TutorialView instance;

	private bool isInteractivityEnabled = true;

	private bool lastClickWasClickableHighlight;

	private bool isStepReady;

	private TutorialStepVO currentStep;

	public TutorialSpeechBox SpeechBox;

	private TutorialHighlightsHandler highlightsHandler;

	private bool completeStepOnMouseButtonUp;

	public static TutorialView Instance
	{
		get { return instance; }
	}

	public TutorialStepVO CurrentStep
	{
		get { return currentStep; }
	}

	public TutorialHighlightsHandler HighlightsHandler
	{
		get { return highlightsHandler; }
	}

	protected virtual void Awake()
	{
		// Instance is overwritten by each view that wakes, so the last one to wake wins.
		instance = this;
		highlightsHandler = gameObject.AddComponent<TutorialHighlightsHandler>();
		SpeechBox.Clear();
	}

	public void OnClickHighlightTargetMarker(TutorialHighlightTargetMarker marker, bool isPreClick = false)
	{
		if (currentStep.Highlights == null)
		{
			return;
		}

		// Example: with highlights A (clickable) and B (not), a marker with ID "B" changes
		// nothing, while ID "A" sets the flag and completes the step unless isPreClick.
		bool clickedClickableHighlight = currentStep.Highlights.Any(arg => arg.Clickable && arg.TargetID == marker.ID);
		if (clickedClickableHighlight)
		{
			lastClickWasClickableHighlight = true;
			// A pre-click only records the hit, which stops HandleClickAbort from aborting,
			// without finishing the step.
			if (!isPreClick)
			{
				CompleteCurrentStep();
			}
		}
	}

	public void CompleteCurrentStep()
	{
		// Coroutines cannot start on an inactive GameObject, so an inactive view skips completion.
		if (gameObject.activeSelf)
		{
			StartCoroutine(CompleteCurrentStepCoroutine());
		}
	}

	IEnumerator CompleteCurrentStepCoroutine()
	{
		isStepReady = false;
		IsInteractivityEnabled = false;

		// Input stays off across this one-frame yield, and isStepReady is already false, so
		// HandleMouseClick cannot arm another completion meanwhile.
		yield return null;

		IsInteractivityEnabled = true;

		// Clearing before the event means a next step set up synchronously by a handler is not
		// wiped.
		Clear();

		if (OnCompleteStep != null)
		{
			OnCompleteStep(this, EventArgs.Empty);
		}
	}

	public void Clear()
	{
		// A new step object replaces the old one instead of null, so later reads of
		// currentStep.Highlights still have an object to read.
		currentStep = new TutorialStepVO();
		highlightsHandler.Clear();
		SpeechBox.Clear();
	}

	public void MakeStepReady(TutorialStepVO step)
	{
		isStepReady = true;
		currentStep = step;

		SpeechBox.MakeStepReady();
		highlightsHandler.MakeStepReady();
	}

	protected virtual void Update()
	{
		HandleMouseClick();
	}

	private void HandleMouseClick()
	{
		// All returns true for an empty list, so a step with an empty highlight list completes on
		// any click, while a null list never does.
		if (Input.GetMouseButtonDown(0)
		    && isStepReady
		    && currentStep.Highlights != null
		    && currentStep.Highlights.All(arg => !arg.Clickable))
		{
			completeStepOnMouseButtonUp = true;
		}

		// The step completes only on the release of a press armed above; a release whose press
		// came before the step was ready does nothing.
		if (Input.GetMouseButtonUp(0) && completeStepOnMouseButtonUp)
		{
			completeStepOnMouseButtonUp = false;
			CompleteCurrentStep();
		}

		if (Input.GetMouseButtonDown(0))
		{
			lastClickWasClickableHighlight = false;
		}

		if (Input.GetMouseButtonUp(0) && IsTaskAbordable)
		{
			StartCoroutine(HandleClickAbort());
		}
	}

	IEnumerator HandleClickAbort()
	{
		// Waiting a frame lets a marker click handled in the release frame set
		// lastClickWasClickableHighlight before it is read.
		yield return null;

		// A step with no highlight list never aborts.
		if (currentStep.Highlights == null)
		{
			yield break;
		}

		if (lastClickWasClickableHighlight)
		{
			yield break;
		}

		if (OnTaskAbort != null)
		{
			OnTaskAbort();
		}
	}

	public event Action OnTaskAbort;
}
