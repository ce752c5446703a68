using UnityEngine;

/// <summary>
/// Base of the chrome's side button bars (LeftButtonList, RightButtonList).
/// </summary>
public class ButtonLayout : MonoBehaviour
{
}
