// Stand-in for UnityEngine.Mesh and MeshFilter: vertex arrays kept as the engine keeps them (each read gives a copy,
// each write replaces the array), with bounds and normals recomputed on request (bounds also on the first vertices and each
// triangle list, as the engine does).
namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		private Vector3[] _vertices = new Vector3[ 0 ];
		private int[] _triangles = new int[ 0 ];
		private Vector2[] _uv = new Vector2[ 0 ];
		private Vector3[] _normals = new Vector3[ 0 ];
		private Vector4[] _tangents = new Vector4[ 0 ];
		private Color[] _colors = new Color[ 0 ];

		public Bounds bounds;

		/// <summary>As in the engine, the bounds follow the first vertices given and each new triangle list.</summary>
		public Vector3[] vertices
		{
			get { return (Vector3[])_vertices.Clone(); }
			set
			{
				bool first = _vertices.Length == 0;
				_vertices = Copy( value );
				if ( first ) RecalculateBounds();
			}
		}
		public int[] triangles { get { return (int[])_triangles.Clone(); } set { _triangles = Copy( value ); RecalculateBounds(); } }
		public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = Copy( value ); } }
		public Vector2[] uv2;
		public Vector3[] normals { get { return (Vector3[])_normals.Clone(); } set { _normals = Copy( value ); } }
		public Vector4[] tangents { get { return (Vector4[])_tangents.Clone(); } set { _tangents = Copy( value ); } }
		public Color[] colors { get { return (Color[])_colors.Clone(); } set { _colors = Copy( value ); } }

		internal int colorCount { get { return _colors.Length; } }

		/// <summary>Setting an array copies it; setting null clears the channel, as in the engine.</summary>
		private static T[] Copy<T>( T[] p_array )
		{
			return p_array == null ? new T[ 0 ] : (T[])p_array.Clone();
		}

		internal Color FirstColor()
		{
			return _colors[ 0 ];
		}

		public void RecalculateBounds()
		{
			if ( _vertices.Length == 0 ) { bounds = new Bounds( Vector3.zero, Vector3.zero ); return; }
			Vector3 min = _vertices[ 0 ], max = _vertices[ 0 ];
			foreach ( Vector3 v in _vertices )
			{
				min = Vector3.Min( min, v );
				max = Vector3.Max( max, v );
			}
			bounds = new Bounds( ( min + max ) * 0.5f, max - min );
		}

		public void RecalculateNormals()
		{
			Vector3[] normals = new Vector3[ _vertices.Length ];
			for ( int i = 0; i + 2 < _triangles.Length; i += 3 )
			{
				Vector3 a = _vertices[ _triangles[ i ] ], b = _vertices[ _triangles[ i + 1 ] ], c = _vertices[ _triangles[ i + 2 ] ];
				Vector3 n = Vector3.Cross( b - a, c - a );
				normals[ _triangles[ i ] ] += n;
				normals[ _triangles[ i + 1 ] ] += n;
				normals[ _triangles[ i + 2 ] ] += n;
			}
			for ( int i = 0; i < normals.Length; i++ ) normals[ i ] = normals[ i ].normalized;
			_normals = normals;
		}

		/// <summary>A unit cube centred on the origin, for CreatePrimitive.</summary>
		internal static Mesh Cube()
		{
			Mesh mesh = new Mesh();
			mesh.name = "Cube";
			Vector3[] v = new Vector3[ 8 ];
			for ( int i = 0; i < 8; i++ ) v[ i ] = new Vector3( ( i & 1 ) - 0.5f, ( ( i >> 1 ) & 1 ) - 0.5f, ( ( i >> 2 ) & 1 ) - 0.5f );
			mesh._vertices = v;
			mesh._triangles = new int[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 };
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();
			return mesh;
		}
	}

	public sealed class MeshFilter : Component
	{
		private Mesh _mesh;

		public Mesh sharedMesh
		{
			get { return _mesh; }
		}

		public Mesh mesh
		{
			get
			{
				if ( _mesh == null ) _mesh = new Mesh();
				return _mesh;
			}
			set { _mesh = value; }
		}
	}
}
