/*
 * Shows an explanatory image, title and description for a tapped map cell. SetData picks a type
 * number from the cell's kind and uses it to build both the texture path and the title key.
 */
using UnityEngine;
using JsonFx.Json;
using SELSAVIO.MVC;
using SELSAVIO;
using SELSAVIO.I18N;
using WelveLia;

[ContentIDAttribute("fte_map_alert")]
[SELSAVIO.MVC.Register(typeof(FTEMapAlertMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class FTEMapAlert : GKContent
{
    public UITexture image;
    public UILabel titleLabel;
    public UILabel descLabel;

    public void SetData(MapCellVO mapCell)
    {
        // The checks run in order and the first match wins, so a fog cell gets type 0 even if
        // other flags are set. A cell that matches none keeps type 0 with an empty description.
        int type = 0;
        if (image.mainTexture != null)
        {
            // The previous texture is unloaded before the new one is loaded.
            Resources.UnloadAsset(image.mainTexture);
            image.mainTexture = null;
        }
        string desc = string.Empty;
        if (mapCell.IsFog)
        {
            type = 0;
            desc = I18n.T("mapres.fog.detail");
        }
        else if (mapCell.isResource)
        {
            type = 1;
            desc = I18n.T("mapres.res.detail");
        }
        else if (mapCell.isCity)
        {
            type = 3;
            desc = I18n.T("mapres.city.detail");
        }
        else if (mapCell.IsFogTower)
        {
            type = 6;
            desc = I18n.T("mapres.tower.detail");
        }
        else if (mapCell.IsMapMerchant)
        {
            type = 7;
            desc = I18n.T("mapres.merchant.detail");
        }
        else if (mapCell.isMonster)
        {
            type = 2;
            desc = I18n.T("mapres.monster.detail");
        }
        image.mainTexture = Resources.Load<Texture2D>("Textures/fte/fte_" + type);

        titleLabel.text = I18n.T("mapfteinfo.title."+type);
        descLabel.text = desc;
    }
}
