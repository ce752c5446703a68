/*
 * Holds left-side HUD entries. On wake it hides the tip icon, and it hides the quest entry unless
 * PlayerProxy reports FTEComplete. SetQuestVisible toggles the quest entry.
 */
using UnityEngine;

public class Left : MonoBehaviour {

	public GameObject quest;
	public GameObject store;
	public GameObject alliance;
	public GameObject mail;

	public UISprite tipIco;

	// Use this for initialization
	public void Awake () {
		tipIco.gameObject.SetActive (false);

		if (!PlayerProxy.Instance.FTEComplete) {
			SetQuestVisible(false);
		}
	}

	public void SetQuestVisible(bool b){
		if (b) {
			quest.gameObject.SetActive (true);
		}
		else
			quest.gameObject.SetActive (false);
	}
}
