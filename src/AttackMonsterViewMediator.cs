/*
 * Connects AttackMonsterView to the MVC framework. On creation it treats the payload as a map
 * cell, looks up the monster, sets the title according to whether the cell is a fog tower, and
 * then clears, initialises and fills the view, in that order. Later it refreshes the hero level on
 * player status changes, re-checks the attack state when a worker finishes or is cancelled, and
 * stops the view's repeating refresh on removal.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO;
using SELSAVIO.I18N;
using WelveLia;

public class AttackMonsterViewMediator : GKContentMediator {

	public const string NAME = "AttackMonsterViewMediator";

	// =======================================  life cycle  =======================================
	public AttackMonsterViewMediator(object viewComponent)
            : base(NAME, viewComponent)
	{
	}

	public override void OnRegister ()
	{
		base.OnRegister ();
	}

	public override void OnRemove ()
	{
		base.OnRemove ();
        // Without this call, the view's once-per-second refresh would keep running after the
        // mediator is gone.
        this.AttackMonsterView.clearInvoks();
	}

	protected override void OnCreate (object data)
	{
		// The direct cast requires the payload to be a MapCellVO.
		MapCellVO cell = (MapCellVO)data;
		MonsterVO monsterVO = MonsterProxy.Instance.getMonster(cell.obj_id,cell.obj_typeid);
        if (cell.IsFogTower)
        {
            SetTitle(I18n.T("attack.tower.title"));
        }
        else
        {
            SetTitle(I18n.T("attack.monster.title"));
        }
        // Clearing comes before initData because initData appends to the existing reward list.
        AttackMonsterView.clearData();
        AttackMonsterView.initUI();
		AttackMonsterView.initData (cell, monsterVO);
	}

	/// <summary>
	/// Both worker notifications share one handler, since either can free a march slot.
	/// </summary>
	public override IDictionary<string, Action<INotification>> ListNotificationInterests() {
		return new Dictionary<string, Action<INotification>>
		{
            {"player_status_change", UpdatePlayerStatus},
            {"finishworker", FinishWork},
            {"cancelWorker", FinishWork},
		};
	}

    void UpdatePlayerStatus(INotification obj = null)
    {
        // Notifications are ignored while the view is missing or inactive.
        if (AttackMonsterView == null || !AttackMonsterView.gameObject.activeSelf)
        {
            return;
        }
        AttackMonsterView.setHeroLevle(PlayerProxy.Instance.Level);
    }

    void FinishWork(INotification obj = null)
    {
        // Same guard as UpdatePlayerStatus.
        if (AttackMonsterView == null || !AttackMonsterView.gameObject.activeSelf)
        {
            return;
        }
        AttackMonsterView.setAttackMonsterInfo();
    }


	public AttackMonsterView AttackMonsterView
	{
		get { return ViewComponent as AttackMonsterView; }
	}
}
