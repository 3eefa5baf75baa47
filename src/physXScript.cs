/*
 * Benchmarks Unity raycasting. Start builds a grid of kinematic cubes. Update drifts them
 * vertically and, on a left click, times rayNum RaycastAll calls cast from the cursor along +Z.
 * OnGUI shows that time and a sampled FPS.
 */
using System;
using UnityEngine;

public class physXScript : MonoBehaviour
{
	public int numGO = 10000;
	public int rayNum = 10000;

	public int numChild;

	private GameObject[] gos;
	private Vector3 direction;

	private float raycastDuration;
	private float FPS;

	private void Start()
	{
		gos = new GameObject[numGO];

		for (int i = 0; i < numGO; i++)
		{
			GameObject sp = GameObject.CreatePrimitive(PrimitiveType.Cube);
			gos[i] = sp;
			Rigidbody rigid = sp.AddComponent<Rigidbody>();
			rigid.useGravity = false;
			rigid.isKinematic = true;
			// Spacing is screen width / 50 pixels, with 50 cubes per row; e.g. a width of 1000
			// gives 20 px, so cube 51 sits at screen (20, 20), 50 units deep.
			int rad = Screen.width/50;
			int x = (Screen.width/50);
			sp.transform.position = Camera.main.ScreenToWorldPoint( new Vector3(i%50*rad, (i/50)*x, 50));
		}
		direction = new Vector3(0,0,1);
	}

	private void Update()
	{
		// FPS is refreshed only on every 11th frame, from that single frame's delta time.
		if (Time.frameCount % 11 == 0) 
		{
			FPS = 1.0f / Time.deltaTime;
		}

		int i;

		float translateAmount = Mathf.Cos(Time.realtimeSinceStartup / 10.0f) / 100.0f;
		for (i = 0; i < numGO; i++)
		{
			gos[i].transform.Translate(0, translateAmount, 0);
		}

		if (Input.GetMouseButtonDown(0))
		{
			RaycastHit[] hits = null;

			Vector3 v1 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
			Vector3 origin = Camera.main.ScreenToWorldPoint(v1);

			float rayTime = Time.realtimeSinceStartup;

			// Every pass repeats the identical cast and overwrites hits, so only the final pass's
			// result is checked below.
			for (i = 0; i < rayNum; i++)
			{
				hits = Physics.RaycastAll(origin, direction);
			}
			raycastDuration = Time.realtimeSinceStartup - rayTime;
			
			if (hits.Length > 0)
			{
				Debug.Log("hit");
			}
		}
	}

	private void OnGUI()
	{
		if (Event.current.type.Equals(EventType.Repaint))
		{
			GUI.Label(new Rect(10,10,500,30),"processed in : " + raycastDuration + " seconds");
			GUI.Label(new Rect(530,10,150,30),"FPS : " + FPS);	
		}
	}
}
