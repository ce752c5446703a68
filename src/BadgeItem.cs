/*
 * List row for one alliance badge part. SetData builds a Resources texture path from the type (0
 * border, 1 decoration, 2 icon) and the given name string, and loads it into txIco. The index is
 * stored for the owning list to read.
 */
using UnityEngine;

public class BadgeItem : ViewListItem
{
	public UILabel lblName;
	public UITexture txIco;

    public static string TypeName = "BadgeItem";
    public override string Type
    {
        get { return TypeName; }
    }
    private int _index = 0;
    public void SetData(int index,string str,int type)
    { 
        _index=index;
        lblName.text = str;
        string path=null;
        // The size is reset on every call because rows are reused; type 1 then enlarges it to
        // 106x117.
        txIco.width = 80;
        txIco.height = 88;
        if (type == 0)
        {
            path ="Textures/Alliance/badge/border/b_" + str;
        }
        else if (type == 1)
        {
            path = "Textures/Alliance/badge/deco/d_" + str;
            txIco.width = 106;
            txIco.height = 117;
        }
        else if (type == 2)
        { 
            path = "Textures/Alliance/badge/ico/ico_" + str; 
        }
        // A type other than 0, 1 or 2 leaves the previous texture in place.
        if (path !=null) {
            txIco.mainTexture = Resources.Load<Texture2D>(path);
        }
    }
    public void SetColor(string color) {
        lblName.color = NGUIText.ParseColor(color, 0);
    }
    public int index {
        get {
            return _index;
        }
    }
}
