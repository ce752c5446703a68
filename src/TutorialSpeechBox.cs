/*
 * Shows the current step's speech text in the shared QuickWindow and hides it on Clear.
 * MakeStepReady cancels any pending hide, opens "tutorialSpeechBox" if no window is showing, and
 * passes the text along with whether the tap button should appear. Clear runs the hide one frame
 * later through a coroutine on QuickWindow.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class TutorialSpeechBox : MonoBehaviour
{
	private QuickWindow QuickWindow
	{
		get
		{
			return QuickWindow.instance;
		}
	}

	private Coroutine clearCoroutineInstance;

	private TutorialSpeechBoxQuickWindow QuickWindowSpeechBox
	{
		get
		{
			return QuickWindow.GetComponentInChildren<TutorialSpeechBoxQuickWindow>();
		}
	}

	public UIButton Button
	{
		get
		{
			return QuickWindowSpeechBox != null ? QuickWindowSpeechBox.Button : null;
		}
	}
	
	public void MakeStepReady()
	{
		TutorialStepVO step = TutorialView.Instance.CurrentStep;
		string speechText = step.SpeechText;
		if(string.IsNullOrEmpty(speechText))
			return;
		
		// Without this, a Clear followed by MakeStepReady in the same frame would hide the box
		// that was just shown.
		if(clearCoroutineInstance != null)
			QuickWindow.StopCoroutine(clearCoroutineInstance);
		
		// show settings
		if(!QuickWindow.IsShowUI)
		{
			QuickWindow.Show("tutorialSpeechBox", null);
		}

		// show contents
		bool showButton = step.Highlights == null || !step.Highlights.Any(arg => arg.Clickable);
		QuickWindowSpeechBox.Show(new TutorialSpeechBoxQuickWindow.Settings()
		                          {
			Text = speechText,
			ShowButton = showButton,
		}, false);
	}
	
	public void Clear()
	{
		if(QuickWindow == null)
			return;

		clearCoroutineInstance = QuickWindow.StartCoroutine(ClearCoroutine());
	}

	private IEnumerator ClearCoroutine()
	{
		// Waits one frame before hiding.
		yield return null;

		if(QuickWindowSpeechBox != null)
			QuickWindow.Hide();
	}
		
	
}
