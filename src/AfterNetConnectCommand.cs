/// <summary>
/// Registers the startup chain. Each command sends the next name when its step is done, so each
/// name must be registered before that step begins.
/// </summary>
public class AfterNetConnectCommand : SELSAVIO.MVC.SimpleCommand
{
	public override void Execute(SELSAVIO.MVC.INotification notification)
	{
		base.Execute(notification);
		Facade.RegisterCommand("loadGDSNotification", typeof(GDSCommand));
		Facade.RegisterCommand("initBuildingNotification", typeof(InitBuildingCommand));
		Facade.RegisterCommand("gdsItemNotification", typeof(GdsItemCommand));
		Facade.RegisterCommand("playerItemNotification", typeof(PlayerItemCommand));
		Facade.RegisterCommand("gdsBuffNotification", typeof(GdsBuffCommand));
		Facade.RegisterCommand("playerBuffNotification", typeof(PlayerBuffCommand));
		Facade.RegisterCommand("initStoreNotification", typeof(InitStoreCommand));
		Facade.RegisterCommand("gdsSkillNotification", typeof(GdsSkillCommand));
		Facade.RegisterCommand("playerSkillNotification", typeof(PlayerSkillCommand));
		Facade.RegisterCommand("gdsResearchNotification", typeof(GdsResearchCommand));
		Facade.RegisterCommand("initResearchNotification", typeof(InitResearchCommand));
		Facade.RegisterCommand("initHospitalNotification", typeof(InitHospitalCommand));
		Facade.RegisterCommand("initTaskNotification", typeof(InitTaskCommand));
		Facade.RegisterCommand("mainGameNotification", typeof(MainGameCommand));
	}
}
