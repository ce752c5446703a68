/*
 * Mediator for the MapMarket content: when the content is created it calls the view's initData,
 * and the MapMarket property exposes the view component cast to MapMarket.
 */
using System;using System.Collections;using System.Collections.Generic;using UnityEngine;using System.Linq;
using SELSAVIO.MVC;
using SELSAVIO;

public class MapMarketViewMediator : GKContentMediator
{
	public new const string NAME = "MapMarketViewMediator";
	public MapMarketViewMediator(object viewComponent):base(NAME, viewComponent){}

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    protected override void OnCreate(object data)
    {
        this.MapMarket.initData();
    }

    public MapMarket MapMarket { get { return this.ViewComponent as MapMarket; } }
}
