/*
 * Hides its GameObject two seconds after each time it is enabled.
 */
using UnityEngine;

public class SmallFteVipAnimation : MonoBehaviour
{
    public SmallFteVipAnimation(){}

    public void OnEnable()
    {
        Invoke("onStarBombFinished", 2f);
    }

    public void onStarBombFinished()
    {
        gameObject.SetActive(false);
    }
}
