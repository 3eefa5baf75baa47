/*
 * Draws a long textured strip that fades in while shown and scrolls its texture on every update
 * call. The constructor builds a quad mesh on a new GameObject and leaves it hidden. attachTo
 * parents it at the parent's origin, update drives the fade and scroll, and destroy frees the mesh
 * and the object.
 */
using UnityEngine;

namespace Transcripted.gui{
	public class AimingBeam
	{
		public GameObject go;

		private Renderer _renderer;
		private Material _mat;
		private Mesh _mesh;

		private int _uRepeat = 150;
		private float offset;

		private bool _isVisible;
			/// <summary>
			/// Hiding also sets alpha to 0, so each time the beam is shown again, update fades it
			/// in from transparent.
			/// </summary>
			public bool isVisible { get { return _isVisible; } set { _isVisible = value; go.active = value; if(!value){alpha = 0;}} }
		
		private float _alpha;
			public float alpha { get { return _alpha; } set { _alpha = value; if(_mat != null){_mat.SetColor("_Color", new Color(1, 1, 1, _alpha));} } }
			
			
		public AimingBeam(string p_defaultMatName = "AimingBeam_Mat")
		{
			go = new GameObject("aimingBeam");
			_renderer = go.AddComponent<MeshRenderer>();
			_mesh = go.AddComponent<MeshFilter>().mesh;
			
			go.renderer.material = Resources.Load("Materials/"+p_defaultMatName) as Material;
			_mat = go.renderer.material;
			
			// The quad spans x from 0 to 2400 (16 × 150) and y from -8 to 8. U runs to 150, so the
			// texture repeats 150 times along the length.
			Vector3[] verticesArr = new Vector3[]{new Vector3(0f, -8f, 0f), new Vector3((16 * _uRepeat), -8f, 0f), new Vector3(0f, 8f, 0f), new Vector3((16 * _uRepeat), 8f, 0f)};
			Vector2[] uvs = new Vector2[]{new Vector2(0f, 1f), new Vector2(_uRepeat, 1f), new Vector2(0f, 0f), new Vector2(_uRepeat, 0f)};
			Vector3[] normalsArr = new Vector3[]{new Vector3(0f, 0f, -1f), new Vector3(0f, 0f, -1f), new Vector3(0f, 0f, -1f), new Vector3(0f, 0f, -1f)};
			int[] trianglesArr = new int[]{2, 1, 0, 3, 1, 2};
			
			_mesh.vertices = verticesArr;
			_mesh.uv = uvs;
			_mesh.normals = normalsArr;
			_mesh.triangles = trianglesArr;
			
			isVisible = false;

		}
		
		public void update()
		{
			if(go.active)
			{
				if(alpha < 1)
				{
					// Starting from 0, alpha reaches about 1 after 20 calls.
					alpha += 0.05f;
				}
			}
			
			_mat.SetTextureOffset("_MainTex", new Vector2(offset, 0f));
			offset -= 0.1f;
		}
		
		public void init()
		{
			
		}
		
		public void attachTo(GameObject p_parent)
		{
			go.transform.parent = p_parent.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localEulerAngles = Vector3.zero;
		}
		
		public void clear()
		{
			
		}
		
		public void destroy()
		{
			GameObject.Destroy(_mesh);
			GameObject.Destroy(go);
		}
	}

}
