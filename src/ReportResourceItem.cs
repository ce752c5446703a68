/*
 * Shows one resource row: the title and the lost amount, comma-formatted after a caller-given
 * prefix, in white.
 */
using UnityEngine;
using WelveLia;

public class ReportResourceItem : MonoBehaviour
{

    public UILabel lblTitle;
    public UILabel lblNumber;

    public void Awake()
    {
        lblNumber.color = Color.white;
    }

    public void SetData(ReportResourceVO vo, string prefix)
    {
        lblTitle.text = vo.title;
        lblNumber.text = prefix + ExtraMethods.FormatWithComma(vo.lost);
    }
}
