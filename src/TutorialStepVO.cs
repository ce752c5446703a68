using System.Collections.Generic;
using SELSAVIO.MVC;

/// <summary>
/// One tutorial step: the speech text, the highlighted targets, and the notifications that start
/// it (WaitBeforeStepReady), are sent when it starts, and complete it.
/// </summary>
public class TutorialStepVO
{
	public string SpeechText;
	public bool IsSpeechAboveArrow = true;
	public bool UsingSpeechSkipDelay = true;
	public List<HighlightVO> Highlights;
	public NotificationsVO Notifications = new NotificationsVO();

	/// <summary>
	/// A highlight over the marker TargetID, drawn with prefab PrefabID (the default one when
	/// empty) and turned by Angle; a Clickable target takes the tap.
	/// </summary>
	public class HighlightVO
	{
		public string TargetID;
		public string PrefabID;
		public bool Clickable;
		public bool IsMeshRenderer;
		public bool UseWidgetBounds;
		public float Angle;
	}

	public class NotificationsVO
	{
		public string WaitBeforeStepReady;
		public INotification SendOnStepStart;
		public string CompleteStepIfReceived;
	}
}
