/*
 * Draws an arc or ring gauge from three parts under one root GameObject: a background quad, an
 * optional icon quad and a fan mesh whose swept angle shows the value. Textures come either from
 * Resources, found by a name prefix, or from supplied materials. Each constructor then calls
 * buildGeom, which creates the fan at full sweep and fixes the angle values that updateGeom
 * reuses. updateGeom, overriding Gauge, reshapes the fan from _displayCurrentValue and maxValue
 * without touching its triangles. destroy releases the renderer materials first and then the
 * objects.
 */
using UnityEngine;
using ZentaLix.Display.GUI;
using ZentaLix.Display;

namespace Transcripted.gui
{
	public class RoundGauge : Gauge
	{
		/// <summary>
		/// Chooses clockwise filling, which flips the sign of the sweep, the direction of the start
		/// offset and the triangle winding.
		/// </summary>
		protected bool _gaugeFillCW;
		
		float _scale;
		
		float _startAngle;
		float _endAngle;
		/// <summary>
		/// Signed sweep in radians from start to end angle, negative when filling clockwise; a
		/// full-value fan covers exactly this.
		/// </summary>
		float _fanAngleRange;
		/// <summary>
		/// One eighth of the sweep, because the fan is always built from eight triangles of this
		/// size.
		/// </summary>
		float _fanAngleSection;
		/// <summary>
		/// Radian angle of the first rim vertex, measured from +x as Mathf.Cos/Sin expect, so the
		/// PI/2 base puts euler angle 0 at the top.
		/// </summary>
		float _fanAngleStart;
		float _currentFanAngle;
		/// <summary>
		/// Rim radius in mesh units, half the fill texture width.
		/// </summary>
		float _fanRadius;
		
		MeshFilter _fanMesh;
		
		/// <summary>
		/// Swaps materials after construction: the materials now on the background, icon and fill
		/// renderers are destroyed first, then each non-null argument is assigned and read back
		/// from its renderer, and the cached texture field follows it.
		/// </summary>
		public void setGaugeMaterials(Material p_gaugeMaterial = null, Material p_gaugeBGMaterial = null, Material p_gaugeIconMaterial = null)
		{
			if(_bg != null)
			{
				Object.DestroyImmediate(_bg.go.renderer.material);
			}
			if(_icon != null)
			{
				Object.DestroyImmediate(_icon.go.renderer.material);
			}
			
			if(_fillGO != null)
			{
				Object.DestroyImmediate(_fillGO.renderer.material);
			}
			
			// Raised here, while each constructor ends with it cleared.
			_materialChanged = true;
			
			if(p_gaugeBGMaterial != null)
			{
				_bg.go.renderer.material = p_gaugeBGMaterial;
				_gaugeBGMaterial = _bg.go.renderer.material;
				_gaugeBGTex = _gaugeBGMaterial.mainTexture as Texture2D;
			}
			
			if(p_gaugeIconMaterial != null)
			{
				_icon.go.renderer.material = p_gaugeIconMaterial;
				_gaugeIconMaterial = _icon.go.renderer.material;
				_gaugeIconTex = _gaugeIconMaterial.mainTexture as Texture2D;
				
			}
			if(p_gaugeMaterial != null)
			{
				_fillGO.renderer.material = p_gaugeMaterial;
				_gaugeMaterial = _fillGO.renderer.material;
				_gaugeFillTex = p_gaugeMaterial.GetTexture("_MainTex") as Texture2D;
			}
		}
		
		/// <summary>
		/// Loads &lt;prefix&gt;BG, &lt;prefix&gt;Fill and &lt;prefix&gt;Icon from
		/// Resources/Textures; BG and Fill must exist because their widths are read, while a
		/// missing icon just leaves the gauge without one. The gauge starts full at value 1 of 1.
		/// </summary>
		public RoundGauge(string p_gaugePrefix, float p_startEulerAngle, float p_endEulerAngle, Vector2 iconOffset, float p_scale = 1, bool p_gaugeFillCW = false, int p_borderNum = 20)
		{
			_gaugePrefix = p_gaugePrefix;
			_gaugeFillCW = p_gaugeFillCW;
			
			_maxValue = 1f;
			_currentValue = 1f;
			
			_scale = p_scale;
			
			_go = new GameObject("RoundGauge");
			_go.layer = UIDisplayList.GUI_LAYER;
			_go.transform.parent = UIDisplayList.root.go.transform;
			
			_gaugeBGTex = Resources.Load("Textures/" + _gaugePrefix + "BG") as Texture2D;
			_gaugeFillTex = Resources.Load("Textures/" + _gaugePrefix + "Fill") as Texture2D;
			_gaugeIconTex = Resources.Load("Textures/" + _gaugePrefix + "Icon") as Texture2D;
			
			_bg = new Object2D();
			_bg.init("RoundGaugeBG",_gaugeBGTex.width,_gaugeBGTex.height,Vector2.zero);
			_bg.go.layer = UIDisplayList.GUI_LAYER;
			_bg.go.transform.parent = _go.transform;
			// The background sits at z .01 while fill and icon stay at z 0, so they never share a
			// depth.
			_bg.go.transform.position = new Vector3(0,0,.01f);
			
			
			_bg.go.renderer.material = AssetManager.instance.gaugeBGMaterial;
			_gaugeBGMaterial = _bg.go.renderer.material;
			// The texture goes onto the renderer's own copy of the shared background material, not
			// the shared asset.
			_gaugeBGMaterial.SetTexture("_MainTex",_gaugeBGTex);
			
			
			if(_gaugeIconTex != null){
				
				_icon = new Object2D();
				_icon.init("RoundGaugeIcon",_gaugeIconTex.width,_gaugeIconTex.height,Vector2.zero);
				_icon.go.layer = UIDisplayList.GUI_LAYER;
				_icon.go.transform.parent = _go.transform;
				_icon.go.transform.position = new Vector3(iconOffset.x,iconOffset.y,0);
				
				
				_icon.go.renderer.material = AssetManager.instance.gaugeIconMaterial;
				_gaugeIconMaterial = _icon.go.renderer.material;
				_gaugeIconMaterial.SetTexture("_MainTex",_gaugeIconTex);
				
				
				
				
			}
			
			if(_gaugeFillCW)
			{
				_startAngle = Mathf.PI * (2.0F-p_startEulerAngle/180.0F);
				_endAngle = Mathf.PI * (2.0F-p_endEulerAngle/180.0F);
			}else
			{
				_startAngle = Mathf.PI * p_startEulerAngle/180.0F;
				_endAngle = Mathf.PI * p_endEulerAngle/180.0F;
			}
			
			
			buildGeom(p_startEulerAngle,p_endEulerAngle);
			_materialChanged = false;
			
			
		}
		
		/// <summary>
		/// Takes textures from the given materials instead. Only the texture of p_gaugeMaterial is
		/// used, because buildGeom puts the shared gauge material on the fan and sets that texture
		/// on it. The background is tinted half grey.
		/// </summary>
		public RoundGauge(Material p_gaugeMaterial, Material p_gaugeBGMaterial, float p_startEulerAngle, float p_endEulerAngle, Vector2 iconOffset, Material p_gaugeIconMaterial = null, float p_scale = 1, bool p_gaugeFillCW = false, int p_borderNum = 20)
		{
			_gaugeFillCW = p_gaugeFillCW;
			
			_maxValue = 1f;
			_currentValue = 1f;
			
			_scale = p_scale;
			
			_go = new GameObject("RoundGauge");
			_go.layer = UIDisplayList.GUI_LAYER;
			_go.transform.parent = UIDisplayList.root.go.transform;
			
			_gaugeBGTex = p_gaugeBGMaterial.mainTexture as Texture2D;
			_gaugeFillTex = p_gaugeMaterial.GetTexture("_MainTex") as Texture2D;
			
			_bg = new Object2D();
			_bg.init("RoundGaugeBG",_gaugeBGTex.width,_gaugeBGTex.height,Vector2.zero);
			_bg.go.layer = UIDisplayList.GUI_LAYER;
			_bg.go.transform.parent = _go.transform;
			_bg.go.transform.position = new Vector3(0,0,.01f);
			
			_bg.go.renderer.material = p_gaugeBGMaterial;
			_gaugeBGMaterial = _bg.go.renderer.material;
			_bg.color = new Color(0.5f,0.5f,0.5f,1);
			
			
			
			_gaugeIconMaterial = p_gaugeIconMaterial;
			
			if(_gaugeIconMaterial != null){
				_gaugeIconMaterial = p_gaugeIconMaterial;
				_gaugeIconTex = p_gaugeIconMaterial.mainTexture as Texture2D;
				
				_icon = new Object2D();
				_icon.init("RoundGaugeIcon",_gaugeIconTex.width,_gaugeIconTex.height,Vector2.zero);
				_icon.go.layer = UIDisplayList.GUI_LAYER;
				_icon.go.transform.parent = _go.transform;
				_icon.go.transform.position = new Vector3(iconOffset.x,iconOffset.y,0);
				
				
				
				_icon.go.renderer.material = p_gaugeIconMaterial;
				_gaugeIconMaterial = _icon.go.renderer.material;
				
				
				
				
			}
			
			if(_gaugeFillCW)
			{
				_startAngle = Mathf.PI * (2.0F-p_startEulerAngle/180.0F);
				_endAngle = Mathf.PI * (2.0F-p_endEulerAngle/180.0F);
			}else
			{
				_startAngle = Mathf.PI * p_startEulerAngle/180.0F;
				_endAngle = Mathf.PI * p_endEulerAngle/180.0F;
			}
			
			
			buildGeom(p_startEulerAngle,p_endEulerAngle);
			_materialChanged = false;
			
			
		}
		
		/// <summary>
		/// Builds the full fan: vertex 0 at the centre, vertices 1 to 9 on the rim at the eight
		/// section boundaries. Each vertex gets a UV on the circle of radius 0.5 around (0.5,0.5),
		/// so the disc inscribed in the texture is mapped. Example, counter-clockwise from 0 to
		/// 270: sweep 3π/2, section 3π/16 (33.75 degrees), rim from 90 to 360 degrees.
		/// </summary>
		protected void buildGeom(float p_startEulerAngle, float p_endEuleurAngle)
		{
			
			
			_fillGO = new GameObject("whiteFan");
			_fillGO.layer = UIDisplayList.GUI_LAYER;
			_fillGO.AddComponent<MeshRenderer>();
			_fillGO.renderer.material = AssetManager.instance.gaugeMaterial;
			
			
			_gaugeMaterial = _fillGO.renderer.material;
			_gaugeMaterial.SetTexture("_MainTex",_gaugeFillTex);
			
			
			_fanMesh = _fillGO.AddComponent<MeshFilter>();
			
			_fanAngleRange = (p_endEuleurAngle - p_startEulerAngle) * Mathf.PI / 180.0F;
			if(_gaugeFillCW)
			{
				_fanAngleRange = -_fanAngleRange;
			}
			
			_fanAngleSection = _fanAngleRange / 8;
			if(_gaugeFillCW)
			{
				// Clockwise subtracts the start angle from the top position; counter-clockwise
				// adds it.
				_fanAngleStart = Mathf.PI/2 - p_startEulerAngle * Mathf.PI / 180.0F;
			}else
			{
				_fanAngleStart = Mathf.PI/2 + p_startEulerAngle * Mathf.PI / 180.0F;
			}
			
			// Integer division, so a 65-pixel-wide texture gives radius 32.
			_fanRadius = _gaugeFillTex.width/2;
			
			Vector3[] verticesArray = new Vector3[10];
			Vector2[] uvArray = new Vector2[10];
			
			verticesArray[0] = new Vector3(0,0,0);
			uvArray[0] = new Vector2(0.5F,0.5F);
			
			
			for(int i=0; i<9; i++)
			{
				verticesArray[i+1] = new Vector3(Mathf.Cos(_fanAngleStart + _fanAngleSection * i) * _fanRadius, Mathf.Sin(_fanAngleStart + _fanAngleSection * i) * _fanRadius);
				uvArray[i+1] = new Vector2(0.5F + Mathf.Cos(_fanAngleStart + _fanAngleSection * i) * 0.5F,0.5F + Mathf.Sin(_fanAngleStart + _fanAngleSection * i) * 0.5F);
				
			}
			
			int[] triangles;
			
			// Winding is reversed for clockwise so the triangles keep the same facing when the rim
			// runs the other way.
			if(_gaugeFillCW)
			{
				triangles = new int[]{0,1,2, 0,2,3, 0,3,4, 0,4,5, 0,5,6, 0,6,7, 0,7,8, 0,8,9};
			}else
			{
				triangles = new int[]{0,2,1, 0,3,2, 0,4,3, 0,5,4, 0,6,5, 0,7,6, 0,8,7, 0,9,8};
			}
			// Vertices are assigned before triangles because Unity checks triangle indices against
			// the current vertex count.
			_fanMesh.mesh.vertices = verticesArray;
			_fanMesh.mesh.triangles = triangles;
			_fanMesh.mesh.uv = uvArray;
			
			_fillGO.transform.parent = _go.transform;
			// Centres the fan half a fill width right of and below the origin, again with integer
			// division.
			_fillGO.transform.position = new Vector3(_gaugeFillTex.width/2,-_gaugeFillTex.width/2,0);
			_fillGO.transform.localScale = new Vector3(_scale, _scale, _scale);
			
			
		}
		
		/// <summary>
		/// Reshapes the fan by moving rim vertices. The n full sections keep their boundary points,
		/// and every later vertex collapses onto the partial angle, so triangles past it have zero
		/// area. Example, the 270-degree fan at 0.3 of 1: angle 81 degrees, n = 2, remainder 13.5.
		/// Vertices 2 and 3 sit 33.75 and 67.5 degrees past the start, and vertices 4 to 9 sit at
		/// 81.
		/// </summary>
		protected override void updateGeom()
		{
			_currentFanAngle = _displayCurrentValue / maxValue * _fanAngleRange;
			// The cast truncates toward zero; when clockwise, angle and section are both negative,
			// so n stays non-negative.
			int n = (int)(_currentFanAngle/_fanAngleSection) ;
			// Computed on magnitudes, then given the sign of the fill direction.
			float remainder = Mathf.Abs(_currentFanAngle) % Mathf.Abs(_fanAngleSection);
			if(_gaugeFillCW)
			{
				remainder = -remainder;
			}
			
			Vector2[] uvArray= new Vector2[10];
			uvArray[0] = new Vector2(0.5f,0.5f);
			uvArray[1] = new Vector2 (0.5f + Mathf.Cos(_fanAngleStart)*0.5f, 0.5F + Mathf.Sin(_fanAngleStart)*0.5F);
			
			Vector3[] verticesArray= new Vector3[10];
			verticesArray[0] = new Vector3(0,0,0);
			// Vertex 1 never moves, since it is the start edge of the fan.
			verticesArray[1] = new Vector3(Mathf.Cos(_fanAngleStart) * _fanRadius,  Mathf.Sin(_fanAngleStart) * _fanRadius);
			
			
			
			for(int i=2;i<10; i++)
			{
				// Above full value n exceeds 8, so every vertex takes its boundary and the fan
				// stops at the full sweep.
				if(i <= n+1)
				{
					verticesArray[i] = new Vector3(Mathf.Cos(_fanAngleStart + _fanAngleSection * (i- 1)) * _fanRadius,  Mathf.Sin(_fanAngleStart + _fanAngleSection * (i- 1)) * _fanRadius);
					uvArray[i]= new Vector2(0.5F + Mathf.Cos(_fanAngleStart + _fanAngleSection * (i- 1)) * 0.5F,0.5F +  Mathf.Sin(_fanAngleStart + _fanAngleSection * (i- 1)) * 0.5F);
				}else
				{
					verticesArray[i] = new Vector3(Mathf.Cos(_fanAngleStart + _fanAngleSection  * n + remainder) * _fanRadius,  Mathf.Sin(_fanAngleStart + _fanAngleSection * n + remainder) * _fanRadius);
					uvArray[i]= new Vector2(0.5F + Mathf.Cos(_fanAngleStart + _fanAngleSection  * n + remainder) * 0.5F,0.5F +  Mathf.Sin(_fanAngleStart + _fanAngleSection * n + remainder) * 0.5F);
				}
			}
			
			// Only UVs and vertices change; the triangle list from buildGeom is kept.
			_fanMesh.mesh.uv = uvArray;
			_fanMesh.mesh.vertices = verticesArray;
			
			
		}
		
		
		/// <summary>
		/// Destroys the renderer material copies, then the root and each part; the icon material is
		/// destroyed only when one was recorded.
		/// </summary>
		public virtual void destroy()
		{
			Object.Destroy(_fillGO.renderer.material);
			Object.Destroy(_bg.go.renderer.material);
			
			
			if(_gaugeIconMaterial != null){
				Object.Destroy(_icon.go.renderer.material);
			}
			
			Object.Destroy(_go);
			_bg.trueDestroy();
			Object.Destroy(_fillGO);
			if(_icon!=null)
				_icon.trueDestroy();
			
			
			
		}
	}
}
