/*
 * Shows a three-line description of a selected march: who owns it, what it is doing to which
 * target, and the time left. UpdateData builds the first two lines once from the MarchLineVO. It
 * then restarts a one-second repeat of UpdateTime, which only redraws the countdown from the
 * stored vo. OnDisable cancels that repeat.
 */
using UnityEngine;
using WelveLia;

public class MarchLineMenu : MonoBehaviour
{
    public UILabel lblDesc;
    private MarchLineVO vo;
    private string title = "";
    private string to = "";
    private string time = "";

    /// <summary>
    /// The object is activated before the repeat is scheduled.
    /// </summary>
    public void UpdateData(MarchLineVO vo)
    {
        this.vo = vo;
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }

        MarchSubType marchType = (MarchSubType)vo.march_type;
        MapTypeConstants marchTargetType = (MapTypeConstants)vo.target_objtype;

        title = Utils.AddBrackets(vo.alliance_tag, vo.player_name);
        // The target line is reset first, so a march type with no case below shows an empty line
        // instead of the previous march's text.
        to = string.Empty;

        switch (marchType)
        {
            case MarchSubType.ATTACK:
                switch (marchTargetType)
                {
                    // Resource tiles and empty tiles show the march's end coordinates. Monsters
                    // show their level and name. Any other target type shows the target player's
                    // name with the alliance tag added.
                    case MapTypeConstants.FOOD:
                    case MapTypeConstants.WOOD:
                    case MapTypeConstants.STONE:
                    case MapTypeConstants.ORE:
                    case MapTypeConstants.GOLD:
                    case MapTypeConstants.NONE:
                        to = SELSAVIO.I18N.I18n.T("common.occupying") + ": " + string.Format("X:{0} Y:{1}", vo.endX, vo.endY);
                        break;
                    case MapTypeConstants.MONSTER:
                        to = SELSAVIO.I18N.I18n.T("common.attacking") + ": " + GetMonsterName(vo.target_objtypeid);
                        break;
                    default:
                        to = SELSAVIO.I18N.I18n.T("common.attacking") + ": " + Utils.AddBrackets(vo.target_alliance_tag, vo.target_player_name);
                        break;
                }
                break;
            // All four rally subtypes share the same text.
            case MarchSubType.RALLY_JOIN:
			case MarchSubType.RALLY_ATTACK_MASTER:
			case MarchSubType.RALLY_ATTACK_SLAVE:			
			case MarchSubType.RALLY_ATTACK_DONE:
                to = SELSAVIO.I18N.I18n.T("common.warattacking") + ": " + Utils.AddBrackets(vo.target_alliance_tag, vo.target_player_name);
                break;
            case MarchSubType.TRANSPORT:
                to = SELSAVIO.I18N.I18n.T("common.tradingto") + ": " + Utils.AddBrackets(vo.target_alliance_tag, vo.target_player_name);
                break;
            case MarchSubType.REINFORCE:
                to = SELSAVIO.I18N.I18n.T("common.reinforcing") + ": " + Utils.AddBrackets(vo.target_alliance_tag, vo.target_player_name);
                break;
            case MarchSubType.SPY:
                to = SELSAVIO.I18N.I18n.T("common.scouting") + ": " + Utils.AddBrackets(vo.target_alliance_tag, vo.target_player_name);
                break;
            case MarchSubType.BUILD_FOG_TOWER:
                to = SELSAVIO.I18N.I18n.T("common.buildfogtower") + ": " + string.Format("X:{0} Y:{1}", vo.endX, vo.endY);
                break;
            case MarchSubType.BACK:
                to = SELSAVIO.I18N.I18n.T("common.returning");
                break;
        }

        // The label is drawn at once and then refreshed every second. Cancelling first means
        // repeated calls never stack several timers.
        UpdateTime();

        if (IsInvoking("UpdateTime"))
        {
            CancelInvoke("UpdateTime");
        }
        InvokeRepeating("UpdateTime", 0f, 1f);
    }

    /// <summary>
    /// The monster is looked up with 0 as its first argument and the given type id. Its level is
    /// put into the localized "common.level.value" format and placed before the name.
    /// </summary>
    private string GetMonsterName(int typeid)
    {
        MonsterVO vo = MonsterProxy.Instance.getMonster(0, typeid);
        string levelDesc = string.Format(SELSAVIO.I18N.I18n.T("common.level.value"), vo.level);
        return levelDesc + " " + vo.name;
    }

    void UpdateTime()
    {
        // The countdown passes Lefttime minus one to the formatter.
        lblDesc.text = string.Format("{0}\n{1}\n{2}", title, to, SELSAVIO.I18N.I18n.T("common.arrivingin") + ": " + Formatter.FormatTime(vo.Lefttime - 1, false));
    }

    /// <summary>
    /// Only when the timer was running does this cancel it and deactivate the object.
    /// </summary>
    void OnDisable()
    {
        if (IsInvoking("UpdateTime"))
        {
            CancelInvoke("UpdateTime");

            if (gameObject.activeInHierarchy)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
