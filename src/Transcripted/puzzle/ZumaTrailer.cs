/*
 * Moves a trail-rendered prefab instance along a Rail's path, advancing baseSpeed positions per
 * update call and wrapping at the path's end.
 */
using UnityEngine;

namespace Transcripted.puzzle
{
	public class ZumaTrailer {

		public static int count = 0;
		public GameObject go;
		public TrailRenderer trailRenderer;
		public Rail parentRail;
		public int pathPos;
		public int baseSpeed = 5;

		public ZumaTrailer(int p_pathPos, Rail p_parentRail)
		{
			this.parentRail = p_parentRail;
			this.pathPos = p_pathPos;
			
			this.go = Object.Instantiate (Resources.Load("Prefabs/ZumaTrailerPrefab") as GameObject) as GameObject;
			this.trailRenderer = go.GetComponent<TrailRenderer> ();
			this.go.transform.position = new Vector3 (go.transform.position.x, go.transform.position.y, Main.dnaDepth - 0.01f);
			trailRenderer.time = 0.5f;
			trailRenderer.startWidth = 1f;
			trailRenderer.endWidth = 0.1f;

			this.go.name = "ZumaTrailer"+(++count);
		}

		public void update()
		{
			int new_pathPos = (this.pathPos + this.baseSpeed) % this.parentRail.path_length;
			this.go.transform.position = new Vector3 (parentRail.getPosX(new_pathPos), - parentRail.getPosY(new_pathPos), go.transform.position.z);
			// The trail is hidden once the position comes within ecartBille of path_length. With
			// path_length 100, ecartBille 10 and baseSpeed 5, pathPos 85 moves to 90 and hides it;
			// 95 wraps to 0 and shows it again.
			trailRenderer.enabled = new_pathPos + parentRail.ecartBille < parentRail.path_length;

			this.pathPos = new_pathPos;
		}

	}
}
