/*
 * A mailbox row with a swipe-to-reveal delete button. SetData fills the icon, title, time, reward
 * marker and summary, sets the unread badge or the new tip, and restores the swipe state saved on
 * the message. A swipe plays a position tween, Update scales the delete button's width with the
 * row offset, and TweenComplete writes the state back to messageVO.showDelete so a recycled row
 * keeps it. Clicks and deletes are passed out through clickMessageHandler and
 * deleteMessageHandler.
 */
using UnityEngine;
using SELSAVIO;
using WelveLia;
using System;
using SELSAVIO.AssetBundles;

public class MessageListItem : ViewListItem {

	public static string TypeName = "MessageListItem";

	public MessageList messageList;

	public UITexture ico_type;
	public UITexture ico_reward;
	public GameObject newMailNumber;
	public GameObject newMailTip;
	public UISprite ico_tip;
	public UILabel lblNum;
	public UILabel lblTitle;
	public UILabel lblTime;
	public UILabel lblSummary;
	public TweenPosition tween;
	public UIButtonOffset offset;

	public UIButton deleteButton;
	public UILabel lblDelete;
	
	MessageSummaryVO messageVO;
	UICamera.ControlScheme scheme;

	bool showMenu;
	bool tweenPlaying;

	public event Action<MessageSummaryVO> clickMessageHandler;

	public event Action<MessageSummaryVO> deleteMessageHandler;

    public override string Type
    {
       get{
           return TypeName;
       }
   }

	public void Awake(){
		this.lblDelete.text = SELSAVIO.I18N.I18n.T("common.delete");
		// The delete button starts collapsed to zero width with its collider off, so it cannot be
		// hit until the menu opens.
		deleteButton.GetComponent<BoxCollider>().enabled = false;
		deleteButton.transform.localScale = new Vector3(0f, 1f, 1f);
	}

	public void SetData(MessageSummaryVO messageVO){
		this.messageVO = messageVO;

		SetNewFlag();

		ico_type.mainTexture = Resources.Load<Texture2D>(messageVO.msgIco);
		lblTitle.text = messageVO.summaryTitle;
		lblTime.text = messageVO.formatTime();

		// The reward marker appears only for an uncollected reward whose LeftTime is not negative.
		if(messageVO.hasReward && !messageVO.hasCollect && messageVO.LeftTime >= 0){
			ico_reward.gameObject.SetActive(true);
		}else{
			ico_reward.gameObject.SetActive(false);
		}

		lblSummary.text = messageVO.summary;
		showMenu = messageVO.showDelete;
		UpdateMenu();
	}

	void SetNewFlag(){
		// These categories and inbox request types show an unread count badge, e.g. 3 shows "3"
		// and 0 hides it; all other messages show only the new tip.
		if (messageVO.category == MESSAGE_CATEGORY.ALLIANCE || messageVO.category == MESSAGE_CATEGORY.NOTIFICATION || (messageVO.category == MESSAGE_CATEGORY.INBOX && 
			(messageVO.type == (long)MESSAGE_TYPE.INBOX_ALLIANCE_JOIN_REQUEST 
			 || messageVO.type == (long)MESSAGE_TYPE.INBOX_FRIEND_REQUEST 
			 || messageVO.type == (long)MESSAGE_TYPE.INBOX_BE_FOLLOWED))) {
			newMailNumber.gameObject.SetActive (true);
			newMailTip.gameObject.SetActive (false);
			if (messageVO.unReadCount > 0) {
				lblNum.text = messageVO.unReadCount.ToString ();
			} else {
				newMailNumber.gameObject.SetActive (false);
			}
		} else {
			newMailNumber.gameObject.SetActive (false);
			newMailTip.gameObject.SetActive (messageVO.isNew);
		}
	}
	public void ClickMessage(){

		// Tapping while the delete menu is open closes it with a positive swipe instead of opening
		// the message.
		if(showMenu){
			DragSwipMenu(new Vector2(1, 0));
		}else{
			if(clickMessageHandler != null){
				clickMessageHandler(messageVO);
				if (messageVO.category == MESSAGE_CATEGORY.ALLIANCE || messageVO.category == MESSAGE_CATEGORY.NOTIFICATION || (messageVO.category == MESSAGE_CATEGORY.INBOX && 
					( messageVO.type == (long)MESSAGE_TYPE.INBOX_ALLIANCE_JOIN_REQUEST 
					 || messageVO.type == (long)MESSAGE_TYPE.INBOX_FRIEND_REQUEST
					 || messageVO.type == (long)MESSAGE_TYPE.INBOX_BE_FOLLOWED))) {
					messageVO.readAll();
				} else {
					// For single messages, marks the first content entry read, so contentList
					// needs at least one entry.
					messageVO.contentList [0].read_at = 1;
				}
			}
		}

		newMailTip.gameObject.SetActive(false);
		newMailNumber.gameObject.SetActive(false);
	}
	
	public void DeleteMessage(){
		if(deleteMessageHandler != null){
        	deleteMessageHandler(messageVO);
        }
	}
	
	public override bool UseSwipeMenu{
		get{
			// Swiping is allowed unless the message holds an uncollected reward.
			return !messageVO.hasReward || messageVO.hasCollect;
		}
	}
	
	public override void DragSwipMenu(Vector2 delta){
		tweenPlaying = true;
		// A leftward drag plays the tween forward and opens the menu; a rightward drag plays it
		// back and closes it. The button offset is disabled while the tween runs.
		tween.Play(delta.x<0);
		showMenu = delta.x < 0;
		offset.enabled = false;
	}

	public void Update(){
		if(tweenPlaying){
			Vector3 pos = tween.transform.localPosition;
			if(Mathf.Abs(pos.x) < float.Epsilon){
				deleteButton.transform.localScale = new Vector3(0, 1, 1);
			}else{
				// Button width follows the row offset over 150 units, the open position used by
				// UpdateMenu; e.g. x -75 gives scale 0.5.
				deleteButton.transform.localScale = new Vector3(Mathf.Abs(pos.x)/150, 1, 1);
			}
		}
	}
	
	public void TweenComplete(){
		messageVO.showDelete = showMenu;
		deleteButton.GetComponent<BoxCollider>().enabled = showMenu;
		deleteButton.transform.localScale = new Vector3(showMenu?1:0, 1, 1);
		tweenPlaying = false;
		offset.enabled = !showMenu;
	}
	
	public void UpdateMenu(){
		TweenComplete();
		
		// Snaps the row straight to the open or closed position without animating, matching the
		// state TweenComplete just applied.
		tween.transform.localPosition = new Vector3(showMenu?-150:0,0,0);
		offset.enabled = !showMenu;
	}
}
