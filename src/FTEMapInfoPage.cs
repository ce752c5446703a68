/*
 * One page of the intro carousel. It loads its texture, title and description by index and fades
 * its image according to the position value that the cover table's layout returns.
 */
using UnityEngine;
using SELSAVIO.I18N;

public class FTEMapInfoPage : CoverItem
{
    public UITexture img;
    public UILabel lblTitle;
    public UILabel lblDesc;


    public override void UpdateData(object data){
        SetData(System.Convert.ToInt32(data));

    }

    public void SetData(int index)
    {
        string path = "Textures/fte/fte_" + index;
        // The previous texture is unloaded before the index's texture is loaded from Resources.
        if (img.mainTexture != null)
        {
            Resources.UnloadAsset(img.mainTexture);
            img.mainTexture = null;
        }
        img.mainTexture= Resources.Load<Texture2D>(path);


        lblTitle.text = I18n.T("mapfteinfo.title." + index);
        lblDesc.text = I18n.T("mapfteinfo.desc." + index);
    }
    public override float UpdatePosition(Transform mParent, float cellWidth, float downScale, float offset)
    {
        float inner = base.UpdatePosition(mParent, cellWidth, downScale, offset);
        // Alpha = (cellWidth − inner × (1 − downScale)) / cellWidth. For example, cellWidth 400,
        // downScale 0.5 and inner 200 give 0.75, while inner 0 gives 1.
        img.alpha = (cellWidth - inner * (1 - downScale)) / cellWidth;
        return inner;
    }
   
}
