/*
 * Keeps one static GUI display tree and turns the mouse state of each frame into GUIMouseEvents
 * for the components under the cursor. Reading root the first time builds both the root component
 * and an orthographic camera that renders only GUI_LAYER. The ratioFactor setter and update
 * dereference that camera, so root must be touched first (addChild does this). Each update
 * hit-tests through getTargets, then sends ROLL_OUT and ROLL_OVER by comparing against last
 * frame's list, then DRAG, DOWN, CLICK, UP and STOP_DRAG. Press, drag and roll-over state is kept
 * in static fields between frames.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZentaLix.Display.GUI
{
	public class UIDisplayList  
	{
		/// <summary>
		/// Read only when root builds the camera, so changing GUI_DEPTH or GUI_LAYER afterwards has
		/// no effect on it.
		/// </summary>
		public static int GUI_DEPTH = 10;
		
		public static int GUI_LAYER = 10;
		
		protected static GameObject _guiCam;
		
		protected static int dispatchCount = 0;
		
		/// <summary>
		/// Orthographic size is half the visible height, so the view is ratioFactor × pixelHeight
		/// units tall; with ratio 1 one world unit is one screen pixel.
		/// </summary>
		public static float ratioFactor {
			get { return _ratioFactor; }
			set { 
				_ratioFactor = value;
				_guiCam.camera.orthographicSize = _ratioFactor * _guiCam.camera.pixelHeight / 2;
				// Centring at (w/2, -h/2) puts the top-left of the screen at world (0,0), with
				// downward screen y as negative world y.
				_guiCam.transform.position = new Vector3(_guiCam.camera.pixelWidth / 2, -_guiCam.camera.pixelHeight / 2, -300);
				// Viewport (0,1) is the top-left corner; with width 800 and ratio 2 the view is
				// 1600 wide around x=400, so root moves to x=-400.
				Vector3 v = _guiCam.camera.ViewportToWorldPoint( new Vector3(0, 1, 0) );
				_root.setPosition( (int)v.x, 0 );
			}
		}
		private static float _ratioFactor = 1;
		
		public static UIComponent _root;
		public static  UIComponent root {
			get { 
				// Lazy creation: the first read builds the root and its camera together.
				if ( _root == null ) {
					_root = new UIComponent();
					_root.init("root", 0, 0, new Vector2(0, 0));
					_root.go.layer = GUI_LAYER;
					
					_guiCam = new GameObject("GUICamera");
					_guiCam.AddComponent<Camera>();
					_guiCam.camera.orthographic = true;
					_guiCam.camera.orthographicSize = ratioFactor * _guiCam.camera.pixelHeight / 2;
					_guiCam.camera.depth = GUI_DEPTH;
					// Clearing only depth leaves whatever lower-depth cameras drew, so the GUI
					// renders over the scene.
					_guiCam.camera.clearFlags = CameraClearFlags.Depth;
					// With GUI_LAYER 10 the mask is 1024, and clearing bit 0 leaves it unchanged.
					_guiCam.camera.cullingMask = 1 << GUI_LAYER;
					_guiCam.camera.cullingMask &= ~1;
					
					_guiCam.transform.position = new Vector3(_guiCam.camera.pixelWidth / 2, -_guiCam.camera.pixelHeight / 2, -300);
					// Parenting makes the camera follow transforms applied to the root's
					// GameObject.
					_guiCam.transform.parent = _root.go.transform;
				}
				return _root;
			}
		}
		
		/// <summary>
		/// Null until root has been read.
		/// </summary>
		public static Camera guiCam {
			get { 
				if (_guiCam != null && _guiCam.camera != null) {
					return _guiCam.camera; 
				} else {
					return null;
				}
			}
		}
		
		/// <summary>
		/// Components that were under the mouse last frame; comparing against it decides which ones
		/// get ROLL_OUT and which get ROLL_OVER.
		/// </summary>
		protected static List<UIComponent> rolled_over_list = new List<UIComponent>();
		
		protected static int clickCount = 0;
		protected static int clickFrame = -1;
		
		protected static GUIMouseEvent currentMouseEvent;
		
		protected static bool mousePressed = false;
		protected static Vector2 lastMousePosition = Vector2.zero;
		
		protected static UIComponent _focused;
		public static  UIComponent focused {
			get { return _focused; }
		}
		
		/// <summary>
		/// The component that received DOWN; it gets DRAG each frame while pressed and STOP_DRAG on
		/// release.
		/// </summary>
		protected static UIComponent _dragged;
		
		private static Vector2 _mousePosition;
		/// <summary>
		/// Set by update before hit testing; getTargets compares bounds against this, not its
		/// mousePosition argument.
		/// </summary>
		private static Vector2 _worldMousePosition;
		private static Vector3 _currElemWorldPosition;
		
		// Optimisation for touches system
		private static List<UIComponent> _interactiveExclusiveUIComponentsList;
		/// <summary>
		/// While set, only these subtrees are hit-tested and root is not added to the targets.
		/// </summary>
		public static void setInteractiveExclusiveUIComponentsList( List<UIComponent> p_list ) {
			_interactiveExclusiveUIComponentsList = p_list;
		}
		
		private static bool _isClearInteractiveExclusiveUIComponentsListAsked = false;
		/// <summary>
		/// Takes effect at the end of the next update, which then makes the following update return
		/// at once.
		/// </summary>
		public static void clearInteractiveExclusiveUIComponentsList() {
			_isClearInteractiveExclusiveUIComponentsListAsked = true;
		}
		private static bool _skipNextUpdate = false;
		
		public static void addChild( UIComponent p_child ) {
			root.addChild(p_child);
		}

		/// <summary>
		/// Dropping it from the roll-over list first means it gets no ROLL_OUT after removal.
		/// </summary>
		public static void removeChild( UIComponent p_child ) {
			rolled_over_list.Remove(p_child);
			root.removeChild(p_child);
		}
		
		public static void update () {
			if (_skipNextUpdate == true) {
				_skipNextUpdate = false;
				return;
			}
			
			// Re-syncs the camera when the screen size changes; here y is set to
			// -orthographicSize, which equals -pixelHeight/2 only when ratioFactor is 1.
			float guiCamOrthographicSize = _ratioFactor * _guiCam.camera.pixelHeight / 2;
			if (_guiCam.camera.orthographicSize != guiCamOrthographicSize) {
				_guiCam.camera.orthographicSize = guiCamOrthographicSize;
				_guiCam.transform.position = new Vector3(_guiCam.camera.pixelWidth / 2, -guiCamOrthographicSize, -300);
			}
			
			// mousex holds the horizontal pixel and mousey the vertical one, measured from the
			// top. On a 600-pixel screen, an Input y of 100 gives 500.
			float mousex = (Input.mousePosition.x);
			float mousey = Screen.height-(Input.mousePosition.y);
		
			// Every event below is built with this false value.
			bool shiftKeyUp = false;
	
			_mousePosition = new Vector2(mousex, mousey);
			// Converts the raw bottom-origin Input position, not the flipped one.
			_worldMousePosition = (Vector2)_guiCam.camera.ScreenToWorldPoint(Input.mousePosition);
			
			List<UIComponent> targets;
			
			if (_interactiveExclusiveUIComponentsList == null) {
				// Root is appended last, so it is a target every frame.
				targets = getTargets(root, _mousePosition);
				targets.Add(_root);
			} else {
				targets = new List<UIComponent>();
				foreach (UIComponent uiComponent in _interactiveExclusiveUIComponentsList) {
					targets.AddRange(getTargets(uiComponent, _mousePosition));
				}
			}
			// Taken before roll-outs are removed, so ROLL_OVER events carry last frame's first
			// entry.
			UIComponent topTarget = ( rolled_over_list.Count > 0 ) ? rolled_over_list[ 0 ] : null;
			
			// if there were items under the mouse on the last frame, 
			// see if we have to change our focus
			// remove out of focus imtes from the list
			if ( rolled_over_list.Count > 0 ) {
				int c = rolled_over_list.Count;
				UIComponent rme = null;
				// Walks backward because entries are removed during the loop; a handler that stops
				// propagation ends the pass, and the remaining stale entries are checked again
				// next frame.
				for ( int i = c - 1; i > -1; i-- ) {
					rme = rolled_over_list[ i ];
					if ( rme != null && rme.go != null && !targets.Contains(rme) ) {
						currentMouseEvent = new GUIMouseEvent( GUIMouseEvent.ROLL_OUT, mousex, mousey, ( targets.Count > 0 ) ? targets[0] : null, shiftKeyUp );
						currentMouseEvent.target = rme;
						rolled_over_list.Remove( rme );
						rme.receiveEvent( currentMouseEvent );
						if (currentMouseEvent.isPropagating == false) break;
					} 
				}
			}
			
			foreach (UIComponent target in targets) {
				if (!rolled_over_list.Contains( target )) {
					currentMouseEvent = new GUIMouseEvent( GUIMouseEvent.ROLL_OVER, mousex, mousey, topTarget, shiftKeyUp );
					currentMouseEvent.target = target;
					rolled_over_list.Add( target );
					target.receiveEvent(currentMouseEvent);
				}
			}
			
			// Deltas are in top-origin screen pixels: a y of 300 last frame and 310 now gives
			// deltaY 10, a downward move.
			if (mousePressed && _dragged != null) {
				GUIMouseEvent mouseevt = new GUIMouseEvent( GUIMouseEvent.DRAG, mousex, mousey, null, shiftKeyUp );
				mouseevt.target = _dragged;
				mouseevt.deltaX = mousex - lastMousePosition.x;
				mouseevt.deltaY = mousey - lastMousePosition.y;
				_dragged.receiveEvent(mouseevt);
			}

			// Both loops break at once, so only targets[0] receives DOWN and becomes focused and
			// dragged; with no targets focus is cleared and no press starts.
			if (!mousePressed && Input.GetMouseButtonDown(0))
			{
				// release current focus
				_focused = null;
				foreach (UIComponent target in targets) {
					currentMouseEvent = new GUIMouseEvent( GUIMouseEvent.DOWN, mousex, mousey, null, shiftKeyUp );
					currentMouseEvent.target = target;
					_focused = target;
					_dragged = target;
					foreach (UIComponent rtarg in targets) {
						rtarg.receiveEvent( currentMouseEvent );
						break;
					}
					mousePressed = true;
					break;
				}
			}
			
			// UP
			if (mousePressed && Input.GetMouseButtonUp(0))
			{
				// dispatch the click
				if (targets.Count > 0 && targets[0] == _dragged) {
					// CLICK only fires when release lands on the component that was pressed, and
					// goes only to targets[0].
					foreach (UIComponent target in targets) {
						GUIMouseEvent clickevt = new GUIMouseEvent( GUIMouseEvent.CLICK, mousex, mousey, null, shiftKeyUp );
						clickevt.target = _dragged;
						target.receiveEvent(clickevt);
						break;
					}
				}
				
				// dispatch the mouse up
				foreach (UIComponent target in targets) {
					// Every target under the release point gets UP, each naming the pressed
					// component as target.
					currentMouseEvent = new GUIMouseEvent( GUIMouseEvent.UP, mousex, mousey, null, shiftKeyUp );
						currentMouseEvent.target = _dragged;
					target.receiveEvent(currentMouseEvent);
				}
				
				// STOP_DRAG goes to the pressed component even when release happens elsewhere.
				if ( _dragged != null ) {
					GUIMouseEvent mouseevt = new GUIMouseEvent( GUIMouseEvent.STOP_DRAG, mousex, mousey, null, shiftKeyUp );
					mouseevt.target = _dragged;
					_dragged.receiveEvent(mouseevt);
				}
				
				mousePressed = false;
				_dragged = null;
			}
			
			// Kept for next frame's drag deltas.
			lastMousePosition = _mousePosition;
			
			// Clearing after the pass lets this frame still use the exclusive list.
			if (_isClearInteractiveExclusiveUIComponentsListAsked == true) {
				_interactiveExclusiveUIComponentsList = null;
				_skipNextUpdate = true;
			}
			_isClearInteractiveExclusiveUIComponentsListAsked = false;
		}
		
		/// <summary>
		/// Children are checked last-to-first before the element itself, and the first child
		/// subtree with a hit is returned as is, so the result holds at most one component and
		/// never includes an ancestor of a hit. A child with mouseChildren false is skipped
		/// entirely, itself included.
		/// </summary>
		protected static List<UIComponent> getTargets(UIComponent guiElem, Vector2 mousePosition) {
			List<UIComponent> targets = new List<UIComponent>();
			for (int i = guiElem.children.Count - 1; i > -1; i--) {
				UIComponent component = guiElem.children[i] as UIComponent;
				if (component != null && component.go != null && component.mouseChildren) {
					List<UIComponent> childTargets = getTargets(component, mousePosition);
					foreach (UIComponent childTarget in childTargets) {
						targets.Add(childTarget);
					}
					if (childTargets.Count > 0) {
						return targets;
					}
				}
			}
			
			float x = guiElem.go.transform.position.x;
			// Negated so both sides compare in downward-positive coordinates. Bounds are strict:
			// at x=100, pivot 0 and width 50, only world x in (100,150) hits.
			float y = -(guiElem.go.transform.position.y);
			
			if (guiElem.mouseEnabled && guiElem.isVisible && _worldMousePosition.x > (x - guiElem.pivotOffset.x) && -_worldMousePosition.y > (y - guiElem.pivotOffset.y) 
						&& _worldMousePosition.x < (x + guiElem.width - guiElem.pivotOffset.x ) && -_worldMousePosition.y < (y + guiElem.height - guiElem.pivotOffset.y)) {
				// Maps the mouse to an atlas UV in the current frame's rect and counts a hit only
				// where alpha is non-zero; currentFrame is read as 1-based here. With atlas width
				// 512 and scaleX 1, a point 64 pixels right of the left edge gives u = uvRect.x +
				// 0.125.
				if (guiElem.hitTestOnPixel) {
					Rect uvRect = guiElem.currentAnim.atlasUVs[guiElem.currentAnim.frameIndexInAtlas[guiElem.currentFrame - 1]];
					
					_currElemWorldPosition = guiElem.go.transform.position;	
					
					float u = uvRect.x + ((_worldMousePosition.x - _currElemWorldPosition.x + guiElem.pivotOffset.x) / ( guiElem.scaleX * guiElem.atlas.width ));
					float v = uvRect.y - ((-_worldMousePosition.y + _currElemWorldPosition.y + guiElem.pivotOffset.y) / ( guiElem.scaleY * guiElem.atlas.height ));

					Color color = guiElem.atlas.GetPixel((int)(guiElem.atlas.width * u), (int)(guiElem.atlas.height * v));
					
					if (color.a != 0) {
						targets.Add(guiElem);
					}
				} else {
					targets.Add(guiElem);
				}
			}
			return targets;
		}

	}
}
