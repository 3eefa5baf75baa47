/*
 * Builds the decorative frame of a round level: a ring of textured border strips, a black backing
 * ring that reaches outward from them, and a ring of gradient quads, all centred on the level
 * centre. The constructor packs seven border textures into one atlas and derives the angles from
 * the border count and overlap. It then calls buildMeshes, which makes one GameObject per quad or
 * strip by repeatedly rotating start points around the origin. update feeds the time to the border
 * shader and tints the gradient meshes once, and clear destroys the atlas and the objects. The
 * materials are static, so every instance shares them and overwrites their texture and colour.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Transcripted.levels;
using Transcripted.decor;

namespace Transcripted.decor
{
	internal class RoundBlackFrame
	{
		/// <summary>
		/// Shared by every instance and created from the loaded shader when the class is first
		/// used, so clear leaves it alive.
		/// </summary>
		static private Material _borderMaterial = new Material(Resources.Load("Shaders/blackDecor") as Shader);
		// saving as mesh for sacing cpu and gpu resource
		private GameObject[] _borders;
		private GameObject[] _backBorders;
		private GameObject[] _gradientBorders;
		/// <summary>
		/// Mesh instances of the gradient quads, kept so update can recolour them without looking
		/// up their filters again.
		/// </summary>
		private List<Mesh> _gradientMeshes;
		private LevelRound _level;
		private int _borderNum;
		private int _borderNumEffective; // the number of borders that will appear in one "laps", depending on radial overlay
		private float _borderAngle; // angle in radians
		/// <summary>
		/// Each border is cut into this many quads, each _sliceAngle wide, so it follows the curve
		/// of the ring; with 30 borders and 5 slices, a slice spans 2π/150 ≈ 0.042 rad.
		/// </summary>
		private int _borderSlices;
		private float _sliceAngle;
		/// <summary>
		/// Added to _borderAngle when stepping from one border to the next; a negative value starts
		/// each border before the previous one ends, so neighbours overlap by that many radians.
		/// </summary>
		private float _radialOverlay;
		private int _borderHeight;
		private float _gradientBorderHeight;
		/// <summary>
		/// Largest distance the tangent data moves a bottom vertex toward the ring centre.
		/// </summary>
		private int _amplitude;
		/// <summary>
		/// How far past the top of the borders the black backing quads reach outward.
		/// </summary>
		private int _maxDistance;
		private Texture2D[] tex;
		private Texture2D atlas;
		/// <summary>
		/// Normalized rect of each source texture inside atlas, in the same order as tex, so an
		/// index 0 to 6 picks one texture.
		/// </summary>
		private Rect[] atlasUVs;
		static private Material _gradientBorderMaterial = Resources.Load("Decor/borderGradientMat") as Material;
		static private Material _backborderMaterial = new Material(Resources.Load("Shaders/ColorOpaque") as Shader);


		public RoundBlackFrame (LevelRound p_level,int p_borderNum = 30,int p_borderHeight = 50,float p_radialOverlay = -0.02f,int p_ampMax = 15,int p_borderSlices = 5,int p_maxDistance = 1000)
		{
			tex = new Texture2D[7];

			tex[0] = Resources.Load ("Decor/Bordure_C1_00") as Texture2D;
			tex[1] = Resources.Load ("Decor/Bordure_C1_01") as Texture2D;
			tex[2] = Resources.Load ("Decor/Bordure_C1_02") as Texture2D;
			tex[3] = Resources.Load ("Decor/Bordure_C1_03") as Texture2D;
			tex[4] = Resources.Load ("Decor/Bordure_C1_04") as Texture2D;
			tex[5] = Resources.Load ("Decor/Bordure_C1_05") as Texture2D;
			tex[6] = Resources.Load ("Decor/Bordure_C1_06") as Texture2D;

			atlas = new Texture2D (512, 512);
			// Packing with 8 pixels of padding lets all border strips draw from one texture and
			// one material.
			atlasUVs = atlas.PackTextures (tex, 8);
			atlas.Compress (false);


			_borderNum = p_borderNum;
			_borderSlices = p_borderSlices;
			_radialOverlay = p_radialOverlay;
			_borderHeight = p_borderHeight;
			_amplitude = p_ampMax;
			_maxDistance = p_maxDistance;
			_level = p_level;
			
			_borderAngle = 2.0f*Mathf.PI/_borderNum;
			_sliceAngle = _borderAngle/_borderSlices;
			// With the defaults, _borderAngle is 0.2094 and each step is 0.2094 - 0.02 = 0.1894,
			// so 2π/0.1894 = 33.2 rounds up to 34 borders and the ring closes with a little extra
			// overlap.
			_borderNumEffective = (int)Mathf.Ceil((2.0f*Mathf.PI)/(_borderAngle+_radialOverlay));
			
			_borders = new GameObject[_borderNumEffective];
			_backBorders = new GameObject[_borderNumEffective];

			_gradientMeshes = new List<Mesh>();

			_gradientBorders = new GameObject[_borderNumEffective];
			// Scales the gradient texture by the same factor that maps the border texture's pixel
			// height to _borderHeight; for example 50 / 200 px = 0.25, so a 400 px gradient gives
			// 100 units.
			_gradientBorderHeight = (_borderHeight/(float) tex[0].height) * ((Texture2D) Resources.Load ("Decor/borders_gradient")).height;


			// init material datas
			// mainMaterial
			_borderMaterial.SetTexture("_MainTex",atlas); // _MainTex is the default texture property name for materials
			
			// backBorderMaterial
			_backborderMaterial.SetColor ("_Color", Color.black);

			buildMeshes();
		}

		public void buildMeshes()
		{
			GameObject border,borderBack,borderGradient;
			// Start points lie on the +y axis at the level radius and are turned about the world
			// origin; screenCenter is added to every vertex later to move the ring onto the level
			// centre.
			Vector3 origMin = new Vector3(0,_level.levelRadius                 ,Main.blackDecorDepth);
			Vector3 origMax = new Vector3(0,_level.levelRadius + _borderHeight,Main.blackDecorDepth);
			Vector3 origMaxdist = new Vector3(0,_level.levelRadius + _borderHeight  + _maxDistance ,Main.blackDecorDepth);

			Vector3 currentOrigMaxDist = origMaxdist,
			lastOrigMin        = origMin,
			lastOrigMax        =origMax;

			Vector3 gradientBottom = new Vector3(0,_level.levelRadius - _gradientBorderHeight,0);
			Vector3 gradientTop    = new Vector3(0,_level.levelRadius + _borderHeight*2,0);
			Vector3 lastGradientBottom = gradientBottom,
			lastGradientTop = gradientTop;

			Vector3 screenCenter = new Vector3(_level.levelCenter.x, -_level.levelCenter.y, 0);			
			
			// precount the rotation matrixes
			Matrix4x4 sliceMatrix = Matrix4x4.identity;
			// Each matrix rotates about z by its angle; only the upper-left 2x2 block is set, so
			// multiplying a point turns x and y and keeps z.
			float cos = Mathf.Cos(_sliceAngle);
			float sin = Mathf.Sin(_sliceAngle);
			sliceMatrix[0,0] = cos; sliceMatrix[0,1] = -sin;
			sliceMatrix[1,0] = sin; sliceMatrix[1,1] =  cos;

			Matrix4x4 overlayMatrix = Matrix4x4.identity;
			cos = Mathf.Cos(_radialOverlay);
			sin = Mathf.Sin(_radialOverlay);
			overlayMatrix[0,0] = cos; overlayMatrix[0,1] = -sin;
			overlayMatrix[1,0] = sin; overlayMatrix[1,1] =  cos;

			Matrix4x4 borderMatrix = Matrix4x4.identity;
			cos = Mathf.Cos(_borderAngle);
			sin = Mathf.Sin(_borderAngle);
			borderMatrix[0,0] = cos; borderMatrix[0,1] = -sin;
			borderMatrix[1,0] = sin; borderMatrix[1,1] =  cos;
			
			
			// gradient borders
			for (int i = 0;i<_borderNum;i++)
			{
				borderGradient = new GameObject("RoundBlackBorderGradient"+i);
				_gradientBorders[i] = borderGradient;
				borderGradient.AddComponent <MeshRenderer> ();
				borderGradient.renderer.sharedMaterial = _gradientBorderMaterial;
				
				MeshFilter filter = borderGradient.AddComponent<MeshFilter>();
				_gradientMeshes.Add(filter.mesh);
				
				Vector3[] vertices = new Vector3[4];

				// The position works out to lastGradientBottom, and each vertex subtracts it and
				// adds screenCenter, so a vertex in world space is the rotated point plus
				// screenCenter.
				borderGradient.transform.position = screenCenter + lastGradientBottom-screenCenter;

				// first vertices
				vertices[0] = lastGradientTop - borderGradient.transform.position + screenCenter;
				vertices[1] = lastGradientBottom-borderGradient.transform.position + screenCenter;
				// The points advance by a full _borderAngle with no overlay, so the gradient quads
				// meet edge to edge; vertex 0 and 2 are top, 1 and 3 are bottom.
				lastGradientBottom = borderMatrix*lastGradientBottom;
				lastGradientTop = borderMatrix*lastGradientTop;
				vertices[2] = lastGradientTop-borderGradient.transform.position + screenCenter;
				vertices[3] = lastGradientBottom-borderGradient.transform.position + screenCenter;
				
				filter.mesh.vertices = vertices;
				
				int[] triangles = {0,1,2,1,3,2};
				filter.mesh.triangles = triangles;
				
				Vector2[] uv = new Vector2[4];
				uv[0] = new Vector2(0,1);
				uv[2] = new Vector2(1,1);
				uv[1] = new Vector2(0,0);
				uv[3] = new Vector2(1,0);
				filter.mesh.uv = uv;
				
				Color[] colors = new Color[4];
				// White marks a mesh as not yet tinted; update checks colors[0] against it.
				colors[0]	= Color.white;
				colors[1] = Color.white;
				colors[2] = Color.white;
				colors[3] = Color.white;
				filter.mesh.colors = colors;
				
				Vector3[] normals = new Vector3[4];
				for(int j = 0; j < normals.Length; j++) 
					normals[j] = new Vector3(0,0,-1);
				filter.mesh.normals = normals;
			}

			
			for (int i = 0;i<_borderNumEffective;i++)
			{
				border = new GameObject("RoundBlackBorderDecor" + i);
				_borders[i] = border;
				border.AddComponent <MeshRenderer> ();
				border.renderer.sharedMaterial = _borderMaterial;

				MeshFilter filter = border.AddComponent<MeshFilter>();

				borderBack = new GameObject("RoundBlackBorderDecorBack" + i);
				_backBorders[i] = borderBack;
				borderBack.AddComponent <MeshRenderer> ();
				borderBack.renderer.sharedMaterial = _backborderMaterial;
				MeshFilter filterBack = borderBack.AddComponent<MeshFilter>();

				// Four vertices per slice; a slice's end edge is copied as the next slice's start
				// edge instead of sharing indices.
				Vector3[] vertices = new Vector3[_borderSlices*4];
				Vector3[] verticesBack = new Vector3[4];

				Vector3 curLastOrigMin=Vector3.zero,curVisualOrigMax=Vector3.zero;
				float randRand = UnityEngine.Random.value;
				float randHeight = UnityEngine.Random.value;
				
				border.transform.position = screenCenter + lastOrigMin-screenCenter;
				borderBack.transform.position = border.transform.position;

				// The backing quad spans one whole border from its top edge out to _maxDistance: 0
				// and 2 are the far corners, 1 and 3 the corners on the border's top edge.
				curVisualOrigMax = borderMatrix*currentOrigMaxDist;
				verticesBack[0]		 = currentOrigMaxDist - borderBack.transform.position + screenCenter;
				verticesBack[1]		 = lastOrigMax - borderBack.transform.position + screenCenter;

				Vector3 tempLastOrigMin = Vector3.zero;

				int ii = 0;
				// Each pass turns both edge points by _sliceAngle, so after all slices they have
				// turned by _borderAngle in total.
				for (;ii<_borderSlices;ii++)
				{				
					tempLastOrigMin = sliceMatrix*lastOrigMin;
					curLastOrigMin = sliceMatrix*lastOrigMax;
					
					
					vertices[ii*4]			= lastOrigMax - border.transform.position + screenCenter;
					vertices[1+ii*4]		= lastOrigMin - border.transform.position + screenCenter;
					vertices[2+ii*4]		= curLastOrigMin - border.transform.position + screenCenter;
					vertices[3+ii*4]		= tempLastOrigMin - border.transform.position + screenCenter;

					lastOrigMin = tempLastOrigMin;
					lastOrigMax = curLastOrigMin;
				}
				verticesBack[2] = curVisualOrigMax - borderBack.transform.position + screenCenter;
				verticesBack[3] = curLastOrigMin - borderBack.transform.position + screenCenter;


				// Turning back by the overlay makes the next border start inside this one; the far
				// edge is pulled back the same way so the backing quads stay in step.
				lastOrigMin = overlayMatrix*lastOrigMin;
				lastOrigMax = overlayMatrix*lastOrigMax;
				currentOrigMaxDist = overlayMatrix*curVisualOrigMax;

				filter.mesh.vertices = vertices;

				filterBack.mesh.vertices = verticesBack;
				
				int[] trianglesBack = {0,1,2,1,3,2};
				filterBack.mesh.triangles = trianglesBack;


				int[] triangles = new int[6*_borderSlices];
				int iii = 0;
				for (;iii<_borderSlices;iii++)
				{
					triangles[  iii*6] = iii*4;
					triangles[1+iii*6] = 1+iii*4;
					triangles[2+iii*6] = 2+iii*4;
					triangles[3+iii*6] = 1+iii*4;
					triangles[4+iii*6] = 3+iii*4;
					triangles[5+iii*6] = 2+iii*4;
				}
				
				filter.mesh.triangles = triangles;
				
				// All-zero UVs, as the backing material only draws a solid colour.
				Vector2[] uvBorderBack = new Vector2[4];
				uvBorderBack[0] = new Vector2(0,0);
				uvBorderBack[2] = new Vector2(0,0);
				uvBorderBack[1] = new Vector2(0,0);
				uvBorderBack[3] = new Vector2(0,0);
				filterBack.mesh.uv = uvBorderBack;

				Vector2[] uv = new Vector2[4*_borderSlices];
				for (int j = 0;j<_borderNum;j++)
				{
					// Range with int bounds excludes 7, giving an index 0 to 6 into the seven
					// packed textures.
					int randNum = UnityEngine.Random.Range(0,7);
					Rect r = atlasUVs[randNum];
					
					for (int k = 0;k<_borderSlices;k++)
					{
						// Slice k takes the k-th vertical strip of the chosen rect; with 5 slices,
						// slice 2 spans 0.4 to 0.6 of the rect's width, and the full rect height.
						uv[0+k*4] = new Vector2(r.x + r.width/_borderSlices*k,    r.y + r.height);
						uv[2+k*4] = new Vector2(r.x + r.width/_borderSlices*(1+k),r.y + r.height);
						uv[1+k*4] = new Vector2(r.x + r.width/_borderSlices*k,    r.y);
						uv[3+k*4] = new Vector2(r.x + r.width/_borderSlices*(1+k),r.y);

					}				
				}
				filter.mesh.uv = uv;
				
				// Tangents carry per-vertex data for the border shader instead of directions: top
				// vertices get zeros, bottom vertices get a random value, 1, and a point near the
				// ring centre.
				Vector4[] tangents = new Vector4[4*_borderSlices];
				Vector3 screenCenterInNormSpace = border.transform.InverseTransformPoint(screenCenter);
				
				Vector3 borderNormalCenter;
				for (int j = 0;j<_borderNum;j++)
				for (int k = 0;k<_borderSlices;k++)
				{
					tangents[  k*4] = new Vector4(0f, 0f, 0f, 0f);
					// If a bottom vertex lies 300 units from the centre and _amplitude is 15, the
					// offset is clamped to 15, so z and w hold a point 15 units inward.
					borderNormalCenter = vertices[1+k*4] + Vector3.ClampMagnitude(screenCenterInNormSpace-vertices[1+k*4],_amplitude);
					tangents[1+k*4] = new Vector4(randRand,1f, borderNormalCenter.x , borderNormalCenter.y);//x1y2
					tangents[2+k*4] = new Vector4(0f, 0f, 0f, 0f);
					borderNormalCenter = vertices[3+k*4] + Vector3.ClampMagnitude(screenCenterInNormSpace-vertices[3+k*4],_amplitude);
					tangents[3+k*4] = new Vector4(randHeight, 1f, borderNormalCenter.x, borderNormalCenter.y);//x2y1
					// Passing the last value on makes vertex 3 of a slice and vertex 1 of the
					// next, which share a position, get the same random value.
					randRand = randHeight;
					randHeight = UnityEngine.Random.value;
					
				}
				filter.mesh.tangents = tangents;
				
				Vector3[] normals = new Vector3[_borderSlices*4];
				for(int j = 0; j < normals.Length; j++) 
					normals[j] = new Vector3(0,0,-1);
				filter.mesh.normals = normals;
				
				Vector3[] normalsBack = new Vector3[4];
				for(int j = 0; j < normalsBack.Length; j++) 
					normalsBack[j] = new Vector3(0,0,-1);
				filterBack.mesh.normals = normalsBack;
			}
		}

		public void update ()
		{
			// The border shader reads _myTime, so this must run each frame for its animation.
			_borderMaterial.SetFloat ("_myTime",Time.realtimeSinceStartup);
			// After clear the list is null, so update stays callable and only sets the time.
			if(_gradientMeshes == null) return;
			for (int i = _gradientMeshes.Count-1;i>-1;i--)
			{
				Mesh filter = _gradientMeshes[i];
				
				// Tinted meshes no longer start with white, so once the last mesh is recoloured,
				// later calls stop at it and do no work.
				if(filter.colors[0] != Color.white)
					return;
				
				Color[] colors = new Color[4];
				colors[0]	= Main.ROOT.bg.bgBorderColor;
				colors[1] = Main.ROOT.bg.bgBorderColor;
				colors[2] = Main.ROOT.bg.bgBorderColor;
				colors[3] = Main.ROOT.bg.bgBorderColor;
				filter.colors = colors;
			}
		}

		public void clear ()
		{			
			// The atlas was created by this instance, so it is destroyed here, while the static
			// materials are kept.
			GameObject.Destroy(atlas);
			
			foreach (GameObject g in _borders) GameObject.Destroy(g);
			_borders = null;
			foreach (GameObject g in _backBorders) GameObject.Destroy(g);
			_backBorders = null;
			foreach (GameObject g in _gradientBorders) GameObject.Destroy(g);
			_gradientBorders = null;

			_gradientMeshes.Clear ();
			_gradientMeshes = null;
			
		}


	}
}
