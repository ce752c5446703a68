/*
 * Speech box content with typewriter text and a full-screen button. Show stores the Settings and
 * reveals one more character every 0.03 s through InvokeRepeating, so 60 characters take about 1.8
 * s. The first ClickButton during typing shows the full text, and the next click completes the
 * tutorial step.
 */
using UnityEngine;

public class TutorialSpeechBoxQuickWindow : GKContent
{
	public UILabel Label;
	public UILabel pressAnywhereLabel;
	public UIButton Button;

	public UILabel lblOk;
	
	private Settings settings;

	private int num;

	protected override void Start ()
	{
		base.Start ();
		// Sized to the whole screen so a tap anywhere reaches the button.
		Button.GetComponent<UISprite>().width = Utils.screenWidth;
		Button.GetComponent<UISprite>().height = Utils.screenHeight;

		var buttonLocalPos =  transform.InverseTransformPoint(new Vector3(0, 0, 0));
		Button.transform.localPosition = buttonLocalPos;

		lblOk.text = SELSAVIO.I18N.I18n.T (I18NString.COMMONOK);
		pressAnywhereLabel.text = SELSAVIO.I18N.I18n.T (I18NString.COMMONTAPANYWHERE);
	}

	public void ClickButton()
	{
		// num is the count of characters shown; while it is below the text length, the text is
		// still typing.
		if(num < settings.Text.Length)
		{
			Label.text = settings.Text;
			num = settings.Text.Length;
			CancelInvoke("ShowText");
		}
		else
		{
			TutorialView.Instance.CompleteCurrentStep();
		}
	}
	
	public override void Show (object data ,bool isBack = false)
	{
		base.Show (data, false);
		
		if(data == null)
			return;
		
		settings = (Settings)data;
		Button.gameObject.SetActive(settings.ShowButton);

		// Starts at 1 so the first tick shows one character; ShowText cancels itself once num
		// passes the length.
		num = 1;
		InvokeRepeating("ShowText", 0, .03f);
	}

	private void ShowText()
	{
		if(num <= settings.Text.Length)
		{
			Label.text = settings.Text.Substring(0, num);
			num++;
		}
		else
		{
			CancelInvoke("ShowText");
		}
	}
	
	public struct Settings
	{
		public string Text;
		public bool ShowButton;
	}
}
