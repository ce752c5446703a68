/*
 * Mediator for the building list. The first OnCreate reads the slot id from the create data, hooks
 * the list view's row factory and row count to this mediator, and builds the list; later OnCreate
 * calls return at once. The list holds a new level-0 BuildingVO for each building definition whose
 * location matches the slot. For location 0 it skips any type already built or being built by a
 * busy worker, and it sorts the result by order. An UpdateBuildingNotication rebuilds the list,
 * and a build click opens the buildingdetail content with the chosen VO.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using WelveLia;

/// <summary>
/// 建造列表mediator
/// </summary>
public class BuildListMediator : GKContentMediator
{
    public new const string NAME = "BuildListMediator";

    public GDSManager GDSManager
    {
        get
        {
            return Facade.RetrieveProxy("GDSManager") as GDSManager;
        }
    }

    public BuildListMediator(object viewComponent)
        : base(NAME, viewComponent)
    {

    }

    /// <summary>
    /// 注册事件 notification
    /// </summary>
    public override void OnRegister()
    {
        base.OnRegister();
        BuildList.OnInfoHandler += OnInfoHandler;
        BuildList.OnBuildHandler += OnBuildHandler;
    }

    private void OnBuildHandler(BuildingVO obj)
    {
        BuildList.window.ShowContent("buildingdetail", obj);
    }

    private void OnInfoHandler(BuildingVO obj)
    {
        
    }

    /// <summary>
    /// 移除事件 notification
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
    }

    /// <summary>
    /// 建造列表
    /// </summary>
    List<BuildingVO> buildList = new List<BuildingVO>();
    /// <summary>
    /// Returns a copy, so callers cannot change the list the view reads.
    /// </summary>
    public List<BuildingVO> BuildingVOList
    {
        get { return new List<BuildingVO>(buildList); }
    }

    /// <summary>
    /// -1 means not yet created. Once set, OnCreate returns early, which also covers OnBack, since
    /// the base class routes it to OnCreate.
    /// </summary>
    int slotId = -1;
    protected override void OnCreate(object data)
    {
        if (slotId != -1)
        {
            return;
        }
        this.SetTitle(I18n.T("dialogs.buildinglist.title"));
        // The data is parsed from its text form, so a non-numeric value throws here after the
        // title is already set.
        slotId = int.Parse(data.ToString());

        BuildList.list.itemForRowAtIndexPath = ItemForRowAtIndexPath;
        BuildList.list.numOfRows = GetTotalNum;

        UpdateBuildingList();
    }

    void UpdateBuildingList()
    {
        // Clearing first lets a notification rebuild the list without duplicating rows.
        buildList.Clear();

        // Slots below 100 use location 0 and all others location 1: slot 12 picks location 0, slot
        // 105 picks location 1.
        int location = slotId < 100 ? 0 : 1;
        List<BuildingGDS> AllBuildings = GDSManager.Instance.buildingGDS;
        BuildingVO vo = null;
        foreach (var gds in AllBuildings)
        {
            if (gds.LOCATION == location)
            {
                // Only location 0 applies the owned-or-under-construction filter; location 1 lists
                // every matching definition.
                if (location == 0)
                {
                    //如果玩家已经拥有某个建筑
                    //或者 有派工中的正在修建这个建筑 则不对该建筑进行显示
                    if (CityProxy.Instance.City.FindBuildingByType(gds.ID) || 
                        CityProxy.Instance.GetWorkers(WorkerType.BUILDING).FindAll(w => w.isBusy && w.buildingWorker != null && w.buildingWorker.b_type == gds.ID).Count>0)
                    {
                        continue;
    }
                }
                vo = new BuildingVO(CityProxy.Instance.City);
                vo.slot = slotId;
                vo.level = 0;
                vo.type_id = gds.ID;
                buildList.Add(vo);
            }
        }

        // Sorts ascending by order. List.Sort is not stable, so entries with equal order may swap
        // places between rebuilds.
        buildList.Sort(delegate(BuildingVO a, BuildingVO b)
        {
            if (a.order > b.order)
            {
                return 1;
            }
            else if (a.order < b.order)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        });

        // Reloading makes the view call GetTotalNum and ItemForRowAtIndexPath against the rebuilt
        // list.
        BuildList.list.ReloadData();
    }

    IListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        // Reuses a free row of the same type name, else clones the template. Setting Data then
        // triggers BuildListItem's full refresh.
        IListItem item = listView.DequeueReusableItem(BuildListItem.TypeName);
        if (item == null)
        {
            item = listView.CreateNewItem(BuildList.itemTemplate) as BuildListItem;
        }
        item.Data = buildList[index];
        return item;
    }

    int GetTotalNum(GKListView listView)
    {
        return buildList.Count;
    }

    public override IDictionary<string, System.Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        IDictionary<string, System.Action<SELSAVIO.MVC.INotification>> dic = new Dictionary<string, System.Action<SELSAVIO.MVC.INotification>>();
        dic.Add("UpdateBuildingNotication", UpdateBuilding);
        return dic;
    }

    void UpdateBuilding(SELSAVIO.MVC.INotification noti)
    {
        UpdateBuildingList();
    }

    public BuildList BuildList
    {
        get
        {
            return this.ViewComponent as BuildList;
        }
    }

}
