/*
 * Builds a scrolling event tab of up to five stacked sections: a countdown and progress bar, point
 * rules, phase rewards, leaderboard rewards and, for alliance events only, the top alliance
 * contributors. Show fills the sections in order. Each later section's y position is derived from
 * the line sprite that the previous Init method just placed, so the order cannot change. Show then
 * sizes the scroll collider from the last section. LateUpdate watches the panel clip offset to
 * light the matching tab toggle. The is_scroll flags it sets stop the click handlers from jumping
 * while the user is scrolling.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using I18N = SELSAVIO.I18N;

public class ActivityTabEventView : MonoBehaviour
{
	public UIToggle btn_point;

	public UIToggle btn_point_tutorial;

	public UIToggle btn_reward;

	public UILabel lblPoint;

	public UILabel lblPointTutorial;

	public UILabel lblReward;

	public UIScrollView scrollView;

	/// <summary>
	/// Slider positions reached at each of the four requirement thresholds; InitFirstUI
	/// interpolates linearly between neighbouring entries.
	/// </summary>
	private float[] segments = new float[]
	{
		0.1f,
		0.35f,
		0.7f,
		1f
	};

	private GKView.Activity_PaymentDataVO vo;

	public GameObject first;

	public GameObject second;

	public GameObject third;

	public GameObject fourth;

	public GameObject fifth;

	public GameObject content;

	public UILabel first_lblTimeName;

	public UILabel first_lblTime;

	public UILabel first_lblPointName;

	public UILabel first_lblPoint;

	public UILabel first_lblDesc;

	public UISlider slider;

	public UILabel first_lblProgress;

	public UILabel[] first_lblPointArray;

	public UILabel second_lblTitle;

	public UILabel second_lblDesc;

	public UIGrid second_list;

	public UISprite second_border;

	public UISprite second_bg;

	public UISprite second_line;

	public UILabel second_title_name;

	public UILabel second_title_point;

	public ActivityPointItem point_Item;

	public UILabel third_lblTitle;

	public UILabel third_lblDesc;

	public UILabel third_list_title_name;

	public UILabel third_list_title_point;

	public UILabel third_list_title_state;

	public UISprite third_border;

	public UISprite third_bg;

	public UILabel third_lblTips;

	public UISprite third_line;

	public Transform third_list;

	public ActivityPhaseRewardItem reward_item;

	public UILabel fourth_lblTitle;

	public UILabel fourth_lblDescTitle;

	public UILabel fourth_lblDesc;

	public UISprite fourth_border;

	public UISprite fourth_bg;

	public UIGrid fourth_list;

	public UIButton fourth_check_more;

	public UILabel fourth_lblCheckMore;

	public UILabel fourth_lblTips;

	public UISprite fourth_line;

	public ActivityLeaderRewardItem leader_reward_item;

	public UILabel fifth_lblTitle;

	public UILabel fifth_lblDesc;

	public UILabel fifth_lblTips;

	public UIButton fifth_check_more;

	public UILabel fifth_lblCheckMore;

	public UILabel[] fifth_alliance_names;

	public UILabel[] fifth_alliance_points;

	public UISprite fifth_empty;

	public BoxCollider box_collider;

	public GKListViewShadow shadow;

	/// <summary>
	/// Vertical gap subtracted between one section's closing line and the next section's top in the
	/// getSecondY, getThirdPosY and getFourthPosY helpers.
	/// </summary>
	private int adjust_height = 30;

	/// <summary>
	/// Constant that each tab jump keeps equal to the sum of the panel clip offset y and the scroll
	/// view's local y.
	/// </summary>
	private float SCROLL_OFFSET_Y = -103f;

	/// <summary>
	/// Pool of four phase reward rows, created on the first InitThirdUI call and reused by later
	/// Show calls.
	/// </summary>
	private ActivityPhaseRewardItem[] rewardEntityList;

	/// <summary>
	/// Set by LateUpdate when the clip offset lies in the matching section; while set, that
	/// section's click handler does not reposition the view.
	/// </summary>
	private bool is_scroll_point;

	private bool is_scroll_tutorial;

	private bool is_scroll_reward;

	private void Awake()
	{
		this.lblPoint.text = I18N.I18n.T("event.tab.point", null);
		this.lblPointTutorial.text = I18N.I18n.T("event.tab.point.tutorial", null);
		this.lblReward.text = I18N.I18n.T("event.tab.reward", null);
		this.first_lblTimeName.text = I18N.I18n.T("event.tab.view.point.time.remaining", null);
		this.first_lblPointName.text = I18N.I18n.T("event.tab.point", null);
		this.second_lblTitle.text = I18N.I18n.T("event.tab.view.getpoint.title", null);
		this.second_lblDesc.text = I18N.I18n.T("event.tab.view.getpoint.desc", null);
		this.second_title_name.text = I18N.I18n.T("event.tab.view.getpoint.title.requirement", null);
		this.second_title_point.text = I18N.I18n.T("event.tab.view.getpoint.title.point", null);
		this.third_lblTitle.text = I18N.I18n.T("event.tab.view.reward.title", null);
		this.third_lblTips.text = I18N.I18n.T("event.tab.view.tips", null);
		this.third_list_title_name.text = I18N.I18n.T("event.tab.view.reward.title.reward", null);
		this.third_list_title_point.text = I18N.I18n.T("event.tab.view.reward.title.points", null);
		this.third_list_title_state.text = I18N.I18n.T("event.tab.view.reward.title.state", null);
		this.fourth_lblTitle.text = I18N.I18n.T("event.tab.view.leader.reward.title", null);
		this.fourth_lblDescTitle.text = I18N.I18n.T("event.tab.view.leader.reward.desc.title", null);
		this.fourth_lblTips.text = I18N.I18n.T("event.tab.view.tips", null);
		this.fourth_lblCheckMore.text = I18N.I18n.T("common.checkmore.reward", null);
		this.fifth.gameObject.SetActive(true);
		this.fifth_lblTitle.text = I18N.I18n.T("event.tab.view.alliance.reward.title", null);
		this.fifth_lblDesc.text = I18N.I18n.T("event.tab.view.alliance.reward.desc", null);
		this.fifth_lblCheckMore.text = I18N.I18n.T("common.checkmore.reward", null);
		this.fifth_lblTips.text = I18N.I18n.T("event.tab.view.tips", null);
		// The list shadow asks these callbacks for the content edges; top and bottom both report
		// the content's y, and the height comes from its BoxCollider.
		this.shadow.GetTopItemY = new GKListViewShadow.GetItemPos(this.GetTopItemY);
		this.shadow.GetBottomItemY = new GKListViewShadow.GetItemPos(this.GetBottomItemY);
		this.shadow.GetBottomItemHeight = new GKListViewShadow.GetItemPos(this.GetBottomItemHeight);
	}

	protected virtual float GetTopItemY()
	{
		return this.content.transform.localPosition.y;
	}

	protected virtual float GetBottomItemY()
	{
		return this.content.transform.localPosition.y;
	}

	protected virtual float GetBottomItemHeight()
	{
		return this.content.GetComponent<BoxCollider>().size.y;
	}

	/// <summary>
	/// Entry point for each data refresh; it may be called repeatedly with new data because rows
	/// are pooled and the timer is restarted.
	/// </summary>
	public void Show(GKView.Activity_PaymentDataVO vo)
	{
		this.vo = vo;
		this.InitFirstUI();
		this.InitSecondUI();
		this.InitThirdUI();
		this.InitFourthUI();
		// Alliance events show the fifth section and the fourth section's closing line; other
		// events hide both.
		if (this.isAlliance)
		{
			this.fifth.gameObject.SetActive(true);
			this.fourth_line.gameObject.SetActive(true);
			this.InitFifthUI();
		}
		else
		{
			this.fifth.gameObject.SetActive(false);
			this.fourth_line.gameObject.SetActive(false);
		}
		// Runs after the Init calls; getEndY reads positions those calls set, so SetScrollSize
		// must come after them.
		this.SetTxt();
		this.SetScrollSize();
		this.shadow.UpdateShadow();
	}

	private void SetTxt()
	{
		// Only event_type 1 and 2 set text here; any other type leaves these labels as they were.
		if (this.vo.info.event_type == 1)
		{
			// The NGUI colour tag pair wraps the text; "num" is filled from access_leadboard.
			this.fourth_lblDesc.text = "[242217FF]" + I18N.I18n.T("event.tab.view.leader.reward.desc", new Dictionary<string, object>
			{
				{
					"num",
					this.vo.info.access_leadboard
				}
			}) + "[-]";
			this.first_lblDesc.text = I18N.I18n.T("event.tab.view.point.desc", null);
			this.third_lblDesc.text = I18N.I18n.T("event.tab.view.reward.desc", null);
		}
		else if (this.vo.info.event_type == 2)
		{
			this.fourth_lblDesc.text = "[242217FF]" + I18N.I18n.T("event.tab.view.leader.reward.alliance.desc", new Dictionary<string, object>
			{
				{
					"num",
					this.vo.info.access_leadboard
				}
			}) + "[-]";
			this.first_lblDesc.text = I18N.I18n.T("event.tab.view.point.alliance.desc", null);
			this.third_lblDesc.text = I18N.I18n.T("event.tab.view.reward.alliance.desc", null);
		}
	}

	/// <summary>
	/// Rewinds the scroll view to its start and refreshes the shadow to match.
	/// </summary>
	public void ResetScrollPos()
	{
		this.scrollView.ResetPosition();
		this.shadow.UpdateShadow();
	}

	private void InitFirstUI()
	{
		this.UpdateTime();
		// Cancels any running timer before restarting it, so repeated Show calls keep one
		// once-per-second tick instead of stacking them.
		if (base.IsInvoking("UpdateTime"))
		{
			base.CancelInvoke("UpdateTime");
		}
		base.InvokeRepeating("UpdateTime", 0f, 1f);
		// The headline label shows self_point, while the slider and progress label below use
		// event_point.
		this.first_lblPoint.text = ExtraMethods.FormatWithComma(this.vo.info.self_point);
		// Piecewise mapping into the segments array. Example: requirement [100, 500, 1000, 2000]
		// and event_point 300 take the second branch: 0.1 + (200 / 400) * 0.25 = 0.225. Points
		// above requirement[3] fill the bar.
		if (this.vo.info.event_point <= this.vo.info.requirement[0])
		{
			this.slider.value = (float)this.vo.info.event_point * 1f / (float)this.vo.info.requirement[0] * this.segments[0];
		}
		else if (this.vo.info.event_point <= this.vo.info.requirement[1])
		{
			float segmentSpan = this.segments[1] - this.segments[0];
			this.slider.value = this.segments[0] + (float)(this.vo.info.event_point - this.vo.info.requirement[0]) * 1f / (float)(this.vo.info.requirement[1] - this.vo.info.requirement[0]) * segmentSpan;
		}
		else if (this.vo.info.event_point <= this.vo.info.requirement[2])
		{
			float segmentSpan = this.segments[2] - this.segments[1];
			this.slider.value = this.segments[1] + (float)(this.vo.info.event_point - this.vo.info.requirement[1]) * 1f / (float)(this.vo.info.requirement[2] - this.vo.info.requirement[1]) * segmentSpan;
		}
		else if (this.vo.info.event_point <= this.vo.info.requirement[3])
		{
			float segmentSpan = this.segments[3] - this.segments[2];
			this.slider.value = this.segments[2] + (float)(this.vo.info.event_point - this.vo.info.requirement[2]) * 1f / (float)(this.vo.info.requirement[3] - this.vo.info.requirement[2]) * segmentSpan;
		}
		else
		{
			this.slider.value = 1f;
		}
		this.first_lblProgress.text = ExtraMethods.FormatWithComma(this.vo.info.event_point);
		// Writes one threshold label per requirement entry; first_lblPointArray needs at least
		// that many labels.
		for (int i = 0; i < this.vo.info.requirement.Count; i++)
		{
			this.first_lblPointArray[i].text = ExtraMethods.FormatWithComma(this.vo.info.requirement[i]);
		}
	}

	/// <summary>
	/// Skips work while the label is hidden. Otherwise the start countdown takes precedence over
	/// the end countdown, then the expired text. When all three times are zero or below, the
	/// previous text is kept.
	/// </summary>
	private void UpdateTime()
	{
		if (this.first_lblTime.gameObject.activeInHierarchy)
		{
			if (this.vo.info.start_left_time > 0)
			{
				this.first_lblTime.text = I18N.I18n.T("event.start.time", null) + ": " + Formatter.FormatTime(this.vo.info.start_left_time, false);
				this.first_lblTime.color = NGUIText.ParseColor("66FF71", 0);
			}
			else if (this.vo.info.end_left_time > 0)
			{
				this.first_lblTime.text = I18N.I18n.T("event.active.time", null) + ": " + Formatter.FormatTime(this.vo.info.end_left_time, false);
				this.first_lblTime.color = NGUIText.ParseColor("ff6815", 0);
			}
			else if (this.vo.info.end_show_time > 0)
			{
				this.first_lblTime.text = I18N.I18n.T("common.expired", null);
				this.first_lblTime.color = NGUIText.ParseColor("999999", 0);
			}
		}
	}

	/// <summary>
	/// Resizes the row pool to match the demand count, then fills it. Rows are named by index so
	/// FindChild can locate them; surplus rows are removed from the highest index down.
	/// </summary>
	private void InitSecondUI()
	{
		int childCount = this.second_list.transform.childCount;
		int count = this.vo.demande.Count;
		int distCount = count - childCount;
		if (distCount > 0)
		{
			for (int i = childCount; i < count; i++)
			{
				ActivityPointItem activityPointItem = UnityEngine.Object.Instantiate<ActivityPointItem>(this.point_Item);
				activityPointItem.name = i.ToString();
				this.second_list.AddChild(activityPointItem.transform);
			}
		}
		else if (distCount < 0)
		{
			for (int j = childCount - 1; j >= count; j--)
			{
				Transform transform = this.second_list.transform.FindChild(j.ToString());
				this.second_list.RemoveChild(transform);
				UnityEngine.Object.Destroy(transform.gameObject);
			}
		}
		int rowIndex = 0;
		using (List<GKView.Activity_PaymentDemandVO>.Enumerator enumerator = this.vo.demande.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				GKView.Activity_PaymentDemandVO demand = enumerator.Current;
				Transform row = this.second_list.transform.FindChild(rowIndex.ToString());
				ActivityPointItem pointItem = row.GetComponent<ActivityPointItem>();
				pointItem.SetData(demand.desc, demand.point.ToString());
				rowIndex++;
			}
		}
		this.second_list.Reposition();
		// Example: cellHeight 60 and three demands give listHeight 180, so bg 413, border 417, and
		// the closing line at y -429.
		int listHeight = (int)this.second_list.cellHeight * count;
		this.second_bg.height = 233 + listHeight;
		this.second_border.height = 237 + listHeight;
		this.second_line.gameObject.transform.localPosition = new Vector3(this.second_line.gameObject.transform.localPosition.x, -249 - listHeight, 0f);
	}

	private void InitThirdUI()
	{
		// Places this section using the second section's line, just moved by InitSecondUI.
		// Example: second at y 0 with its line at -429 gives -429 - 30 = -459.
		this.third.transform.localPosition = new Vector3(this.third.transform.localPosition.x, this.getSecondY(), 0f);
		List<int[][]> rewardGDSList = this.vo.rewardGDSList;
		if (this.rewardEntityList == null)
		{
			this.rewardEntityList = new ActivityPhaseRewardItem[4];
			for (int i = 0; i < this.rewardEntityList.Length; i++)
			{
				this.rewardEntityList[i] = UnityEngine.Object.Instantiate<ActivityPhaseRewardItem>(this.reward_item);
				this.rewardEntityList[i].transform.Reset();
				this.rewardEntityList[i].transform.parent = this.third_list;
			}
		}
		int rewardsHeight = 0;
		for (int j = 0; j < rewardGDSList.Count; j++)
		{
			// Phases below vo.phase are marked as available to claim.
			bool availabreward = (j < this.vo.phase) ? true : false;
			ActivityPhaseRewardItem activityPhaseRewardItem = this.rewardEntityList[j];
			if (null == activityPhaseRewardItem)
			{
				continue;
			}
			activityPhaseRewardItem.SetData(rewardGDSList[j], this.vo.info.requirement[j], availabreward);
			// Stacks rows downward, each starting where the previous row's getHeight ended;
			// rewardsHeight ends as the total used to size the background and move the tips and
			// line.
			activityPhaseRewardItem.transform.localPosition = new Vector3(0f, -(float)rewardsHeight, 0f);
			rewardsHeight += activityPhaseRewardItem.getHeight();
		}
		this.third_bg.height = 220 + rewardsHeight;
		this.third_border.height = 225 + rewardsHeight;
		float x = this.third_lblTips.gameObject.transform.localPosition.x;
		this.third_lblTips.gameObject.transform.localPosition = new Vector3(x, -225 - rewardsHeight, 0f);
		this.third_line.gameObject.transform.localPosition = new Vector3(this.third_line.gameObject.transform.localPosition.x, -280 - rewardsHeight, 0f);
	}

	/// <summary>
	/// Same grow/shrink row pooling as InitSecondUI, driven by the leaderboard reward array. Each
	/// row gets elements 1 and 2 of its entry.
	/// </summary>
	private void InitFourthUI()
	{
		this.fourth.transform.localPosition = new Vector3(this.fourth.transform.localPosition.x, this.getThirdPosY(), 0f);
		int[][] rewardList = this.vo.orderReward.getRewardList();
		int childCount = this.fourth_list.transform.childCount;
		int rewardCount = rewardList.Length;
		int distCount = rewardCount - childCount;
		if (distCount > 0)
		{
			for (int i = childCount; i < rewardCount; i++)
			{
				ActivityLeaderRewardItem activityLeaderRewardItem = UnityEngine.Object.Instantiate<ActivityLeaderRewardItem>(this.leader_reward_item);
				activityLeaderRewardItem.name = i.ToString();
				this.fourth_list.AddChild(activityLeaderRewardItem.transform);
			}
		}
		else if (distCount < 0)
		{
			for (int j = childCount - 1; j >= rewardCount; j--)
			{
				Transform transform = this.fourth_list.transform.FindChild(j.ToString());
				this.fourth_list.RemoveChild(transform);
				UnityEngine.Object.Destroy(transform.gameObject);
			}
		}
		for (int k = 0; k < rewardList.Length; k++)
		{
			Transform row = this.fourth_list.transform.FindChild(k.ToString());
			ActivityLeaderRewardItem rewardItem = row.GetComponent<ActivityLeaderRewardItem>();
			rewardItem.SetData(rewardList[k][1], rewardList[k][2]);
		}
		this.fourth_list.Reposition();
		// The tips label, check-more button and closing line are all offset by the list height so
		// they stay under the last row.
		int listHeight = (int)this.fourth_list.cellHeight * rewardList.Length;
		this.fourth_bg.height = 210 + listHeight;
		this.fourth_border.height = 214 + listHeight;
		float x = this.fourth_lblTips.gameObject.transform.localPosition.x;
		this.fourth_lblTips.gameObject.transform.localPosition = new Vector3(x, -300 - listHeight, 0f);
		this.fourth_check_more.gameObject.transform.localPosition = new Vector3(this.fourth_check_more.gameObject.transform.localPosition.x, -223 - listHeight, 0f);
		this.fourth_line.gameObject.transform.localPosition = new Vector3(this.fourth_line.gameObject.transform.localPosition.x, -366 - listHeight, 0f);
	}

	/// <summary>
	/// Always clears all three name and point slots, then fills up to three. Stale names from an
	/// earlier Show do not remain when the list shrinks.
	/// </summary>
	private void InitFifthUI()
	{
		this.fifth.transform.localPosition = new Vector3(this.fifth.transform.localPosition.x, this.getFourthPosY(), 0f);
		List<GKView.Activity_PaymentAlliancePointVO> alliance_points = this.vo.alliance_points;
		int shownCount = (alliance_points.Count > 3) ? 3 : alliance_points.Count;
		for (int i = 0; i < 3; i++)
		{
			this.fifth_alliance_names[i].text = string.Empty;
			this.fifth_alliance_points[i].text = string.Empty;
		}
		for (int j = 0; j < shownCount; j++)
		{
			this.fifth_alliance_names[j].text = alliance_points[j].player_name;
			this.fifth_alliance_points[j].text = ExtraMethods.FormatWithComma(alliance_points[j].point);
		}
	}

	/// <summary>
	/// Depth of the scrollable area. Alliance events measure from the fifth section's top plus a
	/// fixed 450. Others use the fourth section's tips label plus 20.
	/// </summary>
	private float getEndY()
	{
		if (this.isAlliance)
		{
			return Mathf.Abs(this.fifth.gameObject.transform.localPosition.y) + 450f;
		}
		return Mathf.Abs(this.fourth.gameObject.transform.localPosition.y + this.fourth_lblTips.gameObject.transform.localPosition.y) + 20f;
	}

	/// <summary>
	/// Example: endY 1500 gives a collider 1500 tall centred at -750, spanning y 0 down to -1500.
	/// </summary>
	private void SetScrollSize()
	{
		float endY = this.getEndY();
		Vector3 size = this.box_collider.size;
		Vector3 center = this.box_collider.center;
		size.y = endY;
		center.y = -endY * 0.5f;
		this.box_collider.size = size;
		this.box_collider.center = center;
	}

	private int getSecondY()
	{
		return (int)this.second.gameObject.transform.localPosition.y + (int)this.second_line.gameObject.transform.localPosition.y - this.adjust_height;
	}

	private int getThirdPosY()
	{
		return (int)this.third.gameObject.transform.localPosition.y + (int)this.third_line.gameObject.transform.localPosition.y - this.adjust_height;
	}

	private int getFourthPosY()
	{
		return (int)this.fourth.gameObject.transform.localPosition.y + (int)this.fourth_line.gameObject.transform.localPosition.y - this.adjust_height;
	}

	private bool isAlliance
	{
		get
		{
			return (this.vo.info.event_type != 2) ? false : true;
		}
	}

	/// <summary>
	/// Toggle handler that jumps straight to the section. The clip offset y is set to the section's
	/// y, and the view's y becomes SCROLL_OFFSET_Y minus that. Example: section at -459 gives clip
	/// -459 and view y 356.
	/// </summary>
	public void OnClickPoint()
	{
		if (this.btn_point.value && !this.is_scroll_point)
		{
			float sectionY = this.first.gameObject.transform.localPosition.y;
			float x = this.scrollView.gameObject.transform.localPosition.x;
			this.scrollView.panel.clipOffset = new Vector2(0f, sectionY);
			this.scrollView.gameObject.transform.localPosition = new Vector3(x, this.SCROLL_OFFSET_Y - sectionY, 0f);
		}
	}

	public void OnClickPointTutorial()
	{
		if (this.btn_point_tutorial.value && !this.is_scroll_tutorial)
		{
			float sectionY = this.second.gameObject.transform.localPosition.y;
			float x = this.scrollView.gameObject.transform.localPosition.x;
			this.scrollView.panel.clipOffset = new Vector2(0f, sectionY);
			this.scrollView.gameObject.transform.localPosition = new Vector3(x, this.SCROLL_OFFSET_Y - sectionY, 0f);
		}
	}

	public void OnClickReward()
	{
		if (this.btn_reward.value && !this.is_scroll_reward)
		{
			float sectionY = this.third.gameObject.transform.localPosition.y;
			float x = this.scrollView.gameObject.transform.localPosition.x;
			this.scrollView.panel.clipOffset = new Vector2(0f, sectionY);
			this.scrollView.gameObject.transform.localPosition = new Vector3(x, this.SCROLL_OFFSET_Y - sectionY, 0f);
		}
	}

	/// <summary>
	/// Picks the section containing the clip offset each frame and turns on its toggle. An offset
	/// above 0 counts as the first section. Anything at or below the third section's top, including
	/// the fourth and fifth sections, selects the reward tab.
	/// </summary>
	private void LateUpdate()
	{
		float clipY = this.scrollView.panel.clipOffset.y;
		float firstY = this.first.gameObject.transform.localPosition.y;
		float secondY = this.second.gameObject.transform.localPosition.y;
		float thirdY = this.third.gameObject.transform.localPosition.y;
		if ((clipY <= firstY && clipY > secondY) || clipY > 0f)
		{
			this.is_scroll_point = true;
			this.is_scroll_tutorial = false;
			this.is_scroll_reward = false;
			this.btn_point.value = true;
		}
		else if (clipY <= secondY && clipY > thirdY)
		{
			this.is_scroll_point = false;
			this.is_scroll_tutorial = true;
			this.is_scroll_reward = false;
			this.btn_point_tutorial.value = true;
		}
		else
		{
			this.is_scroll_point = false;
			this.is_scroll_tutorial = false;
			this.is_scroll_reward = true;
			this.btn_reward.value = true;
		}
	}

	/// <summary>
	/// Passes the leaderboard reward data to a CheckMore handler on this object or an ancestor.
	/// </summary>
	public void OnFourthClick()
	{
		base.SendMessageUpwards("CheckMore", this.vo.order_view_rewards);
	}

	public void OnFifthClick()
	{
		// The alliance list is only forwarded when it has at least one entry.
		if (this.vo.alliance_points.Count > 0)
		{
			base.SendMessageUpwards("CheckAlliance", this.vo.alliance_points);
		}
	}
}
