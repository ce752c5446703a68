/*
 * Holds a circle menu's labels and buttons, and in Awake gathers the info, upgrade and two action
 * entries into parallel lists in matching order. btnBookmark is not in the buttons list.
 */
using System.Collections.Generic;
using UnityEngine;
public class CircleBody : MonoBehaviour
{
	public UILabel lblInfo;

	public UILabel lblUpgrade;

	public UILabel lblAction;

	public UILabel lblAction1;

	public UIButton btnInfo;

	public UIButton btnUpgrade;

	public UIButton btnAction;

	public UIButton btnAction1;

	public UIButton btnBookmark;

	public List<UILabel> lables;

	public List<UIButton> buttons;

	public void Awake()
	{
		this.lables = new List<UILabel>
		{
			this.lblInfo,
			this.lblUpgrade,
			this.lblAction,
			this.lblAction1
		};
		this.buttons = new List<UIButton>
		{
			this.btnInfo,
			this.btnUpgrade,
			this.btnAction,
			this.btnAction1
		};
	}
}
