/*
 * Fills a building-info panel with effect rows for either a building or a map tower. Each SetData
 * overload stores its object, nulls the other, and calls ShowInfo. ShowInfo first hides all
 * templates, then either writes three fixed tower rows or switches on the building type to call
 * the row helpers. The helpers differ in where the base value comes from (the building's effects,
 * a BuildingProxy figure, or nothing) and in whether a PropertyProxy buff is shown beside it.
 * template1 holds troop unlock info and template2 holds resource-protection rows.
 */
using UnityEngine;
using WelveLia;

public class BuildInfoEffect : MonoBehaviour
{
    public GameObject template0;
    public GameObject template1;
    public GameObject template2;

    public GameObject[] template0Rows;
    public UILabel[] template0Titles;
    public UILabel[] template0Values;

    /// <summary>
    /// At most one of buildVO and towerVO is set at a time, and ShowInfo checks towerVO first.
    /// </summary>
    private WelveLia.BuildingVO buildVO = null;
    private GKView.MapTowerVO towerVO=null;

    public UILabel lblTitle;
    public UILabel lblTroopLevel;
    public UILabel lblTroopName;
    public UITexture troopico;

    public UILabel lblTitle2;
    public GameObject[] template2Rows;
    public UILabel[] template2Values;
    public UILabel[] template2Effects;

    public void SetData(WelveLia.BuildingVO buildVO)
    {
        this.buildVO = buildVO;
        towerVO = null;
        ShowInfo();
    }

    public void SetData(GKView.MapTowerVO towerVO)
    {
        this.towerVO = towerVO;
        buildVO = null;
        ShowInfo();
    }

    private void HideEffectTemplate()
    {
        template0.SetActive(false);
        template1.SetActive(false);
        template2.SetActive(false);
        foreach (GameObject item in template0Rows)
        {
            item.SetActive(false);
        }
    }

    private void ShowRow(PropertyConstants property, int row,string suffix="")
    {
        // The row index must be within template0Rows, template0Titles and template0Values. A
        // property missing from the building's effects shows as 0.
        template0.SetActive(true);
        template0Rows[row].SetActive(true);
        string title = Utils.getPropertyName(property);
        float defaultValue = 0;
        if (buildVO.effects.ContainsKey(property))
        {
            defaultValue = buildVO.effects[property];
        }

        // The buff is derived from the base value and appears only when positive. For example, a
        // base of 1200 with a buff of 300 reads "title: 1,200/h" and "+300" for an income row.
        float proValue = PropertyProxy.Instance.GetAbsBuff(property, defaultValue);

        template0Titles[row].text = string.Format("{0}: {1}"+suffix, title, Mathf.Abs((int)defaultValue).FormatWithComma());
        template0Values[row].text = proValue <= 0 ? string.Empty : string.Format("+{0}", ((int)proValue).FormatWithComma());
        ItemProxy.Instance.setAddTextColor(template0Values[row]);
    }

    //获取非宫殿加成的属性值
    private void ShowGDSValue(PropertyConstants property, int row, string suffix="")
    {
        template0.SetActive(true);
        template0Rows[row].SetActive(true);
        string title = Utils.getPropertyName(property);
        float defaultValue = 0;
        // Takes the first effect whose key text, from ToString, contains the property's number as
        // a substring, falling back to 0. No buff column is filled for these rows.
        foreach (var item in buildVO.effects)
        {
            string p = item.Key.ToString();
            string pnum = ((int)property).ToString();
            if (p.Contains(pnum))
            {
                defaultValue = item.Value;
                break;
            }
        }

        template0Titles[row].text = string.Format("{0}: {1}"+suffix, title, Mathf.Abs((int)defaultValue).FormatWithComma());
        template0Values[row].text = string.Empty;
        ItemProxy.Instance.setAddTextColor(template0Values[row]);
    }

    private void ShowGDSValueWithTotal(PropertyConstants property, int row, string suffix="")
    {
        template0.SetActive(true);
        template0Rows[row].SetActive(true);
        string title = Utils.getPropertyName(property);
        // Training-speed rows use a dedicated total title instead of the property name.
        if (property == PropertyConstants.TRAINING_SPEED)
        {
            title=SELSAVIO.I18N.I18n.T("effect.totaltraning.speed");
        }

        // The base is BuildingProxy's figure for this building type. The extra column is the
        // overall effect total minus that base, shown with the suffix and without comma
        // formatting. For example, a total of 25 and a base of 10 give "+15%".
        float defaultValue = BuildingProxy.Instance.GetBuildingsEffects(buildVO.type_id, property);
        float proValue = (PropertyProxy.Instance.getEffectTotalValue(property, 0) - defaultValue);

        template0Titles[row].text = string.Format("{0}: {1}"+suffix, title, Mathf.Abs((int)defaultValue).FormatWithComma());
        template0Values[row].text = proValue <= 0 ? string.Empty : string.Format("+{0}"+suffix, proValue.ToString());
        ItemProxy.Instance.setAddTextColor(template0Values[row]);
    }

    private void ShowRowWitoutBuff(PropertyConstants property, int row,string suffix)
    {
        template0.SetActive(true);
        template0Rows[row].SetActive(true);
        string title = Utils.getPropertyName(property);
        // The indexer throws if the property is absent from the building's effects.
        int defaultValue = buildVO.effects[property];

        template0Titles[row].text = string.Format("{0}: {1}"+suffix, title, Mathf.Abs((int)defaultValue).FormatWithComma());
        template0Values[row].text = string.Empty;
    }

    private void ShowRowWitoutBase(PropertyConstants property, int row,string suffix)
    {
        template0.SetActive(true);
        template0Rows[row].SetActive(true);
        string title = Utils.getPropertyName(property);
        // Only the buff is shown, multiplied by 100, so a buff of 0.5 shows as 50.
        float proValue = PropertyProxy.Instance.GetAbsBuff(property, 0);
        template0Titles[row].text = string.Format("{0}: {1}"+suffix, title, proValue * 100);
        template0Values[row].text = string.Empty;
    }

    //总训练容量
    private void ShowRowWithTotal(PropertyConstants property, int row, string suffix)
    {
        template0.SetActive(true);
        template0Rows[row].SetActive(true);
        string title = SELSAVIO.I18N.I18n.T("effect.totaltraining");
        // The base comes from BuildingProxy, and the buff is requested with a base of 1. The buff
        // is always written with a plus sign, even when it is 0.
        float defaultValue = BuildingProxy.Instance.GetBuildingsEffects(buildVO.type_id, property);
        float proValue = PropertyProxy.Instance.GetAbsBuff(property, 1);
        template0Titles[row].text = string.Format("{0}: {1}"+suffix, title, Mathf.Abs((int)defaultValue).FormatWithComma());
        template0Values[row].text = string.Format("+{0}", ((int)proValue).FormatWithComma());
        ItemProxy.Instance.setAddTextColor(template0Values[row]);
    }

    //税率
    private void ShowRowPercentWitoutBuff(PropertyConstants property, int row)
    {
        template0.SetActive(true);
        template0Rows[row].SetActive(true);
        string title = Utils.getPropertyName(property);
        // Dividing by 100 and then formatting with the percent pattern gives back the stored
        // number with at least two digits: 5 shows as 05% and 12 as 12%.
        string value = Mathf.Abs(buildVO.effects[property]/100f).ToString("00%");

        template0Titles[row].text = string.Format("{0}: {1}", title, value);
        template0Values[row].text = string.Empty;
    }

    private void ShowTemplate2Row(PropertyConstants property,ResourceConstants res, int row)
    {
        template2.SetActive(true);
        // The title key is built from the lowercased resource name, so WOOD gives
        // common.wood.name.
        string title = SELSAVIO.I18N.I18n.T("common." + res.ToString().ToLower() + ".name");
        // Throws if the property is absent. The buff is shown only when positive.
        int value = buildVO.effects[property];
        float proValue = PropertyProxy.Instance.GetAbsBuff(property, value); 

        template2Values[row].text = string.Format("{0}: {1}", title, Mathf.Abs(value).FormatWithComma());
        template2Effects[row].text = proValue <= 0 ? string.Empty : string.Format("+{0}", ((int)proValue).FormatWithComma());
        ItemProxy.Instance.setAddTextColor(template2Effects[row]);
    }

    private void ShowTroopInfo()
    {
        UnitsGDS unitVO = BuildingProxy.Instance.GetUnLockTroops(buildVO);
        // Nothing is shown when no unlockable troop is returned.
        if (unitVO != null)
        {
            template1.SetActive(true);
            var param = new System.Collections.Generic.Dictionary<string, object>();
            param["buildname"] = SELSAVIO.I18N.I18n.T("building." + buildVO.type_name + ".name");
            // When the troop unlocks at the very next level, the "next" tip is used. Otherwise the
            // tip names the required level.
            if (unitVO.REQ_BUILDING_LV == (buildVO.level + 1))//currentbuild+1
            {
                lblTitle.text = SELSAVIO.I18N.I18n.T("dialogs.buildinfo.troopnexttip", param) + ":";
            }
            else
            {
                param["level"] = unitVO.REQ_BUILDING_LV;
                lblTitle.text = SELSAVIO.I18N.I18n.T("dialogs.buildinfo.trooptip", param);
            }

            troopico.mainTexture = Resources.Load<Texture2D>(ResourceManager.getTroopIcoPath(unitVO.ID));
            lblTroopName.text = SELSAVIO.I18N.I18n.T("troops." + unitVO.ID + ".name");
            lblTroopLevel.text = Utils.getTroopLevel(unitVO.LEVEL);
        }
    }

    private void ShowInfo()
    {
        // Every call starts from a hidden state, so WATCHTOWER and any type without a case leave
        // the panel empty.
        HideEffectTemplate();
        if (towerVO != null)
        {
            template0.SetActive(true);
            template0Rows[0].SetActive(true);
            template0Rows[1].SetActive(true);
            template0Rows[2].SetActive(true);
            // Tower rows show range, hit points and lifetime, the last formatted by
            // Formatter.FormatTime, with no buff column.
            template0Titles[0].text = SELSAVIO.I18N.I18n.T("common.viewpointlevel") + ": " + towerVO.towerRange;
            template0Values[0].text = string.Empty;
            template0Titles[1].text = SELSAVIO.I18N.I18n.T("common.hp") + ": " + towerVO.hp;
            template0Values[1].text = string.Empty;
            template0Titles[2].text = SELSAVIO.I18N.I18n.T("common.towerlifetime") +": "+ Formatter.FormatTime(towerVO.lifeTime, false);
            template0Values[2].text = string.Empty;
            return;
        }
        // Each case writes rows at fixed indices, so template0 needs as many rows as the largest
        // case uses (four for MILITARYTENT).
        switch ((BuildingConstants)buildVO.type_id)
        {
            case BuildingConstants.FARM:
                this.ShowRow(PropertyConstants.FOOD_INCOME, 0,"/h");
                this.ShowRow(PropertyConstants.FOOD_CAPACITY, 1,string.Empty);
                break;

            case BuildingConstants.LOGGINGCAMP:
                this.ShowRow(PropertyConstants.WOOD_INCOME, 0,"/h");
                this.ShowRow(PropertyConstants.WOOD_CAPACITY, 1,string.Empty);
                break;

            case BuildingConstants.QUARRY:
                this.ShowRow(PropertyConstants.STONE_INCOME, 0,"/h");
                this.ShowRow(PropertyConstants.STONE_CAPACITY, 1,string.Empty);
                break;

            case BuildingConstants.MINE:
                this.ShowRow(PropertyConstants.ORE_INCOME, 0,"/h");
                this.ShowRow(PropertyConstants.ORE_CAPACITY, 1,string.Empty);
                break;

            case BuildingConstants.BARRACKS:
            case BuildingConstants.STABLES:
            case BuildingConstants.RANGE:
            case BuildingConstants.CHARIOT:
                // Troop-training buildings show the unlockable troop instead of effect rows.
                this.ShowTroopInfo();
                break;

            case BuildingConstants.MILITARYTENT:
                // Rows in order: the tent's own capacity, the total capacity with its buff, the
                // tent's training speed, then the total speed with the extra part.
                this.ShowRowWitoutBuff(PropertyConstants.TRAINING_VOLUME, 0,string.Empty);
                this.ShowRowWithTotal(PropertyConstants.TRAINING_VOLUME, 1,string.Empty);
                this.ShowGDSValue(PropertyConstants.TRAINING_SPEED, 2,"%");
                this.ShowGDSValueWithTotal(PropertyConstants.TRAINING_SPEED, 3,"%");
                break;

            case BuildingConstants.DRILLGROUNDS:
                this.ShowRow(PropertyConstants.MARCH_CAPACITY, 0,string.Empty);
                this.ShowRow(PropertyConstants.MARCH_SLOTS, 1,string.Empty);
                break;


            case BuildingConstants.COLLEGE:
                this.ShowGDSValueWithTotal(PropertyConstants.RESEARCH_SPEED, 0,"%");
                break;


            case BuildingConstants.DEPOT:
                // The protection heading goes on template2 with one row per resource.
                lblTitle2.text = SELSAVIO.I18N.I18n.T("common.resprotection");
                this.ShowTemplate2Row(PropertyConstants.WOOD_PROTECTION, ResourceConstants.WOOD, 0);
                this.ShowTemplate2Row(PropertyConstants.FOOD_PROTECTION, ResourceConstants.FOOD, 1);
                this.ShowTemplate2Row(PropertyConstants.STONE_PROTECTION, ResourceConstants.STONE, 2);
                this.ShowTemplate2Row(PropertyConstants.ORE_PROTECTION, ResourceConstants.ORE, 3);
                break;


            case BuildingConstants.CASTLE:
                this.ShowRow(PropertyConstants.ALLIANCE_HELP_COUNT, 0,string.Empty);
                this.ShowRow(PropertyConstants.ALLIANCE_HELP_TIME, 1,"%");
                this.ShowRow(PropertyConstants.FOG_CITY_VIEWRANGE, 2,string.Empty);
                break;

            case BuildingConstants.WATCHTOWER:
                break;

            case BuildingConstants.HOSPITAL:
                this.ShowRow(PropertyConstants.HOSPITAL_VOLUME, 0,string.Empty);
                break;

            case BuildingConstants.WALLS:
                this.ShowRow(PropertyConstants.CITY_DEFENSE, 0,string.Empty);
                this.ShowRow(PropertyConstants.TRAP_CAPACITY, 1,string.Empty);
                break;

            case BuildingConstants.MARKET:
                this.ShowRow(PropertyConstants.TRADE_TOTAL, 0,string.Empty);
                this.ShowRowPercentWitoutBuff(PropertyConstants.TRADE_TAX_RATE, 1);
                break;

            case BuildingConstants.EMBASSY:
                this.ShowRow(PropertyConstants.REINFORCE_TOTAL, 0,string.Empty);
                break;

            case BuildingConstants.BLACKSMITH:
                this.ShowGDSValueWithTotal(PropertyConstants.FORGING_SPEED, 0,"%");
                break;

            case BuildingConstants.HALLOFWAR:
                this.ShowRow(PropertyConstants.ALLIANCE_RALLY_COUNT, 0,string.Empty);
                break;
        }

    }
}
