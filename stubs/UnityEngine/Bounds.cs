// Stand-in for UnityEngine.Bounds (engine maths): an axis-aligned box from its centre and size (mesh bounds).
namespace UnityEngine
{
	public struct Bounds
	{
		private Vector3 _center;
		private Vector3 _extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			_center = center;
			_extents = size * 0.5f;
		}

		public Vector3 center
		{
			get { return _center; }
			set { _center = value; }
		}

		public Vector3 size
		{
			get { return _extents * 2f; }
			set { _extents = value * 0.5f; }
		}
	}
}
