using UnityEngine;

public class TestVector2MemoryAllocation : MonoBehaviour {
	Vector2 position;
	Vector2 localVector;
	// Use this for initialization
	void Start () 
	{
		localVector = new Vector2(0f, 0f);
		float t = Time.realtimeSinceStartup;
		for(int i=0;i<100000000;i++)
		{
			// Times building a hundred million Vector2 values; as structs they are not heap
			// allocated.
			position = new Vector2(i, i);
		}
		Debug.Log("TOTAL TIME : " + (Time.realtimeSinceStartup - t));
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
