/*
 * Description panel of a player profile showing a power breakdown and combat statistics inside a
 * scroll view. initLocal runs once, recording both panels' design positions and setting localized
 * captions. initUI shows the power panel only for the local player and otherwise moves the combat
 * panel into the power panel's place. initData fills the values, power only for the local player,
 * then points the scroll shadow at the content transform and refreshes it; setEquipmentPower later
 * updates the equipment and total power figures alone.
 */
using WelveLia;
using GKServer;
using UnityEngine;

/**
 * @brief 玩家介绍界面view
 */
public class PlayerDescView : MonoBehaviour
{
	private const int LINE_TITLE = 40;
	private const int LINE_HEIGHT = 30;
	/**
	 * 战力
	 */
	public GameObject Desc_power_panel;
	public UILabel powerTitle;
	public UILabel TotalPower;
	public UILabel LordPower;
	public UILabel TroopPower;
	public UILabel BuildingPower;
	public UILabel SciencePower;
	public UILabel TrapPower;
	public UILabel EquipmentPower;
	public UILabel TotalPower_value;
	public UILabel LordPower_value;
	public UILabel TroopPower_value;
	public UILabel BuildingPower_value;
	public UILabel SciencePower_value;
	public UILabel TrapPower_value;
	public UILabel EquipmentPower_value;

	public GameObject Desc_combat_panel;
	public UILabel combatTitle;
	public UILabel BattlesWon;
	public UILabel BattlesLost;
	public UILabel AttacksWon;
	public UILabel AttacksLost;
	public UILabel DefensesWon;
	public UILabel DefensesLost;
	public UILabel VictoryRate;
	public UILabel ScoutCount;
	public UILabel TroopsKilled;
	public UILabel TroopsLost;
	public UILabel TrapsDestroyed;
	public UILabel TrapsLost;
	public UILabel HealedTroops;
	public UILabel MonstersKilled;
	
	public UILabel BattlesWon_value;
	public UILabel BattlesLost_value;
	public UILabel AttacksWon_value;
	public UILabel AttacksLost_value;
	public UILabel DefensesWon_value;
	public UILabel DefensesLost_value;
	public UILabel VictoryRate_value;
	public UILabel ScoutCount_value;
	public UILabel TroopsKilled_value;
	public UILabel TroopsLost_value;
	public UILabel TrapsDestroyed_value;
	public UILabel TrapsLost_value;
	public UILabel HealedTroops_value;
	public UILabel MonstersKilled_value;

	/**
	 * scrollview
	 */
	public Transform content;
	public GKListViewShadow shadow;
	
	/// <summary>
	/// Design-time positions that initUI restores or swaps between when the view switches profiles.
	/// </summary>
	private Vector3 desc_power_pos;
	private Vector3 desc_combat_pos;
	private bool isInitLocal = false;
	public void initLocal()
	{
		if(isInitLocal)
		{
			return;
		}
		isInitLocal = true;
		// Captured before any initUI call has moved the panels, and the flag stops a later
		// re-capture, so these stay the original layout positions.
		desc_power_pos = Desc_power_panel.transform.localPosition;
		desc_combat_pos = Desc_combat_panel.transform.localPosition;
		powerTitle.text = SELSAVIO.I18N.I18n.T ("common.power");
		TotalPower.text = SELSAVIO.I18N.I18n.T ("player.desc.totalpower");
		LordPower.text = SELSAVIO.I18N.I18n.T ("player.desc.lordpower");
		TroopPower.text = SELSAVIO.I18N.I18n.T ("player.desc.trooppower");
		BuildingPower.text = SELSAVIO.I18N.I18n.T ("player.desc.buildingpower");
		SciencePower.text = SELSAVIO.I18N.I18n.T ("player.desc.sciencepower");
		TrapPower.text = SELSAVIO.I18N.I18n.T ("player.desc.trappower");
		EquipmentPower.text = SELSAVIO.I18N.I18n.T ("player.desc.equipmentpower");

		combatTitle.text = SELSAVIO.I18N.I18n.T ("player.desc.combatstats");
		BattlesWon.text = SELSAVIO.I18N.I18n.T ("player.desc.battleswon");
		BattlesLost.text = SELSAVIO.I18N.I18n.T ("player.desc.battleslost");
		AttacksWon.text = SELSAVIO.I18N.I18n.T ("player.desc.attackswon");
		AttacksLost.text = SELSAVIO.I18N.I18n.T ("player.desc.attackslost");
		DefensesWon.text = SELSAVIO.I18N.I18n.T ("player.desc.defenseswon");
		DefensesLost.text = SELSAVIO.I18N.I18n.T ("player.desc.defenseslost");
		VictoryRate.text = SELSAVIO.I18N.I18n.T ("player.desc.victoryrate");
		ScoutCount.text = SELSAVIO.I18N.I18n.T ("player.desc.scoutcount");
		TroopsKilled.text = SELSAVIO.I18N.I18n.T ("player.desc.troopskilled");
		TroopsLost.text = SELSAVIO.I18N.I18n.T ("player.desc.troopslost");
		TrapsDestroyed.text = SELSAVIO.I18N.I18n.T ("player.desc.trapsdestroyed");
		TrapsLost.text = SELSAVIO.I18N.I18n.T ("player.desc.trapslost");
		HealedTroops.text = SELSAVIO.I18N.I18n.T ("player.desc.healedtroops");
		MonstersKilled.text = SELSAVIO.I18N.I18n.T ("player.desc.monsterskilled");
	}

	/**
	 * @brief 初始化UI
	 */
	public void initUI(bool isOwn)
	{
		initLocal ();
		if(isOwn)
		{
			Desc_power_panel.SetActive(true);
			// Moves the combat panel back to its own slot in case an earlier other-player profile
			// had moved it up.
			Desc_power_panel.transform.localPosition = desc_power_pos;
			Desc_combat_panel.transform.localPosition = desc_combat_pos;
		}
		else
		{
			Desc_power_panel.SetActive(false);
			// The hidden power panel would leave a gap, so the combat panel takes the power
			// panel's position and starts at the top.
			Desc_combat_panel.transform.localPosition = desc_power_pos;
		}
	}

	/**
	 * @brief 初始化数据
	 */
	public void initData(ApiPlayerInfoVO apivo)
	{
		// Ownership is worked out again from the IDs rather than taken from initUI's argument.
		bool isOwn = apivo.id == PlayerProxy.Instance.playerId;
		if(isOwn)
		{
			// For other players the power labels keep their old text; the power panel is hidden
			// for them by initUI.
			TotalPower_value.text = ExtraMethods.FormatWithComma(apivo.TotalPower);
			LordPower_value.text = ExtraMethods.FormatWithComma(apivo.LordPower);
			TroopPower_value.text = ExtraMethods.FormatWithComma(apivo.TroopPower);
			BuildingPower_value.text = ExtraMethods.FormatWithComma(apivo.BuildingPower);
			SciencePower_value.text = ExtraMethods.FormatWithComma(apivo.SciencePower);
			TrapPower_value.text = ExtraMethods.FormatWithComma(apivo.TrapPower);
			EquipmentPower_value.text = ExtraMethods.FormatWithComma(apivo.EquipmentPower);
		}
		BattlesWon_value.text = ExtraMethods.FormatWithComma(apivo.battles_won);
		BattlesLost_value.text = ExtraMethods.FormatWithComma(apivo.battles_lost);
		AttacksWon_value.text = ExtraMethods.FormatWithComma(apivo.attacks_won);
		AttacksLost_value.text = ExtraMethods.FormatWithComma(apivo.attacks_lost);
		DefensesWon_value.text = ExtraMethods.FormatWithComma(apivo.defenses_won);
		DefensesLost_value.text = ExtraMethods.FormatWithComma(apivo.defenses_lost);
		// Victory rate is shown as given with a percent sign appended and no comma grouping, so 57
		// becomes "57%".
		VictoryRate_value.text = apivo.victory_rate + "%";
		ScoutCount_value.text = ExtraMethods.FormatWithComma(apivo.scout_count);
		TroopsKilled_value.text = ExtraMethods.FormatWithComma(apivo.troops_killed);
		TroopsLost_value.text = ExtraMethods.FormatWithComma(apivo.troops_lost);
		TrapsDestroyed_value.text = ExtraMethods.FormatWithComma(apivo.traps_detroyed);
		TrapsLost_value.text = ExtraMethods.FormatWithComma(apivo.traps_lost);
		HealedTroops_value.text = ExtraMethods.FormatWithComma(apivo.troops_healed);
		MonstersKilled_value.text = ExtraMethods.FormatWithComma(apivo.monsters_killed);
		// The shadow reads positions through these delegates; they are set on every initData
		// before UpdateShadow redraws it.
		shadow.GetTopItemY = GetLeftItemY;
		shadow.GetBottomItemY = GetRightItemY;
		shadow.GetBottomItemHeight = GetRightItemHeight;
		shadow.UpdateShadow ();
	}
	private float GetLeftItemY()
	{
		// Top and bottom both read the content's local y, and each returns 0 when no content is
		// assigned.
		if(content != null)
		{
			return content.transform.localPosition.y;
		}
		return 0;
	}
	private float GetRightItemY()
	{
		if(content != null)
		{
			return content.transform.localPosition.y;
		}
		return 0;
	}
	
	private float GetRightItemHeight()
	{
		if(content != null)
		{
			// Requires a BoxCollider on content; its y size serves as the height of the scrolled
			// block.
			return content.GetComponent<BoxCollider>().size.y;
		}
		return 0;
	}

	/**
	 * @brief 设置装备战力
	 * @param 装备战力
	 */
	public void setEquipmentPower(int EquipmentPower,long totalPower)
	{
		// Equipment power arrives as an int and total power as a long; both are shown with comma
		// grouping.
		EquipmentPower_value.text = ExtraMethods.FormatWithComma(EquipmentPower);
		TotalPower_value.text = ExtraMethods.FormatWithComma(totalPower);
	}
}
