/*
 * Gives each mesh vertex random motion parameters once at startup and records the object's
 * starting position. For every vertex, a Vector4 holds an x amplitude, an x phase, a y amplitude
 * and a y phase, and the whole array is written into the mesh's tangent channel.
 */
using UnityEngine;

public class BG_deformation : MonoBehaviour {
    private MeshFilter meshComponent;
    private int verticesNum;
    private Vector3[] initVertices;
    private Vector2[] oscPerVertex;// osc control the amplitude of the frequency shapes
    private Vector2[] decalPerVertex;//decal control the sin/cos decal to make it unique. o ne decal parameter for each vertex

    private float initX;
    private float initY;
    private float initZ;

    private float oscXMin = 4;
    private float oscXMax = 6;
    private float oscYMin = 2;
    private float oscYMax = 3;
    private float oscSpeed = 1;
    private float decalZ = 20;
    private float speedZ = 0.5f;
    private void Start () {
        meshComponent = this.GetComponent<MeshFilter>();
        initVertices = meshComponent.mesh.vertices;
        verticesNum = initVertices.Length;

        Vector4[] infos = new Vector4[verticesNum];

        for(int i=0; i<verticesNum; i++){
            // Amplitudes are divided by localScale.x, so with a scale of 2 the x amplitude falls
            // between 2 and 3 and the y amplitude between 1 and 1.5. Phases run from 0 to 2π.
            infos[i] = new Vector4(Random.Range(oscXMin, oscXMax) / transform.localScale.x, Random.value * 2 * Mathf.PI,
                                Random.Range(oscYMin, oscYMax) / transform.localScale.x, Random.value * 2 * Mathf.PI);
        }
        // The array has one entry per vertex, which matches the length that Unity requires for
        // tangents.
        meshComponent.mesh.tangents = infos;



        initX = transform.position.x;
        initY = transform.position.y;
        initZ = transform.position.z;
    }
}
