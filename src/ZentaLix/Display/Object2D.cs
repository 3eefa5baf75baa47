/*
 * Wraps one Unity GameObject that draws a flat four-vertex quad through a MeshFilter and
 * MeshRenderer. The constructor only creates the GameObject with its renderer turned off. init
 * then builds or reshapes the mesh and shows it. Position, scale and rotation setters write
 * straight to the transform, while colour and alpha are stored in the mesh's vertex colours. A
 * pivot change only raises a flag, and the vertices are rebuilt on the next _update call. Events
 * are handed on to a private EventDispatcher, and trueDestroy frees the mesh and the GameObject.
 */
using System;
using UnityEngine;

namespace ZentaLix.Display
{
	/// <summary>
	/// Object2D.
	/// Class de base des éléments à afficher, crée les gameObjects indispensables à l'affichage d'objets 2D
	/// </summary>
	public class Object2D : IEventDispatcher
	{
		// infos sur l'élément
		protected float _x;
		protected float _y;
		protected float _z;
		protected float _width;
		protected float _height;
		protected float _scaleX;
		protected float _scaleY;
		protected bool _flipX;
		protected bool _flipY;
		protected bool _isVisible;

		/// <summary>
		/// Set by the pivotOffset setter and read and cleared by _update.
		/// </summary>
		protected bool _verticeChange;

		protected float _alpha;
		public float width { 
			// Returns the absolute size after scaling. With _width 100 and _scaleX -2 it returns
			// 200.
			get { 
				if ( _width * _scaleX > 0f ) 
					return _width * _scaleX;
				else
					return -_width * _scaleX;
			}
			set {
				// Width is set through scale, not through vertices. Setting 50 on a 100-wide quad
				// gives scale 0.5, and any negative flip is dropped.
				_scaleX = value / _width;
				go.transform.localScale = new Vector3( value / _width, _scaleY, 1f); 
			}
		}
		public float height { 
			get { 
				if ( _height * _scaleY > 0f ) 
					return _height * _scaleY;
				else
					return -_height * _scaleY;
			} 
			set {
				_scaleY = value / _height;
				go.transform.localScale = new Vector3( _scaleX, value / _height, 1f); 
			}
		}
		
		protected Vector3 _pivotOffset = new Vector3( 0, 0, 0 );
		public Vector3 pivotOffset { 
			// A new vector is returned, so changing it does not set _verticeChange.
			get { return new Vector3( _pivotOffset.x, _pivotOffset.y,_pivotOffset.z ); }
			set { _pivotOffset = value; _verticeChange = true; }
		}
			
		public float rotation {
			get { return go.transform.localEulerAngles.z; }
			set { go.transform.localRotation = Quaternion.Euler( new Vector3( 0f, 0f, value ) ); }
		}
		public float scaleX { 
			get { return _scaleX; }
			set { _scaleX = value; go.transform.localScale = new Vector3( value, _scaleY, 1f); }
		}
		public float scaleY { 
			get { return _scaleY; }
			set { _scaleY = value; go.transform.localScale = new Vector3( _scaleX, value, 1f); }
		}
		public void setScale( float p_scale )
		{
			_scaleY = p_scale;
			_scaleX = p_scale;
			go.transform.localScale = new Vector3( p_scale, p_scale, 1f);
		}
		
		public virtual float x {
			get { return _x; } 
			set { _x = value; go.transform.localPosition = new Vector3( _x, _y, _z); }
		}
		public virtual float y {
			get { return _y;  } 
			set { _y = value; go.transform.localPosition = new Vector3( _x, _y, _z); }
		}
		public virtual float z {
			get { return _z;  } 
			set { _z = value; go.transform.localPosition = new Vector3( _x, _y, _z); }
		}
		public virtual Vector2 position {
			get { return new Vector2( _x, _y ); } 
		}
		public virtual void setPosition( float p_x, float p_y )
		{
			_x = p_x; _y = p_y; go.transform.localPosition = new Vector3( _x, _y, _z);
		}
				
		public virtual bool isVisible { 
			get { return _isVisible; } 
			set {	
				_isVisible = value;
				// The flag is always stored, but a shown child under a hidden parent keeps its
				// renderer off.
				if ( value && parent != null && parent.isVisible == false ) return;
				renderer.enabled = value; 
			}
		}
		
		
		protected Color _color;
		public virtual Color color { 
			get { return _color; } 
			set {
				_color = value;
				// Every vertex gets the full colour, so this also overwrites any alpha that was
				// set before.
				Color[] colors = graphics.mesh.colors;
				for ( int i = colors.Length, j = 0; j < i; j ++ )
				{
					colors[ j ] = value;
				}
				graphics.mesh.colors = colors;
			}
		}
		
		
		
		public virtual float alpha 
		{
			get 
			{ 
				// Alpha is read from the first vertex only, on the basis that all four share it.
				return graphics.mesh.colors[0].a;
			}
			set 
			{
				Color[] colors = graphics.mesh.colors;
				// Only the alpha channel is changed, and the RGB of each vertex stays as it is.
				for ( int i = colors.Length, j = 0; j < i; j ++ ) colors[ j ].a = value;
				graphics.mesh.colors = colors;
				
			}
		}
		
		public Material material 
		{
			get 
			{
				// sharedMaterial is used here, so the value is the material asset itself and not a
				// per-renderer copy.
				return renderer.sharedMaterial;
			}
			set 
			{
				renderer.sharedMaterial = value;
			}
		}
		
		public MeshFilter graphics;
		public MeshRenderer renderer;
		
		// dispatcher
		private EventDispatcher _dispatcher;
		
		// gameObject dans la scene si besoin de manipulation
		public bool hasDisplay;
		public GameObject go = null;
		
		// hierarchie dof
		public Object2DContainer parent = null;
	
		/// <summary>
		/// Nothing is drawn until init has built the mesh and turned the renderer on.
		/// </summary>
		public Object2D()
		{
			// creation du go holder
			go = new GameObject();
			go.layer = 0;
			go.active = true;
			
			// creation du renderer
			renderer = go.AddComponent<MeshRenderer>();
			renderer.enabled = false;
			
			_isVisible = false;
			
			_scaleX = 1.0f;
			_scaleY = 1.0f;
			
			_x = 0.0f;
			_y = 0.0f;
			_z = 0.0f;
			

			_dispatcher = new EventDispatcher();
		}
		
		/// <summary>
		/// Computes per-vertex tangents from the mesh's triangles, positions, UVs and normals. The
		/// normals array must be set before this call.
		/// </summary>
		public static void Solve( Mesh mesh )
		{
			int t = mesh.triangles.Length / 3;
			int v = mesh.vertices.Length;
			Vector3[] tan1 = new Vector3[v];
			Vector3[] tan2 = new Vector3[v];
			Vector4[] tangents = new Vector4[v];
			
			for (long a = 0; a < t * 3; a += 3)
			{
				long i1 = mesh.triangles[a];
				long i2 = mesh.triangles[ a+ 1];
				long i3 = mesh.triangles[ a + 2];
	
				Vector3 v1 = mesh.vertices[i1];
				Vector3 v2 = mesh.vertices[i2];
				Vector3 v3 = mesh.vertices[i3];
				
				Vector2 w1 = mesh.uv[i1];
				Vector2 w2 = mesh.uv[i2];
				Vector2 w3 = mesh.uv[i3];
				
				float x1 = v2.x - v1.x;
				float x2 = v3.x - v1.x;
				float y1 = v2.y - v1.y;
				float y2 = v3.y - v1.y;
				float z1 = v2.z - v1.z;
				float z2 = v3.z - v1.z;
				
				float s1 = w2.x - w1.x;
				float s2 = w3.x - w1.x;
				float t1 = w2.y - w1.y;
				float t2 = w3.y - w1.y;
				
				// r scales by the inverse of the triangle's UV area. A triangle whose UVs have
				// zero area makes r infinite.
				float r = 1.0f / (s1 * t2 - s2 * t1);
				Vector3 sdir = new Vector3((t2 * x1 - t1 * x2) * r, (t2 * y1 - t1 * y2) * r, (t2 * z1 - t1 * z2) * r);
				Vector3 tdir = new Vector3((s1 * x2 - s2 * x1) * r, (s1 * y2 - s2 * y1) * r, (s1 * z2 - s2 * z1) * r);
				
				// Each triangle adds its direction to all three of its corners, so vertices shared
				// by several triangles get the summed direction.
				tan1[i1] += sdir;
				tan1[i2] += sdir;
				tan1[i3] += sdir;

				tan2[i1] += tdir;
				tan2[i2] += tdir;
				tan2[i3] += tdir;
			}
			
			for (long a = 0; a < v; a++)
			{
				Vector3 n = mesh.normals[a];
				Vector3 tan = tan1[a];
				// The summed tangent is projected off the normal and normalised.
				Vector3 tmp = (tan - n * Vector3.Dot(n, tan)).normalized;
				tangents[a] = new Vector4(tmp.x, tmp.y, tmp.z);
				// w holds the handedness, found by checking whether the bitangent agrees with the
				// cross product of the normal and the tangent.
				tangents[a].w = (Vector3.Dot(Vector3.Cross(n, tan), tan2[a]) < 0.0f) ? -1.0f : 1.0f;				
				
			}
			mesh.tangents = tangents;
		}

		private struct Triangle 
		{
			private int[] index;
			public Triangle( int a, int b, int c )
			{
				index = new int[3];
				index[0] = a;
				index[1] = b;
				index[2] = c;
			}
		};

		public virtual void init( string p_name, float p_width, float p_height,  Vector2 p_pivotOffset )
		{
			go.name = p_name;
			_width = p_width;
			_height = p_height;
			
			_pivotOffset = p_pivotOffset;
			
			// The mesh is built only on the first init. Later calls reuse it and move its
			// vertices.
			if ( graphics == null )
			{
				graphics = go.AddComponent<MeshFilter>();
				
				// Vertices
				Vector3[] vertices = new Vector3[4];				
				// Vertex 0 is the top-left corner and y runs downward, and the pivot is subtracted
				// in x and added in y. A 100 by 50 quad with pivot (50,25) spans x from -50 to 50
				// and y from -25 to 25, so it is centred.
				vertices[ 0 ] = new Vector3( 0.0f - _pivotOffset.x, 0.0f + _pivotOffset.y, 0.0f );
				vertices[ 1 ] = new Vector3( _width - _pivotOffset.x, 0.0f + _pivotOffset.y, 0.0f );
				vertices[ 2 ] = new Vector3( 0.0f - _pivotOffset.x, -_height + _pivotOffset.y, 0.0f );
				vertices[ 3 ] = new Vector3( _width - _pivotOffset.x, -_height + _pivotOffset.y, 0.0f );
				graphics.mesh.vertices = vertices;
				
				// Triangles
				int[] triangles = new int[6] { 0, 1, 2, 2, 1, 3 };
				graphics.mesh.triangles = triangles;
				
				// UVs
				Vector2[] uvs = new Vector2[4];				
				// UV v is 1 at the top row, so the texture appears upright on the downward-built
				// quad.
				uvs[ 0 ] = new Vector2( 0.0f, 1.0f );
				uvs[ 1 ] = new Vector2( 1.0f, 1.0f );
				uvs[ 2 ] = new Vector2( 0.0f, 0.0f );
				uvs[ 3 ] = new Vector2( 1.0f, 0.0f );
				graphics.mesh.uv = uvs;
				
				// Normals
				Vector3[] normals = new Vector3[4];
				// All normals point along -Z.
				normals[0] = new Vector3(0.0f, 0.0f, -1.0f);
				normals[1] = new Vector3(0.0f, 0.0f, -1.0f);
				normals[2] = new Vector3(0.0f, 0.0f, -1.0f);
				normals[3] = new Vector3(0.0f, 0.0f, -1.0f);
				graphics.mesh.normals = normals;
				
				// tangentes
				Vector4[] tangents = new Vector4[4];		
				
				// The tangents are fixed values for the flat quad, so Solve is not needed here.
				tangents[0] = new Vector4(1.0f, 0.0f,  0.0f,  -1.0f );
				tangents[1] = new Vector4(1.0f, 0.0f,  0.0f,  -1.0f );			
				tangents[2] = new Vector4(1.0f, 0.0f,  0.0f,  -1.0f );
				tangents[3] = new Vector4(1.0f, 0.0f,  0.0f,  -1.0f );
				graphics.mesh.tangents = tangents;
				
				// The mesh is kept when a new scene loads.
				GameObject.DontDestroyOnLoad(graphics.mesh);

				// Color
				_color = new Color( 0.5f, 0.5f, 0.5f, 1f );
				Color[] colors = new Color[4];
				for( int i = 0; i < 4; i++ ) 
				{
					colors[ i ].r = 0.5f;
					colors[ i ].g = 0.5f; 
					colors[ i ].b = 0.5f;
					colors[ i ].a = 1f;
				}
				graphics.mesh.colors = colors;
			}
			else
			{
				// On re-init only the vertices are rewritten, so the colours, UVs and material
				// stay.
				Vector3[] vertices = graphics.mesh.vertices;				
				vertices[ 0 ] = new Vector3( 0.0f - p_pivotOffset.x, 0.0f + p_pivotOffset.y, 0.0f );
				vertices[ 1 ] = new Vector3( _width- p_pivotOffset.x, 0.0f + p_pivotOffset.y, 0.0f );
				vertices[ 2 ] = new Vector3( 0.0f - p_pivotOffset.x, -_height+ p_pivotOffset.y, 0.0f );
				vertices[ 3 ] = new Vector3( _width- p_pivotOffset.x, -_height+ p_pivotOffset.y, 0.0f );
				graphics.mesh.vertices = vertices;
			}
			
			// renderer shown
			renderer.enabled = true;
			hasDisplay = true;
		}
		
		
		public virtual void _update( float p_deltaTime )
		{
			// Pivot changes are applied here in a batch, once per update, whatever the deltaTime.
			if( _verticeChange == true )
			{
				Vector3[] vertices = graphics.mesh.vertices;				
				vertices[ 0 ] = new Vector3( 0.0f - _pivotOffset.x, 0.0f + _pivotOffset.y, 0.0f );
				vertices[ 1 ] = new Vector3( _width - _pivotOffset.x, 0.0f + _pivotOffset.y, 0.0f );
				vertices[ 2 ] = new Vector3( 0.0f - _pivotOffset.x, -_height + _pivotOffset.y, 0.0f );
				vertices[ 3 ] = new Vector3( _width - _pivotOffset.x, -_height + _pivotOffset.y, 0.0f );
				graphics.mesh.vertices = vertices;
				
				
				_verticeChange = false;
			}
		}
		
		public bool receiveEvent( Event e )
		{
			_dispatcher.receiveEvent(  e );
			
			// The return value is always true, whatever the dispatcher does.
			return true;
		}
		
		public void addEventListener( String type, ListenerCallback listener )
		{
			_dispatcher.addEventListener( type, listener );
		}
		
		public void removeEventListener( String type, ListenerCallback listener )
		{
			_dispatcher.removeEventListener( type, listener );
		}

		
		public virtual void trueDestroy()
		{
			// The mesh is destroyed on its own because it outlives scene loads and is not freed
			// with the GameObject.
			if( graphics != null ) GameObject.Destroy( graphics.mesh );
			GameObject.Destroy( go );
 		}
	}
}
