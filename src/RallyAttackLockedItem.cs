/*
 * Plain data holder that pairs two toggles and their label texts with a rally attack VO and a
 * callback taking the unlock-slot response.
 */
using System;
using SELSAVIO.MVC;
using SELSAVIO;
using UnityEngine;
using GKServer;

public class RallyAttackLockedItem {
	public string checkbox1Label;
	public string checkbox2Label;
	public UIToggle checkbox1;
	public UIToggle checkbox2;
	public GKServer.RallyAttackVO rallyAttackVO;
	public Action<WarRallUnlockSlotResponseVO> callback;
}
