// Stand-in for Vectrosity's Vector (the static drawing calls): DrawLine builds a line's mesh from its points, a quad
// a segment, the segments meeting at mitred joins (Joins.Fill), at z 0; DestroyLine removes the line's object.
using UnityEngine;

namespace Vectrosity
{
	public static class Vector
	{
		public static void DrawLine( VectorLine p_line )
		{
			Vector2[] p = p_line.points;
			int segments = p.Length - 1;
			if ( segments < 1 ) return;
			Vector3[] vertices = new Vector3[ segments * 4 ];
			int[] triangles = new int[ segments * 6 ];
			for ( int i = 0; i < segments; i++ )
			{
				Vector2 start = Offset( p, i, i, p_line.width ), end = Offset( p, i, i + 1, p_line.width );
				vertices[ i * 4 ] = p[ i ] + start;
				vertices[ i * 4 + 1 ] = p[ i ] - start;
				vertices[ i * 4 + 2 ] = p[ i + 1 ] + end;
				vertices[ i * 4 + 3 ] = p[ i + 1 ] - end;
				int[] quad = { 0, 2, 1, 2, 3, 1 };
				for ( int k = 0; k < 6; k++ ) triangles[ i * 6 + k ] = i * 4 + quad[ k ];
			}
			Mesh mesh = p_line.vectorObject.GetComponent<MeshFilter>().mesh;
			mesh.vertices = vertices;
			mesh.triangles = triangles;
			mesh.RecalculateBounds();
		}

		/// <summary>Half the width across segment p_segment at point p_point; where the segment meets another, the
		/// offset is mitred along both so their edges meet.</summary>
		private static Vector2 Offset( Vector2[] p_points, int p_segment, int p_point, float p_width )
		{
			Vector2 normal = Normal( p_points[ p_segment ], p_points[ p_segment + 1 ] );
			int other = p_point == p_segment ? p_segment - 1 : p_segment + 1;
			if ( other >= 0 && other + 1 < p_points.Length )
			{
				Vector2 miter = ( normal + Normal( p_points[ other ], p_points[ other + 1 ] ) ).normalized;
				float cos = Vector2.Dot( miter, normal );
				if ( cos > 0.1f ) return miter * ( p_width * 0.5f / cos );
			}
			return normal * ( p_width * 0.5f );
		}

		private static Vector2 Normal( Vector2 p_from, Vector2 p_to )
		{
			Vector2 d = ( p_to - p_from ).normalized;
			return new Vector2( -d.y, d.x );
		}

		public static void DestroyLine( VectorLine p_line )
		{
			if ( p_line != null ) Object.Destroy( p_line.vectorObject );
		}
	}
}
