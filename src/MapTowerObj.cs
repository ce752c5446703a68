/*
 * Shows a tower as a single mesh in place of a monster. Adding and destroying just toggle the
 * tower renderer, removal runs the base ready-remove step and hides progress, and Move shifts the
 * tower along local z.
 */
using UnityEngine;
using WelveLia;

public class MapTowerObj : MapMonsterObj, IMapBaseObj, IMoveObj
{

	[HideInInspector]
	public MeshRenderer tower;

	protected override void initAddMonster()
	{
		base.initAddMonster();
	}

	protected override void AddMonster()
	{
		this.tower.gameObject.SetActive(true);
	}

	protected override void RemoveMoster(bool isForce)
	{
		this.ReadyRemoveMonster(isForce);
		this.hideMonsterProgress();
	}

	protected override void DestroyMonster()
	{
		this.tower.gameObject.SetActive(false);
	}

	public override void SetMonsterState(int startX, int startY, int state)
	{
	}

	/// <summary>
	/// State 1 raises z by height and state 0 lowers it, set at once; any other state leaves the
	/// tower where it is.
	/// </summary>
	public override void Move(int state, float time = 0.3f, float height = 10f)
	{
		Vector3 localPosition = this.tower.transform.localPosition;
		if (state == 1)
		{
			this.tower.transform.localPosition = new Vector3(localPosition.x, localPosition.y, localPosition.z + height);
		}
		else if (state == 0)
		{
			this.tower.transform.localPosition = new Vector3(localPosition.x, localPosition.y, localPosition.z - height);
		}
	}
}
