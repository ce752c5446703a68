/*
 * Carries a scene state and a readonly fromUI flag, which defaults to false.
 */
using UnityEngine;

public class SwitchSceneNotication : SELSAVIO.MVC.Notification
{
    public const string SWITCH_SCENE = "SwitchSceneNotication";
    public SceneState currentState;
    public readonly bool fromUI;
	public SwitchSceneNotication(SceneState state, bool fromUI = false) : base(SWITCH_SCENE)
	{
		this.currentState = state;
		this.fromUI = fromUI;
	}
}
