/*
 * Fills one troop cell of a reinforcement grid, or blanks it as padding when isOnlyLine hides the
 * icon and both labels.
 */
using UnityEngine;

public class EmbassyVIewLittleItem : MonoBehaviour {
	public UITexture ico;
	public UILabel lblNum;
	public UILabel lblLevel;
	
	public void setData(string troopID,int troopNum,bool isOnlyLine=false){
		this.transform.Reset();
		if(isOnlyLine){
			ico.gameObject.SetActive(false);
			lblNum.gameObject.SetActive(false);
			lblLevel.gameObject.SetActive(false);
		}else{
			ico.gameObject.SetActive(true);
			lblNum.gameObject.SetActive(true);
			lblLevel.gameObject.SetActive(true);
			// The id must parse as an integer; troopInt % 100 gives the level, so "1203" shows
			// level 3.
			int troopInt=System.Convert.ToInt32(troopID);
			lblNum.text = troopNum.FormatWithComma(); 
			lblLevel.text =string.Format(SELSAVIO.I18N.I18n.T("common.level.value"), troopInt % 100);
			ico.mainTexture =	Resources.Load<Texture2D>(ResourceManager.getTroopIcoPath(troopInt));
		}
	}
}
