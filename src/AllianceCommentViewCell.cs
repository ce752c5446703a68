/*
 * One comment row with a swipe menu that reveals block and delete buttons. Setting Data fills the
 * labels, the blacklist marker and either the badge or the avatar, and it turns swiping on only
 * when the comment grants block permission. A drag plays tweenInfoGroup; while the tween plays,
 * Update stretches the block button in step with the group's horizontal offset. tweenComplete
 * settles the final button state. Button actions go up through SendMessageUpwards to
 * AllianceCommentView.
 */
using UnityEngine;
using WelveLia;
using SELSAVIO.I18N;

public class AllianceCommentViewCell : ViewListItem
{
	public UILabel lblleftTime;
	public UILabel lblUserName;
	public UILabel lblComment;
	public UIButton btnDel;
	public UIButton btnBlack;

	public AllianceBadge badge;
	public UITexture avatar;
	public GameObject avatarGroup;
	public UISprite black;

	public TweenPosition tweenInfoGroup;

	public static new string TypeName = "AllianceCommentViewCell";
	public override string Type { get { return AllianceCommentViewCell.TypeName; } }
	public override object Data
	{
		get { return data; }
		set
		{
			data = null;
			data = value;
			SetData(data as AllianceComment);
		}
	}
	private AllianceComment _allianceComment;
	private bool showMenu;
	private bool tweenPlaying;
	private bool _UseSwipeMenu = true;

	public void Start()
	{
		// The buttons start disabled, and the block button is collapsed to zero width until the
		// menu opens.
		btnBlack.enabled = false;
		btnDel.enabled = false;
		btnBlack.transform.localScale = new Vector3(0, 1, 1);
	}

	public void SetData(AllianceComment _Comment)
	{
		lblUserName.text = _Comment.GetName();
		lblleftTime.text = Utils.FormatTime(_Comment.sendtime);
		lblComment.text = _Comment.content;
		_allianceComment = _Comment;

		if (_Comment.IsInBlackList)
		{
			black.gameObject.SetActive(true);
		}
		else
		{
			black.gameObject.SetActive(false);
		}
		
		// Without block permission, both the swipe menu and the block button are turned off.
		if (_Comment.GetBlackPermission())
		{
			_UseSwipeMenu = true;
			btnBlack.gameObject.SetActive(true);
		}
		else
		{
			_UseSwipeMenu = false;
			btnBlack.gameObject.SetActive(false);
		}

		// For player comments, the badge field holds an icon id, which is converted to int to find
		// the avatar texture.
		if (_Comment.isShowBadge())
		{
			badge.gameObject.SetActive(true);
			avatarGroup.gameObject.SetActive(false);
			badge.SetBadge(new AllianceBadgeVO(_Comment.badge));
		}
		else
		{
			avatarGroup.gameObject.SetActive(true);
			badge.gameObject.SetActive(false);
			avatar.mainTexture = Resources.Load<Texture2D>(PlayerProxy.Instance.getIcoPath(System.Convert.ToInt32(_Comment.badge)));
		}
	}

	public override bool UseSwipeMenu
	{
		get { return _UseSwipeMenu; }
	}

	public override void DragSwipMenu(Vector2 delta)
	{
		tweenPlaying = true;
		// A leftward drag (negative x) plays the tween forward and opens the menu; any other drag
		// plays it back and closes it.
		tweenInfoGroup.Play(delta.x < 0);
		showMenu = delta.x < 0;
	}

	public void Update()
	{
		if (tweenPlaying)
		{
			Vector3 tweenPosition = tweenInfoGroup.transform.localPosition;
			if (Mathf.Abs(tweenPosition.x) < float.Epsilon)
			{
				btnBlack.transform.localScale = new Vector3(0, 1, 1);
			}
			else
			{
				// Width scale = |x| / 150: an offset of -75 shows the block button at half width.
				btnBlack.transform.localScale = new Vector3(Mathf.Abs(tweenPosition.x) / 150f, 1, 1);
			}
		}
	}

	/// <summary>
	/// Buttons are enabled only if the menu ended open, and the block button snaps to full or zero
	/// width.
	/// </summary>
	public void tweenComplete()
	{
		btnBlack.enabled = showMenu;
		btnDel.enabled = showMenu;
		btnBlack.transform.localScale = new Vector3(showMenu ? 1 : 0, 1, 1);
		tweenPlaying = false;
	}

	public void clickComment()
	{

	}

	public void delComment()
	{
		// The info group snaps back to its rest position before the delete request goes up.
		tweenInfoGroup.gameObject.transform.localPosition = Vector3.zero;
		SendMessageUpwards("OnDelComment");
	}

	public void blockUser()
	{
		// An open menu is closed by simulating a rightward drag.
		if (showMenu)
			DragSwipMenu(new Vector2(1, 0));
		// The payload is [id, subchannel]: the alliance id with ALLIANCE_ALL when from_allianceid
		// > 0, otherwise the player id with ALLIANCE_PLAYER. The mediator reads these as data[0]
		// and data[1].
		SendMessageUpwards("OnBlockUser", new long[] { _allianceComment.from_allianceid > 0 ? _allianceComment.from_allianceid : _allianceComment.playerid, _allianceComment.from_allianceid > 0 ? (int)BLACK_LIST_SUBCHANNEL.ALLIANCE_ALL : (int)BLACK_LIST_SUBCHANNEL.ALLIANCE_PLAYER });
	}
}
