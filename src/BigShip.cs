/*
 * A clickable ship building in the city. On wake it loads its texture. After a one-second delay it
 * shows effectGO when either the week/month card claim flag or the seven-days login claimed flag
 * is set. A click highlights the ship and moves the city camera to it, then opens a two-item
 * circle menu. LateUpdate advances the highlight each frame until it finishes, and hideMenu
 * removes it.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;

[RegisterAttribute(typeof(BigShipMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class BigShip : BaseBuilding
{
    public GameObject effectGO;

    private FadeInAndOut hitEffect;
    /// <summary>
    /// While true, LateUpdate drives hitEffect.
    /// </summary>
    private bool isHitted;

    protected override void Awake() {
        base.Awake();
        material.mainTexture = Resources.Load<Texture2D>("Textures/Building/bigShip/bigShip");
    }

    public void UpdateClaimEffect() {
        // Invoke finds the method by its name string, so ShowBigShipEffect must keep that name.
        Invoke("ShowBigShipEffect", 1f);
    }

    protected void ShowBigShipEffect() {
        bool weekmonthcard = PaymentProxy.Instance.isWeekMonthCardClaim();
        bool sevendays = SevenDaysLoginProxy.Instance.isSevenDaysLoginClaimed;
        effectGO.SetActive(weekmonthcard || sevendays);
    }

    public void hideMenu() {
        RemoveHightLight(renderSlot);
    }

    public void onClick() {
        GKView.MenuListItemVO listVO = new GKView.MenuListItemVO();
        listVO.Add(new GKView.MenuItemVO(I18n.T("common.seven_days"), string.Empty, "ico_sevendays", delegate {
            GKFrameManager.Instance.Show("sevendays_login_dialog", "sevendays_login_content", null, "popwindow");
        }, true, null, "47FDFFFF"));
        listVO.Add(new GKView.MenuItemVO(I18n.T("ship.income.name"), string.Empty, "ico_monthcard", delegate {
            GKFrameManager.Instance.Show("weekmonthcardview_dialog", "weekmonthcardview_content", null, "popbigwindow");
        }, true, null, "47FDFFFF"));
        City city=MainGame.Instance.city;
        // Without a city no menu opens, but the highlight below still starts.
        if (city != null) {
            Vector3 pos = MainGame.Instance.city.getCameraPositionForMenu(city.bigShip.transform, 0);
            // The menu opens at the ship's world position only after the 0.3-second camera move
            // completes.
            city.MoveCameraByPos(pos,0.3f,delegate {
                CircleMenuProxy.Instance.ShowMenu(listVO, city.bigShip.transform.position,BuildingConstants.DRILLGROUNDS);
            } );
        }
        AddHitEffect(renderSlot);
    }

    public void AddHitEffect(GameObject hitObj)
    {
        if (hitEffect == null)
        {
            // Created on first use and then reused for every later highlight.
            hitEffect = new FadeInAndOut();
        }
        isHitted = true;
        hitEffect.AddHightLight(hitObj, true);
    }

    void LateUpdate()
    {
        if (hitEffect != null && isHitted)
        {
            hitEffect.Update();
            if (hitEffect.finished())
            {
                isHitted = false;
            }
        }
    }

    public void RemoveHightLight(GameObject hitObj)
    {
        // Creating the effect here lets removal work even before any click. Clearing isHitted
        // stops LateUpdate from driving it.
        if (hitEffect == null)
        {
            hitEffect = new FadeInAndOut();
        }
        hitEffect.RemoveHightLight(hitObj);
        isHitted = false;
    }
}
