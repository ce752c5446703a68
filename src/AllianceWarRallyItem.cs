/*
 * Draws one slot in a rally's member list. By the status code it shows one of four panels: joined,
 * joinable, not open, or ended. A joined slot shows the member's icon, name and troop total.
 * Clicking it toggles an expanded view with a grid of per-troop cells and a second progress bar,
 * and asks the parent to lay the list out again. setRally decides whether the member has already
 * arrived and, if not, starts a once-per-second countdown. getHeight and getWidth report the
 * slot's current size for that layout.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using WelveLia;
using GKServer;

public class AllianceWarRallyItem : MonoBehaviour 
{
	/// <summary>
	/// Margin subtracted from heights when sizing the background and placing the extended progress
	/// bar.
	/// </summary>
	private const int BLANK = 8;
	
	public GameObject joinedObject;
	public GameObject unlockedObject;
	public GameObject lockedObject;
    public GameObject closedObject;

	public UITexture joinedIco;
	public UILabel joinedName;
	public UILabel joinedTroops;
    public UILabel joinedRallied;
	public UISlider joinedRallingPercent;
	public UILabel joinedRallingTime;
	public UIButton joinedRallingSpeed;
	public Transform joinedExtendStatus;
	public UIGrid joinedGrid;
	public AllianceWarTroopItem joinedTroopItem;
    public UISlider joinedRallingPercentExt;
    public UILabel joinedRallingTimeExt;
    public UIButton joinedRallingSpeedExt;
	
    public UILabel unlockedText;
    public UILabel lockedText;
    public UILabel closedText;
    public UISprite bg;
    public UISprite frame;
	
	private bool isJoined;
	private bool isUnlocked;
	private bool isLocked;
    private bool isClosed;
    private bool isRallied;
	private bool isExtended;
	private float bodyHeight;
    private float bodyWidth;
	private float troopItemHeight;
    private float rallingPercentHeight;
    private RallyMemberVO member;

    private bool isAttack;

	public void initData(RallyMemberVO member, string[] slot, int status, bool isAttack)
    {
		// A zero bodyHeight marks the first call, so collider sizes and button captions are cached
		// once. This relies on the body collider having a non-zero height.
		if (bodyHeight == 0)
		{
			BoxCollider body = this.GetComponent<BoxCollider>();
			bodyHeight = body.size.y;
			bodyWidth = body.size.x;
			troopItemHeight = joinedTroopItem.GetComponent<BoxCollider>().size.y;
            rallingPercentHeight = joinedRallingPercentExt.GetComponent<BoxCollider>().size.y;
            joinedRallingSpeed.transform.FindChild("Label").GetComponent<UILabel>().text = SELSAVIO.I18N.I18n.T("common.speedup");
            joinedRallingSpeedExt.transform.FindChild("Label").GetComponent<UILabel>().text = SELSAVIO.I18N.I18n.T("common.speedup");
		}

		this.member = member;
        this.isAttack = isAttack;

        isJoined = status == 1;    //1 已加入,2 可加入,3 未开放 ,4 已结束
		isUnlocked = status == 2;
		isLocked = status == 3;
        isClosed = status == 4;

		// Only the joined state uses member; the other states show fixed captions.
		if (isJoined)
		{
			joinedObject.SetActive(true);
			unlockedObject.SetActive(false);
			lockedObject.SetActive(false);
            closedObject.SetActive(false);
            joinedTroopItem.gameObject.SetActive(false);
            joinedRallingPercentExt.gameObject.SetActive(false);

			joinedIco.mainTexture = PlayerProxy.Instance.loadIcoTexture(this.member.player_icon);
			joinedName.text = this.member.player_name;
			joinedTroops.text = SELSAVIO.I18N.I18n.T("common.troops") + ": " + getTroopCount();

            setExtends();
		}
		else if (isUnlocked)
		{
			joinedObject.SetActive(false);
			unlockedObject.SetActive(true);
			lockedObject.SetActive(false);
            closedObject.SetActive(false);

            if (slot == null)
            {
                unlockedText.text = SELSAVIO.I18N.I18n.T("tap.to.join");
            }
            else
            {               
                // When slot is given, its second element is formatted into the join caption.
                unlockedText.text = string.Format(SELSAVIO.I18N.I18n.T("tap.to.join.for"), slot[1]);               
            }
		}
		else if (isLocked)
		{
			joinedObject.SetActive(false);
			unlockedObject.SetActive(false);
			lockedObject.SetActive(true);
            closedObject.SetActive(false);
            lockedText.text = SELSAVIO.I18N.I18n.T("tap.unlock.war.slot");
		}
        else if (isClosed)
        {
            joinedObject.SetActive(false);
            unlockedObject.SetActive(false);
            lockedObject.SetActive(false);
            closedObject.SetActive(true);
            closedText.text = SELSAVIO.I18N.I18n.T("war.slot.closed");
        }
        // Runs for every status; its countdown logic acts only for joined slots.
        setRally();
    }

    public void OnDestroy()
    {
        if (IsInvoking())
        {
            CancelInvoke();
        }
    }
	
	public void OnClickItem()
	{
        if (isJoined)
        {
            // Expanding changes the slot's height, so the parent is asked to re-lay out the list
            // right after.
            isExtended = !isExtended;
            setExtends();
            SendMessageUpwards("refreshAllianceWarListTransform", SendMessageOptions.DontRequireReceiver);
        }
        else if (isUnlocked)
        {
            SendMessageUpwards("clickUnlockItem");
        }
        else if (isLocked)
        {
            SendMessageUpwards("clickLockedItem");
        }
        else if (isClosed)
        {
            GKAlert.Show(SELSAVIO.I18N.I18n.T("alert.notice.troops.marched"), SELSAVIO.I18N.I18n.T("common.notice"), ALERT_LEVEL.NOTICE, 2);
        }
	}

    public void OnClickAddSpeed()
    {
        Worker worker = new Worker();
        worker.id = member.job_id;

        // The speed-up window targets the member's march through a Worker whose id is
        // member.job_id.
        GetAndUseItemData getAndUseItemData = new GetAndUseItemData(new int[] { 20101, 20102 }, worker, string.Empty, null, null, null, true);
        QuickWindow.instance.Show("getanduse_item_content", getAndUseItemData);
    }

    private void setExtends()
    {
        setExtendStatus();
        setGrid();
        setRallingSliderExt();
    }

    /**
     * 刷新行军中的行军信息
     */
    public void refreshRallyTime() 
	{
		// Only the main slider drives the timer. The extended slider copies its value and text, so
		// both always agree.
		if (joinedRallingPercent.gameObject.activeSelf)
		{
			int allTime = member.end_time - member.start_time;
			int processTime = Mathf.Min(Settings.ServerTime - member.start_time, allTime);
			joinedRallingPercent.value = (float)processTime / (float)allTime;
			joinedRallingTime.text = Formatter.FormatTime(allTime - processTime);
			// Unlike the list row, this sends a reload every tick while the time stays expired,
			// with no cap.
			if (processTime >= allTime)
            {
				SendMessageUpwards("refreshRallyList", SendMessageOptions.DontRequireReceiver);
			}
		}
        if (joinedRallingPercentExt.gameObject.activeSelf)
        {
            joinedRallingPercentExt.value = joinedRallingPercent.value;
            joinedRallingTimeExt.text = joinedRallingTime.text;
        }
    }

    private void setRally() 
    {
        // Clears earlier invokes first, so calling initData again never leaves two countdown loops
        // running.
        if (IsInvoking())
		{
			CancelInvoke();
		}

		if (isJoined)
		{
			// Also counts as arrived when march_type is 8 or greater than 9, whatever the times
			// say.
			isRallied = member.end_time == 0 || Settings.ServerTime >= member.end_time || member.march_type == 8 || member.march_type > 9; //行军结束时间为0或者小与现在时间表示已行军抵达
			if (isRallied)
			{
				joinedRallied.gameObject.SetActive(true);
				joinedRallingPercent.gameObject.SetActive(false);
                joinedRallied.text = SELSAVIO.I18N.I18n.T(isAttack ? "common.rallied" : "war.troops.donated");
			}
			else
			{
				joinedRallied.gameObject.SetActive(false);
				joinedRallingPercent.gameObject.SetActive(true);
                InvokeRepeating("refreshRallyTime", 0, 1);
			}
		}
	}

	/// <summary>
	/// The arrow sprite turns 0 degrees when expanded and 90 when collapsed.
	/// </summary>
	private void setExtendStatus()
	{
		//三角形展开动画
		joinedExtendStatus.localRotation = Quaternion.Euler(new Vector3(0, 0, isExtended ? 0 : 90));
	}

	/// <summary>
	/// Grid children are named by index ("0", "1", …) so they can be found and reused. Extra cells
	/// are created from joinedTroopItem, an odd troop count is padded with an empty (0, 0) cell,
	/// and leftover children are destroyed. With 3 troop types and 6 children, cells 0–2 are
	/// filled, child 3 becomes padding, and children 4 and 5 are removed.
	/// </summary>
	private void setGrid()
	{
		if (isExtended)
		{
			//grid更新
			int childs = joinedGrid.transform.childCount;
			int memberCount = member.troops.Count;

			int count = 0;
			foreach (var troop in member.troops)
			{
				if (count < childs)
				{
					Transform child = joinedGrid.transform.FindChild(count.ToString());
					if (child != null)
					{
						child.gameObject.SetActive(true);
						child.GetComponent<AllianceWarTroopItem>().initData(Convert.ToInt32(troop.Key), troop.Value);
					}
				}
				else
				{
					AllianceWarTroopItem item = (AllianceWarTroopItem)Instantiate(joinedTroopItem);
					item.gameObject.name = count.ToString();
					item.gameObject.SetActive(true);
					joinedGrid.AddChild(item.transform);
					item.initUI();
					item.initData(Convert.ToInt32(troop.Key), troop.Value);
				}
				count++;
			}
			// Cells appear two per row, and the padding cell fills out the last row.
			if (memberCount % 2 == 1)
			{
				if (memberCount < childs)
				{
					Transform child = joinedGrid.transform.FindChild(count.ToString());
					if (child != null)
					{
						child.gameObject.SetActive(true);
						child.GetComponent<AllianceWarTroopItem>().initData(0, 0);
					}
				}
				else
				{
					AllianceWarTroopItem item = (AllianceWarTroopItem)Instantiate(joinedTroopItem);
					item.gameObject.name = count.ToString();
					item.gameObject.SetActive(true);
					joinedGrid.AddChild(item.transform);
					item.initUI();
					item.initData(0, 0);
				}
                memberCount++;
                count++;
			}
			
			if (memberCount < childs)
			{
				for (; count < childs; count++)
				{
					Transform child = joinedGrid.transform.FindChild(count.ToString());
					if (child != null)
					{
						joinedGrid.RemoveChild(child);
						child.gameObject.SetActive(false);
						Destroy(child.gameObject);
					}
				}
			}
		}
		else
		{
			// Collapsing only hides the cells, so a later expand can reuse them.
			int childs = joinedGrid.transform.childCount;
			for (int i = 0; i < childs; i++)
			{
				Transform child = joinedGrid.transform.FindChild(i.ToString());
				if (child != null)
				{
					child.gameObject.SetActive(false);
				}
			}
		}
		joinedGrid.Reposition();
		setBgSize();
	}

    private void setRallingSliderExt()
    {
        if (isExtended)
        {
            if (!isRallied)
            {
                joinedRallingPercentExt.gameObject.SetActive(true);
            }
            else
            {
                joinedRallingPercentExt.gameObject.SetActive(false);
            }
        }
        else
        {
            joinedRallingPercentExt.gameObject.SetActive(false);
        }

        if (joinedRallingPercentExt.gameObject.activeSelf)
        {
            Vector3 loc = joinedRallingPercentExt.transform.localPosition;

            // Places the extended bar just under the grid. With bodyHeight 100 and two grid rows
            // of 40, y is -(100 + 80 - 8) = -172.
            loc.y = -(bodyHeight + getGridHeight() - BLANK);
            joinedRallingPercentExt.transform.localPosition = loc;
        }
    }

	private void setBgSize()
	{
		// An expanded slot with no troop types keeps the collapsed background height.
		if (isExtended)
		{
			int gridHeight = Convert.ToInt32(getGridHeight());
			if (gridHeight == 0)
			{
				bg.height = Convert.ToInt32(bodyHeight - BLANK);
                frame.height = bg.height;
			}
			else 
			{
				bg.height = Convert.ToInt32(getHeight() - BLANK);
                frame.height = bg.height;
			}
		}
		else
		{
			bg.height = Convert.ToInt32(bodyHeight - BLANK);
            frame.height = bg.height;
		}
	}

    /**
     * 获取AllianceWarRallyItem的Height
     */
    public float getHeight()
    {       
        float height = bodyHeight;

        // Extra height applies only to a joined, expanded slot; the extended bar's height is added
        // only while the march is still under way.
        if (isJoined && isExtended)
        {
            height += getGridHeight();
            if (!isRallied)
            {
                height += rallingPercentHeight;
            }
        }
        
        return height;
    }
    
    /**
     * 获取AllianceWarRallyItem的Width
     */
    public float getWidth()
    {
        return bodyWidth;
    }

	private float getGridHeight()
	{
		float gridHeight = 0;
		int count = member.troops.Count;
		if (count > 0)
		{
			// Integer division rounds up to whole rows of two, e.g. 3 troop types give (3 + 1) / 2
			// = 2 rows.
			gridHeight = (count + 1) / 2 * troopItemHeight;
		}
		return gridHeight;
	}

	private int getTroopCount()
	{
		int count = 0;
		foreach(KeyValuePair<string, int> kv in member.troops)
		{
			count += kv.Value;
		}
		return count;
	}
}
