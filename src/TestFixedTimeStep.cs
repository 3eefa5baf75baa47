/*
 * Moves myCube on a fixed step of about 1/30 second. Update accumulates frame time and calls
 * GameUpdate when a step is due; GameUpdate advances the step counter that drives the position.
 */
using UnityEngine;

public class TestFixedTimeStep  : MonoBehaviour {
	public GameObject myCube;
	Transform myTransform;
	
	float _currentTime;
	float FixedDeltaTime = 0.03333333f;
	
	int _count;
	
	// Use this for initialization
	void Start () 
	{
		myTransform = myCube.transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		_currentTime += Time.deltaTime;
		// At most one step runs per frame. Subtracting keeps the leftover: a 0.05 s frame runs one
		// step and carries 0.0167 s.
		if(_currentTime >= FixedDeltaTime)
		{
			GameUpdate();
			_currentTime -= FixedDeltaTime;
		}
	}
	
	void GameUpdate()
	{
		_count++;
		// x and y are equal, so the cube swings along the diagonal between -100 and 100,
		// completing a cycle every 2π × 50 ≈ 314 steps.
		myTransform.position = new Vector3(100*Mathf.Cos(_count/50f), 100*Mathf.Cos(_count/50f), 0);
	}
}
