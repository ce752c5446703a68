/// <summary>
/// 背景层
/// </summary>
using UnityEngine;
using System.Collections.Generic;

public class BGLayer : MonoBehaviour {
    private const float DELTA_TIME = 0.030f;

    public GameObject cityWater;
    public TouchCamera touchCamera;
    public Transform layer0;
    public Transform layer1;
	public Transform clouds;
    /// <summary>
    /// Every SpriteRenderer under cityWater, in pre-order: a parent comes before its children.
    /// </summary>
    private List<SpriteRenderer> waters;
    /// <summary>
    /// Index in waters of the next sprite that stepShowWaters turns on.
    /// </summary>
    private int index;
	/// <summary>
	/// Collects the water sprites before subscribing to camera moves; onCameraMoveHandler needs
	/// layer0, layer1 and touchCamera assigned.
	/// </summary>
	public void Start () {
        if (waters == null)
        {
            waters = new List<SpriteRenderer>();
        }
        if(cityWater != null)
        {
            getAllWaters(cityWater.transform);
        }

		if (touchCamera != null) {
			touchCamera.onCameraMoveHandler += onCameraMoveHandler;
		}
	}

	/// <summary>
	/// Parallax: layer0 moves at 1/16 and layer1 at 1/32 of the horizontal drag speed, times world
	/// units per pixel. With orthographicSize 5 and pixelHeight 1000, percent is 5/1000*2 = 0.01,
	/// so speedX 160 moves layer0 by 0.1 and layer1 by 0.05 along its own x. speedY is ignored.
	/// </summary>
	void onCameraMoveHandler(float speedX, float speedY)
	{
		Vector3 speed = new Vector3 (speedX / 16f, 0, 0);
        Vector3 speed1 = new Vector3(speedX / 32f, 0, 0);
		float percent = touchCamera.GetComponent<Camera> ().orthographicSize / touchCamera.GetComponent<Camera>().pixelHeight * 2;
		layer0.position += layer0.TransformDirection (speed * percent);
        layer1.position += layer1.TransformDirection(speed1 * percent);
	}

    /// <summary>
    /// Runs after Update, so it catches that frame's parallax moves and clamps local x to [-1, 4]
    /// for layer0 and [-1, 1] for layer1.
    /// </summary>
    public void LateUpdate()
    {
        if (layer0 != null && layer1 != null)
        {
            Vector3 pos = layer0.transform.localPosition;
            pos.x = Mathf.Clamp(pos.x, -1f, 4f);
            layer0.transform.localPosition = pos;

            pos = layer1.transform.localPosition;
            pos.x = Mathf.Clamp(pos.x, -1f, 1f);
            layer1.transform.localPosition = pos;
        }
    }

    public void Init()
    {
    }

    public void showCityWater()
    {
    }

    public void hideCityWater()
    {
        // CancelInvoke with no arguments stops every pending invoke on this behaviour, including a
        // repeating stepShowWaters.
        if(IsInvoking()){
            CancelInvoke();
        }
        cityWater.SetActive(false);
        foreach(SpriteRenderer sr in waters)
        {
            sr.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Turns on one sprite per call and cancels all invokes once index reaches waters.Count. With
    /// three sprites, the third call shows waters[2] and then cancels.
    /// </summary>
    public void stepShowWaters()
    {
        (waters[index] as SpriteRenderer).gameObject.SetActive(true);
        index++;
        if (index >= waters.Count)
        {
            CancelInvoke();
        }
    }

    private void getAllWaters(Transform transform)
    {
        SpriteRenderer sr = transform.GetComponent<SpriteRenderer>();
        if(sr != null)
        {
            waters.Add(sr);
        }
        int child = transform.childCount;
        for (int i = 0; i < child; i++)
        {
            Transform trans = transform.GetChild(i);
            getAllWaters(trans);
        }
    }
}
