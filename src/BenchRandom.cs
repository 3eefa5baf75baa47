/*
 * Times two ways of keeping UnityEngine.Random.value at or below 0.9999 over a million samples:
 * clamping with Mathf.Min and scaling by 0.9999. Each elapsed time is logged in seconds.
 */
using UnityEngine; 
using System;

public class BenchRandom : MonoBehaviour {
	
	float[] msRandom;
	float[] unityRandom;
	public System.Random RND;
	// Use this for initialization
	void Start () 
	{
		int MAX = 1000000;
		msRandom = new float[MAX];
		unityRandom = new float[MAX];
		RND = new System.Random();
		float a = Time.realtimeSinceStartup;
		int i = 0;
		for (i = 0; i < MAX; i++) {
			// Min leaves values below 0.9999 untouched and flattens the rest to exactly 0.9999.
			unityRandom[i] = Mathf.Min(UnityEngine.Random.value, 0.9999f);
		}
		Debug.Log("MAX TIME : " + (Time.realtimeSinceStartup - a));
		
		a = Time.realtimeSinceStartup;
		i = 0;
		for (i = 0; i < MAX; i++) {
			// Scaling squeezes the whole range, so 1.0 becomes 0.9999 and 0.5 becomes 0.49995.
			unityRandom[i] = UnityEngine.Random.value * 0.9999f;
		}
		Debug.Log("MUL TIME : " + (Time.realtimeSinceStartup - a));
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
