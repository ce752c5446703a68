using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Resizes all child particle systems by ScaleSize once, at Start.
/// </summary>
public class ScaleParticles : MonoBehaviour
{
	public float ScaleSize = 1.0f;

	List<float> initialSizes = new List<float>();

	void Awake()
	{
		// Values are stored flat: startSize, then lengthScale and velocityScale only when a
		// renderer exists.
		ParticleSystem[] systems = this.gameObject.GetComponentsInChildren<ParticleSystem>();
		foreach (var system in systems)
		{
			// we only really need startSize and startLifetime from particles,
			// but also get lengthScale and velocityScale from renderers
			initialSizes.Add(system.startSize);
			ParticleSystemRenderer renderer = system.GetComponent<ParticleSystemRenderer>();
			if (renderer)
			{
				initialSizes.Add(renderer.lengthScale);
				initialSizes.Add(renderer.velocityScale);
			}
		}
	}

	/// <summary>
	/// Reads back in the same order as Awake, so the children must not change between Awake and
	/// Start.
	/// </summary>
	void Start()
	{	
		// scale the transform (handles offset, etc.)
		this.gameObject.transform.localScale = new Vector3(ScaleSize, ScaleSize, ScaleSize);

		int i = 0;
		ParticleSystem[] systems = this.gameObject.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem system in systems)
		{
			// magnitude of a uniform scale s is s*sqrt(3), so sizes are multiplied by ScaleSize
			// itself.
			system.startSize = initialSizes[i++] * ScaleSize;

			ParticleSystemRenderer renderer = system.GetComponent<ParticleSystemRenderer>();
			if (renderer)
			{
				renderer.lengthScale = initialSizes[i++] * ScaleSize;
				renderer.velocityScale = initialSizes[i++] * ScaleSize;
			}
		}
	}
}
