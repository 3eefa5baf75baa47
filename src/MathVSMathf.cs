using System;
using UnityEngine;

public class MathVSMathf : MonoBehaviour {
	
	float[] val;
	// Use this for initialization
	void Start () 
	{
		// Fills a local array of a hundred million floats; the field of the same name is not used.
		float[] val = new float[100000000];
		float t = Time.realtimeSinceStartup;
		for(int i=0;i<100000000;i++)
		{
			val[i] = (float)Math.Atan2(i, i);
		}
		Debug.Log("Math TIME : " + (Time.realtimeSinceStartup - t));
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
