/*
 * Fakes depth for one item in a horizontal cover strip by scaling and yawing it by its distance
 * from the strip's centre.
 */
using UnityEngine;
public class CoverItem : MonoBehaviour
{
	public int index;

	private Transform mTrans;

	/// <summary>
	/// The scale at Awake time, which is the base for every later scaling.
	/// </summary>
	private Vector3 scale;

	private void Awake()
	{
		this.mTrans = base.transform;
		this.scale = this.mTrans.localScale;
	}

	public virtual void UpdateData(object data)
	{
	}

	/// <summary>
	/// The distance from centre is clamped to 0 to 0.6 × cellWidth. With cellWidth 90 and downScale
	/// 0.4, an item 30 units off centre gets scale 78/90 ≈ 0.87 and yaw -19.2°. Returns that
	/// clamped distance.
	/// </summary>
	public virtual float UpdatePosition(Transform mParent, float cellWidth, float downScale, float offset)
	{
		Vector3 vector = this.mTrans.localPosition + mParent.localPosition - new Vector3(offset, 0f, 0f);
		float num = Mathf.Clamp(Mathf.Abs(vector.x), 0f, cellWidth * 0.6f);
		this.mTrans.localScale = (cellWidth - num * downScale) / cellWidth * this.scale;
		this.mTrans.localRotation = Quaternion.Euler(new Vector3(0f, (cellWidth - num * downScale - cellWidth) * 1.6f, 0f));
		return num;
	}
}
