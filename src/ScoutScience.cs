/*
 * Shows the scouted science text under a localized title. A null science value leaves the label's
 * earlier text in place.
 */
using UnityEngine;
using WelveLia;

using SELSAVIO.I18N;

public class ScoutScience : MonoBehaviour
{
    public UILabel lblTitle;
    public UILabel lblDefenseNumber;

    public void SetData(ScoutContent content)
    {
        lblTitle.text = I18n.T("common.scoutscience");
        if (content.science != null)
        {
            lblDefenseNumber.text = content.science;
        }

    }
}
