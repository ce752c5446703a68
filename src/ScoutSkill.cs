/*
 * Shows the scouted skills text under a localized title. A null skills value leaves the label's
 * earlier text in place.
 */
using UnityEngine;
using WelveLia;

using SELSAVIO.I18N;

public class ScoutSkill : MonoBehaviour
{
    public UILabel lblTitle;
    public UILabel lblDefenseNumber;

    public void SetData(ScoutContent content)
    {
        lblTitle.text = I18n.T("common.scoutskill");
        if (content.skills != null)
        {
            lblDefenseNumber.text = content.skills;
        }

    }
}
