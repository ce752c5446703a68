/*
 * Row of the building list. Assigning Data casts it to a BuildingVO and refreshes the row:
 * localized name, icon loaded from Resources, built count, description, colors, and whether the
 * count group or the info group is shown, which follows the VO's IsInfoStatus. CheckRequirements
 * sets CanBuild from the build cap and the required buildings, and the icon's render callback
 * reads that flag for the _isGray shader property. Clicks go upward by SendMessage as OnInfoClick
 * and OnBuildClick with the data. The visible panel is saved back into IsInfoStatus, so a reused
 * row restores it.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using WelveLia;
using UnityEngine;

/// <summary>
/// 单项建筑项
/// </summary>
public class BuildListItem : ViewListItem
{
    /// <summary>
    /// 建筑名称
    /// </summary>
    public UILabel lblName;
    /// <summary>
    /// 建筑图片
    /// </summary>
    public UITexture imgIco;
    /// <summary>
    /// 建筑已建数
    /// </summary>
    public UILabel lblCount;
    /// <summary>
    /// 建筑已建组对象
    /// </summary>
    public GameObject group;
    /// <summary>
    /// 建筑说明组
    /// </summary>
    public GameObject descGroup;
    /// <summary>
    /// 建筑说明
    /// </summary>
    public UILabel lblDesc;
    /// <summary>
    /// 锁定文本
    /// </summary>
    public UILabel lblLock;
    /// <summary>
    /// Holds the VO most recently given to SetData. _BuildingVO exposes it, and the requirement
    /// check, render callback and status update read it.
    /// </summary>
    BuildingVO buildingVO;

    /// <summary>
    /// This name is the reuse key the list uses to dequeue rows, so it must match what Type
    /// returns.
    /// </summary>
    public static string TypeName = "buildListItem";

    public override string Type
    {
        get { return TypeName; }
    }

    public BuildingVO _BuildingVO
    {
        get { return buildingVO; }
    }

    private BuildingVO _build;
    public BuildingVO BuildingVO
    {
        get
        {
            return _build;
        }
        set
        {
            _build = value;
        }
    }

    public override object Data
    {
        get { return data; }
        set
        {
            // Setting Data always refreshes the row through SetData, even when the same object is
            // assigned again.
            data = null;
            data = value;
            this.SetData(data as BuildingVO);
        }
    }

    void SetData(BuildingVO vo)
    {
        buildingVO = vo;
        lblName.text = I18n.T("building."+buildingVO.type_name + ".name");
        imgIco.mainTexture = Resources.Load<Texture2D>(buildingVO.picPath);
        // 已建数
        lblCount.text = I18n.T("common.built") + ": " + buildingVO.count + (buildingVO.maxCount > 0 ? "/" + buildingVO.maxCount : string.Empty);
        lblDesc.text = buildingVO.Desc;
        // default display with group
        group.gameObject.SetActive(true);
        descGroup.gameObject.SetActive(false);

        CheckRequirements();
        // The callback is assigned after CheckRequirements, so the first render already sees the
        // current CanBuild.
        imgIco.onRender = this.HandleOnRenderCallback;
        group.gameObject.SetActive(!vo.IsInfoStatus);
        descGroup.gameObject.SetActive(vo.IsInfoStatus);
        lblName.effectStyle = UILabel.Effect.Outline;
        lblName.color = NGUIText.ParseColor("9FDCB9");
        lblCount.color = NGUIText.ParseColor("242217");
        lblDesc.color = NGUIText.ParseColor("242217");

        lblLock.gameObject.SetActive(false);
        imgIco.alpha = 1;
        //按钮启用
        GetComponent<UIButton>().isEnabled = true;
    }

    /// <summary>
    /// 教程指导标记
    /// </summary>
    private void HandleTutorialMarker()
    {
        TutorialHighlightTargetMarker marker = base.gameObject.GetComponent<TutorialHighlightTargetMarker>();
        if (marker == null)
        {
            marker = base.gameObject.AddComponent<TutorialHighlightTargetMarker>();
        }
        marker.ID = string.Format("BuildListItem_{0}", this.buildingVO.type_name);
    }
    void HandleOnRenderCallback(Material mat)
    {
        if (mat.HasProperty("_isGray"))
        {
            // Sets _isGray to 1 when CanBuild is true and to 0 otherwise, and only on materials
            // that declare the property.
            mat.SetInt("_isGray",buildingVO.CanBuild?1:0);
        }
    }

    //检查是否符合建筑条件
    void CheckRequirements()
    {
        // CanBuild starts true and is only cleared by a failed check; BuildTip is set only for the
        // cap case.
        buildingVO.CanBuild = true;
        //自己内部条件是否满足
        if (buildingVO.maxCount > 0 && buildingVO.count >= buildingVO.maxCount)
        {
            buildingVO.BuildTip = I18n.T("common.reachmaxcount");
            buildingVO.CanBuild = false;
            return;
        }

        //所依赖的建筑条件
        bool noBuilding = false;
        // Each entry maps a required building type to a minimum level. The first type with no city
        // building at or above that level stops the loop with CanBuild false. For example,
        // requiring level 3 of a type the city owns at levels 1 and 2 fails.
        foreach (var building in buildingVO.require.buildings)
        {
            int type = building.Key;
            int level = building.Value;
            List<BuildingVO> buildings = buildingVO.city.FindBuildingsByType(type);
            //没找到这种建筑 则条件不足
            if (buildings == null)
            {
                noBuilding = true;
            }
            else//找到这种建筑
            {
                //去找符合等级的建筑
                buildings = buildings.FindAll((BuildingVO b) =>
                {
                    return b.level >= level;
                });
                noBuilding = buildings.Count == 0 ? true : false;
            }
            if (noBuilding)
            {
                buildingVO.CanBuild = false;
                break;
            }

        }
    }

    /// <summary>
    /// 点击建造信息按钮
    /// </summary>
    public void OnInfo()
    {
        // Flips each panel's current active state before notifying the parent, then UpdateStatus
        // records which panel is now visible.
        group.gameObject.SetActive(!group.gameObject.activeInHierarchy);
        descGroup.gameObject.SetActive(!descGroup.gameObject.activeInHierarchy);
        base.SendMessageUpwards("OnInfoClick", data);
        UpdateStatus();
    }

    /// <summary>
    /// 点击建造按钮
    /// </summary>
    public void OnBuild()
    {
        base.SendMessageUpwards("OnBuildClick", data);
        UpdateStatus();
    }

    /// <summary>
    /// 点击隐藏建造信息按钮
    /// </summary>
    public void HideInfo()
    {
        group.gameObject.SetActive(true);
        descGroup.gameObject.SetActive(false);
        UpdateStatus();
    }

    /// <summary>
    /// 更新状态
    /// </summary>
    private void UpdateStatus()
    {
        // Because activeInHierarchy is read, the saved status is false whenever an ancestor is
        // inactive.
        buildingVO.IsInfoStatus = descGroup.gameObject.activeInHierarchy;
        lblLock.gameObject.SetActive(false);
    }
}
