/*
 * Renders one chat row from either a channel message or a private message and drives that row's
 * translation toggle. SetData picks the branch by the data's type and keeps the value both as its
 * own type and as an ITranslator, so the translation code serves both kinds. Clicks on the bubble,
 * the head icon and the translate button are answered locally or passed to a parent with
 * SendMessageUpwards. GetItemHeight measures text by borrowing lblContent, and it caches the
 * result on the translator value.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using WelveLia;
using GKView;
using UnityEngine;
public class ChatMessageListItem : ViewListItem
{
	public static string TypeName = "ChatMessageListItem";

	public int type;

	public UITexture ico_player;

	public UISprite chatBg;

	public UISprite chatarrow;

	public UILabel lblContent;

	public UILabel lblTime;

	public PrivateMessageTooltipMenu Tooltip;

	public UILabel lblName;

	public UISprite circle;

	public GameObject btnTranslator;

	public UISprite ico_state;

	private PrivateContent vo;

	private ChatVO chatVO;

	private ITranslator Itranslator;

	/// <summary>
	/// Appends the type number, so each layout variant gets its own type key, for example
	/// "ChatMessageListItem1".
	/// </summary>
	public override string Type
	{
		get
		{
			return ChatMessageListItem.TypeName + this.type;
		}
	}

	public override object Data
	{
		get
		{
			return this.data;
		}
		set
		{
			this.data = null;
			this.data = value;
			this.SetData(this.data);
		}
	}

	public ChatMessageListItem()
	{
	}

	/// <summary>
	/// Any value that is not a ChatVO is treated as a PrivateContent.
	/// </summary>
	public virtual void SetData(object data)
	{
		if (data is ChatVO)
		{
			this.chatVO = (data as ChatVO);
			this.Itranslator = this.chatVO;
			this.UpdateChatUI();
			if (this.Tooltip != null)
			{
				this.Tooltip.Init(this.chatVO);
			}
		}
		else
		{
			this.vo = (data as PrivateContent);
			this.Itranslator = this.vo;
			this.UpdatePrivateUI();
			if (this.Tooltip != null)
			{
				this.Tooltip.Init(this.vo);
			}
		}
	}

	public void ClickChatBg()
	{
		// A tap on a link in the text runs the label's OpenPosClick handler instead of opening the
		// tooltip.
		string urlAtPosition = this.lblContent.GetUrlAtPosition(UICamera.lastHit.point);
		if (!string.IsNullOrEmpty(urlAtPosition))
		{
			this.lblContent.GetComponent<OpenPosClick>().OnClick();
			return;
		}
		if (null != this.Tooltip && !this.Tooltip.gameObject.activeSelf)
		{
			this.Tooltip.Show();
		}
	}

	/// <summary>
	/// Your own messages and system messages do not report head clicks. The channel and private
	/// branches send different message names to the parent.
	/// </summary>
	public void ClickHeadIcon()
	{
		if (this.chatVO != null)
		{
			if (this.chatVO.isSelf || this.chatVO.isSystem)
			{
				return;
			}
			base.SendMessageUpwards("ClickHead", this.chatVO.player_id);
		}
		else
		{
			if (this.vo.isSelf)
			{
				return;
			}
			base.SendMessageUpwards("ClickChatMsgHead", this.vo.playerid);
		}
	}

	/// <summary>
	/// Sets the bubble and arrow colours and the translate button's visibility by sender. The
	/// button shows only for other players' non-system, non-URL messages.
	/// </summary>
	protected virtual void UpdateChatUI()
	{
		if (!this.chatVO.isSelf)
		{
			if (this.chatVO.isSystem)
			{
				this.chatBg.color = NGUIText.ParseColor("995A4B", 0);
				this.chatarrow.color = NGUIText.ParseColor("995A4B", 0);
				if (this.btnTranslator.gameObject.activeSelf)
				{
					this.btnTranslator.gameObject.SetActive(false);
				}
			}
			else
			{
				this.chatBg.color = NGUIText.ParseColor("ACA68C", 0);
				this.chatarrow.color = NGUIText.ParseColor("ACA68C", 0);
				if (!this.chatVO.isUrl)
				{
					if (!this.btnTranslator.gameObject.activeSelf)
					{
						this.btnTranslator.gameObject.SetActive(true);
					}
					this.UpdateTranslationUI();
				}
				else if (this.btnTranslator.gameObject.activeSelf)
				{
					this.btnTranslator.gameObject.SetActive(false);
				}
			}
		}
		else if (this.btnTranslator.gameObject.activeSelf)
		{
			this.btnTranslator.gameObject.SetActive(false);
		}
		this.lblName.text = this.chatVO.chatTitle;
		this.UpdateUI(this.chatVO.playerIco, this.chatVO.chatMSG, Utils.FormatTime(this.chatVO.time));
	}

	/// <summary>
	/// Private rows have no name label. The translate button shows for every message not sent by
	/// you.
	/// </summary>
	protected virtual void UpdatePrivateUI()
	{
		if (this.vo.isSelf)
		{
			if (this.btnTranslator.gameObject.activeSelf)
			{
				this.btnTranslator.gameObject.SetActive(false);
			}
		}
		else
		{
			if (!this.btnTranslator.gameObject.activeSelf)
			{
				this.btnTranslator.gameObject.SetActive(true);
			}
			this.UpdateTranslationUI();
		}
		this.lblName.text = string.Empty;
		this.UpdateUI(this.vo.playerIco, this.vo.ContentDetails, this.vo.formatTime());
	}

	protected virtual void UpdateUI(string playerIco, string content, string formatTime)
	{
		this.ico_player.mainTexture = Resources.Load<Texture2D>(playerIco);
		this.UpdateText(content);
		this.lblTime.text = formatTime;
	}

	/// <summary>
	/// Marks each coordinate pair in the text as a clickable link. The pattern matches two numbers
	/// separated by ':', ',' or ';', where each number has one or two digits, or three digits
	/// starting 0 to 7. For "go 12:345 now", the plain parts are "go " and " now", and the match
	/// becomes a link whose target holds 12 and 345 joined by '*'.
	/// </summary>
	private void UpdateText(string content)
	{
		Regex regex = new Regex("([0-7]\\d{2}|[0-9]\\d{0,1})(:|,|;)([0-7]\\d{2}|[0-9]\\d{0,1})");
		MatchCollection matchCollection = regex.Matches(content);
		if (matchCollection.Count > 0)
		{
			List<string> list = new List<string>();
			// The list holds one plain segment before each match plus one trailing segment, so it
			// always has one more entry than there are matches.
			list.Add(content.Substring(0, matchCollection[0].Index));
			for (int i = 0; i < matchCollection.Count - 1; i++)
			{
				list.Add(content.Substring(matchCollection[i].Index + matchCollection[i].Length, matchCollection[i + 1].Index - (matchCollection[i].Index + matchCollection[i].Length)));
			}
			list.Add(content.Substring(matchCollection[matchCollection.Count - 1].Index + matchCollection[matchCollection.Count - 1].Length));
			string text = string.Empty;
			for (int j = 0; j < matchCollection.Count; j++)
			{
				text = string.Concat(new object[]
				{
					text,
					"[000000]",
					list[j],
					"[-][url=http://www.map-link.example*",
					matchCollection[j].Groups[1].Value,
					"*",
					matchCollection[j].Groups[3].Value,
					"][u][00519d]",
					matchCollection[j].Groups[0].Value,
					"[-][/u][/url]"
				});
			}
			text = string.Concat(new object[]
			{
				text,
				"[000000]",
				list[list.Count - 1],
				"[-]"
			});
			this.lblContent.text = text;
		}
		else
		{
			this.lblContent.text = "[000000]" + content + "[-]";
		}
	}

	/// <summary>
	/// When no translation is running, any spinner invocation is cancelled and the circle's
	/// transform is reset.
	/// </summary>
	private void UpdateTranslationUI()
	{
		this.UpdateTranslationState();
		if (this.Itranslator.isTranslating)
		{
			this.PlayAnimation();
		}
		else
		{
			if (base.IsInvoking("LoopAnimation"))
			{
				base.CancelInvoke("LoopAnimation");
			}
			this.circle.transform.Reset();
		}
	}

	private void UpdateTranslationState()
	{
		if (this.Itranslator.isShowTranslation)
		{
			this.ico_state.color = NGUIText.ParseColor("FFADB2", 0);
		}
		else
		{
			this.ico_state.color = Color.white;
		}
	}

	/// <summary>
	/// Each call turns the circle by -4.5 degrees (-0.025 × 180) around z.
	/// </summary>
	private void LoopAnimation()
	{
		this.circle.transform.Rotate(Vector3.forward * -0.025f * 180f);
	}

	/// <summary>
	/// Cancels any earlier repeat first, so the spin never runs twice over. The spin starts after
	/// 0.5 s and repeats every 0.025 s.
	/// </summary>
	private void PlayAnimation()
	{
		if (base.IsInvoking("LoopAnimation"))
		{
			base.CancelInvoke("LoopAnimation");
		}
		base.InvokeRepeating("LoopAnimation", 0.5f, 0.025f);
	}

	/// <summary>
	/// Clicks are ignored while a request is in flight. If a translation already exists, the click
	/// switches between source and translation text and asks the parent to recompute heights.
	/// Otherwise it starts the spinner and sends the request upward: channel rows send source text,
	/// chat type and md5Key, and private rows send source text and id.
	/// </summary>
	public void OnClickTranslation()
	{
		if (this.Itranslator.isTranslating)
		{
			return;
		}
		if (this.Itranslator.hasTranslation)
		{
			this.Itranslator.isShowTranslation = !this.Itranslator.isShowTranslation;
			if (this.Itranslator.isShowTranslation)
			{
				this.UpdateText(this.Itranslator.translation_msg);
			}
			else
			{
				this.UpdateText(this.Itranslator.source_msg);
			}
			this.UpdateTranslationState();
			base.SendMessageUpwards("UpdateMessageHeight");
		}
		else
		{
			this.Itranslator.isTranslating = true;
			this.PlayAnimation();
			if (this.chatVO != null)
			{
				base.SendMessageUpwards("ClickTranslation", new string[]
				{
					this.chatVO.source_msg,
					this.chatVO.chatType.ToString(),
					this.chatVO.md5Key
				});
			}
			else
			{
				base.SendMessageUpwards("ClickTranslation", new string[]
				{
					this.vo.source_msg,
					this.vo.id.ToString()
				});
			}
		}
	}

	/// <summary>
	/// A value of 0 means the height has not been measured yet. GetHeight never returns 0, so each
	/// variant is measured at most once.
	/// </summary>
	public virtual float GetItemHeight(ITranslator _translatorvo)
	{
		if (_translatorvo.isShowTranslation)
		{
			if (_translatorvo.itemtranslationheight == 0f)
			{
				_translatorvo.itemtranslationheight = this.GetHeight(_translatorvo.translation_msg);
			}
			return _translatorvo.itemtranslationheight;
		}
		if (_translatorvo.itemheight == 0f)
		{
			_translatorvo.itemheight = this.GetHeight(_translatorvo.source_msg);
		}
		return _translatorvo.itemheight;
	}

	/// <summary>
	/// Sets the label's text to measure it, then puts the old text back. Heights below 70 give 95,
	/// and larger ones add 70, so 100 gives 170.
	/// </summary>
	private float GetHeight(string content)
	{
		int height = 0;
		string savedText = this.lblContent.text;
		this.lblContent.text = content;
		height = this.lblContent.height;
		this.lblContent.text = savedText;
		if (height < 70)
		{
			return 95f;
		}
		return (float)height + 70f;
	}
}
