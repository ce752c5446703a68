/*
 * Registers the device for push messages and hands the returned registration id to the SNS proxy.
 * Awake attaches the AWS Unity initializer to this object, and Start schedules RigisterGCM about
 * half a second later. GCMRegIdCheck stores the id it receives and then polls until startup has
 * moved past player verification, creates the platform endpoint once, and stops polling.
 */
using UnityEngine;
using Amazon;

public class AmazonSNSManager : MonoBehaviour
{
    private const string kAWSProjectNumber = "YOUR_GCM_SENDER_ID";

    private int count = 0;
    private string deviceToken;

    private string regId = null;

    public void Awake()
    {
        Amazon.UnityInitializer.AttachToGameObject(this.gameObject);
    }
    public void Start()
    {
        Invoke("RigisterGCM", 0.52f);
    }

    private void RigisterGCM()
    {
        if(kAWSProjectNumber == null || kAWSProjectNumber.Length == 0)
        {
            Debug.Log("$$$---sender id is null");
            return;
        }
        AWSSDK.Examples.GCM.Register(new string[] { kAWSProjectNumber });
    }

    protected void GCMRegIdCheck(string regId)
    {
        Debug.Log("regId = " + regId);
        this.regId = regId;
        // Polling begins after 1 s and repeats every 0.654 s until
        // UpdateCreatePlatformEndpointAsync reaches its endpoint call and cancels itself.
        InvokeRepeating("UpdateCreatePlatformEndpointAsync", 1.0f, 0.654f);
    }

    protected void UpdateCreatePlatformEndpointAsync()
    {
        if(StartUpProxy.Instance == null)
            return;
        
        // Steps up to and including VERIFY_PLAYER keep the poll waiting.
        if(StartUpProxy.Instance.LoadingStep <= LoadingStep.VERIFY_PLAYER)
            return;

        if(string.IsNullOrEmpty(regId))
        {
            return;
        }
        
		string message = string.Format("$$$---Your registration Id is = {0}", regId);
        AmazonSNSProxy.Instance.CreatePlatformEndpointAsync(regId, message);
        // Cancelling right after the call means each GCMRegIdCheck call leads to one endpoint
        // request.
        CancelInvoke("UpdateCreatePlatformEndpointAsync");
    }

    private void UnregisterDevice()
    {
        AmazonSNSProxy.Instance.UnregisterDevice();
    }
}
