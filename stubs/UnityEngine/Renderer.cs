// Stand-in for UnityEngine.Renderer, MeshRenderer and TrailRenderer: whether an object is drawn and with which materials. Nothing is
// drawn; `isVisible` says whether it would be (switched on, in an active object).
namespace UnityEngine
{
	public class Renderer : Component
	{
		private Material[] _materials = new Material[ 1 ];
		private bool _ownMaterial;

		public bool enabled = true;

		public bool isVisible
		{
			get { return enabled && gameObject.isActive; }
		}

		public Material sharedMaterial
		{
			get { return _materials.Length > 0 ? _materials[ 0 ] : null; }
			set
			{
				if ( _materials.Length == 0 ) _materials = new Material[ 1 ];
				_materials[ 0 ] = value;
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

		public Material[] materials
		{
			get { return (Material[])_materials.Clone(); }
			set { _materials = (Material[])value.Clone(); }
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
