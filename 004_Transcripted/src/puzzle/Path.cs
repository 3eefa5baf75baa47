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

		public Path () : base()
		{
			invertStudyFlare = false;
		}

		/// <summary>
		/// Empty hooks for subclasses; overriding without calling base loses nothing.
		/// </summary>
		public virtual void nydusInit(Transcripted.levels.LevelManager p_levelManagerRef) {}
		
		public virtual void nydusBleed() {}

	}
}
