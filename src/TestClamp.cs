using UnityEngine;

public class TestClamp : MonoBehaviour {
    public Vector2 test;

	// Use this for initialization
	void Start () {
        test = new Vector2(1000, 1000);
        // ClampMagnitude keeps the direction: (1000,1000) becomes about (353.6,353.6), length 500.
        test = Vector2.ClampMagnitude(test, 500);
        
	}



	// Update is called once per frame
	void Update () {
	
	}
}
