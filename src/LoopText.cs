/*
 * Scrolls a UILabel leftward in a loop at 60 units per second. Each pass tweens the label until it
 * sits its own width plus offset left of zero, then jumps it to tail and starts the next pass.
 */
using UnityEngine;

public class LoopText : MonoBehaviour {
    public Vector3 head;
    public Vector3 tail;
    public float duration = 5;
	public float wait;
    public float offset = 5;
    public UILabel label;

    Vector3 pos;

    public void Play()
    {
        int width = label.width;
        Vector3 v = label.transform.localPosition;
        pos = new Vector3(-width - offset, v.y, v.z);
        head = new Vector3(head.x, v.y, v.z);
        tail = new Vector3(tail.x + offset, v.y, v.z);
        // For example, width 300 and offset 5 put the target at x -305, so the first pass takes
        // 305/60 ≈ 5.08 s.
        duration = (Mathf.Abs(pos.x)) / 60;

        Tween();
    }

    void Tween()
    {
        Go.to(label.transform, duration, new GoTweenConfig().localPosition(pos, false).setIterations(1)).setOnCompleteHandler((tween) =>
        {
            label.transform.localPosition = tail;
            // Later passes start from tail, so the distance is tail.x plus the target's magnitude,
            // keeping the speed at 60.
            duration = (Mathf.Abs(pos.x) + tail.x) / 60;
            Tween();
        });
    }

    public void Stop()
    {
        // The label is reset to zero before its tweens are killed.
        label.transform.localPosition = Vector3.zero;
        Go.killAllTweensWithTarget(label.transform);
    }
}
