/*
 * Avatar panel of a player profile, showing experience and stamina bars, the hero picture and
 * related buttons. initUI toggles own-player controls (skills, change avatar, stamina) against
 * other-player controls (message, alliance), and initData then fills the bars and loads the
 * avatar. Changing the avatar is two steps: setPlayerAvatar fades the picture out with TweenAlpha,
 * and endSetPlayerAvatar reloads it from PlayerProxy and fades it back in. setStamina remembers
 * the previous seconds-to-full to spot the moment stamina becomes full.
 */
using WelveLia;
using GKServer;
using UnityEngine;

public class PlayerAvatarView : MonoBehaviour
{
	/**
	 * 精力、经验
	 */
	public UIProgressBar Avatar_EXP_progress;
	public UILabel Avatar_EXP_label;
	public UIProgressBar Avatar_stamina_progress;
	public UILabel Avatar_stamina_label;
	/**
	 * 头像
	 */
	public UITexture Avatar_avatar;
	public UILabel Avatar_message_label;
	public UILabel Avatar_alliance_label;
	public UILabel Avatar_skills_label;
	public GameObject Avatar_more_points;
	public UIButton Avatar_changeavatar_btn;
	public UIButton Avatar_addstamina_btn;
	/**
	 * 装备
	 */
	public UITexture EQUIP_weapon_ico;
	public UILabel EQUIP_weapon_level;
	public UITexture EQUIP_TOP_ico;
	public UILabel EQUIP_TOP_level;
	public UITexture EQUIP_shoes_ico;
	public UILabel EQUIP_shoes_level;
	public UITexture EQUIP_helmit_ico;
	public UILabel EQUIP_helmit_level;
	public UITexture EQUIP_pants_ico;
	public UILabel EQUIP_pants_level;
	public UITexture EQUIP_ACC_ico;
	public UILabel EQUIP_ACC_level;
	public GameObject indictor;

	private bool isInitLocal = false;
	private bool isOwn;
	/// <summary>
	/// Seconds-to-full from the previous setStamina call, compared with the new value to detect the
	/// change to zero.
	/// </summary>
	private int preStaminaTime;
	public int preAvatar{ get; set;}
	public ApiPlayerInfoVO playerInfo{ get; set;}

	public int avatar
	{
		get;
		set;
	}
	
	public void initLocal()
	{
		// Localized captions are set only once per component.
		if(isInitLocal)
		{
			return;
		}
		isInitLocal = true;
		Avatar_message_label.text = SELSAVIO.I18N.I18n.T ("common.message");
		Avatar_alliance_label.text = SELSAVIO.I18N.I18n.T ("common.alliance");
		Avatar_skills_label.text = SELSAVIO.I18N.I18n.T ("common.skills");
	}

	/**********************UI初始化*************/
	public void initUI(bool isOwn)
	{
		initLocal ();
		this.isOwn = isOwn;
		// The parents of the skills, alliance and message labels are toggled, so each caption
		// hides together with its container.
		Avatar_skills_label.transform.parent.gameObject.SetActive(isOwn);
		Avatar_changeavatar_btn.gameObject.SetActive(isOwn);
		Avatar_stamina_progress.gameObject.SetActive(isOwn);
		Avatar_addstamina_btn.gameObject.SetActive(isOwn);
		Avatar_alliance_label.transform.parent.gameObject.SetActive (!isOwn);
		Avatar_message_label.transform.parent.gameObject.SetActive (!isOwn);
		gameObject.SetActive (true);
	}

	/**
	 * @brief 初始化数据
	 */
	public void initData(ApiPlayerInfoVO apivo)
	{
		playerInfo = apivo;
		avatar = apivo.avatar;
		setExp (apivo.currentEXP, apivo.totalEXP);
		// Stamina is drawn only when the shown player is the local one.
		if(apivo.id == PlayerProxy.Instance.playerId)
		{
			// Stamina is shown only for the local player; the seconds left until full come from
			// PlayerProxy.
			setStamina(apivo.currentStamina,apivo.totalStamina,PlayerProxy.Instance.StaminaLeftTime);
		}
		PlayerProxy.Instance.loadHeroAvatar (playerInfo.avatar,this,indictor,Avatar_avatar, null,"hero_avatar");
		// The more-points marker reads the local player's skill points from PlayerProxy, whichever
		// profile is shown.
		Avatar_more_points.SetActive(PlayerProxy.Instance.skillPointNormal>0||PlayerProxy.Instance.skillPointMonster>0);
	}

	/**
	 * @brief 设置经验条
	 * @param 当前经验
	 * @param 总经验
	 */
	public void setExp(int currExp,int totalExp)
	{
		// For 250 of 1000 experience the bar value is 0.25.
		Avatar_EXP_progress.value = (float)currExp / (float)totalExp;
		Avatar_EXP_label.text = string.Format (SELSAVIO.I18N.I18n.T ("common.exp.value"), ExtraMethods.FormatWithComma(currExp),ExtraMethods.FormatWithComma(totalExp));
	}

	/**
     * @brief 设置精力条
     */
	public void setStamina()
	{
		// Parameterless refresh that takes all stamina figures from PlayerProxy.
		setStamina (PlayerProxy.Instance.CurrentStamina, PlayerProxy.Instance.TotalStamina,
		                          PlayerProxy.Instance.StaminaLeftTime);
	}

	private void setStamina(int currentStamina, int totalStamina, int staminaTime)
	{
		// isOwn comes from initUI, so initUI must run before initData or this refresh to show
		// anything.
		if(!isOwn)
		{
			return;
		}
		Avatar_stamina_progress.value = (float)currentStamina / (float)totalStamina;
		string staminaValue = string.Format (SELSAVIO.I18N.I18n.T ("common.stamina") + " {0}/{1}", ExtraMethods.FormatWithComma(currentStamina),ExtraMethods.FormatWithComma(totalStamina));
		// While time remains, the formatted countdown follows the value; when it drops from, say,
		// 90 to 0, preStaminaTime differs and "stamina_full" is sent once, and later calls with 0
		// match and send nothing. A first call with 0 sends nothing because preStaminaTime starts
		// at 0.
		if(staminaTime > 0)
		{
			staminaValue += "  " + Formatter.FormatTime(staminaTime, false);
		}
		else if(preStaminaTime != staminaTime)
		{
			SELSAVIO.MVC.Facade.Instance.SendNotification(new DefaultNotication("stamina_full"));
		}
		preStaminaTime = staminaTime;
		Avatar_stamina_label.text = staminaValue;
		// The add-stamina button shows only while stamina is below its maximum.
		Avatar_addstamina_btn.gameObject.SetActive(currentStamina < totalStamina);
	}

	/**
     * @brief 设置头像
    */
	public void setPlayerAvatar()
	{
		TweenAlpha tweenAlpha = Avatar_avatar.GetComponent<TweenAlpha>();
		tweenAlpha.PlayForward();
    }

	public void setPlayerName()
	{
		// Copies name and level into playerInfo only; no label on this view is redrawn here.
		playerInfo.name = PlayerProxy.Instance.Name;
		playerInfo.level = PlayerProxy.Instance.Level;
	}

	public void endSetPlayerAvatar()
	{
		// Takes the avatar PlayerProxy now stores, then reloads it and fades the picture back in
		// from the load callback.
		playerInfo.avatar = PlayerProxy.Instance.Avatar;
		avatar = playerInfo.avatar;
		PlayerProxy.Instance.loadHeroAvatar (playerInfo.avatar,this,indictor,Avatar_avatar,
		                                     delegate {
			TweenAlpha tweenAlpha = Avatar_avatar.GetComponent<TweenAlpha>();
			tweenAlpha.PlayReverse();
		}, "hero_avatar");
		preAvatar = playerInfo.avatar;
	}
}
