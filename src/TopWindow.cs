/*
 * QuickWindow variant with id top_window and its own static instance that plays only the right
 * tween. Because init is overridden, QuickWindow.instance is not set and the left tween is neither
 * disabled nor played.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using WelveLia;

[Register(typeof(TopWindowMediator))]
[RequireComponent(typeof(__RegisterMediator))]
/// <summary>
/// 小窗口,无关闭按钮
/// </summary>
public class TopWindow : QuickWindow 
{
    [HideInInspector]
    public static new TopWindow instance;

    public override void Awake()
    {
        base.Awake();
    }

    protected override void init()
    {
        instance = this;

        rightTween.enabled = false;
        this.id = "top_window";
    }

    protected override void showTween(bool forward)
    {
        rightTween.Play(forward);
    }
}
