/*
 * Carries only a caller-chosen name, with constants for entering and leaving the world.
 */
using UnityEngine;
using SELSAVIO.MVC;


public class WorldNotication : SELSAVIO.MVC.Notification
{
    public const string ENTER_WORLD = "enterworldNotification";
	public const string EXIT_WORLD = "exitworldnotification";
    public WorldNotication(string notiName) : base(notiName) { }
}
