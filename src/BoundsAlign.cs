/*
 * Walks this object's descendants at Start and replaces the bounds of every child mesh with a flat
 * 5000 × 5000 box.
 */
using UnityEngine;

public class BoundsAlign : MonoBehaviour {
	

	
	// Use this for initialization
	void Start () 
	{
		parseChild(this.gameObject);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	/// <summary>
	/// Recurses before checking the mesh, so descendants are handled before their parent child. The
	/// root object passed in from Start is never changed itself.
	/// </summary>
	void parseChild(GameObject p_go)
	{
		foreach(Transform t in p_go.transform)
		{
			GameObject childGo = t.gameObject;
			parseChild(childGo);
			if(childGo.GetComponent<MeshFilter>() == null)
			{
				continue;
			}
			// MeshFilter.mesh gives this object its own mesh instance, so the new bounds do not
			// touch the shared asset.
			Mesh mesh = childGo.GetComponent<MeshFilter>().mesh;
			Bounds b = mesh.bounds;
			
			// The box is centred at the local-space point of world position (0, 0, z), using the
			// child's own depth, and has zero thickness in z.
			Vector3 localPos = t.InverseTransformPoint(0f, 0f, t.position.z);
			b.center = localPos;
			b.size = new Vector3(5000, 5000, 0);
			mesh.bounds = b;
		}
	}
}
