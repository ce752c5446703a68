using System;
using UnityEngine;

/// <summary>
/// The gold counter in the chrome; a tap raises onGoldHandler (the shop opens).
/// </summary>
public class GKGold : MonoBehaviour
{
	public event Action onGoldHandler;

	public UILabel lblGold;

	public void SetGold(string gold, int diff)
	{
		lblGold.text = gold;
	}

	public void OnClick()
	{
		if (onGoldHandler != null) onGoldHandler();
	}
}
