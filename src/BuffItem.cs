/*
 * Shows one player buff as a grid cell. The first initUI call looks up its name label, progress
 * slider, time label and animated fill sprite, and setData then fills the cell from a buff entry.
 * The progress bar stays hidden until showPercent is called, and while it is visible Update
 * advances the fill sprite every frame. A click either goes to the base description handling or
 * sends "clickItem" with the buff's combined type id up the hierarchy.
 */
using SELSAVIO;
using UnityEngine;

public class BuffItem : GridItem
{
	private UILabel name;
	private UISlider percent;
	private UILabel time;
	private UISprite blueTime;
	
	private long itemID;
	private float fillAmount;
	private bool invertFill;
	
	public override void initUI(Transform parent)
	{
		base.initUI(parent);
		// The lookups run only while a reference is still null, so a reused cell keeps what it
		// found, and a missing child is logged rather than thrown.
		if (name == null)
		{
			Transform tname = this.transform.FindChild("name");
			if (tname != null)
			{
				name = (UILabel)tname.GetComponent(typeof(UILabel));
			}
			if (tname == null || name == null)
			{
				Debug.LogError("-----Can't find child 'name' in BuffItem!");
			}
		}
		if (percent == null)
		{
			Transform tfill = this.body.transform.FindChild("percent");
			if (tfill != null)
			{
				percent = (UISlider)tfill.GetComponent(typeof(UISlider));
				// The bar is hidden at once and appears only when showPercent is called.
				hidePercent();
				Transform ttime = tfill.FindChild("time");
				if (ttime != null)
				{
					time = (UILabel)ttime.GetComponent(typeof(UILabel));
				}
				ttime = tfill.FindChild("blue_time");
				if (ttime != null)
				{
					blueTime = ttime.GetComponent<UISprite>();
				}
				// By this point ttime holds the "blue_time" lookup, so this logs when either the
				// fill sprite or the time label is missing.
				if (ttime == null || time == null)
				{
					Debug.LogError("-----Can't find child 'time' in BuffItem!");
				}
			}
			if (tfill == null || percent == null)
			{
				Debug.LogError("-----Can't find child 'percent' in BuffItem!");
			}
		}
		this.transform.parent = parent;
		this.transform.Reset();
	}
	
	public void setData(Transform parent, WelveLiaVO clientVO)
	{
		this.gameObject.SetActive(true);
		this.transform.parent = parent;
		WelveLia.BuffVO bVO = (WelveLia.BuffVO)clientVO;
		this.gameObject.name = bVO.subType.ToString();
		// Id is the combined type key that the list uses to find this cell, and that picks its
		// texture and name.
		Id = BuffProxy.Instance.getMixType(bVO.subType);
		itemID = bVO.itemId;
		setIco(Resources.Load( "Textures/buff/" + BuffProxy.Instance.getBuffKey(Id)) as Texture2D);
		setName(BuffProxy.Instance.getBuffName(Id));
		hidePercent();
	}
	
	public void setName(string name)
	{
		this.name.text = name;
	}
	
	public void setPercent(float percent, int lefttime)
	{
		this.percent.value = percent;
		this.time.text = Formatter.FormatTime(lefttime,false);
	}
	
	public void Update()
	{
		if (isPercent())
		{
			updateBlueTime();
		}
	}
	
	public void showPercent()
	{
		if (isPercent())
		{
			return;
		}
		this.percent.gameObject.SetActive(true);
	}
	
	public void hidePercent()
	{
		if (!isPercent())
		{
			return;
		}
		this.percent.gameObject.SetActive(false);
	}
	
	public bool isPercent()
	{
		return percent.gameObject.activeSelf;
	}
	
	protected void updateBlueTime()
	{
		blueTime.fillAmount = fillAmount;
		// The fill grows 0.025 per frame, so it passes 1.02 after 41 frames at 1.025. It then
		// wraps to 0.025 and flips the invert setting, so the sprite fills in one direction and
		// then the other.
		fillAmount += 0.025f;
		if (fillAmount > 1.02)
		{
			fillAmount = fillAmount - 1f;
			invertFill = !invertFill;
			blueTime.invert = invertFill;
		}
	}
	
	public void onItemClick()
	{
		// When the description is open, the click goes to the base description handler instead of
		// opening the sub-view.
		if (isDescShowed())
		{
			base.onItemDesc();
		}
		else
		{
			base.SendMessageUpwards("clickItem", this.Id.ToString());
		}
	}
	
	public override void showDesc()
	{
		base.showDesc();
		descText.text = ItemProxy.Instance.getItemDesc(itemID);
	}
}
