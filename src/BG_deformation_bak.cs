/*
 * Wobbles a mesh on the CPU and moves it back and forth in depth. Start gives each vertex a random
 * amplitude and phase for x and for y, and it records the object's starting position. FixedUpdate
 * runs only while the renderer is visible. Each step, it rebuilds every vertex from the stored
 * originals with cosine offsets in x and y, then sets z to a cosine swing around the starting z.
 */
using UnityEngine;

public class BG_deformation_bak : MonoBehaviour {
    private MeshFilter meshComponent;
    private int verticesNum;
    private Vector3[] initVertices;
    private Vector2[] oscPerVertex;// osc control the amplitude of the frequency shapes
    private Vector2[] decalPerVertex;//decal control the sin/cos decal to make it unique. o ne decal parameter for each vertex

    private float initX;
    private float initY;
    private float initZ;

    private float oscXMin = 6;
    private float oscXMax = 6;
    private float oscYMin = 4;
    private float oscYMax = 6;
    private float oscSpeed = 1;
    private float decalZ = 40;
    private float speedZ = 0.5f;
    private void Start () {
        meshComponent = this.GetComponent<MeshFilter>();
        initVertices = meshComponent.mesh.vertices;
        verticesNum = initVertices.Length;
        oscPerVertex = new Vector2[verticesNum];
        decalPerVertex = new Vector2[verticesNum];

        for(int i=0; i<verticesNum; i++){
            // oscXMin equals oscXMax, so the x amplitude is always 6 divided by localScale.x. With
            // a scale of 3, it is 2.
            oscPerVertex[i] =new Vector2(Random.Range(oscXMin,oscXMax)/transform.localScale.x,
                                             Random.Range(oscYMin,oscYMax)/transform.localScale.x);

            // These values are added directly to the cosine argument, which Mathf.Cos takes in
            // radians.
            decalPerVertex[i] = new Vector2(Random.value*360,Random.value*360);
        }
        initX = transform.position.x;
        initY = transform.position.y;
        initZ = transform.position.z;


    }
	
    //fixed update
	private void FixedUpdate () {
        //early exit if not on screen
        if(!gameObject.renderer.isVisible){
            // When the object is skipped here, the mesh and position keep the values from the last
            // visible step.
            return;   
        }

        // The vertices are rebuilt from initVertices, so the offsets never build up over
        // successive steps.
        Vector3[] newVertices = new Vector3[verticesNum];
        for (int i = 0; i < verticesNum; i++)
        {
            // This uses real time, so the motion does not follow Time.timeScale. With oscSpeed 1,
            // each vertex repeats every 2π seconds.
            newVertices[i] = new Vector3(
                            initVertices[i].x + oscPerVertex[i].x * Mathf.Cos(oscSpeed * Time.realtimeSinceStartup + decalPerVertex[i].x),
                            initVertices[i].y + oscPerVertex[i].y * Mathf.Cos(oscSpeed * Time.realtimeSinceStartup + decalPerVertex[i].y),
                            initVertices[i].z
                            );
        }

        meshComponent.mesh.vertices = newVertices;
        // With decalZ 40 and speedZ 0.5, z swings between initZ-40 and initZ+40, repeating about
        // every 12.6 seconds.
        transform.position = new Vector3(    initX,
                                         initY,
                                         initZ+decalZ*Mathf.Cos(speedZ*Time.realtimeSinceStartup)
                                        );

    }
}
