/*
 * Waves a mesh like a flag. Each vertex is offset from the copy taken at Start by a sine of time
 * and of the vertex's own coordinates. The first notMoveBeginVerticesCount vertices and the last
 * notMoveEndVerticesCount stay fixed, and increaseRate lets the swing grow across a grid of cols
 * columns. Update rebuilds the vertices and normals every frame unless isStop and notRun are both
 * true.
 */
using UnityEngine;

public class FlagFloat : MonoBehaviour {
    public enum FloatDirection
    {
        Horizontal = 0,
        Vertical = 1,
    }

    private Mesh mesh;
    private Vector3[] vertices;
    private Vector3[] baseHeight;
    private bool _isStop = true;
    public float scale = 2;
    public float speed = 2;
    public bool notRun = true;
    public bool useOreginal = false;
    public FloatDirection direction = FloatDirection.Horizontal;
    public int notMoveEndVerticesCount = 11;
    public int rows = 11;
    public int cols = 11;
    public int notMoveBeginVerticesCount = 0;
    public float increaseRate = 0;

    public bool isStop{
        get { return _isStop; }
        set { _isStop = value; }
    }

    protected int verticesLength { get; set; }

    public int endVertices{ get; set; }

    public int beginVertices{ get; set; }

    public virtual void Start () 
    {
        // MeshFilter.mesh gives this object its own mesh copy, so the deformation does not change
        // other users of the shared mesh.
        mesh = GetComponent<MeshFilter>().mesh;
        // Kept unchanged so each frame offsets from the rest pose instead of piling offsets on top
        // of each other.
        baseHeight = mesh.vertices;
        verticesLength = baseHeight.Length;
        vertices = new Vector3[verticesLength];
        beginVertices = notMoveBeginVerticesCount;
        // For example, 121 vertices with 11 fixed at the end means indices 110 to 120 never move.
        endVertices = verticesLength - notMoveEndVerticesCount;
    }

    public void Update(){

        if(isStop && notRun){
            return;
        }

        float indexRate = 1;
        for (int i = 0; i < verticesLength; i++){
            var vertex = baseHeight[i];

            if (i >= beginVertices && i < endVertices){
                if(useOreginal){
                    if(direction == FloatDirection.Horizontal){
                        // With cols 11 and increaseRate 0.1, vertex 25 is in column 3, so its
                        // swing is scale times 1.3.
                        indexRate =  1 + i % cols * increaseRate;
                        vertex.x += Mathf.Sin(Time.time * speed + (baseHeight[i].x) + (baseHeight[i].y) + (baseHeight[i].z)) * scale * indexRate;
                    }else{
                        // Vertical mode uses the row, i / cols, instead: vertex 25 is in row 2 and
                        // swings by scale times 1.2.
                        indexRate =  1 + i / cols * increaseRate;
                        vertex.x += Mathf.Sin(Time.time * speed + (baseHeight[i].y) + (baseHeight[i].y) + (baseHeight[i].z)) * scale * indexRate;
                    }
                }else
                {
                    if(direction == FloatDirection.Horizontal){
                        indexRate =  1 + i % cols * increaseRate;
                        // Default mode moves vertices along z, while useOreginal moves them along
                        // x.
                        vertex.z += Mathf.Sin(Time.time * speed + (baseHeight[i].x) + (baseHeight[i].z)) * scale * indexRate;
                    }else{
                        indexRate =  1 + i / cols * increaseRate;
                        vertex.z += Mathf.Sin(Time.time * speed + (baseHeight[i].y) + (baseHeight[i].z)) * scale * indexRate;
                    }
                }
            }

            vertices[i] = vertex;
        }

        mesh.vertices = vertices;
        mesh.RecalculateNormals();
    }
}
