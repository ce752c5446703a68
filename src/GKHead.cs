/*
 * Window title bar holding the title label, a close button, and a back button that Awake hides
 * until a window shows it.
 */
using UnityEngine;

public class GKHead : GKUI {

	public UILabel lblTitle;
	public UIButton backButton;
    public UIButton closeButton;
    void Awake()
    {
        HideBackButton();
    }
	public void HideBackButton()
	{
		backButton.gameObject.SetActive(false);
	}
	public void ShowBackButton()
	{
		backButton.gameObject.SetActive(true);
	}
	public string title
	{
		get
		{
			return lblTitle.text;
		}
		set
		{
			lblTitle.text = value;
		}
	}

	public void SetSize(int width, int height)
	{
		Vector3 localPosition = backButton.transform.localPosition;
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(backButton.transform);
		// Insets the back button from the top-left corner by its own size; 1000x556 with 60x40
		// bounds gives (-440, 238).
		localPosition.x = -width * 0.5f + bounds.size.x;
		localPosition.y = height * 0.5f - bounds.size.y;
		backButton.transform.localPosition = localPosition;
	}

    public void Hide()
    {
        // Nothing is hidden when closeButton is unassigned.
        if (closeButton != null)
        {
            closeButton.transform.localPosition = new Vector3(560, 290,-1);
            gameObject.SetActive(false);
        }
    }
}
