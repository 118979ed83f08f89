/*
 * Builds a vertical ribbon mesh of nodeCount nodes, two vertices per node, and sways it sideways
 * each frame to draw a pouring stream. CreateMesh sets the node centres, UVs and triangles.
 * UpdateWater computes a sideways offset per node from a sine wave plus random jitter, and
 * UpdateMesh shifts both vertices of each node by that offset. SetLength rebuilds the mesh with
 * nodes running downward, and the wave phase reads the same centres.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class LineFillRenderer : MonoBehaviour {
    public float amplitude = 1f;
    public float waveWidth = 1f;
    public float perlinHeight = 1f;

    [SerializeField]
	int nodeCount = 10;
    [SerializeField]
    float ySpacing = 0.1f;

    [SerializeField]
    float pourWidth = 0.1f;

    Vector3[] centers;
    float[] wave;

    MeshFilter meshFilter;
    Mesh mesh;

    float timeElapsed;

    void Start() {
        meshFilter = GetComponent<MeshFilter>();

		// Both arrays are sized once here. Every loop indexes them by nodeCount, so nodeCount must
		// not change after Start.
		centers = new Vector3[nodeCount];
		wave = new float[nodeCount];

		CreateMesh(nodeCount, ySpacing);
	}

	void CreateMesh(int nodes, float nodeSpacing) {
		// Rebuilds reuse the one mesh, so SetLength overwrites it in place.
		if (mesh == null) {
			mesh = new Mesh();
		}
        meshFilter.mesh = mesh;

		// Node i sits i * nodeSpacing up the local y axis; 10 nodes and spacing 0.1 span 0.9
		// units.
		for (int i = 0; i < nodes; i++) {
            centers[i] = new Vector3(0, i * nodeSpacing, 0);
        }

        // n nodes form n - 1 quads, and each quad is two triangles with six indices.
        int quads = nodes - 1;

        var verticies = new Vector3[nodes * 2];
		var normals = new Vector3[nodes * 2];
        var uvs = new Vector2[nodes * 2];

        var trianges = new int[quads * 6];

        var size = 1f / nodes;
        for (var i = 0; i < quads; i++) {

            // Subtracting a negated half width puts even vertices pourWidth/2 right of the centre
            // and odd ones left: a width of 0.1 gives x 0.05 and -0.05.
            verticies[i * 2     ] = centers[i    ] - new Vector3(-pourWidth * 0.5f, 0, 0);
            verticies[i * 2 +  1] = centers[i    ] - new Vector3(pourWidth  * 0.5f, 0, 0);
            // Each quad's top pair is the next quad's bottom pair, so shared vertices are written
            // twice with the same values and every node is filled.
            verticies[i * 2 +  2] = centers[i + 1] - new Vector3(-pourWidth * 0.5f, 0, 0);
            verticies[i * 2 +  3] = centers[i + 1] - new Vector3(pourWidth  * 0.5f, 0, 0);

            // V starts at 1 and drops by 1/nodes per node, so with 10 nodes the last node sits at
            // v 0.1, not 0.
            uvs[i * 2     ] = new Vector2(0, 1 - (i * size));
            uvs[i * 2  + 1] = new Vector2(1, 1 - (i * size));
            uvs[i * 2  + 2] = new Vector2(0, 1 - ((i + 1) * size));
            uvs[i * 2  + 3] = new Vector2(1, 1 - ((i + 1) * size));

            normals[i * 2     ] = -Vector3.forward;
            normals[i * 2  + 1] = -Vector3.forward;
            normals[i * 2  + 2] = -Vector3.forward;
            normals[i * 2  + 3] = -Vector3.forward;

            // Each quad is split along the diagonal between vertices i*2+2 and i*2+1.
            trianges[i * 6     ] = i * 2;
            trianges[i * 6 + 1 ] = i * 2 + 2;
            trianges[i * 6 + 2 ] = i * 2 + 1;
            trianges[i * 6 + 3 ] = i * 2 + 2;
            trianges[i * 6 + 4 ] = i * 2 + 3;
            trianges[i * 6 + 5 ] = i * 2 + 1;
        }

        mesh.vertices = verticies;
        mesh.triangles = trianges;
        mesh.uv = uvs;
		mesh.normals = normals;
	}

    public void SetLength(float length) {
        // Negative spacing stacks nodes downward: length 2 with 10 nodes gives spacing -0.2, which
        // puts the last node at y -1.8.
        CreateMesh(nodeCount, -(length / nodeCount));
    }

	void Update () {
        timeElapsed += Time.deltaTime;

        UpdateWater();

        UpdateMesh();
	}

	void UpdateWater () {
		//simulate the sin wave
		var nodeSize = 1f / nodeCount;
		for (int i = 0; i < nodeCount; ++i) {
            //this perlin noise is the way the water changes direction, just a little bit
            var perlinFactor = Mathf.PerlinNoise(0, i) * perlinHeight;
            //this gives it a small smooth wave
            wave[i] = nodeSize * i * amplitude * Mathf.Sin((timeElapsed + centers[i].y) * waveWidth) + Random.Range(-perlinFactor, perlinFactor);
        }
	}

	void UpdateMesh () {
        // x is rebuilt from the stored centres every frame, so offsets never accumulate.
        var vertices = mesh.vertices;

        for (int i = 0, edges = nodeCount - 1; i < edges; i++) {
            //update for quad left
            var quadLeft = wave[i    ];
            var quadRight = wave[i + 1];

            // A positive offset moves both vertices of a node left by the same amount, which keeps
            // the stream width fixed.
            vertices[i * 2    ] = centers[i    ] - new Vector3(-pourWidth * 0.5f + quadLeft, 0, 0);
            vertices[i * 2 + 1] = centers[i    ] - new Vector3( pourWidth * 0.5f + quadLeft, 0, 0);
            vertices[i * 2 + 2] = centers[i + 1] - new Vector3(-pourWidth * 0.5f + quadRight, 0, 0);
            vertices[i * 2 + 3] = centers[i + 1] - new Vector3( pourWidth * 0.5f + quadRight, 0, 0);
        }

        mesh.vertices = vertices;
	}
}
