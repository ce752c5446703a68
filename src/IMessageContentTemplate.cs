using UnityEngine;
using WelveLia;

/// <summary>
/// Defines the expected interface for a template that will be used to create message content for a message detail page instance.
/// </summary>
public interface IMessageContentTemplate
{
	/// <summary>
	/// Fills the template from one message summary.
	/// </summary>
	void Show(MessageSummaryVO message);
}
