/*
 * Picks one localized detail text for a map cell, chosen by what the cell holds.
 */
using UnityEngine;
using SELSAVIO.MVC;
using WelveLia;

[Register(typeof(MapResourceInfoMediator))]
[ContentID("map_resource_info")]
public class MapResourceInfo : GKContent {
    public UILabel lblContent;

	/// <summary>
	/// A fogged cell returns early with the fog text, before the type is looked at.
	/// </summary>
	public void SetData(MapCellVO mapCell){

        if (mapCell.IsFog){
            lblContent.text = SELSAVIO.I18N.I18n.T("mapres.fog.detail");
            return;
        }

        // The five resource types share one text. A MONSTER cell checks IsFogTower before
        // IsMapMerchant, so a cell flagged as both shows the tower text. Any other type leaves the
        // label unchanged.
        switch ((MapTypeConstants)mapCell.obj_type)
        {
            case MapTypeConstants.ORE:
            case MapTypeConstants.GOLD:
            case MapTypeConstants.STONE:
            case MapTypeConstants.WOOD:
            case MapTypeConstants.FOOD:
                lblContent.text = SELSAVIO.I18N.I18n.T("mapres.res.detail");
                break;
            case MapTypeConstants.MONSTER:
                if (mapCell.IsFogTower){
                    lblContent.text = SELSAVIO.I18N.I18n.T("mapres.tower.detail");
                }
                else if (mapCell.IsMapMerchant){
                    lblContent.text = SELSAVIO.I18N.I18n.T("mapres.merchant.detail");
                }
                else{
                    lblContent.text = SELSAVIO.I18N.I18n.T("mapres.monster.detail");
                }
                break;
            default:
                break;
        }
	}
}
