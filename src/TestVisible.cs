using UnityEngine;

public class TestVisible : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Logs every frame whether any camera renders this object.
		Debug.Log(gameObject.GetComponent<Renderer>().isVisible);
	}
}
