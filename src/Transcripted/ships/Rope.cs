/*
 * Represents a destructible rope that stretches between two level points. It is built from
 * alternating prefab segments that overlap. init works out the length and angle and places the
 * segments under a slider child. It then rotates and positions the root and queues a pop/depop
 * action pair. Damage is ignored until update sees the watched segment on camera. After that, hits
 * go through the base resolver and throw a blob at the point of impact.
 */
using System.Collections.Generic;
using UnityEngine;

using Transcripted.bullets;
using Transcripted.fxs;
using Transcripted.scripting;

namespace Transcripted.ships
{
	internal class Rope : PrefabEntity
	{
		public GameObject slider;

		private int _length;
		
		private int _startX;
		private int _startY;
		public float _angle;
		/// <summary>
		/// Segments are 512 wide and overlap their neighbour by 80, so each one adds 432 of length.
		/// </summary>
		private static int ROPE_SEG_WIDTH = 512;
		private static int ROPE_SEG_OVERLAY = 80;
		private Material ropeMaterial;
		private Renderer ropeRenderer;
		
		private bool isVisibleByCamera;
		
		public Rope() : base(null)
		{		
			main.name = "Rope_" + count;
			_HP = _maxHP = 150;
			canDepop = true;
			alwaysCollidable = true;
			alwaysHostile = false;
			baseCollideWith |= CollideType.GHOST;
			collideWith = baseCollideWith;

			// All segments hang under this child, so the rope can be moved as one piece inside the
			// rotated root.
			slider = new GameObject();
			slider.name = "slider";
			slider.transform.parent = main.transform;
			
			isVisibleByCamera = false;
		}
		
		public void init(int p_startX, int p_startY, int p_endX, int p_endY, bool p_canRepop = false)
		{
			canRepop = p_canRepop;
			
			_startX = p_startX;
			_startY = p_startY;
			// Truncated Euclidean distance. Level y points down, so the angle is negated to match
			// the flipped world y used below.
			_length = (int)Mathf.Sqrt((p_endX - p_startX) * (p_endX - p_startX) + (p_endY - p_startY) * (p_endY - p_startY));
			_angle = -Mathf.Atan2(p_endY - p_startY, p_endX - p_startX);
			
			int rope_seg_width = Rope.ROPE_SEG_WIDTH - Rope.ROPE_SEG_OVERLAY;
			// This is a ceiling division. For a length of 1000 there are 2 full segments plus a
			// remainder of 136, giving 3 segments. first_seg_length = 1000 - 1296 = -296, so the
			// segments sit at x = -376, 56 and 488.
			int rope_seg_number = _length / rope_seg_width + (_length % rope_seg_width == 0 ? 0 : 1);
			int first_seg_length = _length - rope_seg_width * rope_seg_number;
			
			GameObject rope;
			for (int i = 0; i < rope_seg_number; i++)
			{
				// Alternates between the Rope1 and Rope2 prefabs.
				rope = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Rope" + ((i % 2) + 1)) as GameObject) as GameObject;
										
				rope.transform.parent = slider.transform;
				rope.transform.localPosition = new Vector3(rope_seg_width * i + first_seg_length - Rope.ROPE_SEG_OVERLAY, 0f, 0f);
										
				if (i == 0) {
					// The first segment's shared material is the one whose _myTime is animated in
					// update. Because it is shared, every segment using that material animates.
					ropeMaterial = rope.renderer.sharedMaterial;
				}
				// The watched renderer is the segment at the lower end in level y; with equal
				// start and end y the first segment is picked.
				if ((p_startY <= p_endY && i == 0) || (p_startY > p_endY && i == rope_seg_number - 1)) {
					ropeRenderer = rope.GetComponent<Renderer>();
				}
			}			
			
			// Converts radians to degrees. Start (0,0) to end (100,100) gives -45°.
			main.transform.Rotate(0, 0, _angle * 180 / Mathf.PI);
			main.transform.localPosition = new Vector3(_startX, -_startY, 0);
			
			updateColliders();
						
			// Both actions take -80% of the length as an argument. NEVER keeps the pair cycling.
			_actionsCollection = new ActionsCollection<PrefabEntity>(new List<Action<PrefabEntity>> { new PopRope(60, -_length * 0.8f), new DepopRope(1, -_length * 0.8f, 90) }, ActionCollectionDoneType.NEVER);
		}

		public override bool resolveDamages(Damage[] damages, float p_impactX, float p_impactY, bool onShield = false)
		{
			// Hits are dropped until the rope has been seen. Nothing shown here sets the flag back
			// to false.
			if (isVisibleByCamera == false)
				return false;

			if (base.resolveDamages(damages, p_impactX, p_impactY, onShield))
			{
				FX deb = Main.ROOT.levelManager.debrisPool.create();
				
				float sc = Random.value * 5f + 1f;
				float vx = 5f - Random.value * 10f;
				float vy = 5f - Random.value * 10f;
				float x = p_impactX;
				float y = p_impactY;
				deb.init("FX_splashblob", x, y, vx, vy, sc, 1f);
				deb.color = new Color(0.5f, 0.5f, 0.5f, 1f);
				deb.rotation = Random.value * 360f;
				deb.z = Main.fxAdditiveDepth;
		
				return true;
			}
			else
				return false;
		}
		
		public override void update()
		{ 
			base.update();
			// realtimeSinceStartup ignores time scale, so the shader keeps animating while the
			// game is paused.
			ropeMaterial.SetFloat("_myTime", Time.realtimeSinceStartup * 20);
			
			// The flag flips only once, on the first frame the watched renderer is visible.
			if (isVisibleByCamera == false && ropeRenderer.isVisible == true) {
				isVisibleByCamera = true;
				Debug.Log("ROPE APPEARS !!!!!!!!");
			}
		}
	}
}
