/*
 * Drives the city's wish-tree widget: it shows either a shaking free label or the wish level,
 * raises click events for its mediator, and plays a highlight when tapped. UpdateWishTree stores
 * the latest wish data, and PlayShake checks that data, so shaking starts only while a free wish
 * remains. ClickTree shows an alert instead until the castle reaches the unlock level. The
 * highlight effect is static and shared by all instances, while each instance's isHitted decides
 * whether its LateUpdate steps that effect.
 */
using GEventArg = System.EventArgs;
using System;
using SELSAVIO.MVC;
using UnityEngine;
using I18N = SELSAVIO.I18N.I18n;

[RegisterAttribute(typeof(CityWishMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class CityWishTree : MonoBehaviour 
{
    private WelveLia.WishingTreeVO vo;
    public event System.Action OnClickWishTree;
    public event System.Action<int, int> OnClickWishIcon;
    public UILabel lblLevel;
    static FadeInAndOut hitEffect=null;
    bool isHitted=false;

    public void UpdateWishTree(WelveLia.WishingTreeVO _vo)
    {
		vo = _vo;
		// Example: total_free_count 2 shows the free text and shakes; 0 shows the level prefix
		// followed by wish_level, such as 3, and removes any shake.
		if (vo.total_free_count > 0)
        {
			lblLevel.text = I18N.T("common.free");
            PlayShake();
		}
		else
        {
			lblLevel.text = I18N.T("common.lv") + _vo.wish_level.ToString();
            StopShake();
		}
    }


    public void ClickTree()
    {
        if (CityProxy.Instance.City.getCastleBuilding().level < WishingTreeProxy.UnlockLevel())
        {
            GKAlert.Show(I18N.T("alert.warning.wishtree.limitlevel"), I18N.T("common.warning"), WelveLia.ALERT_LEVEL.NOTICE, WelveLia.ALERT_TYPE.ALERT_ACK, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
            return;
        }

        if (OnClickWishTree != null)
        {
            OnClickWishTree();
        }
        // The early return above skips both the click event and the highlight, so neither happens
        // below the unlock level.
        AddHitEffect(this.gameObject);
    }

    public void OnCloseWishView()
    {
        RemoveHightLight(this.gameObject);
    }

    public void AddHitEffect(GameObject hitObj)
    {
        if (hitEffect == null)
        {
            hitEffect = new FadeInAndOut();
        }

        isHitted = true;
        hitEffect.AddHightLight(hitObj, true);
    }

    void LateUpdate()
    {
        // Steps the shared effect every frame until it reports finished, then stops stepping it
        // for this instance.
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
        if (hitEffect == null)
        {
            hitEffect = new FadeInAndOut();
        }
        hitEffect.RemoveHightLight(hitObj);

        isHitted = false;
    }

    public void StopShake()
    {
        var shakeComponent = lblLevel.gameObject.GetComponent<TweenShake>();
        if (null != shakeComponent)
        {
            Destroy(shakeComponent);
        }
        var itweenComponent = lblLevel.gameObject.GetComponent<iTween>();
        if (null != itweenComponent)
        {
            Destroy(itweenComponent);
        }
    }

    public void PlayShake()
    {
        if (vo != null && vo.total_free_count > 0)
        {
            // Existing TweenShake and iTween components are removed first, so repeated calls leave
            // a single TweenShake on the label.
            StopShake();
            lblLevel.transform.gameObject.AddComponent<TweenShake>();
        }
    }
}
