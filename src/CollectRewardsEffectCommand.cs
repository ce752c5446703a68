/*
 * Plays a collect effect for each reward item and lays the icons out in a row centred on the
 * notification's position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CollectRewardsEffectCommand : SELSAVIO.MVC.SimpleCommand
{
	public override void Execute(SELSAVIO.MVC.INotification notification)
	{
		base.Execute(notification);
		OpenRewardsEffectNotication rewardsNotification = notification as OpenRewardsEffectNotication;
		float spacing = 139f * Utils.getChromeUIRootScale();
		Vector3 position = rewardsNotification.position;
		// Shifts the start left by half the row width. With three items, the icons land at x -
		// spacing, x, then x + spacing.
		position.x = position.x - (rewardsNotification.rewards.inventory.Count - 1) * 0.5f * spacing;
		foreach (KeyValuePair<string, int> reward in rewardsNotification.rewards.inventory)
		{
			int itemId = Convert.ToInt32(reward.Key);
			string iconPath = ItemProxy.Instance.getGdsItemVO(itemId).getIcoPath();
			Texture2D icon = Resources.Load<Texture2D>(iconPath);
			if (rewardsNotification.itemdiffs != null)
			{
				// When diffs exist but lack this item, no effect plays, yet x still advances,
				// which leaves a gap in the row.
				if (rewardsNotification.itemdiffs.ContainsKey(reward.Key))
				{
					Utils.collectionItems(position, icon, rewardsNotification.itemdiffs[reward.Key]);
				}
			}
			else
			{
				Utils.collectionItems(position, icon, -1);
			}
			position.x += spacing;
		}
	}
}
