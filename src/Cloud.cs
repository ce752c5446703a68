/*
 * Plays a four-part open and close animation. Awake builds one paused flow that moves four child
 * objects to their local origin at staggered offsets of 0, 0.1, 0.15 and 0.2 s. Show plays the
 * flow forward and Hide plays it backward. A request made while the flow is running is only
 * recorded in willShow or willHide, and onCompleteHandler then replays it in the opposite
 * direction. The callback given to Show fires only when a forward run completes, and Hide clears
 * it first, so a hide issued mid-show drops that callback.
 */
using UnityEngine;
using System;

public class Cloud : MonoBehaviour
{
    public GameObject leftTopTween;
    public GameObject leftBottomTween;
    public GameObject rightTopTween;
    public GameObject rightBottomTween;
    public float time = 0.5f;
    /// <summary>
    /// True until the first Show; Hide returns early while it holds, so hiding before any show does
    /// nothing.
    /// </summary>
    private bool isInit = true;
    private bool isPlaying;
    private bool willShow;
    private bool willHide;
    private Action callBack;
    private GoTweenFlow tweenChain;
    private GoTweenConfig config;

    public void Awake()
    {
        config = new GoTweenConfig();
        // A forward run ends with every part at local zero; playing backward returns the parts to
        // the positions they started from.
        config.localPosition(Vector3.zero, false).setIterations(1);
        
        tweenChain = new GoTweenFlow(new GoTweenCollectionConfig().setIterations(1));
        tweenChain.insert(0, new GoTween(leftTopTween.transform, time, config));
        tweenChain.insert(0.1f, new GoTween(leftBottomTween.transform, time, config));
        tweenChain.insert(0.15f, new GoTween(rightTopTween.transform, time, config));
        tweenChain.insert(0.2f, new GoTween(rightBottomTween.transform, time, config));
        tweenChain.setOnCompleteHandler(onCompleteHandler);
        // Paused so nothing moves until Show or Hide picks a direction.
        tweenChain.pause();
    }

    public void Show(Action callBack)
    {
        // A pending callback means a show is still unfinished, so further Show calls are ignored
        // until the callback fires or Hide clears it.
        if (this.callBack != null)
        {
            return;
        }
        if (this.isInit)
        {
            this.isInit = false;
        }
        this.callBack = callBack;
        // While any run is in progress the request is queued rather than restarting the flow;
        // onCompleteHandler plays it forward after a backward run ends.
        if (this.isPlaying)
        {
            this.willShow = true;
        }
        else
        {
            this.willShow = false;
            this.isPlaying = true;
            this.tweenChain.playForward();
        }
    }

    public void Hide()
    {
        if (this.isInit)
        {
            return;
        }
        this.callBack = null;
        // A queued hide also cancels a queued show, so only the last request survives.
        if (this.isPlaying)
        {
            this.willShow = false;
            this.willHide = true;
        }
        else
        {
            this.willHide = false;
            this.isPlaying = true;
            this.tweenChain.playBackwards();
        }
    }

    void onCompleteHandler(AbstractGoTween tween)
    {
        this.isPlaying = false;
        // A completed backward run ends the hide; a show queued meanwhile restarts forward
        // playback from here.
        if (tween.isReversed)
        {
            this.willHide = false;
            if (this.willShow)
            {
                this.willShow = false;
                this.isPlaying = true;
                tween.playForward();
            }
        }
        else
        {
            // The callback runs before a queued hide starts, so the caller learns the show
            // finished even if it is reversed right away.
            if (this.callBack != null)
            {
                this.callBack();
                this.callBack = null;
            }
            if (this.willHide)
            {
                this.willHide = false;
                this.isPlaying = true;
                tween.playBackwards();
            }
        }
    }
}
