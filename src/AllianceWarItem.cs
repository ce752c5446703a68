/*
 * Renders one row of a list of alliance rallies, for either a rally's attack side or its defense
 * side. initData picks the attack or defend record by type and fills the labels. It sets
 * rallyStatues from the record's a_march_type. It then starts a once-per-second refreshRallyTime
 * loop that moves the progress slider and the countdown text. Once the rally time has run out, the
 * row asks its parents to reload the list, at most twice in a row. Clicks go up the hierarchy via
 * SendMessageUpwards, and the static helpers total the troop counts shown in the troops label.
 */
using UnityEngine;
using System.Collections.Generic;


public class AllianceWarItem : ViewListItem
{
	public static string TypeName = "AllianceWarItem";//列表里Item对象的命名

	public UITexture attackIco;
	public UILabel attackName;
	public UILabel attackMembers;
	
	public UILabel defenseName;
	public UILabel defenseMembers;
	public UILabel defensePosition;
	public UILabel troops;
	public UISlider rally;
	public UILabel rallyTime;
	public NGUICastleSlot castleSlot;

	/// <summary>
	/// Rally identifier field; nothing in this class reads or writes it.
	/// </summary>
	private int id;
	/// <summary>
	/// Set by initData; 1 means rallyAttackVO is filled, and the click and refresh code treat any
	/// other value as the defend side.
	/// </summary>
	private int type;

	private int defenseX;
	private int defenseY;
	
	private GKServer.RallyAttackVO rallyAttackVO;
	private GKServer.RallyDefendVO rallyDefendVO;

	/// <summary>
	/// Number of back-to-back end-of-rally reload requests sent since the timer last showed time
	/// remaining; caps them at two.
	/// </summary>
	private int refreshCount;
	
	public AllianceWarItem() {
	}
	
	public override string Type
	{
		get { return AllianceWarItem.TypeName; }
	}

    /// <summary>
    /// 0 by default, 1 when a_march_type is 10, 2 when it is 2; refreshRallyTime chooses the
    /// countdown caption from it.
    /// </summary>
    public int rallyStatues { get; set; }

	public override void initUI()//格子创建时候调用
	{
		ExtraMethods.Reset(this.transform);
	}
	
	/*
	 * 向Item传数据
	 * 确保Item已经创建出来，才可调用
	 */
	public void initData(WelveLiaVO data, int type)
	{
		this.type = type;

		// Shown troops are the sum of all rally members over hall-of-war capacity plus the
		// leader's own troops, e.g. capacity 50000 and leader 10000 give "x/60000".
		if (type == 1)
		{
			rallyAttackVO = (GKServer.RallyAttackVO)data;
			defenseX = rallyAttackVO.d_x;
			defenseY = rallyAttackVO.d_y;

			rallyStatues = 0;

			if (rallyAttackVO.a_march_type == 10)
			{
				rallyStatues = 1;
			}
			else if (rallyAttackVO.a_march_type == 2)
			{
				rallyStatues = 2;
			}

			attackIco.mainTexture = PlayerProxy.Instance.loadIcoTexture(rallyAttackVO.a_player_icon);
			attackName.text = string.Format("({0}) {1}", rallyAttackVO.a_alliance_tag, rallyAttackVO.a_player_name);
			attackMembers.text = ExtraMethods.FormatWithComma(rallyAttackVO.a_member_count);
			castleSlot.ShowLevel(rallyAttackVO.d_city_level);
			defenseName.text = string.Format("({0}) {1}", rallyAttackVO.d_alliance_tag, rallyAttackVO.d_player_name);
			defenseMembers.text = ExtraMethods.FormatWithComma(rallyAttackVO.d_member_count);
			defensePosition.text = string.Format("X:{0} Y:{1}", defenseX, defenseY);
			troops.text = string.Format(SELSAVIO.I18N.I18n.T("common.troops") + ": {0}/{1}", getAttackTroopCount(rallyAttackVO),
			                            rallyAttackVO.a_hallofwar_capacity + getMainAttackTroopCount(rallyAttackVO));
		}
		else if (type == 2)
		{
			// The defend side's troop total counts only qualifying reinforcements, shown over the
			// embassy capacity.
			rallyDefendVO = (GKServer.RallyDefendVO)data;
			defenseX = rallyDefendVO.d_x;
			defenseY = rallyDefendVO.d_y;

			rallyStatues = 0;

			if (rallyDefendVO.a_march_type == 10)
			{
				rallyStatues = 1;
			}
			else if (rallyDefendVO.a_march_type == 2)
			{
				rallyStatues = 2;
			}

			attackIco.mainTexture = PlayerProxy.Instance.loadIcoTexture(rallyDefendVO.a_player_icon);
			attackName.text = string.Format("({0}) {1}", rallyDefendVO.a_alliance_tag, rallyDefendVO.a_player_name);
			attackMembers.text = ExtraMethods.FormatWithComma(rallyDefendVO.a_member_count);
			castleSlot.ShowLevel(rallyDefendVO.d_city_level);
			defenseName.text = string.Format("({0}) {1}", rallyDefendVO.d_alliance_tag, rallyDefendVO.d_player_name);
			defenseMembers.text = ExtraMethods.FormatWithComma(rallyDefendVO.d_member_count);
			defensePosition.text = string.Format("X:{0} Y:{1}", defenseX, defenseY);
			troops.text = string.Format(SELSAVIO.I18N.I18n.T("common.troops") + ": {0}/{1}", getDefendTroopCount(rallyDefendVO),
										rallyDefendVO.d_embassy_capacity);
		}
		// CancelInvoke stops every pending Invoke on this component, so re-initialising a reused
		// row never stacks a second refresh loop.
		if (IsInvoking())
		{
			CancelInvoke();
		}
		// Runs refreshRallyTime right away and then every second until the row is destroyed or
		// re-initialised.
		InvokeRepeating("refreshRallyTime", 0, 1f);
	}

	//Item被点击时的事件
	public void OnClickItem()
	{
		if (type == 1)
		{
			SendMessageUpwards("clickWarRallyItem", rallyAttackVO);
		}
		else 
		{
			// Any type other than 1 sends the defend record.
			SendMessageUpwards("clickWarDefenseItem", rallyDefendVO);
		}
	}	

	public void OnClickDefense()
	{
		// The defender's map coordinates go to the parent as a two-element array, X first.
		SendMessageUpwards("clickDefenseIco", new int[] { defenseX, defenseY });
	}

    //Item删除时
    public void OnDestroy()
    {
		if (IsInvoking())
		{
			CancelInvoke();
		}
    }

	/// <summary>
	/// Progress is elapsed server time over total rally time, clamped at the total. With start
	/// 1000, end 1300 and ServerTime 1100, allTime is 300 and processTime is 100, so the slider
	/// shows 0.33 and the countdown 200. At ServerTime 1400, processTime clamps to 300, the slider
	/// fills and the countdown reads 0.
	/// </summary>
	public void refreshRallyTime()
	{
		int processTime = 0;
		int allTime = 0;
		if (type == 1)
		{
			allTime = rallyAttackVO.a_rally_end - rallyAttackVO.a_rally_start;
			processTime = Mathf.Min(Settings.ServerTime - rallyAttackVO.a_rally_start, allTime);
		}
		else
		{
			allTime = rallyDefendVO.a_rally_end - rallyDefendVO.a_rally_start;
			processTime = Mathf.Min(Settings.ServerTime - rallyDefendVO.a_rally_start, allTime);
		}
		rally.value = (float)processTime / (float)allTime;
		if (rallyStatues == 0)
		{
			rallyTime.text = SELSAVIO.I18N.I18n.T("common.rallying") + ": " + Formatter.FormatTime(allTime - processTime);

		}
		else if (rallyStatues == 2)
		{
			rallyTime.text = SELSAVIO.I18N.I18n.T("common.rallycancel_marching") + ": " + Formatter.FormatTime(allTime - processTime);
		}
		else
		{
			rallyTime.text = SELSAVIO.I18N.I18n.T("common.outside") + ": " + Formatter.FormatTime(allTime - processTime);
		}

		// While the rally stays expired, only two delayed list reloads are scheduled. The count
		// resets as soon as the timer shows time left again, for example after new data arrives.
		if (processTime >= allTime)
		{
			if (refreshCount < 2)
			{
				Invoke("refreshRallyListatEnd", 0.2f);
				refreshCount++;
			}
		}
		else
		{
			refreshCount = 0;
		}
	}

	protected void refreshRallyListatEnd()
	{
		// DontRequireReceiver keeps the message from logging an error when no parent handles it.
		SendMessageUpwards("refreshRallyList", SendMessageOptions.DontRequireReceiver);
	}

	public static int getAttackTroopCount(GKServer.RallyAttackVO rally)
	{
		int count = 0;
		if (rally.rally_members == null) return count;
		foreach(GKServer.RallyMemberVO member in rally.rally_members)
		{
			foreach(KeyValuePair<string, int> kv in member.troops)
			{
				count += kv.Value;
			}
		}
		return count;
	}

    /// <summary>
    /// Sums only the first member whose player_id equals the rally starter's a_player_id; returns 0
    /// if none matches.
    /// </summary>
    public static int getMainAttackTroopCount(GKServer.RallyAttackVO rally)
    {
        int count = 0;
        if (rally.rally_members == null) return count;
        foreach (GKServer.RallyMemberVO member in rally.rally_members)
        {
            if (member.player_id == rally.a_player_id)
            {
                foreach (KeyValuePair<string, int> kv in member.troops)
                {
                    count += kv.Value;
                }
                break;
            }
        }
        return count;
    }
    
    public static int getDefendTroopCount(GKServer.RallyDefendVO rally)
    {
        int count = 0;
        if (rally.reinforce == null) return count;
        foreach (GKServer.RallyReinforceVO reinforce in rally.reinforce)
        {
            foreach (GKServer.RallyMemberVO member in reinforce.reinforce_members)
            {
                // Only members whose march_type is 11 or 3 count toward the defend total; all
                // others are skipped.
                if (member.march_type == 11 || member.march_type == 3)
				{
					foreach (KeyValuePair<string, int> kv in member.troops)
					{
						count += kv.Value;
					}
				}
            }

        }
        return count;
    }
}
