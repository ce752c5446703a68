/*
 * Shows one resource's name, its held amount with a trailing "+", and its uncollected amount. Both
 * amounts are comma-formatted.
 */
using UnityEngine;
using WelveLia;

public class ScoutResourceItem : MonoBehaviour
{
    public UISprite ico_res;
    public UILabel lblResTitle;
    public UILabel lblHold;
    public UILabel lblNotCollect;

    public void SetData(ScoutRes scoutRes)
    {
        lblResTitle.text = scoutRes.resName;
        lblHold.text = scoutRes.held.FormatWithComma() + "+";
        lblNotCollect.text = scoutRes.notCollect.FormatWithComma();
    }
}
