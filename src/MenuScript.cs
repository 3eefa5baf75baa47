/*
 * Holds inspector references to a menu overlay object and a mesh filter.
 */
using UnityEngine;

public class MenuScript : MonoBehaviour {


    public GameObject menuOverlay;
    public MeshFilter graphics;

	
    // Use this for initialization
    void Start()
    {

    }


    private void setOverlay()
    {
        
    }
}
