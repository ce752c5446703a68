/*
 * On Start, makes sure the MeshFilter has a mesh to fill, warns about any material whose main
 * texture does not use Repeat wrapping, then calls RebuildMesh to build the geometry.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class HexTile : MonoBehaviour
{


    Mesh mesh;

    // Use this for initialization
    void Start()
    {
        MeshFilter mf = GetComponent<MeshFilter>();

        mesh = mf.mesh;
        // A freshly created mesh is named and assigned back to the filter, so RebuildMesh and the
        // renderer both use it.
        if (mesh == null)
        {
            mesh = new Mesh();
            mesh.name = "Curve Line Mesh";
            mf.mesh = mesh;
        }
        Material[] materials = GetComponent<MeshRenderer>().materials;
		for (int i = 0; i < materials.Length; ++i)
		{
			// Materials without a main texture are skipped; the check only logs and never stops
			// the rebuild.
			if (materials[i].mainTexture != null && materials[i].mainTexture.wrapMode != TextureWrapMode.Repeat)
			{
				Debug.LogWarning("Main texture of " + materials[i].name + " should have 'Repeat' wrap mode");
			}
		}

        RebuildMesh();
    }


    void RebuildMesh()
    {

    }
}
