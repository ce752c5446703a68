/*
 * Shows a player's profile panel: fixed captions, avatar, description, power, kills, VIP, loyalty,
 * alliance button and six equipment slots. initUI stores the profile and sets isOwn by comparing
 * its id with the local player's id. That flag decides which edit controls are visible and where
 * equipment comes from. initData must follow initUI, because setPlayerInfos, hideAllianceButton
 * and updatePlayerEquip read the stored apivo and isOwn rather than the argument. It also starts a
 * one-second stamina refresh that runs until clearInvokes cancels it. Most handlers that open a
 * quick window hide the fire particles and pass hideCallBack so that closing the window shows them
 * again.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.I18N;

[SELSAVIO.MVC.RegisterAttribute(typeof(PlayerInfoMediator))]
[ContentIDAttribute("player_info_view")]
[RequireComponent(typeof(__RegisterMediator))]
public class PlayerInfoView : GKContent
{
    
    /// <summary>
    /// Shown only on the player's own profile, and moved next to the window title in
    /// AfterResizeWindow.
    /// </summary>
    public UIButton  Title_changename_btn;
    
    public PlayerAvatarView avatarView;
    
    public UILabel Info_power_value;
    
    public UILabel Info_power_label;
    
    public UILabel Info_kills_value;
    
    public UILabel Info_kills_label;
    
    public UILabel Info_VIP_value;
    
    public UILabel Info_VIP_label;
    
    public UILabel Info_loyalty_value;
    
    public UILabel Info_loyalty_label;
    
    public ChangePlayerAvatarListView changeAvatarView;
    
    public PlayerDescView  descView;
    
    public ParticleSystem fireLeft;
    
    public ParticleSystem fireRight;
    
    public GameObject topLine; 
    
    public GameObject bottomLine;

    /// <summary>
    /// Set in initUI; true when the shown profile's id equals PlayerProxy's playerId.
    /// </summary>
    private bool isOwn = false;
    
    public UIButton btnAlliance;

    /// <summary>
    /// The profile currently shown; written only by initUI and read by setPlayerInfos,
    /// hideAllianceButton, updatePlayerEquip and the click handlers.
    /// </summary>
    public GKServer.ApiPlayerInfoVO apivo
    {
        get;
        set;
    }

    /// <summary>
    /// Only the caption labels are localized here; the value labels are filled later by
    /// setPlayerInfos.
    /// </summary>
    public void Awake()
    {
        Info_power_label.text = I18n.T("common.power");
        Info_kills_label.text = I18n.T("common.kills");
        Info_VIP_label.text = I18n.T("common.vip");
        Info_loyalty_label.text = I18n.T("common.loyalty");
    }


    /// <summary>
    /// Must run before initData, because it is the only place that stores apivo and isOwn.
    /// </summary>
    public void initUI(GKServer.ApiPlayerInfoVO apivo)
    {
        this.apivo = apivo;
        isOwn = (apivo.id == PlayerProxy.Instance.playerId);
        avatarView.initUI(isOwn);
        descView.initUI(isOwn);
        Title_changename_btn.gameObject.SetActive(isOwn);
        // The top line shows only while the avatar picker is open; the bottom line shows for other
        // players and while the picker is open.
        topLine.SetActive(false);
        bottomLine.SetActive(!isOwn);
        changeAvatarView.gameObject.SetActive(false);
    }

    public void initData(GKServer.ApiPlayerInfoVO apivo)
    {
        // The argument is used only here; the calls below read the apivo stored by initUI.
        avatarView.initData(apivo);
        setPlayerInfos();
        hideAllianceButton();
        updatePlayerEquip();
        // The IsInvoking guard stops repeated initData calls from stacking extra repeating calls.
        // InvokeRepeating finds setStamina by its string name, first with no delay and then every
        // second.
        if (!IsInvoking("setStamina"))
        {
            InvokeRepeating("setStamina", 0, 1);
        }
    }

    public void setPlayerInfos()
    {
        #region 基本属性
        descView.initData(apivo);
        Info_power_value.text = apivo.power;
        Info_VIP_value.text = apivo.vip;
        Info_kills_value.text = apivo.kills;
        Info_loyalty_value.text = apivo.loyalty;
        #endregion
    }

    /// <summary>
    /// For another player, the button is visible only when alliance_id is above zero; on the own
    /// profile its active state is left as it is.
    /// </summary>
    private void hideAllianceButton()
    {
        if (!isOwn)
        {
            //没有联盟
            btnAlliance.gameObject.SetActive(apivo.alliance_id > 0);
        }
    }

    /// <summary>
    /// Supplied by setWindowTitle; while it is null, AfterResizeWindow leaves the change-name
    /// button where it is.
    /// </summary>
    private UILabel title;
    public void setWindowTitle(UILabel title)
    {
        this.title = title;
    }

    /// <summary>
    /// Puts the button at the title's world position, then shifts it right by half the title width
    /// plus 42 local units. For example, a title 200 wide gives x += 100 + 42 = 142; the shift
    /// rounds odd widths down, so 201 also gives 100.
    /// </summary>
    public override void AfterResizeWindow()
    {
        if (Title_changename_btn.gameObject.activeSelf && title != null)
        {
            Title_changename_btn.transform.position = title.transform.position;
            Vector3 pos = Title_changename_btn.transform.localPosition;
            pos.x += (title.width >> 1) + 42;
            Title_changename_btn.transform.localPosition = pos;
            Title_changename_btn.GetComponent<UIButtonOffset>().mStarted = false;
        }
    }

    public bool IsOwn
    {
        get { return isOwn; }
    }

    public void onClickClose()
    {
        Debug.Log("-----onClickClose");
        GKFrameManager.Instance.Hide("playerinfoview_dialog");
    }

    public void onClickChangeName()
    {
        // Payload for the change-name window: one item id, no avatar argument and a true flag.
        GetAndUseItemData payload = new GetAndUseItemData(new int[] { 40101 }, null, string.Empty,
                null,
                null,
                null
            , true);
        // hideCallBack runs when the quick window hides and brings back the fire particles hidden
        // on the next line.
        QuickWindow.instance.Show("player_changename_content", payload, hideCallBack, true);
        hideFireParticle();
    }

    public void onClickSkills()
    {
        window.ShowContent("skill_navigation_content", null);
    }

    /// <summary>
    /// Swaps the avatar view for the picker; clickChangePlayerAvatarClose undoes each of these
    /// steps.
    /// </summary>
    public void onClickChangeAvatar()
    {
        Debug.Log("-----onClickChangeAvatar");
        avatarView.gameObject.SetActive(false);
        changeAvatarView.show();
        topLine.SetActive(true);
        bottomLine.SetActive(true);
    }

    public void onClickAddStamina()
    {
        QuickWindow.instance.Show("getanduse_item_content", ItemProxy.Instance.getAddStaminaItemData(), hideCallBack, true);
        hideFireParticle();
    }

    public void onClickMessage()
    {
        // The prompt text is localized with the shown player's name filled into the "playername"
        // placeholder.
        Dictionary<string, object> payload = new Dictionary<string, object>();
        payload["playername"] = apivo.name;
        TopWindow.instance.Show("sendmessage_content", new GKView.SendMessageVO(I18n.T("common.sendmessage", payload), message =>
        {
            // The message goes to the shown player's id; returning true reports the send to the
            // message view.
            MessageProxy.Instance.SendMessage(apivo.id, message, true);
            return true;
        }));
    }

    public void onClickAlliance()
    {
        // Same condition that hideAllianceButton uses for visibility, so a player with no alliance
        // opens nothing.
        if (apivo.alliance_id > 0)
        {
            Dictionary<string, object> payload = new Dictionary<string, object>();
            payload["id"] = apivo.alliance_id;
            payload["from"] = 0;
            GKFrameManager.Instance.Show("alliance_dialog", "alliance_dialog", payload, "popbigwindow");
            hideFireParticle();
        }
    }

    /// <summary>
    /// All four arrays are indexed by slot type minus one, for slot types 1 to 6, so each needs at
    /// least six entries.
    /// </summary>
    public UITexture[] equipIcons;
    public UITexture[] equipIconBGs;
    public UILabel[] equipLevels;
    public UISprite[] equipeffect;
    public UIItemTip itemTip;

    public void onClickEquip(GameObject go)
    {
        // The slot type comes from the clicked object's name, so the slot objects must be named
        // "1" to "6"; a non-numeric name makes Convert.ToInt32 throw.
        int type = System.Convert.ToInt32(go.name);
        if (IsOwn)
        {
            // On the own profile, the equipment list opens only once a blacksmith building exists;
            // otherwise a toast is shown instead.
            if (CityProxy.Instance.City.FindBlackSmithBuilding() == null)
            {
                ToasterProxy.Instance.ShowToaster(I18n.T("toaster.unlock.forge"), "common_tanhao");
                return;
            }
            else
            window.ShowContent("equip_type_list_content", new EquipTypeListData(type, 1, 0));
        }
        else if (equipLevels[type - 1].gameObject.activeSelf && apivo.equip_player_list != null)
        {
            int equipID = 0;
            // The equipment map is keyed by slot type as a string; a missing key leaves equipID at
            // zero and no tip is shown.
            if (apivo.equip_player_list.ContainsKey(type.ToString()))
            {
                equipID = apivo.equip_player_list[type.ToString()];
            }

            if (equipID != 0)
            {
                EquipGDS gds = GDSManager.Instance.equipmentBuffGDS.Find(e => e.EQUIP_ID == equipID);
                Vector3 pos = go.transform.position;
                string equipName = EquipProxy.Instance.getEquipName(gds.EQUIP_CLASS);
                itemTip.lbltitle.text = equipName;
                // Places the tip below the slot and to one side, scaled by the UI root scale. For
                // example, at scale 1 with a title 100 wide: offsetX = (100 + 241) * 0.5 + 42 =
                // 212.5. Even slot types shift left and odd ones shift right.
                pos.y -= 57 * Utils.getChromeUIRootScale();
                float offsetX = (itemTip.lbltitle.width + 115 + 106 + 20) * Utils.getChromeUIRootScale() * 0.5f + 42 * Utils.getChromeUIRootScale();
                pos.x = type % 2 == 0 ? pos.x - offsetX : pos.x + offsetX;
                // Converts the tip position to screen space through the current UI camera; the
                // description is a single space and the width is zero.
                UIItemTip.Show(equipName, " ", 0, UICamera.current.GetComponent<Camera>().WorldToScreenPoint(pos));
            }
        }



    }

    public void clickChangePlayerAvatar(int avatar)
    {
        // Same payload layout as in onClickChangeName, but with a different item id and with the
        // chosen avatar as the second argument.
        GetAndUseItemData payload = new GetAndUseItemData(new int[] { 40102 }, avatar, string.Empty,
                null,
                null,
                null
            , true);
        QuickWindow.instance.Show("getanduse_item_content", payload, hideCallBack, true);
        hideFireParticle();
    }

    public void clickChangePlayerAvatarClose()
    {
        changeAvatarView.hide();
        avatarView.gameObject.SetActive(true);
        topLine.SetActive(false);
        bottomLine.SetActive(false);
    }

    /// <summary>
    /// Called by name through InvokeRepeating, so renaming it silently stops the stamina refresh.
    /// </summary>
    public void setStamina()
    {
        avatarView.setStamina();
    }

    public void clearInvokes()
    {
        // Cancels every pending Invoke on this component, including the repeating setStamina.
        CancelInvoke();
    }

    public void hideCallBack()
    {
        showFireParticle();
    }

    private void hideFireParticle()
    {
        fireLeft.gameObject.SetActive(false);
        fireRight.gameObject.SetActive(false);
    }

    private void showFireParticle()
    {
        fireLeft.gameObject.SetActive(true);
        fireRight.gameObject.SetActive(true);
    }

    /// <summary>
    /// For slot types 1 to 6, equipment comes from EquipProxy's equipped list on the own profile,
    /// or from the profile's equipment-id map for another player. An empty slot gets a per-type
    /// placeholder texture and hides its background and level. vo is reassigned on every path, so
    /// no slot keeps the previous slot's value. The tip highlight is updated only on the own
    /// profile; for another player it is left untouched.
    /// </summary>
    public void updatePlayerEquip()
    {
        int equipBeginType = 1;
        int equipEndType = 6;
        WelveLia.EquipVO vo = null;
        for (int index = equipBeginType; index <= equipEndType; index++)
        {
            if (IsOwn)
            {
                vo = EquipProxy.Instance.getPlayerEquiped((EquipTypeConstants)index);
            }
            else if (apivo.equip_player_list != null)
            {
                int equipID = 0;
                if (apivo.equip_player_list.ContainsKey(index.ToString()))
                {
                    equipID = apivo.equip_player_list[index.ToString()];
                }
                if (equipID != 0)
                {
                    vo = EquipProxy.Instance.getNewEquipVO(equipID);
                }
                else
                {
                    vo = null;
                }
            }
            else
            {
                vo = null;
            }
            if (vo == null)
            {
                equipIconBGs[index - 1].gameObject.SetActive(false);
                equipLevels[index - 1].gameObject.SetActive(false);
                equipIcons[index - 1].mainTexture = EquipProxy.Instance.loadPlayerEquipTextureByType(index);
            }
            else
            {
                equipIconBGs[index - 1].gameObject.SetActive(true);
                equipLevels[index - 1].gameObject.SetActive(true);
                equipIcons[index - 1].mainTexture = EquipProxy.Instance.loadIcoTexture(vo);
                equipIconBGs[index - 1].mainTexture = EquipProxy.Instance.loadIcoBGTexture(vo);
                // The background is tinted by the equipment's quality.
                equipIconBGs[index - 1].color = Utils.getQualityColor(vo.equipmentBuffGDS.EQUIP_QUALITY);
                equipLevels[index - 1].text = I18n.T("common.lv") + vo.equipmentGDS.EQUIP_LV;
            }
            if (IsOwn)
            {
                if (EquipProxy.Instance.IsMatchEquipTipsRule((EquipTypeConstants)index))
                {
                    equipeffect[index - 1].gameObject.SetActive(true);
                }
                else
                {
                    equipeffect[index - 1].gameObject.SetActive(false);
                }
            }
        }
    }

   
}
