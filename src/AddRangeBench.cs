/*
 * Compares two ways of appending one list to another. Start fills three lists with 0 to 999, then
 * times a foreach loop of Add calls against a single AddRange and logs each elapsed time in
 * seconds.
 */
using System.Collections.Generic; 
using UnityEngine;
 
public class AddRangeBench : MonoBehaviour {
	
	List<int> ListSrc;
	List<int> ListForeach;
	List<int> ListAddRange;
		// Use this for initialization
	void Start () 
	{
		ListSrc = new List<int>();
		ListForeach = new List<int>();
		ListAddRange = new List<int>();
		
		// Both target lists start with the same 1000 items, so each timed append grows a list from
		// 1000 to 2000 items.
		for(int i=0;i<1000; i++)
		{
			ListSrc.Add(i);
			ListForeach.Add(i);
			ListAddRange.Add(i);
		}
		
		// realtimeSinceStartup keeps advancing inside a single frame, unlike per-frame time, so it
		// can time work done within Start.
		float t = Time.realtimeSinceStartup;
		int a;
		foreach(int val in ListSrc)
		{
			a = val;
			ListForeach.Add(a);
		}
		Debug.Log("ListForeach : " + (Time.realtimeSinceStartup - t));
		t = Time.realtimeSinceStartup;
		ListAddRange.AddRange(ListSrc);
		Debug.Log("ListAddRange : " + (Time.realtimeSinceStartup - t));
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
}
