/*
 * Carries one reinforcement's job, march and player identifiers, a march type, per-key troop
 * counts and a UI open flag. TroopNums sums every value in troops, which the constructor starts
 * empty.
 */
using System.Collections.Generic;

public class EmbassyReinforceVO : WelveLiaVO
{
    public long job_id;
    public long march_id;
    public int player_id;
    public string player_name;
    public int player_icon;

    //行军类型(协助多次请求时区分按钮操作)
    public int march_type;
    //部队兵力
    public Dictionary<string, int> troops;
    //是否打开本界面开关
    public bool openState;

    public EmbassyReinforceVO()
    {
        job_id = 0L;
        march_id = 0L;
        player_id = 0;
        openState = false;
        troops = new Dictionary<string, int>();
    }
    /// <summary>
    /// troops的所有值总和
    /// </summary>
    public int TroopNums
    {
        get
        {
            int sum = 0;
            // Only values are added and keys are ignored, so {"1":30,"2":20} gives 50; an empty
            // dictionary gives 0.
            foreach (KeyValuePair<string, int> troop in troops)
            {
                sum += troop.Value;
            }
            return sum;
        }


    }
}
