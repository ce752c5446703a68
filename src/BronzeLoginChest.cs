/*
 * Shows one login chest with a claim button that turns into a countdown while the chest cannot yet
 * be opened; the silver and gold chests build on it. SetData starts a once-a-second UpdateUI loop.
 * The loop stops when the chest becomes openable, and a looping shake animation starts. Clicks are
 * sent up the hierarchy as OpenRewards or OpenChest messages.
 */
using System.Diagnostics;
using SELSAVIO;
using SELSAVIO.I18N;
using WelveLia;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class BronzeLoginChest : MonoBehaviour
{
	public UITexture texChest;
    public UITexture statebg;
	public UILabel lblName;
	public GameObject openGroup;
	public UIButton btnOpen;
	public UILabel lblBtnOpen;
	public GameObject timeGroup;
	public UILabel lblTime;
	protected LoginChestVO chest;
	private GoTweenChain chain;

	public virtual void Awake ()
	{
		lblBtnOpen.text = I18n.T ("common.claim");
		openGroup.gameObject.SetActive (true);
		timeGroup.gameObject.SetActive (false);
	}

	public virtual void SetData (LoginChestVO chest)
	{
		this.chest = chest;
		lblName.text = I18n.T ("common." + chest.ChestName + ".chest");
		UpdateUI ();
		// Cancelling before InvokeRepeating keeps a single one-second refresh running when SetData
		// is called again.
		if (IsInvoking ("UpdateUI")) {
			CancelInvoke ("UpdateUI");
		}
		InvokeRepeating ("UpdateUI", 0, 1f);
	}

	protected virtual void UpdateUI ()
	{
		if (chest.IsCanOpen) {
			lblBtnOpen.text = I18n.T ("common.claim");
			// Once claimable, the countdown stops. PlayChestEffect may still run twice per SetData,
			// but each run first stops the chain before it.
			CancelInvoke ("UpdateUI");
			Utils.enabledButton (btnOpen);
			PlayChestEffect ();
		} else {
			Utils.disabledButton (btnOpen);
			lblBtnOpen.text = Formatter.FormatTime (chest.LeftTime,true);
			StopChestEffect ();
		}
	}

	private void PlayChestEffect ()
	{
		StopChestEffect ();
		// iterations = -1 repeats the chain without end; one cycle lasts 0.2 + 0.08 + 0.08 + 0.2 +
		// 1 = 1.56 seconds.
		chain = new GoTweenChain (new GoTweenCollectionConfig {
			iterations = -1
		});
		chain.append (new GoTween (texChest.transform, 0.2f, new GoTweenConfig ().scale (1.2f).setIterations (1)));
		chain.append (new GoTween (texChest.transform, 0.08f, new GoTweenConfig ().rotation (new Vector3 (0, 0, 12)).setIterations (1)));
		chain.append (new GoTween (texChest.transform, 0.08f, new GoTweenConfig ().rotation (new Vector3 (0, 0, 0)).setIterations (1)));
		chain.append (new GoTween (texChest.transform, 0.2f, new GoTweenConfig ().scale (1).setIterations (1)));
		chain.appendDelay (1f);
		chain.playForward ();
	}

	protected void StopChestEffect ()
	{
		Go.killAllTweensWithTarget (texChest.transform);
		if (chain != null) {
			Go.removeTween (chain);
			chain = null;
		}
		// Resetting scale and rotation keeps a stopped animation from leaving the chest enlarged
		// or tilted.
		texChest.transform.localScale = Vector3.one;
		texChest.transform.localRotation = Quaternion.identity;
	}

	public void OnDestroy ()
	{
		StopChestEffect ();
	}

    public virtual void OnOpenRewards()
    {
        SendMessageUpwards("OpenRewards", chest);
    }

	public void OnOpenChest ()
	{
		SendMessageUpwards ("OpenChest", chest);
	}
}
