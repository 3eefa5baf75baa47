/*
 * A GUI display node built on MovieClip: it flips the y axis so that positive y points down, keeps
 * a parent link and a children list for the UI tree, and passes GUI events to a private
 * GUIEventDispatcher. The prev, next and parentList properties let it sit in a TList. When
 * isAddingTRS is set, addChild and removeChild rewrite the child's transform around the Unity
 * reparenting, so the child's values carry across the change of parent.
 */
using System.Collections.Generic;
using System;
using ZentaLix.DataS;

using UnityEngine;

namespace ZentaLix.Display.GUI
{
	public class UIComponent : MovieClip, IGUIEventDispatcher, INodeListable<UIComponent>
	{
		public UIComponent prev { get; set; }
		public UIComponent next { get; set; }
		public TList<UIComponent > parentList { get; set; }

		public UIComponent parent;
		// From Comps menu
		private bool _interceptRollOver;
		private bool _interceptClick;

		private GUIEventDispatcher _guiDispatcher;

		public bool hitTestOnPixel;

		public bool mouseEnabled;
		public bool mouseChildren;

		public bool interceptRollOver { get{ return _interceptRollOver; }set{ _interceptRollOver = value; } }
		public bool interceptClick { get{ return _interceptClick; }set{ _interceptClick = value; } }


		/// <summary>
		/// The sign is inverted in both directions: setting y to 5 stores localPosition.y = -5, and
		/// reading it returns 5.
		/// </summary>
		public override float y{
			get{ return -go.transform.localPosition.y;}
			set{
				_y = -value;
				go.transform.localPosition = new Vector3( go.transform.localPosition.x , -value, go.transform.localPosition.z );
			} 
		}

		/// <summary>
		/// The y axis is flipped here too. The left edge is the world x minus the pivot offset
		/// times scale, and the offset is mirrored when flipped. With x 50, width 100, pivot 20 and
		/// scale 1, x is 30, or -30 when flipX is set.
		/// </summary>
		public UnityEngine.Rect screenBound{ get {
				return new UnityEngine.Rect(
					go.transform.position.x - ( _flipX ? _width - _pivotOffset.x : _pivotOffset.x ) * _scaleX,
					-go.transform.position.y - ( _flipY ? _height - _pivotOffset.y : _pivotOffset.y ) * _scaleY,
					width * _scaleX,
					_height * _scaleY
				);
			}
		}

		public override float z{
			get{ 
				return go.transform.localPosition.z;
			}
			set{
				_z = value;
				go.transform.localPosition = new Vector3( go.transform.localPosition.x, go.transform.localPosition.y, value );
			} 
		}
		
		/// <summary>
		/// x comes from the stored _x field, not from the transform; y is read back from the
		/// transform and negated.
		/// </summary>
		public override Vector2 position{
			get{ return new Vector2( _x , -go.transform.localPosition.y );}
		}
		/// <summary>
		/// Both constructors enable mouse input, keep the GameObject across scene loads, and create
		/// a fresh children list and dispatcher.
		/// </summary>
		public UIComponent(){
			mouseEnabled = true;
			mouseChildren = true;

			UnityEngine.Object.DontDestroyOnLoad( go );
			
			children = new List<Object2D>();
			_guiDispatcher = new GUIEventDispatcher();
		}

		public UIComponent( string p_ref, float p_x, float p_y ) : base( p_ref, p_x, p_y){ 

			mouseEnabled = true;
			mouseChildren = true;

			UnityEngine.Object.DontDestroyOnLoad( go );

			children = new List<Object2D>();
			_guiDispatcher = new GUIEventDispatcher();
		}
		

		public override void init( string p_protoName ){ 
			base.init( p_protoName );

			mouseEnabled = true;
			mouseChildren = true;
		}

		private static float incZ = 0.0001f;

		/// <summary>
		/// Unity keeps the world pose when the parent is assigned. Pre-mapping the child through
		/// this node's local-to-world matrix therefore turns the child's old coordinates into its
		/// local coordinates under this node.
		/// </summary>
		public void addChild( UIComponent p_child )
		{
			children.Add( p_child );
			p_child.parent = this;
			p_child.go.layer = UIDisplayList.GUI_LAYER;

			if( isAddingTRS ){
				Matrix4x4 l2wMatrix = go.transform.localToWorldMatrix;
				p_child.go.transform.position = l2wMatrix.MultiplyPoint3x4( p_child.go.transform.position );
				p_child.go.transform.rotation = go.transform.rotation * p_child.go.transform.rotation;
				p_child.go.transform.localScale = Vector3.Scale( p_child.go.transform.localScale, go.transform.lossyScale );
			}
			p_child.go.transform.parent = go.transform;
			p_child.isVisible = true;
		}

		/// <summary>
		/// Children that are not UIComponents go to the base implementation. For UIComponents the
		/// collider is destroyed, and under isAddingTRS the world-to-local mapping is applied
		/// before detaching, so the old local values become world values once the parent is
		/// cleared.
		/// </summary>
		public override void removeChild( Object2D p_child ){
			UIComponent component = p_child as UIComponent;
			if( component == null ){
				base.removeChild( p_child );
				return;
			}
			if( component.go.collider != null ){
				UnityEngine.Object.Destroy( component.go.collider );
			}
			// Mute that if adding or substracting was not handled
			if( isAddingTRS ){
				Matrix4x4 l2wMatrix = go.transform.worldToLocalMatrix;
				component.go.transform.position = l2wMatrix.MultiplyPoint3x4( component.go.transform.position );
				component.go.transform.rotation = component.go.transform.rotation * Quaternion.Inverse(go.transform.rotation);
				component.go.transform.localScale = new Vector3( 
					( 1 / go.transform.lossyScale.x ) * component.go.transform.localScale.x,
					( 1 / go.transform.lossyScale.y ) * component.go.transform.localScale.y,
					( 1 / go.transform.lossyScale.z ) * component.go.transform.localScale.z
				 	);
			}
			children.Remove( component );
			component.isVisible = false;
			component.parent = null;
			// DoIt
			component.go.transform.parent = null;
		}

		/// <summary>
		/// Always reports the event as handled, whatever the listeners do.
		/// </summary>
		public bool receiveEvent( GUIEvent e )
		{
			_guiDispatcher.receiveEvent( e );

			return true;
		}
		
		public void addEventListener( string type, GUIListenerCallback listener )
		{
			_guiDispatcher.addEventListener( type, listener );
		}
		public void removeEventListener( string type, GUIListenerCallback listener )
		{
			_guiDispatcher.removeEventListener( type, listener );
		}

		/// <summary>
		/// Detaching first removes this node from its parent's children list before the base
		/// teardown.
		/// </summary>
		public override void destroy(){
			if( parent != null ){
				parent.removeChild( this );
			}
			base.destroy ();
		}
	}	
}
