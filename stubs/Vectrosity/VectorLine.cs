// Stand-in for Vectrosity's VectorLine (with LineType and Joins): a named line through 2D points, in screen pixels,
// with its material and width, and the GameObject that holds its mesh (one quad a segment, built by Vector.DrawLine).
using UnityEngine;

namespace Vectrosity
{
	public class VectorLine
	{
		internal readonly Vector2[] points;
		internal readonly float width;

		public GameObject vectorObject;

		/// <summary>With nothing drawn, p_capLength and p_depth change nothing here; the one line type and join the
		/// callers use (Continuous, Fill) are what Vector.DrawLine builds.</summary>
		public VectorLine( string p_name, Vector2[] p_points, Material p_material, float p_width, float p_capLength, int p_depth, LineType p_lineType, Joins p_joins )
		{
			points = p_points;
			width = p_width;
			vectorObject = new GameObject( p_name );
			vectorObject.AddComponent<MeshFilter>().mesh = new Mesh();
			vectorObject.AddComponent<MeshRenderer>().sharedMaterial = p_material;
		}
	}

	public enum LineType
	{
		Continuous
	}

	public enum Joins
	{
		Fill
	}
}
