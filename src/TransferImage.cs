/*
 * Shows the entering banner with the given text and hides it two seconds later; a repeat call
 * cancels the pending hide, so the two seconds start again.
 */
using UnityEngine;
using SELSAVIO;

public class TransferImage : MonoBehaviour
{
    public UILabel lblName;
    public UILabel lblKingdom;

    public void Show(string tips)
    {
        gameObject.SetActive(true);
        lblName.text = SELSAVIO.I18N.I18n.T("common.entering");
        lblKingdom.text = tips;
        if (IsInvoking())
        {
            CancelInvoke("Hide");
        }
        Invoke("Hide", 2f);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
