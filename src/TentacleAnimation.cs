/*
 * Swings an eight-bone tentacle chain. Start finds Bone01 to Bone08, each nested under the
 * previous one, and picks a random speed and starting phase for this instance. Update sets each
 * bone's local Z rotation from a cosine wave whose amplitude shrinks toward the tip.
 */
using UnityEngine;

public class TentacleAnimation : MonoBehaviour {
	
	public GameObject myTentacle;
	Transform bone1;
	Transform bone2;
	Transform bone3;
	Transform bone4;
	Transform bone5;
	Transform bone6;
	Transform bone7;
	Transform bone8;
	
	Transform[] bones_array;
	
	float bend;
	float bendAmp;
	float bendPhase;
	float bendSpeed;
		// Use this for initialization
	void Start ()
	{
		// Find searches only direct children, so the bones must nest in exactly this order. A
		// missing bone returns null and the next line throws.
		bone1 = myTentacle.transform.Find("Bone01");
		bone2 = bone1.transform.Find("Bone02");
		bone3 = bone2.transform.Find("Bone03");
		bone4 = bone3.transform.Find("Bone04");
		bone5 = bone4.transform.Find("Bone05");
		bone6 = bone5.transform.Find("Bone06");
		bone7 = bone6.transform.Find("Bone07");
		bone8 = bone7.transform.Find("Bone08");
		
		bones_array = new Transform[]{bone1, bone2, bone3, bone4, bone5, bone6, bone7, bone8};
		
		bendAmp = 30;
		// Speed is between 0.04 and 0.05 and the phase between 0 and π/4, so separate instances
		// start at different points of the wave.
		bendSpeed = 0.04f + Random.value*0.01f;
		bendPhase = Random.value*(Mathf.PI/4);
	}
		
	// Update is called once per frame
	void Update () 
	{
		for (int i=0; i<8; i++) 
		{
			// The phase advances once per bone. Each frame it moves 8 × bendSpeed × deltaTime, and
			// each bone sees a slightly later phase than the one before.
			bendPhase += bendSpeed * Time.deltaTime;
			// Amplitude is 30 × (16 − i) / 16: 30 degrees at Bone01, falling to 16.875 at Bone08.
			// The i × 0.5 offset makes the wave travel along the chain.
			bend = bendAmp * (16-i)/16 * Mathf.Cos(bendPhase + i*0.5f);
				
			bones_array[i].localEulerAngles = new Vector3(0, 0, bend);
		}
	}
}
