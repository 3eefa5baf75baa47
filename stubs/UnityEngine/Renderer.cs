// Stand-in for UnityEngine.Renderer, MeshRenderer and TrailRenderer: whether an object is drawn and with which materials. Nothing is
// drawn; `isVisible` says whether it would be (switched on, in an active object, in the view of a camera that draws its layer).
namespace UnityEngine
{
	public class Renderer : Component
	{
		private Material _sharedMaterial;
		private bool _ownMaterial;

		public bool enabled = true;

		/// <summary>As the engine culls: the mesh's bounds in the world (the object's position when it has no mesh) at
		/// least partly in the view of an enabled camera, in an active object, whose culling mask holds the object's layer.</summary>
		public bool isVisible
		{
			get
			{
				if ( !enabled || !gameObject.isActive ) return false;
				Vector3[] corners = WorldCorners();
				foreach ( Camera c in Engine.cameras )
				{
					if ( c.enabled && c.gameObject.isActive && ( c.cullingMask & ( 1 << gameObject.layer ) ) != 0 && c.Sees( corners ) ) return true;
				}
				return false;
			}
		}

		/// <summary>The eight corners of the mesh filter's bounds, taken through the object's transform (a placeholder's
		/// look-up would add a blank filter, so the object's own parts are searched).</summary>
		private Vector3[] WorldCorners()
		{
			MeshFilter filter = (MeshFilter)gameObject.components.Find( c => c is MeshFilter && !c._destroyed );
			if ( filter == null || filter.sharedMesh == null ) return new Vector3[] { transform.position };
			Matrix4x4 toWorld = transform.localToWorldMatrix;
			Vector3 center = filter.sharedMesh.bounds.center, extents = filter.sharedMesh.bounds.size * 0.5f;
			Vector3[] corners = new Vector3[ 8 ];
			for ( int i = 0; i < 8; i++ )
			{
				Vector3 sign = new Vector3( ( i & 1 ) * 2 - 1, ( i & 2 ) - 1, ( i & 4 ) / 2 - 1 );
				corners[ i ] = toWorld.MultiplyPoint3x4( center + Vector3.Scale( extents, sign ) );
			}
			return corners;
		}

		public Material sharedMaterial
		{
			get { return _sharedMaterial; }
			set
			{
				_sharedMaterial = value;
				_ownMaterial = false;
			}
		}

		/// <summary>As in the engine, the first read gives this renderer its own copy of the shared material.</summary>
		public Material material
		{
			get
			{
				if ( !_ownMaterial && sharedMaterial != null )
				{
					sharedMaterial = new Material( sharedMaterial );
					_ownMaterial = true;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	/// <summary>Stand-in for UnityEngine.TrailRenderer: the trail's length in seconds and its widths.</summary>
	public sealed class TrailRenderer : Renderer
	{
		public float time = 5f;
		public float startWidth = 1f;
		public float endWidth = 1f;
	}
}
