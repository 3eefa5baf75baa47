// Stand-in for UnityEngine.Camera: the view's projection maths (orthographic or perspective) between screen,
// viewport and world points; nothing is rendered.
using System;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color( 0.19f, 0.3f, 0.47f, 0f );
		public Rect rect = new Rect( 0f, 0f, 1f, 1f );

		public static Camera main
		{
			get
			{
				foreach ( GameObject go in GameObject.FindGameObjectsWithTag( "MainCamera" ) )
				{
					Camera c = go.camera;
					if ( c != null && c.enabled ) return c;
				}
				return null;
			}
		}

		public Rect pixelRect
		{
			get { return new Rect( rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height ); }
			set { rect = new Rect( value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height ); }
		}

		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }
		public float aspect { get { return pixelHeight == 0f ? 1f : pixelWidth / pixelHeight; } }

		/// <summary>Half the view's height at distance p_z in front of the camera.</summary>
		private float HalfHeight( float p_z )
		{
			return orthographic ? orthographicSize : (float)Math.Tan( fieldOfView * 0.5f * Mathf.Deg2Rad ) * p_z;
		}

		/// <summary>Whether a box, given by its world corners, lies at least partly in the view: no side of the view
		/// (left, right, bottom, top, near and far planes) has every corner beyond it, as the engine culls.</summary>
		internal bool Sees( Vector3[] p_corners )
		{
			int[] beyond = new int[ 6 ];
			Quaternion toView = Quaternion.Inverse( transform.rotation );
			foreach ( Vector3 p in p_corners )
			{
				Vector3 v = toView * ( p - transform.position );
				float h = HalfHeight( v.z ), w = h * aspect;
				if ( v.x < -w ) beyond[ 0 ]++;
				if ( v.x > w ) beyond[ 1 ]++;
				if ( v.y < -h ) beyond[ 2 ]++;
				if ( v.y > h ) beyond[ 3 ]++;
				if ( v.z < nearClipPlane ) beyond[ 4 ]++;
				if ( v.z > farClipPlane ) beyond[ 5 ]++;
			}
			return Array.IndexOf( beyond, p_corners.Length ) < 0;
		}

		public Vector3 ViewportToWorldPoint( Vector3 p_point )
		{
			float h = HalfHeight( p_point.z );
			Vector3 local = new Vector3( ( p_point.x - 0.5f ) * 2f * h * aspect, ( p_point.y - 0.5f ) * 2f * h, p_point.z );
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint( Vector3 p_point )
		{
			Vector3 local = Quaternion.Inverse( transform.rotation ) * ( p_point - transform.position );
			float h = HalfHeight( local.z );
			return new Vector3( local.x / ( 2f * h * aspect ) + 0.5f, local.y / ( 2f * h ) + 0.5f, local.z );
		}

		public Vector3 ScreenToWorldPoint( Vector3 p_point )
		{
			Rect r = pixelRect;
			return ViewportToWorldPoint( new Vector3( ( p_point.x - r.x ) / r.width, ( p_point.y - r.y ) / r.height, p_point.z ) );
		}

		public Vector3 WorldToScreenPoint( Vector3 p_point )
		{
			Rect r = pixelRect;
			Vector3 v = WorldToViewportPoint( p_point );
			return new Vector3( r.x + v.x * r.width, r.y + v.y * r.height, v.z );
		}
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		Depth = 3,
		Nothing = 4
	}
}
