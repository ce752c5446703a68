/*
 * A panel that is shown or hidden on demand, with localized labels; OnSearch reads the input and
 * only logs the entered name.
 */
using SELSAVIO.I18N;
using UnityEngine;

public class SearchPlayer : MonoBehaviour {

	public UILabel lblHead;
	public UIInput txtInput;
	public UIButton btnSearch;
	public UILabel lblSearch;

	public void Awake () {
		this.lblHead.text = I18n.T("common.searchplayer");
		// The search button label uses the "common.reply" key.
		this.lblSearch.text = I18n.T("common.reply");
	}

	public void Show()
	{
		this.gameObject.SetActive(true);
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);
	}

	public void OnSearch()
	{
		var playerName = this.txtInput.value;
		Debug.Log("playerName:==>"+ playerName);
	}
	
}
