/*
 * Starts the movie texture on this object's material looping as soon as the object starts.
 */
using UnityEngine;

public class TestVideo : MonoBehaviour {
	private MovieTexture mt;
	
	void Start()
	{
		// as yields null when the main texture is not a MovieTexture, and the next line then
		// throws.
		mt = renderer.material.mainTexture as MovieTexture;
		
		mt.loop = true;
		mt.Play();
	}
	
	void FixedUpdate () {
	}
}
