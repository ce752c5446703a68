/*
 * Alliance settings screen with five collapsible sections for name, tag, badge, language and
 * recruitment. SetData fills the inputs from an AllianceVO and makes a working copy of the badge
 * that the three picker callbacks edit; the change buttons validate input where needed and raise
 * events that the mediator turns into proxy requests. Each section's fold state lives in a bool
 * toggled by OnFolder, and Layout then restacks the sections top to bottom and resets the scroll
 * bounds, so each fold change is followed by Layout. Awake collapses all five sections before any
 * data arrives.
 */
using System;
using SELSAVIO;
using WelveLia;
using SELSAVIO.MVC;
using UnityEngine;
using SELSAVIO.I18N;

[RequireComponent(typeof(__RegisterMediator))]
[RegisterAttribute(typeof(AllianceSettingsMediator))]
[ContentIDAttribute("alliance_settings")]
public class AllianceSettings : GKContent {

    #region AllianceName
    public GameObject allianceName;
    public UILabel lblAllianceName;
    public UIInput txtAllianceName;
    public UILabel lblNameTip;
    public UILabel lblChangeName;
    public UIButton btnChangeName;
    public UILabel lblChangeNameGold;
    public UISprite imgChangeNameGold;

    public UISprite changeNameFolder;
    public UISprite changeNameBg;
    public UISprite changeNameBorder;

    public GameObject changeNameGroup;
    /// <summary>
    /// Full border height, read in Awake before any folding; OnFolder restores it when the section
    /// expands.
    /// </summary>
    private int changeNameHeight;
    #endregion

    #region AllianceTag
    public GameObject allianceTag;
    public UILabel lblAllianceTag;
    public UIInput txtAllianceTag;
    public UILabel lblTagTip;
    public UILabel lblChangeTag;
    public UIButton btnChangeTag;
    public UILabel lblChangeTagGold;
    public UISprite imgChangeTagGold;

    public UISprite changeTagFolder;
    public UISprite changeTagBg;
    public UISprite changeTagBorder;

    public GameObject changeTagGroup;
    private int changeTagHeight;
    #endregion

    #region AllianceBadge
    public GameObject allianceBadge;
    public UILabel lblBadge;
    public AllianceBadge badge;
    public DataPickerList picker;
    public UILabel lblChangeBadge;
    public UIButton btnChangeBadge;
    public UILabel lblChangeBadgeGold;
    public UISprite imgChangeBadgeGold;

    public UISprite changeBadgeFolder;
    public UISprite changeBadgeBg;
    public UISprite changeBadgeBorder;

    public  GameObject changeBadgeGroup;
    /// <summary>
    /// Panels around the badge picker; their alpha is 0 while the badge section is collapsed and 1
    /// while it is open.
    /// </summary>
    public UIPanel left;
    public UIPanel middle;
    public UIPanel right;
    private int changeBadgeHeight;
    #endregion

    #region Language
    public GameObject allianceLang;
    public UILabel lblLang;
    /// <summary>
    /// Indexed in the order of the LanguageConstants names, so each array needs at least one entry
    /// per enum name.
    /// </summary>
    public UILabel[] lblLangs;
    public UIToggle[] cbxLangs;

    public UISprite changeLanFolder;
    public UISprite changeLanBg;
    public UISprite changeLanBorder;

    public GameObject changeLanGroup;
    private int changeLanHeight;
    #endregion

    #region Recruitment
    public GameObject recruitment;
    public UILabel lblRecuitment;
    public UILabel lblOn;
    public UILabel lblOff;
    public UIToggle cbxon;
    public UILabel lblDesc;

    public UISprite changeCheckFolder;
    public UISprite changeCheckBg;
    public UISprite changeCheckBorder;

    public GameObject changeCheckGroup;
    private int changeCheckHeight;
    #endregion

    public UIScrollView scrollView;

    private AllianceVO alliance;
    /// <summary>
    /// Working copy of the alliance badge: the picker callbacks edit it and OnChangeBadge sends its
    /// encoding, leaving alliance.badge untouched.
    /// </summary>
    private AllianceBadgeVO badgeVO;
    /// <summary>
    /// A true fold flag means the section is collapsed; all five start false and the OnFolder calls
    /// in Awake flip them to true.
    /// </summary>
    private bool FolderNameStatus = false;
    private bool FolderTagStatus = false;
    private bool FolderBadgeStatus = false;
    private bool FolderLanStatus = false;
    private bool FolderCheckStatus = false;

    /// <summary>
    /// Vertical gap added between stacked sections in Layout.
    /// </summary>
    private int offsetY = 10;
    public event Action<string> OnChangeNameHandler;
    public event Action<string> OnChangeTagHandler;
    public event Action<string> OnChangeBadgeHandler;
    public event Action<string> OnChangeLanguageHandler;
    public event Action<int> OnRecruitmentHandler;


    public void Awake()
    {
        lblOn.text = I18n.T("common.on");
        lblOff.text = I18n.T("common.off");

        lblAllianceName.text = I18n.T("alliance.settings.changenametitle");
        lblNameTip.text = I18n.T("alliance.settings.changenametip");
        lblChangeName.text = I18n.T("common.change");

        lblAllianceTag.text = I18n.T("alliance.settings.changetagtitle");
        lblTagTip.text = I18n.T("alliance.settings.changetagtip");
        lblChangeTag.text = I18n.T("common.change");

        lblBadge.text = I18n.T("alliance.settings.changebadgetitle");
        lblChangeBadge.text = I18n.T("common.change");

        lblLang.text = I18n.T("alliance.settings.changelantitle");

        int j = 0;
        // Each toggle is renamed to its enum name; OnChangeLanguage sends that name and SetData
        // matches the alliance language against it.
        foreach (var item in Enum.GetNames(typeof(LanguageConstants)))
        {
            lblLangs[j].text = LanguageManager.GetEscapeLang(item);
            cbxLangs[j].name= item;
            j++;
        }

        lblRecuitment.text = I18n.T("alliance.settings.openrecruitment");
        lblDesc.text = I18n.T("alliance.settings.openrecruitmentdesc");

        // Picker
        picker.OnLeftSelect += Picker_OnLeftSelect;
        picker.OnRightSelect += Picker_OnRightSelect;
        picker.OnMidSelect += Picker_OnMidSelect;
        // Heights are read before the first OnFolder calls, which shrink every border to 58.
        changeNameHeight = changeNameBorder.height;
        changeTagHeight = changeTagBorder.height;
        changeBadgeHeight = changeBadgeBorder.height;
        changeLanHeight = changeLanBorder.height;
        changeCheckHeight = changeCheckBorder.height;
        OnFolder(ref FolderNameStatus, changeNameFolder, changeNameGroup, changeNameBg, changeNameBorder, changeNameHeight);
        OnFolder(ref FolderTagStatus, changeTagFolder, changeTagGroup, changeTagBg, changeTagBorder, changeTagHeight);
        OnFolder(ref FolderBadgeStatus, changeBadgeFolder, changeBadgeGroup, changeBadgeBg, changeBadgeBorder, changeBadgeHeight);
        OnFolder(ref FolderLanStatus, changeLanFolder, changeLanGroup, changeLanBg, changeLanBorder, changeLanHeight);
        OnFolder(ref FolderCheckStatus, changeCheckFolder, changeCheckGroup, changeCheckBg, changeCheckBorder, changeCheckHeight);

        // Hides the picker panels while the badge section is collapsed.
        right.alpha = middle.alpha = left.alpha = FolderBadgeStatus ? 0 : 1;
    Layout();
    }
    

    public void OnChangeName()
    {
        // The trimmed name is sent only when the proxy accepts it; the mediator subscribes to this
        // event in OnRegister.
        if (AllianceProxy.Instance.VerifyAllianceName(txtAllianceName.value.Trim()))
        {
            OnChangeNameHandler(txtAllianceName.value.Trim());
        }
    }


    public void OnChangeTag()
    {
        if (AllianceProxy.Instance.VerifyAllianceTag(txtAllianceTag.value.Trim()))
        {
            OnChangeTagHandler(txtAllianceTag.value.Trim());
        }
    }

    public void OnChangeBadge()
    {
        OnChangeBadgeHandler(badgeVO.Encode());
    }

    public void OnChangeLanguage()
    {
        string lan = string.Empty;
        // Sends the name of the first checked toggle, checking toggles in array order.
        foreach (var item in cbxLangs)
        {
            if (item.value)
            {
                lan = item.name;
                break;
            }
        }

        OnChangeLanguageHandler(lan);
    }

    public void OnRecruitment()
    {
        // A checked toggle shows the "on" label and sends 0, an unchecked one sends 1; SetData
        // sets the toggle to the inverse of alliance.recruitment, so 1 corresponds to recruitment
        // being true.
        lblOn.gameObject.SetActive(cbxon.value);
        lblOff.gameObject.SetActive(!cbxon.value);
        OnRecruitmentHandler(cbxon.value ? 0 : 1);
    }

    /// <summary>
    /// The left, middle and right picker columns set border, deco and ico on the working badge and
    /// redraw the preview with it.
    /// </summary>
    void Picker_OnLeftSelect(int index)
    {
        badgeVO.border = index;
        badge.SetBadge(badgeVO);
    }

    void Picker_OnMidSelect(int index)
    {
        badgeVO.deco = index;
        badge.SetBadge(badgeVO);
    }

    void Picker_OnRightSelect(int index)
    {
        badgeVO.ico = index;
        badge.SetBadge(badgeVO);
    }

    public void SetData(AllianceVO alliance)
    {
        this.alliance = alliance;
        // A fresh object, so picker edits do not alter alliance.badge.
        badgeVO = new AllianceBadgeVO();
        badgeVO.ico = this.alliance.badge.ico;
        badgeVO.border = this.alliance.badge.border;
        badgeVO.deco = this.alliance.badge.deco;

        txtAllianceName.value = alliance.Name;
        txtAllianceTag.value = alliance.tag;
        badge.SetBadge(alliance.badge);
        picker.SetData(alliance.badge);
        lblChangeNameGold.text = alliance.ChangeNameGold.ToString();
        lblChangeTagGold.text = alliance.ChangeTagGold.ToString();
        lblChangeBadgeGold.text = alliance.ChangeBadgeGold.ToString();

        // Looks up the alliance language among the enum names; the matching toggle, named in
        // Awake, is checked and all others are cleared, so an unmatched language leaves every
        // toggle unchecked.
        string lan = string.Empty;
        foreach (var item in Enum.GetNames(typeof(LanguageConstants)))
        {
            if (item == alliance.Language)
            {
                lan = item;
                break;
            }
        }
        foreach (var item in cbxLangs)
        {
            if (item.name == lan)
            {
                item.value = true;
            }
            else
            {
                item.value = false;
            }
        }

        cbxon.value = !alliance.recruitment;
        lblOn.gameObject.SetActive(cbxon.value);
        lblOff.gameObject.SetActive(!cbxon.value);

        Utils.ConnectLabelAndIco(0, imgChangeNameGold, lblChangeNameGold);
        Utils.ConnectLabelAndIco(0, imgChangeTagGold, lblChangeTagGold);
        Utils.ConnectLabelAndIco(0, imgChangeBadgeGold, lblChangeBadgeGold);
    }
    #region Folder
    /// <summary>
    /// Each fold handler flips its section and relays out; the badge handler also updates the
    /// picker panels' alpha.
    /// </summary>
    public void OnFolderName()
    {
        OnFolder(ref FolderNameStatus, changeNameFolder, changeNameGroup, changeNameBg, changeNameBorder, changeNameHeight);
        Layout();
    }

    public void OnFolderTag()
     {
         OnFolder(ref FolderTagStatus, changeTagFolder, changeTagGroup, changeTagBg, changeTagBorder, changeTagHeight);
        Layout();
     }

     public void OnFolderBadge()
     {
         OnFolder(ref FolderBadgeStatus, changeBadgeFolder, changeBadgeGroup, changeBadgeBg, changeBadgeBorder, changeBadgeHeight);
        right.alpha = middle.alpha = left.alpha = FolderBadgeStatus ? 0 : 1;
        Layout();
    }

     public void OnFolderLan()
     {
         OnFolder(ref FolderLanStatus, changeLanFolder, changeLanGroup, changeLanBg, changeLanBorder,changeLanHeight);
        Layout();
    }

     public void OnFolderCheck()
     {
         OnFolder(ref FolderCheckStatus, changeCheckFolder, changeCheckGroup, changeCheckBg, changeCheckBorder, changeCheckHeight);
        Layout();
    }

    /// <summary>
    /// Toggles one section. Expanding restores the stored border height, makes the background 58
    /// less, resets the arrow and moves the group back to its origin; collapsing shrinks the border
    /// to the 58-unit header, empties the background, rotates the arrow 90 degrees and moves the
    /// group 1000 units to the left.
    /// </summary>
    void OnFolder(ref bool status, UISprite folderico,GameObject folder,UISprite bg, UISprite border, int height)
    {
        if (status) // Open
        {
            status = false;
            folderico.transform.localRotation = Quaternion.identity;
            bg.height = height - 58;
            border.height = height;
            folder.transform.localPosition = Vector3.zero;
        }
        else // Close
        {
            status = true;
            folderico.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
            bg.height = 0;
            border.height = 58;
            folder.transform.localPosition = new Vector3(-1000, 0, 0);
        }
    }
   #endregion
    /// <summary>
    /// Stacks sections from the name section's position: each next section sits below the previous
    /// one by its full border height when open or 58 when collapsed, plus offsetY. Example: name at
    /// y 0 with a 300-unit height puts the tag at y -310 when open and at -68 when collapsed.
    /// </summary>
    void Layout()
    {
        Vector3 pos = allianceName.transform.localPosition;
        if (!FolderNameStatus)
        {
            allianceTag.transform.localPosition = new Vector3(pos.x, pos.y - changeNameHeight- offsetY, pos.z);
        }
        else
        {
            allianceTag.transform.localPosition = new Vector3(pos.x, pos.y - 58 - offsetY, pos.z);
        }
        pos = allianceTag.transform.localPosition;
        if (!FolderTagStatus)
        {
            allianceBadge.transform.localPosition = new Vector3(pos.x, pos.y - changeTagHeight - offsetY, pos.z);
        }
        else
        {
            allianceBadge.transform.localPosition = new Vector3(pos.x, pos.y - 58 - offsetY, pos.z);
        }
        pos = allianceBadge.transform.localPosition;
        if (!FolderBadgeStatus)
        {
            allianceLang.transform.localPosition = new Vector3(pos.x, pos.y - changeBadgeHeight - offsetY, pos.z);
        }
        else
        {
            allianceLang.transform.localPosition = new Vector3(pos.x, pos.y - 58 - offsetY, pos.z);
        }
        pos = allianceLang.transform.localPosition;
        if (!FolderLanStatus)
        {
            recruitment.transform.localPosition = new Vector3(pos.x, pos.y - changeLanHeight - offsetY, pos.z);
        }
        else
        {
            recruitment.transform.localPosition = new Vector3(pos.x, pos.y - 58 - offsetY, pos.z);
        }
        pos = recruitment.transform.localPosition;
        
        // The scroll bounds are 1040 wide and run from the top down past the recruitment section's
        // Y by its background height plus a 32-unit margin; the center sits half the width right
        // and half the height down from the origin.
        scrollView.customizeBounds = true;
        int width = 1040;
        float height = Mathf.Abs(pos.y) + changeCheckBg.height + 32f;
        scrollView.bounds = new Bounds(new Vector3(width / 2, -height / 2, 0), new Vector3(width, height, 0));
        scrollView.RestrictWithinBounds(true);
    }
}
