/*
 * Shows one troop type as an icon, a comma-formatted count and a level, hiding all three when the
 * type id is 0.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using UnityEngine;

public class AllianceWarTroopItem : MonoBehaviour
{
    public UITexture troopIco;
    public UILabel troopNumber;
	public UILabel troopLevel;

    public void initUI()
    {
		transform.Reset();
    }

    /**
     * 如果是0,则不显示
     */
    public void initData(int type_id, int troopNumber)
    {
        if (type_id != 0)
        {
            troopIco.gameObject.SetActive(true);
            this.troopNumber.gameObject.SetActive(true);
			troopLevel.gameObject.SetActive(true);
			troopIco.mainTexture = CityProxy.Instance.loadTroopIcoTexture(type_id);
            this.troopNumber.text = troopNumber.FormatWithComma();
			// The level is the type id modulo 100; for example, type 1203 shows level 3.
			troopLevel.text = string.Format(I18n.T("common.level.value"), type_id%100);
        }
        else
        {
            troopIco.gameObject.SetActive(false);
            this.troopNumber.gameObject.SetActive(false);
			troopLevel.gameObject.SetActive(false);
        }
    }
}
