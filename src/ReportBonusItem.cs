/*
 * Shows one bonus line: the name after a plus sign, and an arrow switched on by displayArrow.
 */
using UnityEngine;
using SELSAVIO;

public class ReportBonusItem : MonoBehaviour
{

    public UILabel lblBonus;

    public UISprite imgArrow;

    public void SetData(string bonusName,bool displayArrow)
    {
        lblBonus.text = "+ " + bonusName;
        imgArrow.gameObject.SetActive(displayArrow);
    }

}
