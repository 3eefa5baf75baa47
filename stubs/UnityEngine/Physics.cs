// Stand-in for the engine's physics queries (Physics, Collider, BoxCollider, SphereCollider, Rigidbody, RaycastHit):
// rays and swept spheres are tested for real against the boxes and spheres of the active colliders; nothing moves.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		public static void IgnoreLayerCollision( int p_layer1, int p_layer2 )
		{
		}

		public static bool Raycast( Vector3 p_origin, Vector3 p_direction, out RaycastHit p_hit )
		{
			return Raycast( p_origin, p_direction, out p_hit, float.PositiveInfinity );
		}

		public static bool Raycast( Vector3 p_origin, Vector3 p_direction, out RaycastHit p_hit, float p_maxDistance )
		{
			RaycastHit[] hits = SphereCastAll( p_origin, 0f, p_direction, p_maxDistance );
			p_hit = hits.Length > 0 ? hits[ 0 ] : new RaycastHit();
			return hits.Length > 0;
		}

		public static RaycastHit[] RaycastAll( Vector3 p_origin, Vector3 p_direction )
		{
			return SphereCastAll( p_origin, 0f, p_direction, float.PositiveInfinity );
		}

		public static RaycastHit[] RaycastAll( Vector3 p_origin, Vector3 p_direction, float p_maxDistance )
		{
			return SphereCastAll( p_origin, 0f, p_direction, p_maxDistance );
		}

		/// <summary>Counts the changes that move a collider or change their set (transforms, colliders added, removed or
		/// resized): the world spheres below are made anew after one.</summary>
		internal static int changes = 1;
		private static int _spheresAt;
		private static Collider[] _colliders = new Collider[ 0 ];
		private static Vector4[] _spheres = new Vector4[ 0 ];

		/// <summary>The hits along the ray (widened by p_radius) up to p_maxDistance, nearest first, on the default
		/// raycast layers (all but Ignore Raycast); as in the engine, a collider around the start is not hit.</summary>
		public static RaycastHit[] SphereCastAll( Vector3 p_origin, float p_radius, Vector3 p_direction, float p_maxDistance )
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 dir = p_direction.normalized;
			if ( _spheresAt != changes )
			{
				_spheresAt = changes;
				_colliders = Engine.colliders.ToArray();
				_spheres = new Vector4[ _colliders.Length ];
				for ( int i = 0; i < _colliders.Length; i++ ) _spheres[ i ] = _colliders[ i ].BoundingSphere();
			}
			for ( int i = 0; i < _colliders.Length; i++ )
			{
				// A quick miss: the ray passes wide of a sphere that holds the whole collider.
				double reach = _spheres[ i ].w + p_radius, x = _spheres[ i ].x - p_origin.x, y = _spheres[ i ].y - p_origin.y, z = _spheres[ i ].z - p_origin.z;
				double along = x * dir.x + y * dir.y + z * dir.z;
				if ( along < -reach || x * x + y * y + z * z - along * along > reach * reach ) continue;
				Collider c = _colliders[ i ];
				float distance;
				if ( ( DefaultRaycastLayers & ( 1 << c.gameObject.layer ) ) != 0 && c.gameObject.isActive && c.enabled && c.Intersect( p_origin, dir, p_radius, out distance ) && distance <= p_maxDistance )
				{
					RaycastHit hit = new RaycastHit();
					hit.collider = c;
					hit.distance = distance;
					hits.Add( hit );
				}
			}
			hits.Sort( ( a, b ) => a.distance.CompareTo( b.distance ) );
			return hits.ToArray();
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public abstract class Collider : Component
	{
		private Vector3 _center;

		public bool enabled = true;

		public Vector3 center
		{
			get { return _center; }
			set { _center = value; Physics.changes++; }
		}

		/// <summary>Whether the ray hits this collider, and how far along it (in world units). The ray is taken into the
		/// collider's space one parent at a time; its direction being a unit one, its parameter there is its world length.</summary>
		internal bool Intersect( Vector3 p_origin, Vector3 p_direction, float p_radius, out float p_distance )
		{
			Vector3 o = p_origin, d = p_direction;
			ToLocal( transform, ref o, ref d );
			Vector3 scale = transform.lossyScale;
			float localRadius = p_radius / Mathf.Max( Mathf.Max( Mathf.Abs( scale.x ), Mathf.Abs( scale.y ) ), Mathf.Max( Mathf.Abs( scale.z ), 1e-6f ) );
			float t;
			bool hit = IntersectLocal( o - center, d, localRadius, out t );
			p_distance = hit ? t : 0f;
			return hit;
		}

		/// <summary>How far from its centre the collider reaches, in its own space.</summary>
		internal abstract float extent { get; }

		/// <summary>A world sphere (centre, and radius as w) that holds the whole collider.</summary>
		internal Vector4 BoundingSphere()
		{
			Vector3 p = transform.position;
			return new Vector4( p.x, p.y, p.z, ( center.magnitude + extent ) * Stretch( transform ) );
		}

		/// <summary>The most the transform and its parents can stretch a length.</summary>
		private static float Stretch( Transform p_transform )
		{
			Vector3 s = p_transform.localScale;
			float stretch = Mathf.Max( Mathf.Abs( s.x ), Mathf.Max( Mathf.Abs( s.y ), Mathf.Abs( s.z ) ) );
			return p_transform.parent == null ? stretch : stretch * Stretch( p_transform.parent );
		}

		private static void ToLocal( Transform p_transform, ref Vector3 p_origin, ref Vector3 p_direction )
		{
			if ( p_transform.parent != null ) ToLocal( p_transform.parent, ref p_origin, ref p_direction );
			Quaternion inverse = Quaternion.Inverse( p_transform.localRotation );
			Vector3 s = p_transform.localScale, unscale = new Vector3( 1f / s.x, 1f / s.y, 1f / s.z );
			p_origin = Vector3.Scale( inverse * ( p_origin - p_transform.localPosition ), unscale );
			p_direction = Vector3.Scale( inverse * p_direction, unscale );
		}

		internal abstract bool IntersectLocal( Vector3 p_origin, Vector3 p_direction, float p_radius, out float p_t );
	}

	public sealed class BoxCollider : Collider
	{
		private Vector3 _size = Vector3.one;

		public Vector3 size
		{
			get { return _size; }
			set { _size = value; Physics.changes++; }
		}

		internal override float extent { get { return size.magnitude * 0.5f; } }

		internal override bool IntersectLocal( Vector3 p_origin, Vector3 p_direction, float p_radius, out float p_t )
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for ( int axis = 0; axis < 3; axis++ )
			{
				float half = size[ axis ] * 0.5f + p_radius, o = p_origin[ axis ], d = p_direction[ axis ];
				if ( Math.Abs( d ) < 1e-9f )
				{
					if ( o < -half || o > half ) { p_t = 0f; return false; }
					continue;
				}
				float t1 = ( -half - o ) / d, t2 = ( half - o ) / d;
				near = Math.Max( near, Math.Min( t1, t2 ) );
				far = Math.Min( far, Math.Max( t1, t2 ) );
			}
			p_t = near;
			return near <= far && near >= 0f;
		}
	}

	public sealed class SphereCollider : Collider
	{
		private float _radius = 0.5f;

		public float radius
		{
			get { return _radius; }
			set { _radius = value; Physics.changes++; }
		}

		internal override float extent { get { return radius; } }

		internal override bool IntersectLocal( Vector3 p_origin, Vector3 p_direction, float p_radius, out float p_t )
		{
			float r = radius + p_radius;
			float a = Vector3.Dot( p_direction, p_direction ), b = 2f * Vector3.Dot( p_origin, p_direction ), c = Vector3.Dot( p_origin, p_origin ) - r * r;
			float disc = b * b - 4f * a * c;
			p_t = 0f;
			if ( disc < 0f || a == 0f ) return false;
			float t1 = ( -b - (float)Math.Sqrt( disc ) ) / ( 2f * a );
			p_t = t1;
			return t1 >= 0f;
		}
	}

	public sealed class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64
	}
}
