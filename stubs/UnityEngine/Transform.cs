// Stand-in for UnityEngine.Transform: position, rotation and scale of a GameObject, local and world, in a
// parent-child hierarchy. World values are composed from the parents' on every read; every change is counted for the
// physics queries.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		private Vector3 _localPosition = Vector3.zero;
		private Quaternion _localRotation = Quaternion.identity;
		private Vector3 _localScale = Vector3.one;
		private Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition
		{
			get { return _localPosition; }
			set { _localPosition = value; Physics.changes++; }
		}

		public Quaternion localRotation
		{
			get { return _localRotation; }
			set { _localRotation = value; Physics.changes++; }
		}

		public Vector3 localScale
		{
			get { return _localScale; }
			set { _localScale = value; Physics.changes++; }
		}

		public Vector3 localEulerAngles
		{
			get { return _localRotation.eulerAngles; }
			set { _localRotation = Quaternion.Euler( value ); Physics.changes++; }
		}

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.localToWorldMatrix.MultiplyPoint3x4( _localPosition ); }
			set { _localPosition = _parent == null ? value : _parent.worldToLocalMatrix.MultiplyPoint3x4( value ); Physics.changes++; }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse( _parent.rotation ) * value; Physics.changes++; }
		}

		public Vector3 lossyScale
		{
			// This stub multiplies the parents' scales axis by axis and ignores their rotations,
			// unlike Unity, whose lossyScale also takes a rotated parent with uneven scale into
			// account.
			get { return _parent == null ? _localScale : Vector3.Scale( _parent.lossyScale, _localScale ); }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS( _localPosition, _localRotation, _localScale );
				return _parent == null ? local : _parent.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get { return localToWorldMatrix.inverse; }
		}

		/// <summary>Setting the parent keeps the world position, rotation and scale, as the engine does.</summary>
		public Transform parent
		{
			get { return _parent; }
			set { SetParent( value, true ); }
		}

		public void SetParent( Transform p_parent, bool p_keepWorld )
		{
			if ( p_parent == _parent ) return;
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			if ( _parent != null ) _parent.children.Remove( this );
			_parent = p_parent;
			Physics.changes++;
			if ( _parent != null ) _parent.children.Add( this );
			if ( p_keepWorld )
			{
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = _parent == null ? Vector3.one : _parent.lossyScale;
				_localScale = new Vector3( Divide( worldScale.x, parentScale.x ), Divide( worldScale.y, parentScale.y ), Divide( worldScale.z, parentScale.z ) );
			}
		}

		private static float Divide( float p_a, float p_b )
		{
			return p_b == 0f ? p_a : p_a / p_b;
		}

		public Transform root
		{
			get { return _parent == null ? this : _parent.root; }
		}

		/// <summary>Finds a child by name, or a descendant by a path such as "a/b". On an instance of a placeholder
		/// prefab a missing child is made blank.</summary>
		public Transform Find( string p_name )
		{
			Transform current = this;
			foreach ( string part in p_name.Split( '/' ) )
			{
				Transform next = null;
				foreach ( Transform child in current.children )
				{
					if ( child.name == part ) { next = child; break; }
				}
				// Unity's Find returns null for a missing child; here a blank child is made
				// instead, but only when the transform Find was called on is a placeholder. The
				// blank is itself flagged as a placeholder, so later Find calls on it also make
				// blanks.
				if ( next == null && gameObject.placeholder )
				{
					GameObject blank = new GameObject( part );
					blank.placeholder = true;
					blank.layer = current.gameObject.layer;
					blank.transform.SetParent( current, false );
					next = blank.transform;
				}
				if ( next == null ) return null;
				current = next;
			}
			return current;
		}

		public Vector3 TransformPoint( Vector3 p_point )
		{
			return localToWorldMatrix.MultiplyPoint3x4( p_point );
		}

		public Vector3 InverseTransformPoint( Vector3 p_point )
		{
			return worldToLocalMatrix.MultiplyPoint3x4( p_point );
		}

		public Vector3 InverseTransformPoint( float p_x, float p_y, float p_z )
		{
			return InverseTransformPoint( new Vector3( p_x, p_y, p_z ) );
		}

		public Vector3 TransformDirection( Vector3 p_direction )
		{
			return rotation * p_direction;
		}

		public void Translate( Vector3 p_translation, Space p_space )
		{
			position += p_space == Space.World ? p_translation : TransformDirection( p_translation );
		}

		public void Translate( float p_x, float p_y, float p_z )
		{
			Translate( new Vector3( p_x, p_y, p_z ), Space.Self );
		}

		public void Rotate( Vector3 p_eulerAngles )
		{
			Rotate( p_eulerAngles, Space.Self );
		}

		public void Rotate( Vector3 p_eulerAngles, Space p_space )
		{
			Quaternion q = Quaternion.Euler( p_eulerAngles );
			if ( p_space == Space.Self ) { _localRotation = _localRotation * q; Physics.changes++; }
			else rotation = q * rotation;
		}

		public void Rotate( float p_x, float p_y, float p_z )
		{
			Rotate( new Vector3( p_x, p_y, p_z ), Space.Self );
		}

		/// <summary>Walks a copy of the children, so the loop body may re-parent or destroy them.</summary>
		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}

	public enum Space
	{
		World,
		Self
	}
}
