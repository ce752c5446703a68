/*
 * One resource entry of the wish tree: updateUI shows the stored resource amount and, when asked,
 * its gold count, and ClickItem sends a ClickWish message up the hierarchy.
 */
using UnityEngine;
using SELSAVIO;
using I18N = SELSAVIO.I18N.I18n;
using WelveLia;


public class WishingTreeItem : MonoBehaviour {
    public UILabel lblNum;
    public UILabel lblGold;
    public UILabel lblTips;

    private WelveLia.WishingTreeResourceVO vo;
    public ResourceConstants wishTag;

	// Use this for initialization
	void Start () {
		lblTips.text = I18N.T("common.clicktoget");
	}

    public void updateUI(WelveLia.WishingTreeResourceVO _vo ,bool isShowGold)
    {
		vo = _vo;
        lblGold.gameObject.SetActive(isShowGold);
        lblGold.text = vo.self_glod_count.ToString();
        lblNum.text = ExtraMethods.FormatWithComma(vo.self_resource_count);
    }

    public void ClickItem()
    {
		// The message carries the tag, gold count, resource count and the tag again, in that
		// order.
		SendMessageUpwards ("ClickWish", new int[] {(int)wishTag,vo.self_glod_count,vo.self_resource_count,(int)wishTag});
    }
}
