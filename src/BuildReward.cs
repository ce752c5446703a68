/*
 * Shows the XP and power gained by upgrading a building. XP is taken from the next level's reward,
 * while power is the next level's reward minus the current level's.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuildReward : MonoBehaviour
{
    public UILabel lblExp;
    public UILabel lblExpNumber;
    public UILabel lblPower;
    public UILabel lblPowerNumer;
    public int offset = 20;

    public void Awake()
    {
        lblExp.text = SELSAVIO.I18N.I18n.T("common.xp") + ": ";
        lblPower.text = SELSAVIO.I18N.I18n.T("common.power") + ": ";
    }

    public int SetData(WelveLia.BuildingVO curr_build, WelveLia.BuildingVO next_build)
    {
        Dictionary<RewardConstatns, int> reward = next_build.reward;
        Dictionary<RewardConstatns, int> preward = curr_build.reward;

        RewardConstatns expType = RewardConstatns.REWARD_XP;
        RewardConstatns POWER = RewardConstatns.REWARD_POWER;

        if (reward.ContainsKey(expType))
        {
            int value = reward[expType];
            this.lblExpNumber.text = "+" + value;
        }
        else
        {
            // Without that reward, both the caption and the number are blanked.
            lblExp.text = string.Empty;
            lblExpNumber.text = string.Empty;
        }

        if (reward.ContainsKey(POWER))
        {
            // Level 0 shows the full power, otherwise the difference: 120 next against 100 now
            // shows +20. The current reward must contain power when the level is above 0.
            int value = reward[POWER] - (curr_build.level > 0 ? preward[POWER] : 0);
            this.lblPowerNumer.text = "+" + value;
        }
        else
        {
            lblPower.text = string.Empty;
            lblPowerNumer.text = string.Empty;
        }

        Utils.ConnectLabel(lblExp, lblExpNumber, 0, false);
        Utils.ConnectLabel(lblPower, lblPowerNumer, 0, false);

        // Height counts every reward entry, so two entries at offset 20 return 40.
        return reward.Count * offset;
    }
}
