/*
 * While enabled, loops a linear tween of this transform's scale and its material's _Color alpha
 * toward the set values, with unending iterations; disabling kills every tween on the transform.
 */
using UnityEngine;

public class MapSelectAnim : MonoBehaviour
{

	public float time = 0.3f;
	public float scale = 1.2f;
	public float alpha = 0.1f;
	public float delay = 0.2f;

	private void OnEnable()
	{
		Go.to(base.transform, this.time, new GoTweenConfig().scale(this.scale, false).materialColor(new Color(1f, 1f, 1f, this.alpha), "_Color", false).setEaseType(GoEaseType.Linear).setIterations(-1));
	}

	private void OnDisable()
	{
		Go.killAllTweensWithTarget(base.transform);
	}
}
