/*
 * Carries map coordinates, a kid value and display flags; the two constructors differ in the name
 * they use and in which fields they set.
 */
using UnityEngine;

public class SearchMapNotification:SELSAVIO.MVC.Notification
{
	public const string SEARCH_MAP = "searchMap";
	public const string MAP_COMMAND = "mapCommand";
	public const string SHOW_MAP = "showMapNotification";
	public int kid;
	public int localX;
	public int localY;
	public bool isShowMenu;
	public bool isTween;
	public readonly bool fromUI;
	/// <summary>
	/// Always uses the SEARCH_MAP name and leaves fromUI false.
	/// </summary>
	public SearchMapNotification(int localX,int localY, int kid, bool isShowMenu = true,bool isTween=false):base(SEARCH_MAP)
	{
		this.localX = localX;
		this.localY = localY;
		this.kid = kid;
		this.isShowMenu = isShowMenu;
		this.isTween = isTween;
	}

    /// <summary>
    /// Coordinates default to -1 when omitted, and kid stays 0 and isTween false.
    /// </summary>
    public SearchMapNotification(string notiName, int localX = -1, int localY = -1, bool isShowMenu = true,bool fromUI = false)
        : base(notiName)
    {
        this.localX = localX;
        this.localY = localY;
        this.isShowMenu = isShowMenu;
        this.fromUI = fromUI;
    }
}
