/*
 * A list row showing an icon loaded from Resources, a name, a count with thousands separators and
 * a level text from Utils.getTroopLevel. It is filled either by assigning a MapTabVO to Data, as
 * MapTroopInfoContent does, or by calling SetData with raw values.
 */
using UnityEngine;
using SELSAVIO.AssetBundles;
using SELSAVIO;

public class MapInfoItem : ViewListItem {

	public static string TypeName = "MapInfoItem";

	public UITexture ico;
	public UILabel lblNumber;
	public UILabel lblName;
	public UILabel lblLevel;
	
    public override string Type
    {
       get{
           return TypeName;
       }
   }

	public override object Data{
		get{
			return base.Data;
		}
		set{
			base.Data = value;
			// Data must hold a MapTabVO; any other value casts to null here.
			MapTabVO vo = base.Data as MapTabVO;
			ico.mainTexture = Resources.Load<Texture2D>(vo.ico);
			lblName.text = vo.name;
			lblNumber.text = vo.num.FormatWithComma();
			lblLevel.text = Utils.getTroopLevel(vo.level);
		}
	}
  
  public void SetData(string icoPath,int num, string name, int level){
	// Unlike the Data setter, a zero count shows an empty label instead of "0".
	string a = num == 0?string.Empty:num.FormatWithComma();
	ico.mainTexture = Resources.Load<Texture2D>(icoPath);
	lblName.text = name;
	lblNumber.text = a;
	lblLevel.text = Utils.getTroopLevel(level);
  }
}
