/*
 * Carries a list of building ids and a reach flag under the fixed SHOW_UPGRADE_ICO name. The list
 * is stored by reference, not copied.
 */
using SELSAVIO.MVC;
using System.Collections.Generic;

public class CheckBuildingUpgradeNotification : Notification
{
    public const string SHOW_UPGRADE_ICO = "SHOW_UPGRADE_ICO";//显示升级图标
    public List<long> buildList;
    public bool reach;

    public CheckBuildingUpgradeNotification(List<long> buildList, bool reach)
        : base(SHOW_UPGRADE_ICO)
    {
        this.buildList = buildList;
        this.reach = reach;
    }
}
