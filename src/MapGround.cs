/*
 * Sets this mesh's own material instance to a render queue 100 below the shared material's, so the
 * ground draws earlier.
 */
using UnityEngine;

public class MapGround : MonoBehaviour
{
    public MeshRenderer meshRenderer;
    public void Init(MapLayout layout)
    {
        meshRenderer.material.renderQueue = meshRenderer.sharedMaterial.renderQueue - 100;
    }
}
