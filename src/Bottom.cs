/*
 * Bottom bar that forwards arrow and chat clicks to subscribers of its two events, each ignored
 * when nobody subscribes, and shows or hides the bookmark group together with its btnSearch child.
 */
using UnityEngine;
using System;
using SELSAVIO;

public class Bottom : MonoBehaviour
{
	public GameObject arrowGroup;
    public GameObject arrow;
    public UILabel lblDistance;
    public GameObject chat;
	public GameObject bookmark;
    //Resource toast
    public UILabel lblCoord;
    public ToasterFactory toaster_factory;

    public BottomChatView bottemChatView;
	
    public void OnArrow()
    {
        if (OnArrowClickHandler != null)
        {
            OnArrowClickHandler();
        }
    }

    public void OnChat()
    {
        if (OnChatClckHandler != null)
        {
            OnChatClckHandler();
        }
    }
    /// <summary>
    /// 设置成城中隐藏
    /// </summary>
    /// <param name="isActive"></param>
    public void SetBookMark(bool isActive)
    {
        // Acts only when the requested state differs from the bookmark's active-in-hierarchy
        // state, so repeated calls with the same value do nothing.
        if (isActive != bookmark.activeInHierarchy)
        {
            bookmark.SetActive(isActive);
            bookmark.transform.FindChild("btnSearch").gameObject.SetActive(isActive);
        }
    }
		
	public event Action OnArrowClickHandler;
	public event Action OnChatClckHandler;
}
