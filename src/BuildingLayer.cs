/// <summary>
/// 建筑层
/// </summary>
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;

public class BuildingLayer : MonoBehaviour {
    /// <summary>
    /// Slot ids from 100 up belong to expansion fields, and those slots start hidden.
    /// </summary>
    public const int FIELD_SLOT_AT = 100;
    /// <summary>
    /// Number of slots per field. Field n owns ids 100+5(n-1) to 104+5(n-1), so field 3 owns
    /// 110–114.
    /// </summary>
    public const int FIELD_CHUNK = 5;

    public City city;

    /// <summary>
    /// 槽列表
    /// </summary>
    public List<Slot> slotList = new List<Slot>();

    /// <summary>
    /// 槽字典
    /// </summary>
    private Dictionary<int, Slot> slotDic = new Dictionary<int, Slot>();

    /// <summary>
    /// 地块字典
    /// </summary>
    private Dictionary<int, int> fieldSlot = new Dictionary<int, int>();

    /// <summary>
    /// Indexes each active child Slot by id; a duplicate id throws on Dictionary.Add. Fields 1–6
    /// map to first ids 100, 105, 110, 115, 120 and 125.
    /// </summary>
    private void Awake()
    {
        Slot[] slotArr = transform.GetComponentsInChildren<Slot>();
        foreach (Slot slot in slotArr)
        {
            slotList.Add(slot);
            slotDic.Add(slot.Id, slot);

            slot.gameObject.SetActive(slot.Id < FIELD_SLOT_AT);
        }

        int offset = 0;
        for (int i = 1; i <= 6; i++)
        {
            fieldSlot.Add(i, FIELD_SLOT_AT + offset);
            offset += FIELD_CHUNK;
        }
    }

    /// <summary>
    /// 扩展槽
    /// </summary>
    /// <param name="unlockSlots">解锁的槽</param>
    public void ExtandSlot(Dictionary<string, int> unlockSlots)
    {
        // Each key is a field number as a string. A value of 1 shows the field's five slots and
        // any other value hides them. A key outside 1–6, a missing slot id or a non-numeric key
        // throws.
        foreach (KeyValuePair<string, int> info in unlockSlots)
        {
            int field = System.Convert.ToInt32(info.Key);
            int offset = fieldSlot[field];
            for (int i = offset; i < offset + FIELD_CHUNK; i++)
            {
                slotDic[i].gameObject.SetActive(info.Value == 1);
                if (info.Value == 1)
                {
                    // Runs once per slot, so an opened field calls OpenSlotArea five times.
                    city.OpenSlotArea(field);
                }
            }
        }
    }

    /// <summary>
    /// OnEnable has already subscribed these handlers, so Start removes each before adding it,
    /// which leaves one copy of each.
    /// </summary>
    private void Start()
    {
        // 添加操作事件
        EasyTouch.On_SimpleTap -= OnClickSlot;
        EasyTouch.On_SimpleTap += OnClickSlot;
        EasyTouch.On_TouchDown -= TouchDown;
        EasyTouch.On_TouchDown += TouchDown;
        EasyTouch.On_LongTapStart -= OnLongTapStart;
        EasyTouch.On_LongTapStart += OnLongTapStart;
        EasyTouch.On_LongTap -= OnLongTap;
        EasyTouch.On_LongTap += OnLongTap;
        EasyTouch.On_LongTapEnd -= OnLongTapEnd;
        EasyTouch.On_LongTapEnd += OnLongTapEnd;
    }

    private void OnLongTapStart(Gesture gesture)
    {
    }

    private void TouchDown(Gesture gesture)
    {
        if (gesture.pickedObject != null)
        {
            GameObject go = gesture.pickedObject;
            Slot slot = go.GetComponentInParent<Slot>();
            if (slot != null)
            {
                if (slot.Id < 18 || slot.Building.type_id == -1)
                {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Returns early for slots with id below 18 or a building whose type_id is -1. In every other
    /// case the handler unsubscribes itself, so it fires once per press until OnLongTapEnd adds it
    /// back.
    /// </summary>
    private void OnLongTap(Gesture gesture)
    {
        if (gesture.pickedObject != null)
        {
            {
                GameObject go = gesture.pickedObject;
                Slot slot = go.GetComponentInParent<Slot>();
                if (slot != null)
                {
                    if (slot.Id < 18 || slot.Building.type_id == -1)
                    {
                        return;
                    }
                }
            }
        }

        EasyTouch.On_LongTap -= OnLongTap;
    }

    private void OnLongTapEnd(Gesture gesture)
    {
        if (gesture.pickedObject != null)
        {
            {
                GameObject go = gesture.pickedObject;
                Slot slot = go.GetComponentInParent<Slot>();
                if (slot != null)
                {
                    // The same early return also skips the resubscribe at the end.
                    if (slot.Id < 18 || slot.Building.type_id == -1)
                    {
                        return;
                    }
                    // 长按结束时清除箭头
                    slot.RemoveHightLight(go);
                }
            }
        }

        EasyTouch.On_LongTap += OnLongTap;
    }

    /// <summary>
    /// 点击槽事件
    /// </summary>
    /// <param name="gesture"></param>
    private void OnClickSlot(Gesture gesture)
    {
        // The first UICamera decides whether taps are handled: they need mouse or touch input
        // enabled on it.
        UICamera uiCamera = UICamera.list[0];

        if (gesture.pickedObject != null)
        {
            if (uiCamera.useMouse || uiCamera.useTouch)
            {
                GameObject go = gesture.pickedObject;
                Slot slot = go.GetComponentInParent<Slot>();
                if (slot != null && slot.Id != 18 && slot.Id != 19)
                {
                    if (slot.Id == 1)
                    {
                        // For slot 1 the highlight goes on the Walls child found two parents above
                        // the picked object, not on the picked object.
                        slot.AddHitEffect(go.transform.parent.parent.FindChild("Walls").gameObject, false);
                    }
                    else
                    {
                        slot.AddHitEffect(go, false);
                    }
                }
                else {
                    // Slots 18 and 19, and objects outside any slot, fall through here. The
                    // special buildings are checked in order (windmill, block area, activity,
                    // goddess, ship), and the first match handles the click.
                    if(go.GetComponentInParent<WindmillBuilding>() != null) {
                        go.GetComponentInParent<WindmillBuilding>().onClick();
                    } else if(go.GetComponentInParent<CityBlockArea>() != null){
                        go.GetComponentInParent<CityBlockArea>().OnClick();
                    }
					else if(go.GetComponentInParent<ActivityBuilding>() != null){
						go.GetComponentInParent<ActivityBuilding>().OnClick();
					}
					else if(go.GetComponentInParent<BuildingGoddess>() != null){
						go.GetComponentInParent<BuildingGoddess>().OnClick();
					}
					else if(go.GetComponentInParent<BigShip>() != null){
						go.GetComponentInParent<BigShip>().onClick();
					}
                }
            }
        }
    }

    /// <summary>
    /// 自动点击槽
    /// </summary>
    /// <param name="slot"></param>
    /// <param name="isCenter"></param>
    public void AutoClickSlot(Slot slot, bool isCenter)
    {
        // Highlights a building as if it were tapped and passes isCenter through. Slots 18, 19 and
        // slots without a building are skipped.
        if (slot != null && slot.Id != 18 && slot.Id != 19)
        {
            if(slot.Building != null)
            {
                slot.AddHitEffect(slot.Building.renderSlot, isCenter);
            }
        }
    }

    /// <summary>
    /// 添加建筑
    /// </summary>
    /// <param name="slotId"></param>
    /// <param name="building"></param>
    public Slot AddBuilding(int slotId, BaseBuilding building)
    {
        // Linear search by id; an unknown id returns null and changes nothing.
        Slot slot = slotList.Find(s => s.Id == slotId);
        if (slot != null)
        {
            // 隐藏的槽位显示出来
            slot.Visible = true;
            // Clears the slot first, so the new building replaces whatever was there.
            slot.RemoveBuilding();
            slot.AddBuilding(building, true);
        }
        return slot;
    }

    /// <summary>
    /// Returns null for an unknown slot id; otherwise returns the slot's Building as it is.
    /// </summary>
    public BaseBuilding FindBuilding(int slotId)
    {
        Slot slot = slotList.Find(s => s.Id == slotId);
        BaseBuilding ret = null;
        if (slot != null)
        {
            ret = slot.Building;
        }
        return ret;
    }

    /// <summary>
    /// Each enable subscribes once and OnDisable unsubscribes, so toggling the layer doesn't stack
    /// handlers.
    /// </summary>
    private void OnEnable()
    {
        // 添加操作事件
        EasyTouch.On_SimpleTap += OnClickSlot;
        EasyTouch.On_TouchDown += TouchDown;
        EasyTouch.On_LongTapStart += OnLongTapStart;
        EasyTouch.On_LongTap += OnLongTap;
        EasyTouch.On_LongTapEnd += OnLongTapEnd;
    }

    private void OnDisable()
    {
        EasyTouch.On_SimpleTap -= OnClickSlot;
        EasyTouch.On_TouchDown -= TouchDown;
        EasyTouch.On_LongTapStart -= OnLongTapStart;
        EasyTouch.On_LongTap -= OnLongTap;
        EasyTouch.On_LongTapEnd -= OnLongTapEnd;
    }

    /// <summary>
    /// Repeats OnDisable's removals; removing a delegate that isn't subscribed has no effect.
    /// </summary>
    private void OnDestroy()
    {
        // 移除操作事件
        EasyTouch.On_SimpleTap -= OnClickSlot;
        EasyTouch.On_TouchDown -= TouchDown;
        EasyTouch.On_LongTapStart -= OnLongTapStart;
        EasyTouch.On_LongTap -= OnLongTap;
        EasyTouch.On_LongTapEnd -= OnLongTapEnd;
    }
}
