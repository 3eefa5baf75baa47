using UnityEngine;

public class debugTangents : MonoBehaviour {

	// Use this for initialization
	void Start () {
        MeshFilter mf = GetComponent<MeshFilter>();
        // Normals are recalculated before logging, so the printed values are recomputed ones, not
        // those imported.
        mf.mesh.RecalculateNormals();
        for (int i = 0; i < mf.mesh.normals.Length; i++)
        {
            Debug.Log(mf.mesh.normals[i]);
        }
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
