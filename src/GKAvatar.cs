using System;
using UnityEngine;

/// <summary>
/// The player's portrait in the chrome: avatar, level, exp and stamina bars, VIP level (greyed
/// while VIP is not active) and a mark for unspent skill points. A tap raises ClickAvatarHandler.
/// </summary>
public class GKAvatar : MonoBehaviour
{
	public event Action ClickAvatarHandler;

	public UITexture avatarIco;
	public UILabel lblLevel;
	public UISlider expBar;
	public UISlider staminaBar;
	public UILabel lblVIP;
	public UISprite vipIco;
	public GameObject skillTip;
	public GameObject bomb_animation;

	/// <summary>
	/// How long the small VIP animation stays up once it has been switched on.
	/// </summary>
	public float bombTime = 1.5f;
	private float bombElapsed;

	void Awake()
	{
		bomb_animation.SetActive(false);
		skillTip.SetActive(false);
	}

	void Update()
	{
		if (!bomb_animation.activeSelf) return;
		bombElapsed += Time.deltaTime;
		if (bombElapsed >= bombTime)
		{
			bombElapsed = 0f;
			bomb_animation.SetActive(false);
		}
	}

	public void OnClick()
	{
		if (ClickAvatarHandler != null) ClickAvatarHandler();
	}

	public void SetAvatar(int avatar)
	{
		avatarIco.mainTexture = Resources.Load<Texture2D>(PlayerProxy.Instance.getIcoPath(avatar));
	}

	public void SetExp(int current, int total)
	{
		expBar.value = total > 0 ? Mathf.Clamp01((float)current / total) : 0f;
	}

	public void SetLevel(int level)
	{
		lblLevel.text = level.ToString();
	}

	public void SetStamina(int current, int total)
	{
		staminaBar.value = total > 0 ? Mathf.Clamp01((float)current / total) : 0f;
	}

	public void SetVIP(string vip)
	{
		lblVIP.text = vip;
	}

	public void SetSkillStatus()
	{
		skillTip.SetActive(PlayerProxy.Instance.skillPointNormal > 0 || PlayerProxy.Instance.skillPointMonster > 0);
	}

	public void updateVIPActive()
	{
		if (VIPProxy.Instance.isVipActive())
			ImageEffect.TurnNormal(vipIco);
		else
			ImageEffect.TurnGray(vipIco);
	}
}
