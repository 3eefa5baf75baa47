// Stand-in for UnityEngine.Rect (engine maths): a rectangle from its x, y corner and its width and height,
// with its edges (xMin/xMax/yMin/yMax and the old left/top) and a point test.
using System.Globalization;

namespace UnityEngine
{
	public struct Rect
	{
		private float _x;
		private float _y;
		private float _width;
		private float _height;

		public Rect(float left, float top, float width, float height)
		{
			_x = left;
			_y = top;
			_width = width;
			_height = height;
		}

		public float x
		{
			get { return _x; }
		}

		public float y
		{
			get { return _y; }
		}

		public float width
		{
			get { return _width; }
		}

		public float height
		{
			get { return _height; }
		}

		public float xMin
		{
			get { return _x; }
		}

		public float yMin
		{
			get { return _y; }
		}

		public float xMax
		{
			get { return _x + _width; }
		}

		public float yMax
		{
			get { return _y + _height; }
		}

		// True when the point lies inside, the min edges included and the max edges excluded.
		public bool Contains(Vector2 point)
		{
			return point.x >= _x && point.x < _x + _width && point.y >= _y && point.y < _y + _height;
		}

		public float left
		{
			get { return _x; }
		}

		public float top
		{
			get { return _y; }
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", _x, _y, _width, _height);
		}
	}
}
