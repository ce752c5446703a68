/*
 * Menu row for one activity. It shows the title and name, and a countdown label refreshed every
 * second by InvokeRepeating. Event types 1 and 2 also get a progress slider spread over four
 * requirement thresholds. Types 4 and 1000 get a shorter layout without the progress panel, and
 * getHeight returns heights to match. A click hides the "new" tip, records the activity in
 * PlayerPrefs and sends it up the hierarchy.
 */
using System;
using UnityEngine;

using SELSAVIO;
using SELSAVIO.I18N;
using WelveLia;

public class ActivityMenuItem : ViewListItem {

	public static string TypeName = "ActivityMenuItem";

	public UILabel lblTime;

	public UILabel lblName;

	public UILabel lblSubName;

	public UISlider slider;

	public UILabel lblSlider;

	public UILabel tooltip;

	public UISprite activity_tag;
	
	private ActivityVO vo;

	public GameObject progress_panel;
	
	public UISprite border;
	
	public UISprite bg_1;
	
	public UISprite bg_2;
	
	/// <summary>
	/// Slider positions reached at each of the four requirement thresholds. Progress between two
	/// thresholds is linear within its segment.
	/// </summary>
	private float[] segments = new float[] { 0.1f, 0.35f, 0.7f ,1.0f};

	public override string Type
	{
		get{ return TypeName; }
	}

	public override object Data
	{
		get{return data;}
		set
		{
			data = null;
			data = value;
			SetData(data as ActivityVO);
		}
	}

	public void SetData(ActivityVO vo)
	{
		this.vo = vo;
		lblName.text = this.vo.activity_title;
		lblSubName.text= this.vo.activity_name;
		
		if(isPreActivity(vo))
		{
			progress_panel.gameObject.SetActive(false);
			border.height = 115;
			bg_1.height = 115;
			bg_2.height = 100;
			activity_tag.spriteName = "common_red_flag";
		}
		else
		{
			progress_panel.gameObject.SetActive(true);
			border.height = 150;
			bg_1.height = 150;
			bg_2.height = 135;
			activity_tag.spriteName = "common_blue_flag";
		}

		UpdateTime();

		// Cancels any earlier timer, so reusing the row for another activity does not leave two
		// repeating timers.
		if (IsInvoking("UpdateTime"))
		{
			CancelInvoke("UpdateTime");
		}
		InvokeRepeating("UpdateTime", 0, 1);

		if(vo.event_type == 1 || vo.event_type == 2)
		{
			// This needs at least four requirement values. For example, with thresholds 100, 300,
			// 600 and 1000, 450 points lands in the third segment: 0.35 + (450 − 300) / (600 −
			// 300) × 0.35 = 0.525.
			if(vo.event_point <= vo.requirement[0] )
			{
				slider.value = vo.event_point* 1f / vo.requirement[0]* (segments[0]);
			}
			else if(vo.event_point <= vo.requirement[1])
			{
				float _width = segments[1] - segments[0];
				slider.value = segments[0] + (vo.event_point - vo.requirement[0])*1f / (vo.requirement[1] - vo.requirement[0])*(_width);
			}
			else if(vo.event_point <= vo.requirement[2])
			{
				float _width = segments[2] - segments[1];
				slider.value = segments[1] + (vo.event_point - vo.requirement[1])*1f / (vo.requirement[2] - vo.requirement[1])*(_width);
			}
			else if(vo.event_point <= vo.requirement[3])
			{
				float _width = segments[3] - segments[2];
				slider.value = segments[2] + (vo.event_point - vo.requirement[2])*1f / (vo.requirement[3] - vo.requirement[2])*(_width);
			}
			else
			{
				// Points beyond the last threshold fill the slider completely.
				slider.value = 1;
			}
	
			lblSlider.text = ExtraMethods.FormatWithComma(vo.event_point);
		}

		tooltip.text = I18n.T("common.new");
		// The "new" tip stays visible until tips_state is true.
		tooltip.gameObject.SetActive(!vo.tips_state);

	}

	void UpdateTime()
	{
		// Updates only while the label is visible. If all three times are zero or less, the label
		// keeps its previous text and color.
		if(lblTime.gameObject.activeInHierarchy)
		{
			if(vo.start_left_time > 0)
			{
				lblTime.text = I18n.T("event.start.time") + ": " + Formatter.FormatTime(vo.start_left_time, false);
				lblTime.color = NGUIText.ParseColor("66FF71", 0);
			}
			else if(vo.end_left_time > 0)
			{
				lblTime.text =  I18n.T("event.active.time") + ": " + Formatter.FormatTime(vo.end_left_time, false);
				lblTime.color = NGUIText.ParseColor("ff6815", 0);
			}
			else if(vo.end_show_time > 0)
			{
				lblTime.text = I18n.T("common.expired");
				lblTime.color = NGUIText.ParseColor("999999", 0);
			}
		}
	}

	public void OnClickMenu()
	{
		if (!vo.tips_state)
		{
			PlayerPrefs.SetInt(vo.id.ToString(), 1);
			tooltip.gameObject.SetActive(false);
		}
		SendMessageUpwards("JumpViewFromMenu", vo);
	}

	public float getHeight(ActivityVO vo)
	{
		if (isPreActivity(vo))
		{
			return 120;
		}
		return 155;
	}

	private bool isPreActivity(ActivityVO _vo)
	{
		// Event types 4 and 1000 use the short layout and the red flag.
		if (_vo.event_type == 4 || _vo.event_type == 1000)
		{
			return true;
		}
		return false;
	}
}
