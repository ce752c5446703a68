/*
 * Bridges to an Android Java helper library for app version strings, toasts and home screen
 * shortcuts. A singleton of the Java library is fetched once in the static initializer. Each call
 * then looks up the current Unity activity and passes it as the first argument. NativeGameVersion
 * and NativeBuildVersion cache the first non-null result in static fields, so later calls skip the
 * Java round trip.
 */
using SELSAVIO.I18N;
using UnityEngine;

public class NativeInvoke

{
	private static AndroidJavaClass obj = new AndroidJavaClass("com.elvaza.rok.AndroidNativeLib");
	/// <summary>
	/// Fetched when the class is first used, and shared by every later call.
	/// </summary>
	private static AndroidJavaObject cls_AndroidLib
	= obj.CallStatic<AndroidJavaObject>("getInstance");


	
	static public string unityPlayerClassName = "com.unity3d.player.UnityPlayer";
	static public string gameVersion;
	static public string buildVersion;

	public static string GetGameVersion()
	{
		string Str;
		// The using blocks dispose the Java references to UnityPlayer and the activity after each
		// call.
		using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass(unityPlayerClassName))
		{ 
			using (AndroidJavaObject cls_Activity 
			       = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{ 
				Str = cls_AndroidLib.Call<string>("getGameVersion",cls_Activity);
			}
		}
		return Str;
	}
	public static string GetGameVersionCode()
	{
		string Str;
		using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass(unityPlayerClassName))
		{ 
			using (AndroidJavaObject cls_Activity 
			       = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{ 
				Str = cls_AndroidLib.Call<string>("getGameVersionCode",cls_Activity);
			}
		}
		return Str;
	}	
	
	public static void showToast(string str,int duration)
	{
		using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass(unityPlayerClassName))
		{
			using (AndroidJavaObject cls_Activity 
			       = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				cls_AndroidLib.Call("showToast",cls_Activity,str,duration);
			}
		}
	}
	
	public static void addShortcut(string name,string icon)
	{
		using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass(unityPlayerClassName))
		{
			using (AndroidJavaObject cls_Activity 
			       = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				cls_AndroidLib.Call("addShortcut",cls_Activity,name,icon);
			}
		}
	}
	
	/// <summary>
	/// A null result from Java is not cached, so the lookup runs again on the next call.
	/// </summary>
	public static string NativeGameVersion()
	{
		if(gameVersion == null)
		{
			gameVersion = NativeInvoke.GetGameVersion();
		}
		return gameVersion;
	}
	
	public static string NativeBuildVersion()
	{
		if(buildVersion == null)
		{
			buildVersion = NativeInvoke.GetGameVersionCode();
		}
		return buildVersion;
	}

	public static void NativeShowToast(string str,int duration)
	{
		NativeInvoke.showToast(str,duration);
	}
	
	public static void addAndroidShortcut()
	{
		// The shortcut label is the localized app name, and the icon is the notify_icon_large
		// resource.
		NativeInvoke.addShortcut(I18n.T("common.app.name",null),"notify_icon_large");
	}
}
