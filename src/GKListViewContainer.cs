/*
 * Passes drags on to the inherited scroll view, but only while this object is active.
 */
using UnityEngine;

public class GKListViewContainer : UIDragScrollView
{
    void OnDrag(Vector2 delta)
    {
        if (scrollView && NGUITools.GetActive(this))
        {
            scrollView.Drag();
        }
    }
}
