/*
 * Adds a lock state to the silver chest. While locked, the open group, animation and refresh loop
 * give way to the lock group, whose unlock action sends OpenLock upward, and reward previews are
 * blocked.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using WelveLia;
using UnityEngine;

public class GoldLoginChest : SilverLoginChest
{
	public GameObject lockGroup;
	public UIButton btnUnLock;
	public UILabel lblUnLock;

	public override void Awake ()
	{
		base.Awake ();
		lblUnLock.text = I18n.T ("common.get");
	}

	public override void SetData (LoginChestVO chest)
	{
		base.SetData (chest);
		if (chest.IsLock) {
			StopChestEffect ();
			lblCount.gameObject.SetActive (false);
			openGroup.gameObject.SetActive (false);
			lockGroup.gameObject.SetActive (true);
			if (IsInvoking ("UpdateUI")) {
				CancelInvoke ("UpdateUI");
			}
		} else {
			openGroup.gameObject.SetActive (true);
			UpdateUI ();
		}
		// Runs in both branches, so the count label always shows the remaining gold chests and
		// replaces the silver total.
		lblCount.gameObject.SetActive (true);
		lblCount.text = I18n.T ("common.leftgoldchest") + ": " + chest.leftCount;

	}

	protected override void UpdateUI ()
	{
		if (!chest.IsLock) {
			base.UpdateUI ();
			lockGroup.gameObject.SetActive (false);
		}
	}

	public override void OnOpenRewards ()
	{
		if (!chest.IsLock) {
			base.OnOpenRewards();
		}
	}

	public void OnOpenLock ()
	{
		SendMessageUpwards ("OpenLock", chest);
	}
}
