/*
 * Banner that shows either alliance funds (type 1) or loyalty (any other type) with a
 * comma-formatted number, laying out title, icon and number from left to right.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;

public class AllianceStoreBanner : MonoBehaviour 
{
	public const int OFFSET = 10;
	public UILabel lblTitle;

	public UISprite icoSign;

	public UILabel lblNumber;

	public void SetData(int type, int value)
	{
		if (type == 1) 
		{
			lblTitle.text = I18n.T("common.alliancefunds");
			icoSign.spriteName = "common_gold";
		}
		else
		{
			lblTitle.text = I18n.T("common.loyalty");
			icoSign.spriteName = "common_sliver";
		}
		lblNumber.text = ExtraMethods.FormatWithComma(value);

		Vector3 vector = lblTitle.transform.localPosition;
		Vector3 vector1 = icoSign.transform.localPosition;
		Vector3 vector2 = lblNumber.transform.localPosition;

		// Each element starts OFFSET past the previous one's right edge. Example: title at x=0
		// with width 120 puts the icon at 130, and an icon width of 40 puts the number at 180. y
		// and z are kept.
		vector1.x = vector.x + lblTitle.width + OFFSET;
		icoSign.transform.localPosition = vector1;

		vector2.x = vector1.x + icoSign.width + OFFSET;
		lblNumber.transform.localPosition = vector2;
	}

}
