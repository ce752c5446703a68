using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;

/// <summary>
/// Runs the week and month card panel. Awake sets the fixed texts, initData fills each card from
/// PaymentProxy's IAP data, and the update*Status methods switch a card between a buy state, once
/// server time reaches its end time, and a claim state. While a card is active, a repeating
/// once-a-second invoke refreshes its remaining-days text and next-claim countdown. It redraws the
/// card once when a claim becomes available, and when the card expires it redraws, notifies and
/// stops. Buy and claim clicks pick the card by IAP type.
/// </summary>
[ContentID("weekmonthcardview_content")]
[RegisterAttribute(typeof(WeekMonthCardViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class WeekMonthCardView : GKContent
{
	/** week card view item */
	public WeekMonthCardViewItem weekCard;
	/** Month card view item */
	public WeekMonthCardViewItem monthCard;
	/** Remaining time */
	private string RemainTime;
	
	/** flag */
	private bool isMonthStatusUpdated;
	/** flag */
	private bool isWeekStatusUpdated;
	
	/// <summary>
	/// Only localized texts and sprite names go here; gold and price need PaymentProxy data and
	/// wait for initData.
	/// </summary>
	public void Awake()
	{
		/** week card */
		weekCard.descLabel.text 		= 	I18n.T("common.week_card.desc");
		weekCard.buyLabel.text 			= 	I18n.T("common.buy");
		weekCard.claimLabel.text 		= 	I18n.T("common.claim");
		weekCard.iconSprite.spriteName	= 	"week_card";
		/** Month card */
		monthCard.descLabel.text		= 	I18n.T("common.month_card.desc");
		monthCard.buyLabel.text 		= 	I18n.T("common.buy");
		monthCard.claimLabel.text 		= 	I18n.T("common.claim");
		monthCard.iconSprite.spriteName	= 	"month_card";
		
		// Used as the prefix of the remaining-days label: prefix, colon, then the day count.
		RemainTime						= 	I18n.T("common.remaining_days");
	}
	
	/// <summary>
	/// iapGDS must be set here before any status update or click, since they all read it; the
	/// mediator calls this when the view is created.
	/// </summary>
	public void initData()
	{
		/** week card */
		weekCard.iapGDS 				= 	PaymentProxy.Instance.getWeekCardIapGDS();
		weekCard.titleLabel.text		=	I18n.T(weekCard.iapGDS.IAP_NAME);
		// The gold figure is followed by the card's fixed day count, 7 here and 30 for the month
		// card.
		weekCard.goldLabel.text			= 	weekCard.iapGDS.IAP_GOLD.FormatWithComma() + " x 7";
		weekCard.priceLabel.text 		=   PaymentProxy.Instance.localizedPriceString(PaymentProxy.Instance.getPrefabProductID(weekCard.iapGDS));
		/** Month card */
		monthCard.iapGDS 				= 	PaymentProxy.Instance.getMonthCardIapGDS();
		monthCard.titleLabel.text		=	I18n.T(monthCard.iapGDS.IAP_NAME);
		monthCard.goldLabel.text		= 	monthCard.iapGDS.IAP_GOLD.FormatWithComma() + " x 30";
		monthCard.priceLabel.text 		=   PaymentProxy.Instance.localizedPriceString(PaymentProxy.Instance.getPrefabProductID(monthCard.iapGDS));
		
		updateWeekCardStatus();
		updateMonthCardStatus();
	}
	
	/// <summary>
	/// Updates the week card status.
	/// </summary>
	public void updateWeekCardStatus()
	{
		int serverTime 	=	Settings.ServerTime;

		if(serverTime >= PaymentProxy.Instance.weekly_card_end_time)
		{
			weekCard.buyButtonGO.SetActive(true);
			weekCard.claimButtonGO.SetActive(false);
			weekCard.remainTimeLabel.gameObject.SetActive(false);
		}
		else
		{
			weekCard.buyButtonGO.SetActive(false);
			weekCard.claimButtonGO.SetActive(true);
			weekCard.remainTimeLabel.gameObject.SetActive(true);

			// If a claim is available, the button is enabled with its text. If not, it is disabled
			// and shows a clock and a countdown, and the flag is cleared so the timer redraws the
			// card when the claim opens.
			if(PaymentProxy.Instance.isWeekCardClaim())
			{
				weekCard.claimLabel.text = I18n.T("common.claim");
				weekCard.claimLabel.gameObject.SetActive(true);
				weekCard.clockIcon.gameObject.SetActive(false);
				weekCard.timeLabel.gameObject.SetActive(false);
				Utils.enabledButton(weekCard.claimButtonGO.GetComponent<UIButton>());
			}
			else
			{
				weekCard.claimLabel.gameObject.SetActive(false);
				weekCard.clockIcon.gameObject.SetActive(true);
				weekCard.timeLabel.gameObject.SetActive(true);
				Utils.ConnectLabelAndIco(weekCard.claimButtonGO.GetComponent<UISprite>().width, weekCard.clockIcon, weekCard.timeLabel);
				Utils.disabledButton(weekCard.claimButtonGO.GetComponent<UIButton>());
				// Emptied here; the timer's first tick, with zero delay, fills the countdown right
				// away.
				weekCard.timeLabel.text = string.Empty;
				isWeekStatusUpdated 	= false;
			}
			
			// The IsInvoking check stops repeated status updates from stacking extra timers.
			if(!IsInvoking("UpdateWeekCardTime"))
			{
				InvokeRepeating("UpdateWeekCardTime", 0, 1);
			}
		}
	}
	/// <summary>
	/// Updates the month card status.
	/// </summary>
	public void updateMonthCardStatus()
	{
		// Mirrors updateWeekCardStatus for the month card, with its own end time, flag and timer.
		int serverTime = Settings.ServerTime;
		if(serverTime >= PaymentProxy.Instance.monthly_card_end_time)
		{
			monthCard.buyButtonGO.SetActive(true);
			monthCard.claimButtonGO.SetActive(false);
			monthCard.remainTimeLabel.gameObject.SetActive(false);
		}
		else
		{
			monthCard.buyButtonGO.SetActive(false);
			monthCard.claimButtonGO.SetActive(true);
			monthCard.remainTimeLabel.gameObject.SetActive(true);

			if(PaymentProxy.Instance.isMonthCardClaim())
			{
				monthCard.claimLabel.text = I18n.T("common.claim");
				monthCard.claimLabel.gameObject.SetActive(true);
				monthCard.clockIcon.gameObject.SetActive(false);
				monthCard.timeLabel.gameObject.SetActive(false);
				Utils.enabledButton(monthCard.claimButtonGO.GetComponent<UIButton>());
			}
			else
			{
				monthCard.claimLabel.gameObject.SetActive(false);
				monthCard.clockIcon.gameObject.SetActive(true);
				monthCard.timeLabel.gameObject.SetActive(true);
				Utils.ConnectLabelAndIco(monthCard.claimButtonGO.GetComponent<UISprite>().width, monthCard.clockIcon, monthCard.timeLabel);
				Utils.disabledButton(monthCard.claimButtonGO.GetComponent<UIButton>());
				monthCard.timeLabel.text = string.Empty;
				isMonthStatusUpdated 	 = false;
			}
			
			if(!IsInvoking("UpdateMonthCardTime"))
			{
				InvokeRepeating("UpdateMonthCardTime", 0, 1);
			}
		}
	}
	
	/// <summary>
	/// Updates the week card time.
	/// </summary>
	public void UpdateWeekCardTime()
	{
		int serverTime = Settings.ServerTime;
		if(serverTime < PaymentProxy.Instance.weekly_card_end_time)
		{
			// The remaining-days value comes from PaymentProxy. While the claim is not yet open,
			// it is passed through setClaimedRemainTime before display.
			int time 		= 	PaymentProxy.Instance.getRemainWeekTime();
			int nextTime 	= 	PaymentProxy.Instance.getNextSeconds();
			
			if(PaymentProxy.Instance.isWeekCardClaim())
			{
				// The flag limits the redraw and notification to once each time the card turns
				// claimable; updateWeekCardStatus clears it again when the card is not claimable.
				if(!isWeekStatusUpdated)
				{
					updateWeekCardStatus();
					SendBigShipUpdateNotification();
					isWeekStatusUpdated = true;
				}
			}
			else
			{
				time				= 	PaymentProxy.Instance.setClaimedRemainTime(time);
				weekCard.timeLabel.text 		= 	Formatter.FormatTime(nextTime, false);
			}

			weekCard.remainTimeLabel.text 		= 	(RemainTime+": "+ time);
		}
		else
		{
			/** weekly card */
			updateWeekCardStatus();
			SendBigShipUpdateNotification();
			CancelInvoke("UpdateWeekCardTime");
		}
	}
	/// <summary>
	/// Updates the month card time.
	/// </summary>
	public void UpdateMonthCardTime()
	{
		// Same once-a-second logic as UpdateWeekCardTime, for the month card.
		int serverTime = Settings.ServerTime;
		if(serverTime < PaymentProxy.Instance.monthly_card_end_time)
		{
			int time 		= 	PaymentProxy.Instance.getRemainMonthTime();
			int nextTime 	= 	PaymentProxy.Instance.getNextSeconds();
			
			if(PaymentProxy.Instance.isMonthCardClaim())
			{
				if(!isMonthStatusUpdated)
				{
					updateMonthCardStatus();
					SendBigShipUpdateNotification();
					isMonthStatusUpdated = true;
				}
			}
			else
			{
				time				= 	PaymentProxy.Instance.setClaimedRemainTime(time);
				monthCard.timeLabel.text 		= 	Formatter.FormatTime(nextTime, false);
			}
			monthCard.remainTimeLabel.text 		= 	(RemainTime+": "+ time);
		}
		else
		{
			/** monthly card */
			updateMonthCardStatus();
			SendBigShipUpdateNotification();
			CancelInvoke("UpdateMonthCardTime");
		}
	}
	
	private void SendBigShipUpdateNotification()
	{
		// Sent whenever a card's claim or expiry state changes, through the Facade under the name
		// update_bigship_claimed_status.
		Facade.Instance.SendNotification(new DefaultNotication("update_bigship_claimed_status"));
	}
	
	public void clearData()
	{
		/** Nothing */
	}
	
	/// <summary>
	/// Raises the click buy button event.
	/// </summary>
	public void OnClickBuyButton(WeekMonthCardViewItem type)
	{
		// Only the weekly type picks the week card; any other type goes to the month card. The
		// item passed in is used only for its type.
		if(type.iapGDS.IAP_TYPE == IAP_TYPE.WEEKLY_CARD)
		{
			PaymentProxy.Instance.BuyProductID(PaymentProxy.Instance.getPrefabProductID(weekCard.iapGDS), weekCard.iapGDS.IAP_ID);
		}
		else
		{
			PaymentProxy.Instance.BuyProductID(PaymentProxy.Instance.getPrefabProductID(monthCard.iapGDS), monthCard.iapGDS.IAP_ID);
		}
	}
	
	public void OnClickClaimButton(WeekMonthCardViewItem type)
	{
		UIButton button = null;
		if(type.iapGDS.IAP_TYPE == IAP_TYPE.WEEKLY_CARD)
		{
			button = weekCard.claimButtonGO.GetComponent<UIButton>();
		}
		else
		{
			button = monthCard.claimButtonGO.GetComponent<UIButton>();
		}
		
		// The button stays disabled while the request is pending and is re-enabled in both
		// callbacks, so a second tap sends no second claim in the meantime.
		Utils.disabledButton(button);
		// The first callback re-enables the button and redraws the claimed card; the second only
		// re-enables it.
		NetProxy.Instance.OnDrawGoldByCard( type.iapGDS.IAP_ID,()=>{
			// Unity's overloaded null check: if the view was destroyed before the reply came, the
			// callback skips it.
			if(this != null)
			{
				Utils.enabledButton(button);
				if(type.iapGDS.IAP_TYPE == IAP_TYPE.WEEKLY_CARD)
				{
					updateWeekCardStatus();
				}
				else
				{
					updateMonthCardStatus();
				}
			}
		},()=>{
			if(this != null)
			{
				Utils.enabledButton(button);
			}
		});
	}
}

/// <summary>
/// References for one card, set in the inspector; the view fills them and reads iapGDS to tell week
/// from month.
/// </summary>
public class WeekMonthCardViewItem : MonoBehaviour
{
	public UILabel titleLabel;
	
	public UILabel descLabel;
	
	public UISprite iconSprite;
	
	public UILabel goldLabel;
	
	public UILabel buyLabel;

	public UILabel priceLabel;

	public UILabel claimLabel;
	
	public GameObject buyButtonGO;
	
	public GameObject claimButtonGO;
	
	/** The remaining time */
	public UILabel remainTimeLabel;
	/** The time */
	public UILabel timeLabel;
	/** Time icon */
	public UISprite clockIcon;
	
	/// <summary>
	/// An auto-property, so Unity does not serialize it; it stays null until initData sets it.
	/// </summary>
	public IapGDS iapGDS
	{
		get;set;
	}
}
