using System.Collections.Generic;
using UnityEngine;

namespace Transcripted
{
	/// <summary>
	/// The level backdrop: a decor prefab on the background layer, seen by its own perspective
	/// camera ("DecorCam") drawn beneath the main camera. The decor's BackgroundConf fills the
	/// colour and material lists on its Awake and sets isLoaded.
	/// </summary>
	public class Background
	{
		/// <summary>
		/// Distance from the decor camera to the decor's reference plane (z 0), which scrolls with
		/// the level; nearer or farther parts of the decor scroll faster or slower.
		/// </summary>
		private const float CAM_DISTANCE = 1000f;

		public GameObject cam;
		public GameObject decor;

		public List<Material> bgMaterials = new List<Material>();
		public List<Color> bgBaseColors = new List<Color>();
		public List<Color> bgGhostColors = new List<Color>();
		public Color bgCamColor = Color.black;
		public Color bgCamColorGhost = Color.black;
		public Color bgBorderColor = Color.black;

		public Texture lightMap;
		public bool isLoaded = false;

		/// <summary>
		/// Set by Main on the decor shown behind the menus; a level's setPrefab clears it.
		/// </summary>
		public bool isBGMenu = false;

		private bool _isCamColorSet = false;

		public Background()
		{
			cam = new GameObject("DecorCam");
			Camera camera = cam.AddComponent<Camera>();
			camera.orthographic = false;
			camera.cullingMask = 1 << Main.bgLayer;
			// below the main camera (depth -2), which only clears depth over it
			camera.depth = -3f;
			camera.farClipPlane = CAM_DISTANCE * 3f;
			camera.backgroundColor = bgCamColor;
			cam.transform.position = new Vector3(0f, 0f, -CAM_DISTANCE);
		}

		/// <summary>
		/// Replaces the decor with an instance of the prefab Prefabs/p_name; its lists are emptied
		/// for the new decor's BackgroundConf, and the camera goes back to its start.
		/// </summary>
		public void setPrefab(string p_name)
		{
			if (decor != null)
			{
				Object.Destroy(decor);
				decor = null;
			}
			bgMaterials.Clear();
			bgBaseColors.Clear();
			bgGhostColors.Clear();
			isLoaded = false;
			isBGMenu = false;
			_isCamColorSet = false;
			cam.transform.position = new Vector3(0f, 0f, -CAM_DISTANCE);

			GameObject prefab = Resources.Load("Prefabs/" + p_name) as GameObject;
			if (prefab == null)
			{
				Debug.LogError("Background : can't find decor prefab " + p_name);
				return;
			}
			decor = Object.Instantiate(prefab) as GameObject;
			decor.name = p_name;
			setLayer(decor.transform);
		}

		private void setLayer(Transform p_transform)
		{
			p_transform.gameObject.layer = Main.bgLayer;
			foreach (Transform child in p_transform)
			{
				setLayer(child);
			}
		}

		/// <summary>
		/// Once the decor has loaded, its camera takes the decor's colour; the rim light then fades
		/// it between bgCamColor and bgCamColorGhost.
		/// </summary>
		public void update()
		{
			if (isLoaded && !_isCamColorSet)
			{
				cam.camera.backgroundColor = bgCamColor;
				_isCamColorSet = true;
			}
		}

		/// <summary>
		/// The main view moved by p_dx, p_dy world units, p_scaleRatio world units a screen pixel:
		/// the decor camera moves so that its reference plane shifts by as many screen pixels.
		/// </summary>
		public void updateCamera(float p_dx, float p_dy, float p_scaleRatio)
		{
			Camera camera = cam.camera;
			Vector3 from = camera.ScreenToWorldPoint(new Vector3(0f, 0f, CAM_DISTANCE));
			Vector3 to = camera.ScreenToWorldPoint(new Vector3(p_dx / p_scaleRatio, p_dy / p_scaleRatio, CAM_DISTANCE));
			cam.transform.position += to - from;
		}
	}
}
