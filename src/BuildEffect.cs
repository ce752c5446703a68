/*
 * Draws one progress bar per effect of a building, comparing the current value with the next level
 * and the maximum level. Bars are pooled in sliderList: old ones are hidden first, then reused in
 * order or instantiated when the list runs short. They are stacked offset units apart, and the
 * height they cover is returned to the caller.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuildEffect : MonoBehaviour
{
    public ExtProgressbar sliderPrefab;
    public int offset = 50;

    private List<ExtProgressbar> sliderList = new List<ExtProgressbar>();

    public int SetData(WelveLia.BuildingVO build)
    {
        Dictionary<PropertyConstants, int> effect = build.effects;
        // Every key in the current effects must also appear in both of these lookups, or the
        // indexers below throw.
        Dictionary<PropertyConstants, int> effectNext = BuildingProxy.Instance.GetEffectsByBuildingTypeAndLevel(build.type_id, build.level + 1);
        Dictionary<PropertyConstants, int> effectMax = BuildingProxy.Instance.GetEffectsByBuildingTypeAndLevel(build.type_id, build.maxLevel);

        foreach (ExtProgressbar item in sliderList)
        {
            item.gameObject.SetActive(false);
        }

        int index = 0;
        foreach (KeyValuePair<PropertyConstants, int> item in effect)
        {
            PropertyConstants proId = item.Key;
            int value = item.Value;
            int valueNext = effectNext[proId];
            int valueMax = effectMax[proId];
            ExtProgressbar slider = null;

            // A new bar is instantiated only when the pool has fewer bars than the current row
            // needs.
            if (sliderList.Count < index + 1)
            {
                slider = Instantiate(sliderPrefab);
                slider.gameObject.SetActive(true);
                sliderList.Add(slider);
            }
            else
            {
                slider = sliderList[index];
                slider.gameObject.SetActive(true);
            }

            string labelValue = string.Format("{0}: ", Utils.getPropertyName((int)proId));
            slider.transform.parent = transform;
            slider.transform.localScale = Vector3.one;

            // Row n sits n*offset below the top. For example, the third bar (index 2) goes at -100
            // with the default offset of 50.
            slider.transform.localPosition = new Vector3(0, -index * offset, 0);
            //新建建筑效果为0
            if (build.level == 0)
            {
                value = 0;
            }


            // Example: value 200, next 300 and max 1000 give a fill of 0.2, a preview fill of 0.3
            // and right-hand text of +100.
            int changeValue = Mathf.Abs(valueNext - value);
            float pro = (float)value / (float)valueMax;
            float proAll = (float)valueNext / (float)valueMax;
            string value_left = Mathf.Abs(value) > 0 ? Mathf.Abs(value).FormatWithComma() : string.Empty;
            PropertyConstants proType = PropertyProxy.Instance.GetProperyEnum((int)proId);
            // Tax rate is shown as a decrease with a minus sign, and type flags that case for the
            // bar.
            string signal = proType== PropertyConstants.TRADE_TAX_RATE?"-" :"+";
            bool type = proType == PropertyConstants.TRADE_TAX_RATE ? true : false;
            

            string value_right = changeValue > 0 ? signal+changeValue.FormatWithComma() : string.Empty;
            switch (proType)
            {
                case PropertyConstants.TRADE_TAX_RATE://税利率
                case PropertyConstants.ALLIANCE_HELP_TIME://联盟援助帮助时间
                case PropertyConstants.TRAINING_SPEED://军队训练时间减少
                case PropertyConstants.RESEARCH_SPEED://研究加速
                    // These four properties get a percent sign, but only on texts that are not
                    // empty.
                    if (!string.IsNullOrEmpty(value_left))
                    {
                        value_left += "%";
                    }
                    if (!string.IsNullOrEmpty(value_right))
                    {
                        value_right += "%";
                    }
                    break;
            }


            slider.SetValue(labelValue, pro, proAll, value_left, value_right, type);

            index += 1;
        }
        // Hides the template so that only the instantiated copies stay visible.
        sliderPrefab.gameObject.SetActive(false);

        // Height of the stacked bars, for example three effects at offset 50 give 150.
        return effect.Count * offset;
    }
}
