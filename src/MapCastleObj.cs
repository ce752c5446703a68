/*
 * Draws a player city on a map cell. It adds a castle slot that shows the level, a name label with
 * alliance tag and badge, an ownership flag, and overlays for the protection and burning states.
 * Show turns the castle slot on before calling base Show, which runs Layout and then Display, and
 * Display reaches setStates through DisplayTexture. Because of this order, the overlays are
 * rebuilt every time the cell is shown. When the cell is not viewable (IsView false), HideFlag
 * hides the name, badge, fire and mask. Hide reuses the same HideFlag cleanup after the base
 * classes turn the object off.
 */
using UnityEngine;
using WelveLia;

public class MapCastleObj : MapDataObj
{
    /// <summary>
    /// 建筑名称
    /// </summary>
    public UILabel lblName;
    /// <summary>
    /// 保护状态
    /// </summary>
    public MeshRenderer safeMask;
    /// <summary>
    /// 燃烧状态
    /// </summary>
    public GameObject fire;
    public AllianceBadge badge;
    public CastleSlot castle;
    public UISprite flag;

    public MapCastleObj()
    {
    }

    public void Awake()
    {
        // The castle slot stays off until the first Show turns it on.
        castle.gameObject.SetActive(false);
    }

    public override void Show(MapCellVO vo, int moveState = -1)
    {
        // The slot must be active before base.Show runs the display steps and before ShowLevel is
        // called on it.
        castle.gameObject.SetActive(true);
        base.Show(vo, moveState);
        // base.Show has already set the shared level label through MapDataObj. This call gives the
        // castle slot the same vo.level for its own display.
        castle.ShowLevel(vo.level);
        if (vo.IsView == true)
        {
            // The bool result is ignored here. If any check inside fails, the label keeps whatever
            // state it had before.
            showName();
        }
        else
        {
            HideFlag();
        }
    }

    /// <summary>
    /// When MapDataObj.Show reaches this through `showLevel()`, C# takes the default from the
    /// static type, so mapType is FOOD, not CITY. Either value passes the NONE/MONSTER check. The
    /// method reports true even when the base declined to show the level.
    /// </summary>
    public override bool showLevel(MapTypeConstants mapType = MapTypeConstants.CITY)
    {
        base.showLevel(mapType);
        return true;
    }

    public override void UpdateColor(Color color)
    {
        // Only the mask and the castle slot are tinted. The base tile tint is not applied, because
        // base.UpdateColor is not called.
        safeMask.material.color = color;
        castle.UpdateColor(color);
    }

    /// <summary>
    /// 更新物件贴图显示名称
    /// </summary>
    protected override void DisplayName()
    {
        this.name = "City";
    }

    /// <summary>
    /// 更新物件贴图路径
    /// </summary>
    protected override void DisplayPath()
    {
        this.tilePath = ResourceManager.Instance.GetMapCastleTextureByLevel(vo.level);
    }


    /// <summary>
    /// 取得默认图位置及大小
    /// </summary>
    protected override void Layout()
    {
    }
    /// <summary>
    /// 取得移动目标格时的位置及大小
    /// </summary>
    protected override void LayoutWithMove()
    {
        scale.x = 185;
        scale.z = 185;
        pos.x = 0;
        //moveType:0上移，1下移,2默认不移动
        if (moveState != 1)
        {
            pos.z = 18;
        }
    }

    /// <summary>
    /// 更新物件贴图材质
    /// </summary>
    protected override void DisplayTexture()
    {
        // Unlike the base version, no material is looked up or assigned to the tile. Only the
        // state overlays are refreshed.
        setStates();
    }

    public void setStates()
    {
        // A null or empty state list hides both overlays. Otherwise both are switched off first,
        // and only the states found in the list turn them back on. Unrecognised state values leave
        // them off.
        if (vo.states != null && vo.states.Count > 0)
        {
            fire.gameObject.SetActive(false);
            safeMask.gameObject.SetActive(false);
            foreach (var e in vo.states)
            {
                CityStatesConstants state = (CityStatesConstants)e;
                if (state == CityStatesConstants.PROTECT)
                {
                    safeMask.gameObject.SetActive(true);
                    // The mask texture, position and scale are reapplied on each PROTECT match,
                    // because the same mask renderer is shared with UpdateColor tinting.
                    safeMask.material.mainTexture = Resources.Load<Texture2D>("Textures/Map/map_city_safety");
                    safeMask.transform.localPosition = new Vector3(4.4f, 2, 1.2f);
                    safeMask.transform.localScale = new Vector3(256f, 1f, 256f);
                }
                else if (state == CityStatesConstants.BURNING)
                {
                    fire.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            fire.gameObject.SetActive(false);
            safeMask.gameObject.SetActive(false);
        }
    }

    public bool showName(MapTypeConstants mapType = MapTypeConstants.CITY)
    {
        // Returns true only when the label was actually shown and filled in. Cells with a NONE or
        // MONSTER type, a null vo, an empty player name or isCity false return false and leave the
        // label untouched.
        bool r = false;

        if (mapType != MapTypeConstants.NONE && mapType != MapTypeConstants.MONSTER)
        {
            if (vo != null)
            {
                if (vo.playerName != null && vo.playerName.Length > 0)
                {
                    if (vo.isCity == true)
                    {
                        lblName.gameObject.SetActive(true);

                        // The cell the viewer occupies gets one outline/text colour pair. Every
                        // other city gets the second pair.
                        if (vo.IsBySelfOccupy)
                        {
                            lblName.effectColor = NGUIText.ParseColor("061b12");
                            lblName.color = NGUIText.ParseColor("d38d12");
                        }
                        else
                        {
                            lblName.effectColor = NGUIText.ParseColor("071B27");
                            lblName.color = NGUIText.ParseColor("8fafc1");
                        }

                        // A positive alliance_id puts the tag in brackets before the name and
                        // rebuilds the badge from alliance_icon. Otherwise only the bare name
                        // shows and the badge is turned off.
                        if (vo.alliance_id > 0)
                        {
                            lblName.text = Utils.AddBrackets(vo.alliance_tag, vo.playerName);
                            AllianceBadgeVO _badge = new AllianceBadgeVO(vo.alliance_icon);
                            badge.SetBadge(_badge);
                        }
                        else
                        {
                            lblName.text = vo.playerName;
                            badge.gameObject.SetActive(false);
                        }

                        // The flag sprite follows a fixed priority: own occupation first, then
                        // same alliance, then everyone else.
                        if (vo.IsBySelfOccupy)
                        {
                            flag.spriteName = "common_green_p";
                        }
                        else if (vo.IsSameAlliance)
                        {
                            flag.spriteName = "common_blue_point";
                        }
                        else
                        {
                            flag.spriteName = "common_red_point";
                        }

                        r = true;
                    }
                }
            }
        }
        return r;
    }
    private void hideName()
    {
        lblName.gameObject.SetActive(false);
    }

    public override void Move(int state, float time = .3f, float height = 10)
    {
        //moveType:0上移，1下移,2默认不移动
        Vector3 pos = transform.localPosition;
        // State 1 adds height to z and state 0 subtracts it. Any other value leaves the object
        // where it is. Offsets add up, so two state-1 calls raise it by 2×height.
        if (state == 1)
        {
            transform.localPosition = new Vector3(pos.x, pos.y, pos.z + height);
        }
        else if (state == 0)
        {
            transform.localPosition = new Vector3(pos.x, pos.y, pos.z - height);
        }

    }

    public override void Hide()
    {
        base.Hide();
        HideFlag();
    }

    /// <summary>
    /// Resets every city-specific overlay at once, so a cell that becomes hidden or is reused shows
    /// no name, badge, fire or protection mask.
    /// </summary>
    private void HideFlag()
    {
        hideName();
        badge.gameObject.SetActive(false);
        fire.gameObject.SetActive(false);
        safeMask.gameObject.SetActive(false);
    }
}
