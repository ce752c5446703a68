/*
 * Links TutorialView to the MVC facade and the Tutorial proxy. Three base notifications drive it:
 * TriggerTutorialStep shows a step, StopTutorial hides the view, and StartTutorial sets whether
 * the task may be aborted. A step may wait for one named notification before it becomes ready and
 * may be finished by another; both are added as temporary interests. Every change to the interest
 * table removes and re-registers the mediator so the facade reads the new list. When the view
 * completes a step the proxy is asked for the next one, and aborts from the view or a camera drag
 * stop the task.
 */
using System;
using System.Collections;
using SELSAVIO.MVC;
using System.Collections.Generic;

public class TutorialViewMediator : Mediator
{
	public new const string NAME = "TutorialView";

	private Dictionary<string, Action<INotification>> m_noteInterests;

	/// <summary>
	/// Set when a step was completed by its CompleteStepIfReceived notification; it is reported to
	/// the proxy, compared with the next step's wait note, and then reset.
	/// </summary>
	private string receivedCompleteStepNoteName;

	private TutorialStepVO currentStep;

	public TutorialViewMediator(object view) : base(NAME, view)
	{
		// A new mediator starts with the view hidden, input on and only the base interests;
		// because reRegister is true, this also removes and registers the mediator with the
		// facade.
		StopTutorial();
	}

	protected TutorialView TutorialView
	{
		get { return m_viewComponent as TutorialView; }
	}

	private TutorialProxy TutorialProxy
	{
		get { return Facade.RetrieveProxy("Tutorial") as TutorialProxy; }
	}

	void OnViewCompleteStep(object sender, EventArgs e)
	{
		var noteToRemove = CurrentStepNotifications.CompleteStepIfReceived;
		if (!string.IsNullOrEmpty(noteToRemove))
		{
			RemoveNoteInterest(noteToRemove);
		}

		// Passes true only when completion came from a notification rather than a click; after
		// note "X" fired, receivedCompleteStepNoteName is "X" and the proxy gets true.
		TutorialProxy.TriggerNextStep(!string.IsNullOrEmpty(receivedCompleteStepNoteName));
	}

	private void RegisterViewEventHandlers()
	{
		TutorialView.OnCompleteStep += OnViewCompleteStep;
		TutorialView.OnTaskAbort += StopCurrentTask;
		TouchCamera.OnDrag += StopCurrentTask;
	}

	private void UnRegisterViewEventHandlers()
	{
		// These must mirror RegisterViewEventHandlers; TouchCamera.OnDrag is static, so a missed
		// removal keeps calling this mediator.
		TutorialView.OnCompleteStep -= OnViewCompleteStep;
        TutorialView.OnTaskAbort -= StopCurrentTask;
        TouchCamera.OnDrag -= StopCurrentTask;
	}

    private void StopCurrentTask()
    {
        TutorialProxy.StopCurrentTask();
        TutorialView.Clear();
    }

    public override void OnRegister()
    {
        base.OnRegister();
	    RegisterViewEventHandlers();
    }

    public override void OnRemove()
    {
        base.OnRemove();
        UnRegisterViewEventHandlers();
    }

	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		// Returns a copy, so callers cannot alter the stored table.
		return new Dictionary<string, Action<INotification>>(NoteInterests);
	}

	Dictionary<string, Action<INotification>> NoteInterests
	{
		get
		{
			if (m_noteInterests == null)
			{
				ResetNoteInterests(false);
			}

			return m_noteInterests;
		}
	}

	private void ResetNoteInterests(bool reRegisterMediator = false)
	{
		if (reRegisterMediator)
		{
			Facade.RemoveMediator(NAME);
		}

		m_noteInterests = new Dictionary<string, Action<INotification>>
		{
			{"TriggerTutorialStep", TriggerStep},
			{"StopTutorial", arg => StopTutorial()},
			{"StartTutorial", OnStartTaskNote}
		};

		if (reRegisterMediator)
		{
			Facade.RegisterMediator(this);
		}
	}

	private void AddNoteInterest(string noteName, Action<INotification> note)
	{
		Facade.RemoveMediator(NAME);
		// Dictionary.Add throws if noteName is already an interest, for example when a step's wait
		// and completion notes have the same name.
		NoteInterests.Add(noteName, note);
		Facade.RegisterMediator(this);
	}

	private void RemoveNoteInterest(string noteName)
	{
		// Null or empty names are ignored, and Remove on an absent name just returns false.
		if (string.IsNullOrEmpty(noteName))return;

		Facade.RemoveMediator(NAME);
		NoteInterests.Remove(noteName);
		Facade.RegisterMediator(this);
	}

	void StepReady()
	{
		TutorialView.IsInteractivityEnabled = true;
		TutorialView.MakeStepReady(currentStep);
	}

	void TriggerStep(INotification note)
	{
		TutorialView.gameObject.SetActive(true);
		// The note must be a TriggerTutorialStepNotification; otherwise reading Step throws a
		// NullReferenceException.
		currentStep = (note as TriggerTutorialStepNotification).Step;

		TutorialView.IsInteractivityEnabled = false;

		TutorialStepVO.NotificationsVO notes = CurrentStepNotifications;

		string WaitBeforeStepReadyNote = notes.WaitBeforeStepReady;
		// If the previous step was finished by note "X" and this step also waits for "X", that
		// note has already arrived, so the wait is skipped and the step readies at once.
		bool waitNoteIsValid = !string.IsNullOrEmpty(WaitBeforeStepReadyNote) && WaitBeforeStepReadyNote != receivedCompleteStepNoteName;
		// Reset right after the check, so it affects only this step, and this step reports false
		// unless its own completion note arrives.
		receivedCompleteStepNoteName = null;

		if (waitNoteIsValid)
		{
			AddNoteInterest(WaitBeforeStepReadyNote, arg =>
			                {
								// The mediator cannot run coroutines itself, so it borrows the
								// view's.
								TutorialView.StartCoroutine(StepReadyByWaitNoteCoroutine());
			                });
		}

		var completeStepNoteName = notes.CompleteStepIfReceived;
		if (!string.IsNullOrEmpty(completeStepNoteName))
		{
			AddNoteInterest(completeStepNoteName, arg =>
			                {
								receivedCompleteStepNoteName = completeStepNoteName;
								// global:: is needed because the TutorialView property hides the
								// type name inside this class.
								global::TutorialView.Instance.CompleteCurrentStep();
			                });
		}

		// Sent after both interests are added, so a wait or completion note raised in response is
		// already heard.
		if (notes.SendOnStepStart != null)
		{
			SendNotification(notes.SendOnStepStart);
		}

		if (!waitNoteIsValid)
		{
			StepReady();
		}
	}

	IEnumerator StepReadyByWaitNoteCoroutine()
	{
		// The wait note is one-shot: its interest is dropped, and the step readies one frame
		// later.
		RemoveNoteInterest(currentStep.Notifications.WaitBeforeStepReady);

		yield return null;

		StepReady();
	}

	private void StopTutorial()
	{
		QuickWindow.instance.Hide();

		TutorialView.gameObject.SetActive(false);
		// Drops any step-specific interests left behind and restores the base three.
		ResetNoteInterests(true);
		TutorialView.IsInteractivityEnabled = true;
	}

	void OnStartTaskNote(INotification note)
	{
	    // The note must be a StartTutorialNotification, or reading IsTaskAbordable throws.
	    TutorialView.IsTaskAbordable = (note as StartTutorialNotification).IsTaskAbordable;
	}

	TutorialStepVO.NotificationsVO CurrentStepNotifications
	{
		get { return currentStep.Notifications; }
	}
}
