/*
 * Displays one reward as an icon, count, quality background texture and quality colour. Awake
 * hides the description label. ShowTooltip passes the stored reward's name and description to
 * UIItemTip at the item's screen position.
 */
using UnityEngine;
using WelveLia;

public class RewardListItem : ViewListItem {
	public static string TypeName="RewardListItem";

    public UITexture ico_item;
    public UILabel lblNumber;
    public UILabel lblDesc;
    public UITexture qualityTexture;

    /// <summary>
    /// Stored by SetData for ShowTooltip, so a tooltip needs SetData to have run first.
    /// </summary>
    private RewardVO vo;
	
	public RewardListItem () {
	}
	
	public override string Type
	{
		get {return TypeName;}
	}

    public void Awake()
    {
        lblDesc.gameObject.SetActive(false);
    }

    public void SetData(RewardVO rewardVO)
    {
        vo = rewardVO;
        ico_item.mainTexture = Resources.Load<Texture2D>(rewardVO.item_ico);
        lblNumber.text = rewardVO.itemCount.ToString();
        qualityTexture.mainTexture = ItemProxy.Instance.loadIcoBGTexture(rewardVO.item);
        qualityTexture.color = Utils.getQualityColor(rewardVO.item.getIcoQuality());
    }

    public void ShowTooltip()
    {
        Vector3 desPoint = transform.localPosition;
        desPoint.x += ico_item.width / 2f;
        // The tooltip anchor is the item's world position converted to screen space through the
        // camera of the current UI camera.
        UIItemTip.Show(vo.itemName, vo.itemDesc, ico_item.width, UICamera.current.GetComponent<Camera>().WorldToScreenPoint(transform.position));
    }
}
