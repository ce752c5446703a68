/*
 * Displays one material in the combine grid: count, icon, quality-coloured background and a
 * selection marker. A click reports Quality - 1 to ancestors through clickGridCell, except at
 * Quality 6, which shows a max-quality toaster instead. PlayEffect spawns a copy of the fly text
 * and tweens it upward before destroying it.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;

public class MaterialsCombineGridCell : MonoBehaviour {
    public UITexture ico;
    public UITexture quality;
    public UILabel lblNum;
    public UISprite s_select;
    /// <summary>
    /// Compared with 6 as the top quality; a click sends this value minus one.
    /// </summary>
    public int Quality;
    public UILabel flytext;

    public void SetData(WelveLia.ItemVO vo)
    {
        SetNum(vo.count);
        SetTexture(vo);
    }

    private void SetNum(int num)
    {
        lblNum.text = num.FormatWithComma();
    }

    private void SetTexture(WelveLia.ItemVO vo)
    {
        ico.mainTexture = ItemProxy.Instance.loadIcoTexture(vo);
        quality.mainTexture = ItemProxy.Instance.loadIcoBGTexture(vo);
        quality.color = Utils.getQualityColor(vo.getIcoQuality());
    }

    public void SetSelect(bool state)
    {
        s_select.gameObject.SetActive(state);
    }

    public void OnClickCell()
    {
        if (Quality == 6)
        {
            ToasterProxy.Instance.ShowToaster(I18n.T("toaster.material.combine.maxquality"), "common_tanhao");
            return;
        }
        // SendMessageUpwards calls clickGridCell on this object and its ancestors; Quality 3 sends
        // 2.
        SendMessageUpwards("clickGridCell", Quality - 1);
    }

    public void PlayEffect()
    {
        var i = Create();
        GoTweenConfig config = new GoTweenConfig();
        // The clone starts at (78,-138) and moves 48 units up to (78,-90) in 0.5 s, then is
        // destroyed on completion.
        config.localPosition(new Vector3(78, -90, 0), false);
        config.setIterations(1);
        config.setEaseType(GoEaseType.Linear);
        config.onComplete((tween) =>
        {
            Destroy(i.gameObject);
        });

        Go.to(i.gameObject.transform, 0.5f, config);
    }

    private UILabel Create()
    {
        var i = (UILabel)Instantiate(flytext);
        i.transform.parent = transform;
        i.transform.localScale = Vector3.one;
        i.transform.localPosition = new Vector3(78, -138, 0);
        i.gameObject.SetActive(true);

        return i;
    }
}
