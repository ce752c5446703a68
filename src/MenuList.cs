/*
 * Shows a radial context menu for an object in the city or on the map. Awake clones the item
 * prefab into every slot. ShowMenu fills those items from a MenuListItemVO, fans them over an arc,
 * binds the title labels beside chosen items and plays two circle-fill tweens through iTween. When
 * the second tween ends, oncompleteShow reveals the content and runs the layout again. HideMenu
 * plays the tweens backwards, and oncompleteHide parks the menu far below instead of deactivating
 * it. The Visible flag gates position updates, title updates and closing on a click outside the
 * menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using WelveLia;
using SELSAVIO.I18N;
using GKView;

[SELSAVIO.MVC.Register(typeof(MenuListMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class MenuList : MonoBehaviour
{
    /// <summary>
    /// These set the limits of the fan: the arc is at most 160°, the gap between items is at most
    /// 45°, and each item sits 175 units from the centre.
    /// </summary>
    const float ANGLE_MAX = 160f;
    const float STEP_ANGLE_MAX = 45f;
    const int CENTER_LENGHT = 175;

    public GameObject content;

    public List<UILabel> titleList;

    public MenuListItem itemPrefab;
    public MarchLineMenu marchLineMenu;

    public Transform[] slots;

    public UISprite circle;
    public UISprite circle1;

    /// <summary>
    /// There is one item per slot, at the same index. menuList must therefore hold no more entries
    /// than there are slots.
    /// </summary>
    List<MenuListItem> items = new List<MenuListItem>();

    public event Action closeHandler;

    public IN_WHERE inWhere;
    public MenuListItemVO itemVO;

    private bool _visible;

    /// <summary>
    /// The prefab is deactivated first so the clones start inactive. Each clone is offset along its
    /// slot's local x axis, so rotating the slot moves the item around the circle.
    /// </summary>
    public void Awake()
    {
        itemPrefab.gameObject.SetActive(false);
        ShowItem(false);

        for (int i = 0; i < slots.Length; i++)
        {
            MenuListItem item = Instantiate(itemPrefab) as MenuListItem;
            item.transform.parent = slots[i];
            item.transform.Reset();
            item.transform.localPosition = new Vector3(CENTER_LENGHT, 0, 0);
            item.gameObject.SetActive(false);
            items.Add(item);
        }
    }

    private Vector3 pos;
    private object obj;

    /// <summary>
    /// The arguments are stored so oncompleteShow can apply them again. _visible is set before
    /// UpdateTitle because UpdateTitle ignores calls while the menu is hidden.
    /// </summary>
    public void ShowMenu(MenuListItemVO itemvo, Vector3 pos, object obj)
    {
        this.itemVO = itemvo;
        this.pos = pos;
        this.obj = obj;

        ShowItem(false);
        _visible = true;

        UpdateTitle(itemvo.titles);
        ShowMenuListItem(itemvo);

        TweenMenus(true);
        setPosition(pos, obj);
    }

    /// <summary>
    /// 更新菜单的坐标
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="obj"></param>
    public void UpdateMenuListPos(Vector3 pos, object obj)
    {
        if (Visible)
        {
            setPosition(pos, obj);
        }
    }

    /// <summary>
    /// The flag clears at once, but the menu only moves out of view when the hide tween completes.
    /// </summary>
    public void HideMenu()
    {
        if (Visible)
        {
            TweenMenus(false);
            _visible = false;
        }
    }

    /// <summary>
    /// A disabled item's sprite carries a "_gray" suffix, so searching for the plain name does not
    /// find it.
    /// </summary>
    public MenuListItem GetMenuItemByIcoName(string ico)
    {
        return items.Find(item => item.ico.spriteName == ico);
    }

    /// <summary>
    /// On show, circle fills from 0 to 1 in 0.1 s, and circle1 starts 0.11 s later, so it fills
    /// after circle; circle1's completion calls oncompleteShow. On hide, circle1 drains at once,
    /// and circle drains after a 0.11 s delay and then calls oncompleteHide. The content is hidden
    /// at the start of both.
    /// </summary>
    private void TweenMenus(bool show)
    {
        Hashtable param = new Hashtable();

        if (show)
        {
            circle.fillAmount = 0;
            ShowItem(false);
            param["from"] = 0;
            param["to"] = 1;
        }
        else
        {
            circle.fillAmount = 1;
            ShowItem(false);
            param["from"] = 1;
            param["to"] = 0;
            param["delay"] = 0.11f;
            param["oncomplete"] = "oncompleteHide";
            param["oncompletetarget"] = this.gameObject;
        }
        param["time"] = 0.1f;
        param["easetype"] = iTween.EaseType.easeOutExpo;
        param["looptype"] = iTween.LoopType.none;
        // iTween calls the update and completion methods by name on this gameObject, so renaming
        // them silently stops the fill.
        param["onupdate"] = "onupdate";
        param["onupdatetarget"] = this.gameObject;

        iTween.ValueTo(circle.gameObject, param);

        Hashtable param1 = new Hashtable();

        if (show)
        {
            circle1.fillAmount = 0;
            param1["from"] = 0;
            param1["to"] = 1;
            param1["delay"] = 0.11f;
            param1["oncomplete"] = "oncompleteShow";
            param1["oncompletetarget"] = this.gameObject;
        }
        else
        {
            circle1.fillAmount = 1;
            param1["from"] = 1;
            param1["to"] = 0;
        }
        param1["time"] = 0.1f;
        param1["easetype"] = iTween.EaseType.easeOutExpo;
        param1["looptype"] = iTween.LoopType.none;
        param1["onupdate"] = "onupdate1";
        param1["onupdatetarget"] = this.gameObject;

        iTween.ValueTo(circle1.gameObject, param1);
    }

    private void onupdate(float v)
    {
        circle.fillAmount = v;
    }

    private void onupdate1(float v)
    {
        circle1.fillAmount = v;
    }

    /// <summary>
    /// The layout runs again once the content is active. Parents are then notified, and no receiver
    /// is required.
    /// </summary>
    private void oncompleteShow()
    {
        setPosition(pos, obj);
        ShowItem(true);
        ShowMenuListItem(itemVO);
        SendMessageUpwards("OnMenuListCompleteShowMessage", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// The object stays active, so Update keeps running, but it is moved to y = int.MinValue, far
    /// out of view.
    /// </summary>
    private void oncompleteHide()
    {
        Vector3 v = transform.localPosition;
        v.y = int.MinValue;
        transform.localPosition = v;
    }

    /// <summary>
    /// A title label with empty text stays hidden even when showing.
    /// </summary>
    private void ShowItem(bool isshow)
    {
        content.gameObject.SetActive(isshow);

        foreach (UILabel lb in titleList)
        {
            lb.gameObject.SetActive(lb.text.Length > 0 && isshow);
        }
    }

    /// <summary>
    /// The spacing is min(45, 160 / count), and the first slot is at half the spread. For 3 items
    /// the spacing is 45 and the slots sit at 45, 0 and −45°. For 5 items the spacing is 32 and
    /// they sit at 64, 32, 0, −32 and −64°. Each item is rotated opposite to its slot so its icon
    /// stays upright. With 0 items the circles hide, the division gives infinity, Math.Min picks
    /// 45, and the loop does nothing.
    /// </summary>
    private void ShowMenuListItem(MenuListItemVO itemvo)
    {
        foreach (MenuListItem it in items)
        {
            it.gameObject.SetActive(false);
        }
        int count = itemvo.menuList.Count;
        circle.gameObject.SetActive(count > 0);
        circle1.gameObject.SetActive(count > 0);

        if (marchLineMenu != null)
        {
            marchLineMenu.gameObject.SetActive(false);
        }

        float angle = Math.Min(STEP_ANGLE_MAX, ANGLE_MAX / count);
        float v = (count - 1) * angle * 0.5f;
        int index = 0;
        foreach (MenuItemVO item in itemvo.menuList)
        {
            string id = item.spriteName;
            string title = item.title;
            string desc = item.desc;
            Action action = item.action;

            MenuListItem m = items[index];
            m.gameObject.SetActive(true);

            m.SetData(id, title, desc, action, item.enable, item.processIco,item.color);
            m.transform.localRotation = Quaternion.Euler(0, 0, -v);
            slots[index].localRotation = Quaternion.Euler(0, 0, v);
            v -= angle;
            index++;
        }

        // On the map, title 0 normally goes beside the bookmark item and title 1 beside the main
        // action. For resource tiles the action is occupy, then attack, then troop-back when obj
        // is 0; otherwise title 1 goes one row higher beside the last item. obj must be a boxed
        // int on this path.
        if (inWhere == IN_WHERE.IN_MAP)
        {
            int titleBindmenuItemIndex = -1;

            switch ((MapTypeConstants)itemvo.obj)
            {
                case MapTypeConstants.FOOD:
                case MapTypeConstants.WOOD:
                case MapTypeConstants.STONE:
                case MapTypeConstants.ORE:
                case MapTypeConstants.GOLD:
                    titleBindmenuItemIndex = itemvo.menuList.FindIndex(m => m.spriteName.Contains("ico_bookmark"));
                    if (titleBindmenuItemIndex >= 0)
                    {
                        setTitlePosition(titleBindmenuItemIndex, 0);
                    }

                    titleBindmenuItemIndex = itemvo.menuList.FindIndex(m => m.spriteName == "ico_occpy");
                    if (titleBindmenuItemIndex >= 0)
                    {
                        setTitlePosition(titleBindmenuItemIndex, 1);
                    }
                    else
                    {
                        titleBindmenuItemIndex = itemvo.menuList.FindIndex(m => m.spriteName == "ico_attack");
                        if (titleBindmenuItemIndex >= 0)
                        {
                            setTitlePosition(titleBindmenuItemIndex, 1);
                        }
                        else if ((int)this.obj == 0)
                        {
                            titleBindmenuItemIndex = itemvo.menuList.FindIndex(m => m.spriteName == "ico_troopback");
                            if (titleBindmenuItemIndex >= 0)
                            {
                                setTitlePosition(titleBindmenuItemIndex, 1);
                            }
                        }
                        else
                        {
                            int lastMenuIndex = itemvo.menuList.Count - 1;
                            setTitlePosition(lastMenuIndex, 1, 1);
                        }
                    }

                    // Giving title 1 the resource icon also shifts it 24 units to the right.
                    setTitleIcoSprite(1, (MapTypeConstants)itemvo.obj);
                    break;
                // Titles 0 and 2 both bind to the lord-info or troop-info item, with title 2 one
                // row (24 units) higher. The march detail panel is then shown.
                case MapTypeConstants.MARCHLINE:
                    titleBindmenuItemIndex = itemvo.menuList.FindIndex(m => m.spriteName == "ico_lord_info");
                    if (titleBindmenuItemIndex >= 0)
                    {
                        setTitlePosition(titleBindmenuItemIndex, 0);
                        setTitlePosition(titleBindmenuItemIndex, 2, 1);
                    }
                    else
                    {
                        titleBindmenuItemIndex = itemvo.menuList.FindIndex(m => m.spriteName == "ico_troop_info");
                        if (titleBindmenuItemIndex >= 0)
                        {
                            setTitlePosition(titleBindmenuItemIndex, 0);
                            setTitlePosition(titleBindmenuItemIndex, 2, 1);
                        }
                    }

                    if (marchLineMenu != null)
                    {
                        marchLineMenu.gameObject.SetActive(true);
                        marchLineMenu.UpdateData(itemvo.marchLine);
                    }
                    break;
                case MapTypeConstants.CITY:
                    titleBindmenuItemIndex = itemvo.menuList.FindIndex(m => m.spriteName == "ico_goto_city2");
                    if (titleBindmenuItemIndex >= 0)
                    {
                        setTitlePosition(titleBindmenuItemIndex, 0);
                    }
                    break;
            }

            // This fallback also covers object types with no case above. With no bookmark item the
            // index stays −1, and setTitlePosition then puts title 0 at a fixed spot.
            if (titleBindmenuItemIndex < 0)
            {
                titleBindmenuItemIndex = itemvo.menuList.FindIndex(m => m.spriteName.Contains("ico_bookmark"));
                if (titleBindmenuItemIndex >= 0)
                {
                    setTitlePosition(titleBindmenuItemIndex, 0);
                }
                else
                {
                    setTitlePosition(titleBindmenuItemIndex, 0);
                }
            }
        }
        else if (inWhere == IN_WHERE.IN_CITY)
        {
            int titleBindmenuItemIndex = itemvo.menuList.FindIndex(m => m.spriteName == "ico_building_info");
            if (titleBindmenuItemIndex >= 0)
            {
                setTitlePosition(titleBindmenuItemIndex, 0);
            }
        }
    }

    /// <summary>
    /// 更新上面的命令文字(ps:文字是和说话内容分开显示的哦)
    /// 注意:如果要执行替换动作，请提前构建titles,并确定titles的坑数与titleList内一致
    /// </summary>
    /// <param name="titles"></param>
    public void UpdateTitle(List<string> titles)
    {
        // This does nothing while hidden. Labels beyond the given titles are cleared, and titles
        // beyond the label count are ignored.
        if (Visible)
        {
            if (titles == null || titles.Count == 0)
            {
                clearTitleList();
            }
            else
            {
                for (int i = 0; i < titleList.Count; i++)
                {
                    if (i < titles.Count)
                    {
                        titleList[i].text = titles[i];
                    }
                    else
                    {
                        titleList[i].text = string.Empty;
                    }
                }
            }
        }
    }

    private void clearTitleList()
    {
        foreach (UILabel lb in titleList)
        {
            lb.text = string.Empty;
        }
    }

    public bool Visible
    {
        get
        {
            return _visible;
        }
    }

    public void Close()
    {
        HideMenu();
        if (closeHandler != null)
            closeHandler();
    }


    /// <summary>
    /// Once the tutorial flag is set, a left-button release that misses the UI and hits a collider
    /// named "bg" closes the menu.
    /// </summary>
    public void Update()
    {
        if (PlayerProxy.Instance == null)
            return;

        if (PlayerProxy.Instance.FTEComplete && Input.GetMouseButtonUp(0) && Camera.main != null && _visible)
        {
            if (!UICamera.Raycast(Input.mousePosition))
            {
                RaycastHit hit = new RaycastHit();
                Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit);
                if (hit.transform != null && hit.transform.name == "bg")
                {
                    Close();
                }
            }
        }
    }

    /// <summary>
    /// World x and z become local x and y. In the city, a null obj leaves the position unchanged.
    /// Otherwise obj must be a boxed BuildingConstants: the castle is offset by (1.42, 1.7) and
    /// other buildings move 0.5 up. On the map no offset is added.
    /// </summary>
    void setPosition(Vector3 pos, object obj)
    {
        Vector3 v = transform.localPosition;
        v.x = pos.x;
        v.y = pos.z;

        if (inWhere == IN_WHERE.IN_CITY)
        {
            if (obj == null)
                return;

            if ((BuildingConstants)obj == BuildingConstants.CASTLE)
            {
                v.x += 1.42f;
                v.y += 1.7f;
            }
            else
            {
                v.y += 0.5f;
            }
        }
        transform.localPosition = v;
    }

    /// <summary>
    /// 设置title的显示位置
    /// </summary>
    /// <param name="menuIndex">绑定的menu索引，-1则说明在菜单最左测显示</param>
    /// <param name="titleIndex">titleList的索引</param>
    /// <param name="extraOffsetY"></param>
    private void setTitlePosition(int menuIndex, int titleIndex, int extraOffsetY = 0, int offsetX = 0)
    {
        if (menuIndex >= 0)
        {
            Vector3 v = items[menuIndex].transform.position;
            titleList[titleIndex].transform.position = v;
            Vector3 vv = titleList[titleIndex].transform.localPosition;
            vv.x += 55 + offsetX;
            vv.y += 24 * (extraOffsetY + 1);
            titleList[titleIndex].transform.localPosition = vv;
        }else
        {
            titleList[titleIndex].transform.localPosition = new Vector3(-75f, 45f+2f, 0);
        }
    }

    /// <summary>
    /// This acts only when the title has a child named "ico".
    /// </summary>
    private void setTitleIcoSprite(int titleIndex, MapTypeConstants mapTypeConstants)
    {
        Transform icoTransform = titleList[titleIndex].transform.FindChild("ico");
        if (icoTransform != null)
        {
            UISprite icoSprite = icoTransform.GetComponent<UISprite>();
            icoSprite.spriteName = Utils.getResourceSpriteName(mapTypeConstants);

            Vector3 v = titleList[titleIndex].transform.localPosition;
            v.x += 24f;
            titleList[titleIndex].transform.localPosition = v;
        }
    }

    public enum IN_WHERE
    {
        IN_CITY,
        IN_MAP
    }

}
