using System;
using System.Reflection;
using UnityEngine;
using System.Collections.Generic;

namespace Transcripted.puzzle
{
	/// <summary>
	/// Path is itself a List of points, so callers add, index and iterate points directly; order of
	/// insertion is path order.
	/// </summary>
	public class Path : System.Collections.Generic.List<Vector3> 
	{

		private int _spaceBetweenDebug;
		public int spaceBetween {
			get { return _spaceBetweenDebug; }
			set { _spaceBetweenDebug = value; }
		}

		public Vector2 decal;
		public bool invertStudyFlare;

		/// <summary>
		/// Screen units between two beads: Story5 and Story20, which lay their own circles, space
		/// beads about 48 units apart.
		/// </summary>
		public static float BILLE_SIZE = 48;

		/// <summary>
		/// Least tangent length of a leg, so that portals set close together still get a loop long
		/// enough for a chain.
		/// </summary>
		private const float MIN_TANGENT = 2000;

		public Path () : base()
		{
			invertStudyFlare = false;
		}

		/// <summary>
		/// Builds the rail's points from the nydus portals the subclass declares: float fields named
		/// nydus&lt;Name&gt;X/Y or nydus&lt;Name&gt;_x/_y, with an optional R/_r rotation in degrees. In
		/// declaration order the first portal is the entry, the last one the exit, and the others
		/// (nodes included) are passed through on a smooth curve. A point is (x, y, heading in
		/// degrees); points are BILLE_SIZE / spaceBetween apart, so one bead spans spaceBetween
		/// points and spaceBetween must be set first. A layout without portal fields crosses the
		/// 1280x720 screen from its left edge to its right edge, where Path6 puts its portals.
		/// </summary>
		public void init()
		{
			List<string> names = new List<string>();
			List<float[]> portals = new List<float[]>();
			FieldInfo[] fields = GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			Array.Sort(fields, (a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
			foreach (FieldInfo field in fields)
			{
				string name = field.Name.ToLower();
				if (field.FieldType != typeof(float) || !name.StartsWith("nydus")) continue;
				string key = name.Substring(0, name.Length - 1).TrimEnd('_');
				int k = names.IndexOf(key);
				if (k < 0)
				{
					k = names.Count;
					names.Add(key);
					portals.Add(new float[] { 0, 0, float.NaN });
				}
				int axis = "xyr".IndexOf(name[name.Length - 1]);
				if (axis >= 0) portals[k][axis] = (float)field.GetValue(this);
			}

			int first = names.FindIndex(p => !p.Contains("node"));
			int last = names.FindLastIndex(p => !p.Contains("node"));
			List<float[]> route = new List<float[]>();
			if (first < 0 || first == last)
			{
				route.Add(new float[] { -5, 100, 0 });
				route.Add(new float[] { 1285, 350, 180 });
			}
			else
			{
				route.Add(portals[first]);
				for (int k = 0; k < portals.Count; k++)
				{
					if (k != first && k != last) route.Add(portals[k]);
				}
				route.Add(portals[last]);
			}

			// Unit headings: the entry leaves along its portal's rotation, the exit is entered
			// against it, other points follow their neighbours.
			int n = route.Count;
			float[] tx = new float[n], ty = new float[n];
			for (int i = 0; i < n; i++)
			{
				float r = route[i][2];
				if (i == 0 && !float.IsNaN(r)) { tx[i] = (float)Math.Cos(r * Math.PI / 180); ty[i] = -(float)Math.Sin(r * Math.PI / 180); }
				else if (i == n - 1 && !float.IsNaN(r)) { tx[i] = -(float)Math.Cos(r * Math.PI / 180); ty[i] = (float)Math.Sin(r * Math.PI / 180); }
				else
				{
					float[] a = route[i == 0 ? 0 : i - 1], b = route[i == n - 1 ? i : i + 1];
					float d = (float)Math.Sqrt((b[0] - a[0]) * (b[0] - a[0]) + (b[1] - a[1]) * (b[1] - a[1]));
					tx[i] = d > 0 ? (b[0] - a[0]) / d : 1;
					ty[i] = d > 0 ? (b[1] - a[1]) / d : 0;
				}
			}

			// Each leg is a cubic Hermite curve, walked in small steps and resampled at equal
			// distances.
			Clear();
			float step = BILLE_SIZE / spaceBetween;
			float px = route[0][0], py = route[0][1], run = 0;
			float z = (float)(Math.Atan2(ty[0], tx[0]) * 180 / Math.PI);
			Add(new Vector3(px, py, z));
			for (int i = 0; i < n - 1; i++)
			{
				float[] p0 = route[i], p1 = route[i + 1];
				float len = (float)Math.Sqrt((p1[0] - p0[0]) * (p1[0] - p0[0]) + (p1[1] - p0[1]) * (p1[1] - p0[1]));
				float m = Math.Max(len, MIN_TANGENT);
				int sub = (int)(4 * (len + m) / step) + 1;
				for (int j = 1; j <= sub; j++)
				{
					float s = (float)j / sub, s2 = s * s, s3 = s2 * s;
					float h00 = 2 * s3 - 3 * s2 + 1, h10 = s3 - 2 * s2 + s, h01 = 3 * s2 - 2 * s3, h11 = s3 - s2;
					float qx = h00 * p0[0] + h10 * m * tx[i] + h01 * p1[0] + h11 * m * tx[i + 1];
					float qy = h00 * p0[1] + h10 * m * ty[i] + h01 * p1[1] + h11 * m * ty[i + 1];
					float dx = qx - px, dy = qy - py;
					float d = (float)Math.Sqrt(dx * dx + dy * dy);
					if (d <= 0) continue;
					dx /= d;
					dy /= d;
					float h = (float)(Math.Atan2(dy, dx) * 180 / Math.PI);
					while (h - z > 180) h -= 360;
					while (h - z < -180) h += 360;
					z = h;
					while (run + d >= step)
					{
						px += dx * (step - run);
						py += dy * (step - run);
						d -= step - run;
						run = 0;
						Add(new Vector3(px, py, z));
					}
					run += d;
					px = qx;
					py = qy;
				}
			}
		}

		/// <summary>
		/// Empty hooks for subclasses; overriding without calling base loses nothing.
		/// </summary>
		public virtual void nydusInit(Transcripted.levels.LevelManager p_levelManagerRef) {}
		
		public virtual void nydusBleed() {}

	}
}
