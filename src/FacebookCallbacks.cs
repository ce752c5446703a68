/*
 * Initializes the Facebook SDK on first load and reports an app activation. The activation is sent
 * at once if the SDK is already initialized, or from the init callback once initialization
 * succeeds.
 */
using UnityEngine;
using Facebook.Unity;

public class FacebookCallbacks : MonoBehaviour
{
    public void Awake()
    {
        if (!FB.IsInitialized)
        {
            // OnHideUnity is passed as the hide handler but does nothing.
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            FB.ActivateApp();
        }
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
    }
}
