/*
 * On start, recentres the local bounds of every child mesh at a chosen depth and flattens them to
 * 5000 by 5000 with zero depth, logging positions on the way.
 */
using UnityEngine;

public class testAlignScript : MonoBehaviour {

	void Start () 
	{
		Transform mcTr;
		Mesh _mesh;
		GameObject g;

		foreach (MeshFilter m in GetComponentsInChildren<MeshFilter>())
		{
			g = m.gameObject;
			_mesh = m.mesh;
			mcTr = g.transform;
			Bounds bounds = _mesh.bounds;

			Vector3 center = Vector3.zero;
			if (g.transform.parent.gameObject.name == "triNormal") 
			{
				center = mcTr.InverseTransformPoint(0, 0, mcTr.position.z);
			}
			else
			{
				// Meshes under other parents keep this point's x and y but get a fixed local z:
				// 1600 for Back, 0 for Middle, -700 for any other.
				Vector3 tmpVector = mcTr.InverseTransformPoint(0, 0, -mcTr.position.z);
				if (g.name == "Back")
				{
					center = new Vector3(tmpVector.x, tmpVector.y, 1600);
				}
				else if (g.name == "Middle")
				{
					center = new Vector3(tmpVector.x, tmpVector.y, 0);
				}
				else
				{
					center = new Vector3(tmpVector.x, tmpVector.y, -700);	
				}
			}
			bounds.center = center;
			Debug.Log(g.transform.parent.gameObject.name + " // " + g.name + " trans : " + mcTr.position);
			Debug.Log(g.transform.parent.gameObject.name + " // " + g.name + " bounds : " + mcTr.TransformPoint(bounds.center));
			bounds.size = new Vector3(5000, 5000, 0);
			// Bounds is a struct copy, so it must be assigned back for the mesh to change.
			_mesh.bounds = bounds;
		}
	}
	
	void Update () {
		
	}
}
