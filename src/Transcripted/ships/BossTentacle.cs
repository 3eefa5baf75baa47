/*
 * Loads the tentacle prefab and sways its eight chained bones in a travelling wave every update.
 * The constructor walks the bone chain, where each bone is found under the one before it. It also
 * gives the tentacle a slightly random speed and starting phase, so tentacles do not move in step.
 */
using UnityEngine;

namespace Transcripted.ships
{
	internal class BossTentacle : BossPrefabObstacle
	{
		private Transform bone1;
		private Transform bone2;
		private Transform bone3;
		private Transform bone4;
		private Transform bone5;
		private Transform bone6;
		private Transform bone7;
		private Transform bone8;
		
		private Transform[] bones_array;
		
		private float bend;
		private float bendAmp;
		private float bendPhase;
		private float bendSpeed;
		
		public BossTentacle() : base("Prefabs/Tentacle")
		{
			main.name = "Tentacle" + count;
			bone1 = main.transform.Find("Bone01");
			// Each Find searches only the children of the previous bone. A renamed or missing bone
			// makes the next line fail on null.
			bone2 = bone1.transform.Find("Bone02");
			bone3 = bone2.transform.Find("Bone03");
			bone4 = bone3.transform.Find("Bone04");
			bone5 = bone4.transform.Find("Bone05");
			bone6 = bone5.transform.Find("Bone06");
			bone7 = bone6.transform.Find("Bone07");
			bone8 = bone7.transform.Find("Bone08");
			
			bones_array = new Transform[] { bone1, bone2, bone3, bone4, bone5, bone6, bone7, bone8 };
	
			bendAmp = 30;
			
			bendSpeed = 0.06f + Random.value * 0.01f;
			// Starting phase is between 0 and π/4. Speed is between 0.06 and 0.07.
			bendPhase = Random.value * Mathf.PI / 4;

			_HP = _maxHP = 5;
			if (UnityEngine.Debug.isDebugBuild)
				UnityEngine.Debug.Log("Tentacule  layer is Main.defaultLayer ? => " + (layer == Main.defaultLayer) + "// is on collisionLayerMask" + ((layer & Main.collisionLayerMask) > 0));
		}
		
		public override void update()
		{ 
			base.update();
			
			// bendPhase moves forward on every bone, so it gains 8 × bendSpeed × 0.03 per update.
			// Amplitude falls from 30° at bone 0 to 30 × 9/16 ≈ 16.9° at bone 7. Because the bones
			// are nested, their local angles add up along the chain.
			for (int i = 0; i < 8; i++)
			{
				bendPhase += bendSpeed * 0.03f;

				bend = bendAmp * (16 - i) / 16f * Mathf.Cos(bendPhase + (8 - i) * 0.5f);
				
				bones_array[i].localEulerAngles = new Vector3(0, 0, bend);
			}
		}
	}
}
