/*
 * Raises tutorial clicks for a slot. PreClick raises a pre-click at most once per frame, and
 * ClickSlot raises the actual click.
 */
using UnityEngine;

public class TutorialSlotTargetMarker : TutorialHighlightTargetMarker
{
    /// <summary>
    /// This field holds the frame of the last PreClick, so further calls in the same frame raise
    /// nothing.
    /// </summary>
    int m_LastPreClickFrameCount = 0;
    
    void ClickSlot(int slotID)
    {
        RaiseTutorialClick(false);
    }

    void PreClick()
    {
        int frameCount = Time.frameCount;
        if (frameCount != m_LastPreClickFrameCount)
        {
            RaiseTutorialClick(true);
        }
        m_LastPreClickFrameCount = frameCount;
    }
}
