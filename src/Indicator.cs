using UnityEngine;

/// <summary>
/// The busy spinner shown over a widget while a request or a download is pending.
/// </summary>
public class Indicator : MonoBehaviour
{
	public float degreesPerSecond = 360f;

	void Update()
	{
		transform.localRotation = transform.localRotation * Quaternion.Euler(0f, 0f, -degreesPerSecond * Time.deltaTime);
	}
}
