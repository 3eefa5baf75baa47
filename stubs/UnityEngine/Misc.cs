// Stand-ins for small engine parts with no behaviour of their own to run here: lights (nothing is drawn) and the
// primitive shapes.
namespace UnityEngine
{
	public sealed class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
		public float range = 10f;
		public int cullingMask = -1;
	}

	public enum PrimitiveType
	{
		Cube = 3
	}
}
