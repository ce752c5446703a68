/*
 * Shows one alliance row, either a member or an application, and routes its button clicks to
 * ancestor objects with SendMessageUpwards. initData must run first: it stores the member that
 * every click handler reads, fills icon, name, power and status, and picks the row buttons from
 * the member's alliance, whether the row is the viewer, and the type mode. The menu button opens a
 * popup whose buttons showMenu picks by comparing the viewer's rank with the member's, stacking
 * them 60 units apart. Each popup action sends its event and then calls hideMenu.
 */
using System;
using UnityEngine;
using SELSAVIO;
using I18N = SELSAVIO.I18N.I18n;

public class AllianceMembersItem : ViewListItem {

    public static string TypeName = "AllianceMembersItem";

    public UITexture playerIco;
    public UILabel playerName;
    public UILabel playerPower;
    public UILabel playerStatus;
    public UILabel lblResHelp;
    public UILabel lblReinforce;

    public UISprite playerStatusPoint;

    public UIButton messageButton;
    public UIButton menuButton;
    public UIButton resButton;
    public UIButton reinforceButton;

    /// <summary>
    /// Popup holding the message, kick, promote, demote, transfer, accept, reject and info buttons;
    /// showMenu shows and lays it out, hideMenu closes it.
    /// </summary>
    public AllianceMemeberEditPage allianceMemeberEditPage;

    /// <summary>
    /// Kept from initData for the click handlers; its id goes through Convert.ToInt32 wherever an
    /// int id is needed.
    /// </summary>
    private GKServer.AllianceMemberVO allianceMember;

    private int index;

    public override string Type
    {
        get { return TypeName; }
    }


    public override void initUI()
    {
        this.transform.Reset();

        // Only the fixed button captions are set here; row data comes from initData.
        lblResHelp.text = I18N.T("common.help");
        lblReinforce.text = I18N.T("common.reinforce");
    }

    /// <summary>
    /// The type mode picks the row buttons for a same-alliance row other than the viewer: 0 shows
    /// the menu or message button, 1 the resource help button, 2 the reinforce button. Any other
    /// value leaves those four buttons as they were.
    /// </summary>
    public void initData(GKServer.AllianceMemberVO allianceMember, int index, int type = 0)
    {
        this.allianceMember = allianceMember;
        this.index = index;
      
        playerIco.mainTexture = PlayerProxy.Instance.loadIcoTexture(allianceMember.avatar);
        playerName.text = allianceMember.name;
        playerPower.text = I18N.T ("common.power") + ": " + ExtraMethods.FormatWithComma (allianceMember.power);
               
        // Status shows only for rows in the viewer's alliance: an online_flag of 1 gives green
        // online text, any other value shows last_update through Utils.FormatTime with a dark red
        // status sprite.
        if (allianceMember.alliance_id == PlayerProxy.Instance.allianceID)
        {
            playerStatus.gameObject.SetActive(true);
            playerStatusPoint.gameObject.SetActive(true);
            if(allianceMember.online_flag == 1)
            {
                playerStatus.text = I18N.T("common.online");
                playerStatus.color = ColorConstants.COST_GREEN_COLOR_TINT;
                playerStatusPoint.color = ColorConstants.COST_GREEN_COLOR_TINT;
            }
            else
            {
                playerStatus.text = Utils.FormatTime(allianceMember.last_update);
                playerStatus.color = ColorConstants.BLUE_COLOR_TIME;
                playerStatusPoint.color = ColorConstants.DARK_RED_COLOR;
            }
            
        }
        else
        {
            playerStatus.gameObject.SetActive(false);
            playerStatusPoint.gameObject.SetActive(false);
        }        

        if (allianceMember.alliance_id == PlayerProxy.Instance.allianceID)
        {
            // The viewer's own row gets none of the four buttons, whatever the type mode.
            if (allianceMember.id == PlayerProxy.Instance.playerId)
            {
                menuButton.gameObject.SetActive(false);
                messageButton.gameObject.SetActive(false);
                resButton.gameObject.SetActive(false);
                reinforceButton.gameObject.SetActive(false);
            }
            else
            {
                if (type == 0)
                {
                    // Viewers whose alliancePos is above 2 get the management menu instead of a
                    // direct message button; at 2 or below only messaging is offered.
                    if (PlayerProxy.Instance.alliancePos > 2)
                    {
                        menuButton.gameObject.SetActive(true);
                        messageButton.gameObject.SetActive(false);
                    }
                    else
                    {
                        menuButton.gameObject.SetActive(false);
                        messageButton.gameObject.SetActive(true);
                    }
                    resButton.gameObject.SetActive(false);
                    reinforceButton.gameObject.SetActive(false);
                }
                else if (type == 1)
                {
                    menuButton.gameObject.SetActive(false);
                    messageButton.gameObject.SetActive(false);
                    // Mode 1 shows only resource help, which OnClickHelpResourceButton handles.
                    resButton.gameObject.SetActive(true);
                    reinforceButton.gameObject.SetActive(false);
                }
                else if (type == 2)
                {
                    // Mode 2 shows only reinforce, handled by OnClickReinforceButton.
                    menuButton.gameObject.SetActive(false);
                    messageButton.gameObject.SetActive(false);
                    resButton.gameObject.SetActive(false);
                    reinforceButton.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            // Rows outside the viewer's alliance offer only messaging.
            menuButton.gameObject.SetActive(false);
            messageButton.gameObject.SetActive(true);
            resButton.gameObject.SetActive(false);
            reinforceButton.gameObject.SetActive(false);
        }

        if (type == 0)
        {
            // The popup labels are localized only in mode 0, the only mode that activates the menu
            // button.
            allianceMemeberEditPage.lblMessage.text = I18N.T("common.message");
            allianceMemeberEditPage.lblKick.text = I18N.T("common.kick");
            allianceMemeberEditPage.lblPromote.text = I18N.T("common.promote");
            allianceMemeberEditPage.lblDemote.text = I18N.T("common.demote");
            allianceMemeberEditPage.lblTransfer.text = I18N.T("common.transfer.leadership");
            allianceMemeberEditPage.lblReject.text = I18N.T("common.reject");
            allianceMemeberEditPage.lblAccept.text = I18N.T("common.accept");
            allianceMemeberEditPage.lblLordsInfo.text = I18N.T("common.userinfo");
        }
        
    }

    public void onClickMessage()
    {
        var titleParam = new System.Collections.Generic.Dictionary<string, object>();
        titleParam["playername"] = allianceMember.name;
        // The member's name fills the playername slot of the localized title; the dialog later
        // hands the typed text to SendMessageCallBack.
        GKView.SendMessageVO sendMessageMsg = new GKView.SendMessageVO(I18N.T("common.sendmessage", titleParam), SendMessageCallBack, string.Empty, string.Empty, string.Empty, 0);
        TopWindow.instance.Show("sendmessage_content", sendMessageMsg);
    }
    bool SendMessageCallBack(string message)
    {
        // Text that is empty after trimming is refused with false; otherwise the message is sent
        // as typed and true is returned.
        if(message.Trim().Length > 0)
        {
            MessageProxy.Instance.SendMessage(Convert.ToInt32(allianceMember.id), message, true, null);
            return true;
        }
        return false;
    }

    public void onClickMenuButton()
    {
        // Opening first asks ancestors to hide every member menu, then showMenu activates this
        // popup in any case, so this row's menu ends up open. Closing goes through hideMenu to
        // restore the button sprite.
        allianceMemeberEditPage.gameObject.SetActive(!allianceMemeberEditPage.gameObject.activeSelf);
        if (allianceMemeberEditPage.gameObject.activeSelf)
        {
            SendMessageUpwards("hideAllMemberMenus");
            showMenu(PlayerProxy.Instance.alliancePos);
        }
        else
        {
            hideMenu();
        }
    }

    public void OnClickHelpResourceButton()
    {
        // Resource help needs a market in the viewer's own city. With one, the target's id and
        // name go upward as CheckMarket; otherwise a notice alert is shown.
        if (CityProxy.Instance.City.FindBuildingByType(MainBuildingType.MARKET))
        {
            SendMessageUpwards("CheckMarket", new MarketHelpInfo() { PlayerID = Convert.ToInt32(allianceMember.id), name = allianceMember.name });
        }
        else 
        {
            //Self does not have market.
            GKAlert.Show(I18N.T("alert.notice.self.no.market"), String.Empty, WelveLia.ALERT_LEVEL.NOTICE, 2);
        }        
    }

    public void OnClickReinforceButton()
    {
        // Uses the default RequireReceiver option, so Unity reports an error if no ancestor
        // handles OpenReinforce.
        SendMessageUpwards("OpenReinforce", Convert.ToInt32(allianceMember.id));
    }

    /// <summary>
    /// position is the viewer's alliance rank. Buttons stack upward from btnMessage's y, each
    /// visible one itemHeight higher, and count tracks how many are visible so the background is
    /// itemHeight times count tall. A position matching none of the three branches changes no
    /// button and leaves the background height as it was.
    /// </summary>
    public void showMenu(int position)
    {
        allianceMemeberEditPage.gameObject.SetActive(true);
        menuButton.normalSprite = "alliance_menu_rank_btn";
        Vector3 vector;
        int itemHeight = 60;

        int count = 0;
        // A rank above 0 is treated as a member; 0 or below is treated as an application, which
        // gets the accept, reject and info buttons instead.
        if (allianceMember.alliance_pos> 0 )
        {
            // Member rows hide the application-only buttons before the rank branches run.
            allianceMemeberEditPage.btnAccept.gameObject.SetActive(false);
            allianceMemeberEditPage.btnReject.gameObject.SetActive(false);
            allianceMemeberEditPage.btnLordsInfo.gameObject.SetActive(false);
            if (position == (int)AlliancePosition.R5)
            {
                count = 0;
                // y starts at the message button, which stays visible and takes the first slot.
                float y = allianceMemeberEditPage.btnMessage.transform.localPosition.y;
                allianceMemeberEditPage.btnMessage.gameObject.SetActive(true);
                count ++;
                // Kick needs the viewer to outrank the member.
                if (position > allianceMember.alliance_pos)
                {
                    allianceMemeberEditPage.btnKick.gameObject.SetActive(true);
                    count ++;
                    y += itemHeight;
                    vector = allianceMemeberEditPage.btnKick.transform.localPosition;
                    vector.y = y;
                    allianceMemeberEditPage.btnKick.transform.localPosition = vector;
                }
                else
                {
                    allianceMemeberEditPage.btnKick.gameObject.SetActive(false);
                }
                // Promote needs the raised rank to stay below the viewer's, so position must
                // exceed the member's rank plus one.
                if (position > allianceMember.alliance_pos + 1)
                {
                    allianceMemeberEditPage.btnPromote.gameObject.SetActive(true);
                    count ++;
                    y += itemHeight;
                    vector = allianceMemeberEditPage.btnPromote.transform.localPosition;
                    vector.y = y;
                    allianceMemeberEditPage.btnPromote.transform.localPosition = vector;
                }
                else
                {
                    allianceMemeberEditPage.btnPromote.gameObject.SetActive(false);
                }
                // Demote needs the member above rank 1 and below the viewer.
                if (allianceMember.alliance_pos > 1 && position > allianceMember.alliance_pos)
                {
                    allianceMemeberEditPage.btnDemote.gameObject.SetActive(true);
                    count ++;
                    y += itemHeight;
                    vector = allianceMemeberEditPage.btnDemote.transform.localPosition;
                    vector.y = y;
                    allianceMemeberEditPage.btnDemote.transform.localPosition = vector;
                }
                else
                {
                    allianceMemeberEditPage.btnDemote.gameObject.SetActive(false);
                }
                // Only this branch offers transfer, and it always does.
                allianceMemeberEditPage.btnTransfer.gameObject.SetActive(true);
                count ++;
                y += itemHeight;
                vector = allianceMemeberEditPage.btnTransfer.transform.localPosition;
                vector.y = y;
                allianceMemeberEditPage.btnTransfer.transform.localPosition = vector;
                // Example: with all five buttons visible the background is 5 × 60 = 300 tall.
                allianceMemeberEditPage.bg.height = itemHeight * count;
            }
            else if (position == (int)AlliancePosition.R4)
            {
                count = 0;
                float y = allianceMemeberEditPage.btnMessage.transform.localPosition.y;
                allianceMemeberEditPage.btnMessage.gameObject.SetActive(true);
                count ++;
                if (position > allianceMember.alliance_pos)
                {
                    allianceMemeberEditPage.btnKick.gameObject.SetActive(true);
                    count ++;
                    y += itemHeight;
                    vector = allianceMemeberEditPage.btnKick.transform.localPosition;
                    vector.y = y;
                    allianceMemeberEditPage.btnKick.transform.localPosition = vector;
                }
                else
                {
                    allianceMemeberEditPage.btnKick.gameObject.SetActive(false);
                }
                if (position > allianceMember.alliance_pos + 1)
                {
                    allianceMemeberEditPage.btnPromote.gameObject.SetActive(true);
                    count ++;
                    y += itemHeight;
                    vector = allianceMemeberEditPage.btnPromote.transform.localPosition;
                    vector.y = y;
                    allianceMemeberEditPage.btnPromote.transform.localPosition = vector;
                }
                else
                {
                    allianceMemeberEditPage.btnPromote.gameObject.SetActive(false);
                }

                if (allianceMember.alliance_pos > 1 && position > allianceMember.alliance_pos)
                {
                    allianceMemeberEditPage.btnDemote.gameObject.SetActive(true);
                    count ++;
                    y += itemHeight;
                    vector = allianceMemeberEditPage.btnDemote.transform.localPosition;
                    vector.y = y;
                    allianceMemeberEditPage.btnDemote.transform.localPosition = vector;
                }
                else
                {
                    allianceMemeberEditPage.btnDemote.gameObject.SetActive(false);
                }

                allianceMemeberEditPage.btnTransfer.gameObject.SetActive(false);
                allianceMemeberEditPage.bg.height = itemHeight * count;
            }
            else if (position == 3)
            {
                count = 0;
                float y = allianceMemeberEditPage.btnMessage.transform.localPosition.y;
                allianceMemeberEditPage.btnMessage.gameObject.SetActive(true);
                count ++;
                allianceMemeberEditPage.btnKick.gameObject.SetActive(false);
                if (position > allianceMember.alliance_pos + 1)
                {
                    allianceMemeberEditPage.btnPromote.gameObject.SetActive(true);
                    count ++;
                    y += itemHeight;
                    vector = allianceMemeberEditPage.btnPromote.transform.localPosition;
                    vector.y = y;
                    allianceMemeberEditPage.btnPromote.transform.localPosition = vector;
                }
                else
                {
                    allianceMemeberEditPage.btnPromote.gameObject.SetActive(false);
                }
                if (allianceMember.alliance_pos > 1 && position > allianceMember.alliance_pos)
                {
                    allianceMemeberEditPage.btnDemote.gameObject.SetActive(true);
                    count ++;
                    y += itemHeight;
                    vector = allianceMemeberEditPage.btnDemote.transform.localPosition;
                    vector.y = y;
                    allianceMemeberEditPage.btnDemote.transform.localPosition = vector;
                }
                else
                {
                    allianceMemeberEditPage.btnDemote.gameObject.SetActive(false);
                }
                allianceMemeberEditPage.btnTransfer.gameObject.SetActive(false);
                allianceMemeberEditPage.bg.height = itemHeight * count;
            }
        }
        else
        {
            // An application always gets four buttons, so count reaches 4 and the background is
            // 240 tall.
            allianceMemeberEditPage.btnKick.gameObject.SetActive(false);
            allianceMemeberEditPage.btnPromote.gameObject.SetActive(false);
            allianceMemeberEditPage.btnDemote.gameObject.SetActive(false);
            allianceMemeberEditPage.btnTransfer.gameObject.SetActive(false);

            count = 0;
            float y = allianceMemeberEditPage.btnMessage.transform.localPosition.y;
            allianceMemeberEditPage.btnMessage.gameObject.SetActive(true);
            count ++;
            allianceMemeberEditPage.btnAccept.gameObject.SetActive(true);
            count ++;
            y += itemHeight;
            vector = allianceMemeberEditPage.btnAccept.transform.localPosition;
            vector.y = y;
            allianceMemeberEditPage.btnAccept.transform.localPosition = vector;
            allianceMemeberEditPage.btnReject.gameObject.SetActive(true);
            count ++;
            y += itemHeight;
            vector = allianceMemeberEditPage.btnReject.transform.localPosition;
            vector.y = y;
            allianceMemeberEditPage.btnReject.transform.localPosition = vector;
            allianceMemeberEditPage.btnLordsInfo.gameObject.SetActive(true);
            count ++;
            y += itemHeight;
            vector = allianceMemeberEditPage.btnLordsInfo.transform.localPosition;
            vector.y = y;
            allianceMemeberEditPage.btnLordsInfo.transform.localPosition = vector;
            allianceMemeberEditPage.bg.height = itemHeight * count;
        }
        // The popup sits 153 units left of the menu button, and its y is the button's y minus half
        // the background height (height >> 1 halves by integer shift, so 240 gives 120). The
        // triangle goes to x 114 at half the height and is mirrored horizontally by the -1 x
        // scale.
        vector = allianceMemeberEditPage.transform.localPosition;
        vector.x = menuButton.transform.localPosition.x - 153;
        vector.y = menuButton.transform.localPosition.y - (allianceMemeberEditPage.bg.height >> 1);
        allianceMemeberEditPage.transform.localPosition = vector;
        vector = allianceMemeberEditPage.triangle.transform.localPosition;
        vector.x = 114;
        vector.y = allianceMemeberEditPage.bg.height >> 1;
        allianceMemeberEditPage.triangle.transform.localPosition = vector;
        Vector3 tempScale = allianceMemeberEditPage.triangle.transform.localScale;
        tempScale.x = -1.0f;
        allianceMemeberEditPage.triangle.transform.localScale = tempScale;
    }

    public void hideMenu()
    {
        allianceMemeberEditPage.gameObject.SetActive(false);
        // Restores the closed-state sprite that showMenu swapped out.
        menuButton.normalSprite = "alliance_menu_ranknew_btn";
    }

    public void OnTransfer()
    {
        // Each popup action passes the member upward with DontRequireReceiver, so a missing
        // handler stays silent, and then closes the popup.
        SendMessageUpwards("OnTransferAllianceMember", allianceMember, SendMessageOptions.DontRequireReceiver);
        hideMenu();
    }

    public void OnDemote()
    {
        SendMessageUpwards("OnDemoteAllianceMember", allianceMember, SendMessageOptions.DontRequireReceiver);
        hideMenu();
    }

    public void OnPromte()
    {
        SendMessageUpwards("OnPromoteAllianceMember", allianceMember, SendMessageOptions.DontRequireReceiver);
        hideMenu();
    }

    public void OnKick()
    {
        SendMessageUpwards("OnKickAllianceMember", allianceMember, SendMessageOptions.DontRequireReceiver);
        hideMenu();
    }

    /// <summary>
    /// Opens the same send dialog as the row's message button, then closes the popup.
    /// </summary>
    public void OnMessage()
    {
        onClickMessage();
        hideMenu();
    }

    public void OnLordsInfo()
    {
        // The stored member must be an AllianceApplyVO, since this cast throws otherwise; it sends
        // player_id.
        SendMessageUpwards("OnLordsInfoAllianceMember", ((GKServer.AllianceApplyVO)allianceMember).player_id, SendMessageOptions.DontRequireReceiver);
        hideMenu();
    }

    public void OnReject()
    {
        // Accept and reject send the record's id rather than player_id, then close the popup.
        SendMessageUpwards("OnRejectAllianceMember", allianceMember.id, SendMessageOptions.DontRequireReceiver);
        hideMenu();
    }

    public void OnAccept()
    {
        SendMessageUpwards("OnAcceptAllianceMember", allianceMember.id, SendMessageOptions.DontRequireReceiver);
        hideMenu();
    }
}
