/*
 * Loops a pulse effect. isFlash fades the alpha of all child mesh materials between 0.5 and 1, and
 * isScale grows the X and Z scale from 0.1 to 1. Both share lerpTime, which rises by frame time
 * and wraps to 0 after about a second.
 */
using UnityEngine;

public class MerchantEffect : MonoBehaviour {
    public bool isFlash = false;
    public bool isScale = false;
    public void Awake()
    {
        if (isFlash)
        {
            // Renderers are gathered only here, so isFlash must be set before Awake.
            meshRenderers = GetComponentsInChildren<MeshRenderer>();
        }
    }

    MeshRenderer[] meshRenderers;
        float lerpTime = 0;
        // Update is called once per frame
    public void Update () {
        if (isFlash)
        {
            Color c = meshRenderers[0].material.color;
            // PingPong with length 0.5 rises to 0.5 at lerpTime 0.5 and then falls back, so alpha
            // goes 0.5, 1, 0.5 in each cycle.
            c.a = 0.5f + Mathf.PingPong(lerpTime, 0.5f);
            foreach (var item in meshRenderers)
            {
                item.material.color = c;
            }
        }
        if (isScale)
        {
            Vector3 s = transform.localScale;
            float v = s.x;
            v = Mathf.Lerp(0.1f, 1f, lerpTime);
            if (lerpTime == 0)
            {
                v = 0.1f;
            }
            s.x = v;
            s.z = v;
            transform.localScale = s;

        }
        if (isFlash || isScale)
        {
            lerpTime = Mathf.Clamp01(lerpTime + Time.deltaTime);
            if(lerpTime == 1)
            {
                lerpTime = 0;
            }
        }
    }
}
