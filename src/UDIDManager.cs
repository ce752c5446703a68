using System.Runtime.InteropServices;
using UnityEngine;

public class UDIDManager
{
#if UNITY_IPHONE
	[DllImport("__Internal")]
	private static extern string SUDID();
#endif
	
	public static string UDID()
	{

		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
#if UNITY_IPHONE
			return SUDID();
#else
	            return string.Empty;
#endif
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			return SystemInfo.deviceUniqueIdentifier;
		}
		else
		{
			return string.Empty;
		}
	}
#if UNITY_IPHONE
    [DllImport("__Internal")]
    private static extern void POP_GAME_CENTER();
#endif
    public static void PopGameCenter()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
	#if UNITY_IPHONE
            POP_GAME_CENTER();
	#endif
        }
    }
}
