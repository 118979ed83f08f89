/*
 * Ripples the mesh along local z each frame with a sine of time plus each vertex's original x.
 * Offsets always start from the vertices captured in Start, so motion never builds up, and bounds
 * are recalculated so culling follows the moved vertices.
 */
using UnityEngine;

public class MeshWaver : MonoBehaviour {
    public float waveHeight = 1f;
    public float waveWidth = 1f;

    Vector3[] startVertices;
    Mesh mesh;

    float time = 0; 

    void Start() {
        mesh = GetComponent<MeshFilter>().mesh;
        startVertices = mesh.vertices;
    }

    void Update() {
        time += Time.deltaTime;
        
        var vertices = mesh.vertices;
        for (var i = 0; i < vertices.Length; i++) {
            var v =  startVertices[i];
            vertices[i] = v + new Vector3(0, 0, waveHeight * Mathf.Sin ((time + v.x) * waveWidth));
        }
        mesh.vertices = vertices;
        mesh.RecalculateBounds();
    }
}
