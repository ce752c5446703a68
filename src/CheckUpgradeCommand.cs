/*
 * Works out which buildings meet their upgrade requirements and announces only the changes. Each
 * building's currentCheckStatus remembers the last state reported for it. After the FTE, the
 * claim-task monitor is then started or stopped from resource levels.
 */
using System.Collections.Generic;
using WelveLia;

public class CheckUpgradeCommand : SELSAVIO.MVC.SimpleCommand
{
	public override void Execute(SELSAVIO.MVC.INotification notification)
	{
		base.Execute(notification);
		List<long> readyIds = new List<long>();
		List<long> notReadyIds = new List<long>();
		foreach (WelveLia.BuildingVO building in CityProxy.Instance.City.Buildings)
		{
			// Example: a building at status 0 that now passes is reported ready and set to 1. On
			// later runs it is skipped while it keeps passing; once it fails, it is reported not
			// ready and reset to 0.
			bool canUpgrade = building.CheckRequirements();
			if (canUpgrade)
			{
				if (building.currentCheckStatus == 0)
				{
					readyIds.Add(building.id);
					building.currentCheckStatus = 1;
				}
			}
			else if (building.currentCheckStatus == 1)
			{
				notReadyIds.Add(building.id);
				building.currentCheckStatus = 0;
			}
		}
		if (readyIds.Count > 0)
		{
			SendNotification(new CheckBuildingUpgradeNotification(readyIds, true));
		}
		if (notReadyIds.Count > 0)
		{
			SendNotification(new CheckBuildingUpgradeNotification(notReadyIds, false));
		}
		if (PlayerProxy.Instance.FTEComplete)
		{
			CheckClaimTask();
		}
	}

	private void CheckClaimTask()
	{
		WelveLia.PlayerVO player = PlayerProxy.Instance.playerVO;
		int threshold = 500;
		QuestTutorialMonitorMediator monitorMediator = Facade.RetrieveMediator("questTutorialMonitor") as QuestTutorialMonitorMediator;
		int wood = player.wood;
		int food = player.food;
		// A hidden stone or ore total is replaced by the threshold, so it never counts as low. For
		// example, 300 wood with a claim task starts the monitor.
		int stone = CityProxy.Instance.IsResDisplay(ResourceConstants.STONE) ? player.stone : threshold;
		int ore = CityProxy.Instance.IsResDisplay(ResourceConstants.ORE) ? player.ore : threshold;
		QuestTutorialMonitor monitor = monitorMediator.ViewComponent as QuestTutorialMonitor;
		if (wood < threshold || food < threshold || stone < threshold || ore < threshold)
		{
			if (TaskProxy.Instance.HaveClaimTask)
			{
				monitor.StartClaimMonitor();
			}
			else
			{
				monitor.StopClaimMonitor();
			}
		}
		else
		{
			monitor.StopClaimMonitor();
		}
	}
}
