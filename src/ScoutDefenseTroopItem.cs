/*
 * Fills one troop cell with its icon, name, count and level. In rough mode the count gets a "~"
 * prefix, so 500 shows as "~500".
 */
using UnityEngine;
using WelveLia;

using SELSAVIO.I18N;

public class ScoutDefenseTroopItem : MonoBehaviour
{
    public UITexture ico_troop;
    public UILabel lblDesc;
    public UILabel lblTroopNumber;
    public UILabel lblLevel;

    public void SetData(TroopVO troopVO, bool isRough)
    {
        ico_troop.mainTexture = Resources.Load<Texture2D>(troopVO.getTroopIcoPath());
        lblDesc.text = troopVO.name;
        lblTroopNumber.text = (isRough ? "~" : string.Empty) + troopVO.count;
        lblLevel.text = Utils.getTroopLevel(troopVO.Level);
    }
}
