/*
 * A TaskItem whose only addition is a title label, set to the localized recommend text after the
 * base reset.
 */
using System;

public class TaskRecommendItem : TaskItem
{
	public UILabel title;
    public static string TypeName = "TaskRecommendItem";
	public override string Type
	{
		get
		{
			return TypeName;
		}
	}

	#region override

	public override void initUI()
	{
		base.initUI();
		title.text = SELSAVIO.I18N.I18n.T("common.recommend");
	}

	#endregion
}
