using System.Collections.Generic;
using UnityEngine;

namespace ZentaLix.Display
{
	/// <summary>
	/// Object2D that holds other display objects: adding a child parents its gameObject to this
	/// one, keeping the child where it stands in the world unless isAddingTRS is set.
	/// </summary>
	public class Object2DContainer : Object2D
	{
		public List<Object2D> children = new List<Object2D>();

		// When set, the child's position, rotation and scale are taken as relative to this
		// container: they are folded with its own on add, and unfolded on remove.
		public bool isAddingTRS;

		public virtual void addChild( Object2D p_child )
		{
			children.Add( p_child );
			p_child.parent = this;
			Transform t = p_child.go.transform;
			if ( isAddingTRS )
			{
				t.position = go.transform.localToWorldMatrix.MultiplyPoint3x4( t.position );
				t.rotation = go.transform.rotation * t.rotation;
				t.localScale = Vector3.Scale( t.localScale, go.transform.lossyScale );
			}
			t.parent = go.transform;
			p_child.isVisible = true;
		}

		public virtual void removeChild( Object2D p_child )
		{
			children.Remove( p_child );
			p_child.parent = null;
			Transform t = p_child.go.transform;
			if ( isAddingTRS )
			{
				t.position = go.transform.worldToLocalMatrix.MultiplyPoint3x4( t.position );
				t.rotation = t.rotation * Quaternion.Inverse( go.transform.rotation );
				Vector3 s = go.transform.lossyScale;
				t.localScale = new Vector3( t.localScale.x / s.x, t.localScale.y / s.y, t.localScale.z / s.z );
			}
			t.parent = null;
		}
	}
}
