/*
 * Event-center building in the city. A click raises ClickActivityBuildingHandler, which the
 * mediator registered by the attribute handles, and starts a highlight held in a static
 * FadeInAndOut that every instance shares. LateUpdate ticks that highlight while isHitted is true
 * and stops once it reports finished. CheckState shows a shaking tip while
 * ActivityProxy.AttrActive is set, and closing the view removes the highlight.
 */
using System;
using UnityEngine;

using SELSAVIO;
using SELSAVIO.I18N;
using WelveLia;

[SELSAVIO.MVC.RegisterAttribute(typeof(ActivityBuildingMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class ActivityBuilding : BaseBuilding {
	public event Action ClickActivityBuildingHandler;

	public event Action<bool> UpdateCityTipHandler;

	public UIPanel lightPanel;

	private static FadeInAndOut hitEffect;

	public UISprite tip;

	public GameObject[] objArray;

	public UISprite sprite;

	public UILabel lblName;

	public GameObject effect;

	private bool isHitted;

	void Awake()
	{
		base.Awake();
		// This lifts the material one queue step and starts the light panel at the material's old
		// queue. For example, a queue of 3000 becomes 3001 and the panel starts at 3000.
		Material.renderQueue++;
		lightPanel.startingRenderQueue = Material.renderQueue - 1;

		CheckState();

		lblName.text = I18n.T("common.eventcenter");
	}

	public void CheckState()
	{
		if (ActivityProxy.AttrActive)
		{
			tip.gameObject.SetActive(true);
			// StopShake runs first so that repeated CheckState calls don't stack TweenShake
			// components on the tip.
			StopShake();
			tip.gameObject.AddComponent<TweenShake>();
		}
		else
		{
			tip.gameObject.SetActive(false);
			StopShake();
		}
	}

	/// <summary>
	/// 停止震动
	/// </summary>
	private void StopShake()
	{
		TweenShake tweenShake = tip.gameObject.GetComponent<TweenShake>();
		if (null != tweenShake)
		{
			GameObject.Destroy(tweenShake);
		}

		iTween iTween = tip.gameObject.GetComponent<iTween>();
		if (null != iTween)
		{
			GameObject.Destroy(iTween);
		}
	}

	/// <summary>
	/// 显示城建特效
	/// </summary>
	protected void ShowActivityEffect()
	{
		effect.SetActive(ActivityProxy.AttrActive);
	}

	public void OnClick()
	{
		if (ClickActivityBuildingHandler != null)
		{
			ClickActivityBuildingHandler();
		}

		AddHitEffect(gameObject);
	}

	public void OnCloseView()
	{
		RemoveHightLight(gameObject);
	}

	public override void UpdateColor(Color color)
	{
		base.UpdateColor(color);
		if (sprite != null)
			sprite.color = color;
	}

	public void AddHitEffect(GameObject hitObj)
	{
		// Created lazily. Because the field is static, all buildings share one effect object.
		if (hitEffect == null)
		{
			hitEffect = new FadeInAndOut();
		}
		isHitted = true;
		hitEffect.AddHightLight(hitObj, true);
	}

	void LateUpdate()
	{
		// isHitted gates the ticking, so the shared effect advances only after a click and stops
		// once it has finished.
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
		if (hitEffect == null) {
			hitEffect = new FadeInAndOut();
		}
		hitEffect.RemoveHightLight(hitObj);
		isHitted = false;
	}

	private void CheckCityTip() 
	{

		// Sends false if any of the four marker objects projects inside the viewport, otherwise
		// the activity's active flag. objArray needs at least four entries.
		Camera camera = MainGame.Instance.city.cityCamera.gameObject.GetComponent<Camera>();

		Vector3 pos1 = camera.WorldToViewportPoint(objArray[0].transform.position);

		Vector3 pos2 = camera.WorldToViewportPoint(objArray[1].transform.position);

		Vector3 pos3 = camera.WorldToViewportPoint(objArray[2].transform.position);

		Vector3 pos4 = camera.WorldToViewportPoint(objArray[3].transform.position);

		bool activityTipsState = false;

		if (isRange(pos1.x, pos1.y) || isRange(pos2.x, pos2.y) || isRange(pos3.x, pos3.y) || isRange(pos4.x, pos4.y))
		{
			activityTipsState = false;
		}
		else
		{
			activityTipsState = ActivityProxy.AttrActive;
		}

		if (null != UpdateCityTipHandler)
		{
			UpdateCityTipHandler(activityTipsState);
		}
	}

	private bool isRange(float x , float y)
	{
		// The bounds are exclusive, so a point exactly on an edge (x of 0 or 1) counts as outside.
		if (0 < x && x < 1 && 0 < y && y < 1)
		{
			return true;
		}
		return false;
	}

}
