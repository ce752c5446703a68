using UnityEngine;

/// <summary>
/// Holds references to the floating UI views for other scripts to reach. It has no behaviour of its
/// own.
/// </summary>
public class Floating : MonoBehaviour
{

    ///<summary>
    ///资源快捷购买区
    ///<summary>
    public ResQuickGetListView resQuickGet;
    ///<summary>
    ///监视塔发光
    ///<summary>
    public WatchTowerGlow watchTower;
    ///<summary>
    ///升级显示区
    ///<summary>
    public PlayerLevelupView playerLevelup;
    ///<summary>
    ///小地图
    ///<summary>
    public MiniMapView miniMapView;
}
