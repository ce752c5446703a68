/*
 * Carries a callback under a name the caller chooses; ANDROID_KEY_BACK is the only name constant
 * defined here.
 */
using System;
using SELSAVIO.MVC;

public class BackButtonNotication : Notification
{
    public const string ANDROID_KEY_BACK = "android_key_back";//监听Backbutton

    public Action action;

    public BackButtonNotication(string notiName, Action action)
        : base(notiName)
    {
        this.action = action;
    }

}
