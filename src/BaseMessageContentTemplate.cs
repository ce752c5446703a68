/*
 * Base for message-body panels: Show keeps the summary in the protected message field for
 * subclasses, and SetTitle writes to the attached window's head title, so window must be assigned.
 */
using WelveLia;
using UnityEngine;

/// <summary>
/// 邮件内容面板，继承此样板，来实现特定的模块的邮件内容显示
/// </summary>
public class BaseMessageContentTemplate : MonoBehaviour, IMessageContentTemplate {

	public GKWindow window;	//装饰的窗体

	protected MessageSummaryVO message;
	
	public virtual void Show(MessageSummaryVO message)
	{
		this.message = message;
	}

	public void SetTitle(string title)
	{
		window.head.title = title;
	}
}
