/*
 * Drives the main orthographic camera. The constructor sets up the camera, its culling layers and
 * two image effects. Each update call builds a target view rectangle around the avatar, eases
 * viewBounds toward it, then places the camera and passes the result on: the GUI camera gets the
 * same ortho size, the background gets this call's movement, and AssetManager gets the view as
 * fractions of the level. resetCamPosition does the same placement with no easing. viewBounds uses
 * world coordinates with y pointing up, so levels span x 0..levelSize.x and y -levelSize.y..0.
 */
using System;
using Transcripted;
using Transcripted.levels;
using Transcripted.ships;
using Transcripted.imageEffects;
using Transcripted.gui;
using ZentaLix.Display;
using ZentaLix.Display.GUI;

using UnityEngine;

namespace Transcripted
{
	/// <summary>
	/// A plain class rather than a MonoBehaviour, so Unity never calls update on it: its owner must
	/// call it. It must also be constructed after a camera tagged MainCamera exists.
	/// </summary>
	public class CameraManager
	{
		public GameObject mainCam;
		
		/// <summary>
		/// Width over height; the base-resolution setters and getNewViewBounds use it to derive one
		/// side from the other.
		/// </summary>
		public float aspectRatio = 16f / 9f;
		
		private Vector2 _baseResolution = new Vector2(1600, 900);
		
		
		/// <summary>
		/// World units per screen pixel vertically, recomputed in update as view height over
		/// Screen.height; e.g. a 900-unit view on a 1080-pixel screen gives about 0.833.
		/// </summary>
		public float scaleRatio = 1f;
		
		public float zoomRatio = 1f;
		
		/// <summary>
		/// Current view rectangle in world space: x is the west edge, y the north (top) edge, and
		/// height runs downward from y, so the bottom edge is y - height.
		/// </summary>
		public Rect viewBounds;
		
		/// <summary>
		/// Width and height of the view, taken from viewBounds when a level exists and from the app
		/// size otherwise; both cameras' ortho size is half its y.
		/// </summary>
		public Vector2 currentViewSize;
		
		public NoiseEffectWrapper noise;
		private MonoBehaviour _bloomAndFlare;
		
		public bool isNoiseOn
		{
			set { noise.enabled = value; }
			get { return noise.enabled; }
		}

		public bool isBloomAndFlareOn
		{
			set { _bloomAndFlare.enabled = value; }
			get { return _bloomAndFlare.enabled; }
		}
		
		/// <summary>
		/// When true, update returns at once, freezing the view, the background offset and the
		/// level-space data until it is cleared.
		/// </summary>
		public bool isLocked = false;
		
		public CameraManager ()
		{
			// FindWithTag returns null when no object carries the tag, so a MainCamera-tagged
			// object with a camera must exist or the following lines throw.
			mainCam = GameObject.FindWithTag("MainCamera");
			
			// Set camera display properties
			mainCam.camera.orthographic = true;
			// Ortho size is half the visible height in world units; this 76 is only a starting
			// value, replaced by half the view height once update or resetCamPosition runs.
			mainCam.camera.orthographicSize = 76f;
			// Start from layer 0 alone (mask value 1), then OR in each gameplay layer's bit, 1
			// shifted left by the layer index.
			mainCam.camera.cullingMask = 1;
			mainCam.camera.cullingMask |= 1 << Main.ignoreRaycastLayer;
			mainCam.camera.cullingMask |= 1 << Main.prefabEntityLayer;
			mainCam.camera.cullingMask |= 1 << Main.prefabObstacleLayer;
			mainCam.camera.cullingMask |= 1 << Main.avatarLayer;
			
			// These clears run after the ORs, so these three layers stay hidden even if one of
			// their indices matches a layer added above.
			mainCam.camera.cullingMask &= ~(1 << Main.bgLayer);
			mainCam.camera.cullingMask &= ~(1 << Main.scalable2dGUILayer);
			mainCam.camera.cullingMask &= ~(1 << Main.splashScreenLayer);

			
			// Clears only the depth buffer, so this camera draws over what cameras with a lower
			// depth already rendered instead of wiping their colour.
			mainCam.camera.clearFlags = CameraClearFlags.Depth;
			mainCam.camera.depth = -2f;
			
			// The lookup is by component name, and the as-cast yields null if that component is
			// not a NoiseEffectWrapper; the next line would then throw.
			this.noise = mainCam.GetComponent("NoiseEffect") as NoiseEffectWrapper;
			this.noise.grainIntensityMin = 0.05f;
			this.noise.grainIntensityMax = 0.1f;
			
			// Kept as a plain MonoBehaviour, so only its enabled flag is reachable, through
			// isBloomAndFlareOn; its initial state is left untouched here.
			this._bloomAndFlare = mainCam.GetComponent("BloomAndLensFlares") as MonoBehaviour;
	
			// Grain starts switched off, with the intensity range above ready for when a caller
			// enables it through isNoiseOn.
			this.isNoiseOn = false;
			this.isLocked = false;
		}
		
		/// <summary>
		/// Each call adds another AudioSource component to the main camera, so sources accumulate.
		/// playOnAwake is off so nothing plays until the caller starts it, and the clip is assigned
		/// only when one is given.
		/// </summary>
		public AudioSource addAudioSource(AudioClip defaultSound = null)
		{
			AudioSource r = mainCam.AddComponent <AudioSource> ();
			r.playOnAwake = false;
			if (defaultSound != null)
				r.clip = defaultSound;
					
			return r;
		}
		
		public Vector2 mousePosition
		{
			// Converts the mouse's pixel position to world space and negates y, so the result has
			// y growing downward, opposite to viewBounds.
			get{ Vector3 t = mainCam.camera.ScreenToWorldPoint(new Vector3( Input.mousePosition.x,Input.mousePosition.y,0f)); return new Vector2( t.x, -t.y); }
		}
		
		/// <summary>
		/// World x at the screen centre; Screen.width / 2 is integer division, so odd widths drop
		/// half a pixel. camCenterY negates y the same way mousePosition does.
		/// </summary>
		public float camCenterX { get { return mainCam.camera.ScreenToWorldPoint(new Vector2( Screen.width / 2,Screen.height / 2)).x; } }
		public float camCenterY { get { return -mainCam.camera.ScreenToWorldPoint(new Vector2( Screen.width / 2,Screen.height / 2)).y; } }
		
		public Vector2 baseResolution { get { return _baseResolution; } }
		public float baseResolutionHeight
		{
			get { return _baseResolution.y; }
			// Rebuilds the width from aspectRatio, e.g. a height of 720 gives (1280, 720).
			set { _baseResolution = new Vector2(value * aspectRatio ,value); }
		}
		public float baseResolutionWidth
		{
			get { return _baseResolution.x; }
			// Rebuilds the height from aspectRatio, e.g. a width of 1920 gives (1920, 1080).
			set { _baseResolution = new Vector2(value,value / aspectRatio); }
		}

		/// <summary>
		/// Axis-aligned box around the points with y pointing up: the Rect's x is the smallest x
		/// and its y the largest y, and the box extends downward. Fewer than two points give a
		/// zero-size box at the first point, so an empty array throws. E.g. (0,0), (10,5), (-2,3)
		/// give Rect(-2, 5, 12, 5).
		/// </summary>
		private Rect makeBoundingBox(Vector2[] insidePoints)
		{
			if (insidePoints.Length < 2)
				return new Rect(insidePoints[0].x, insidePoints[0].y, 0, 0);
			
			float maxX = insidePoints[0].x;
			float minX = insidePoints[0].x;
			float maxY = insidePoints[0].y;
			float minY = insidePoints[0].y;
			
			foreach(Vector2 point in insidePoints)
			{
				// else-if is enough here: min and max both start at the first point, so no value
				// can be below the minimum and above the maximum at once.
				if (point.x < minX)
				    minX = point.x;
				else if (point.x > maxX)
				    maxX = point.x;

				if (point.y < minY)
				    minY = point.y;
				else if (point.y > maxY)
				    maxY = point.y;
				
				
			}
			Rect r = new Rect(minX, maxY, maxX - minX, maxY - minY);
			return r;
		}
								 
		/// <summary>
		/// Builds a view centred on focusPoint that covers insidePoints. It then runs aspect,
		/// level-fit, minimum-size, maximum-zoom, focus and aspect steps in turn, and ends with a
		/// refit into the level because those steps can push the box outside it again.
		/// </summary>
		private Rect getNewViewBounds( Vector2 focusPoint, float maxHeight,Vector2[] insidePoints=null)
		{
			LevelManager pLevelManager = Main.ROOT.levelManager;
			
			// Without points, the area to cover defaults to 760 by 500 units centred on the focus
			// point.
			if (insidePoints == null)
				insidePoints = new Vector2[2] {new Vector2(focusPoint.x - 380, focusPoint.y - 250), new Vector2(focusPoint.x + 380, focusPoint.y + 250)};
			
			float screenWest = focusPoint.x - Screen.width / 2;
			float screenEast = focusPoint.x + Screen.width / 2;
			float screenNorth = focusPoint.y - Screen.height / 2;
			float screenSouth = focusPoint.y + Screen.height / 2;
			
			Rect bounds = makeBoundingBox(insidePoints);
			
			// Largest distance from the focus to either edge of the box on each axis; doubling it
			// gives a box centred on the focus. E.g. focus x 100 with box x 0..300 gives 200, so
			// west is -100 and width 400.
			float maxXMagnitude = Math.Max( Mathf.Abs(focusPoint.x - bounds.x), Mathf.Abs(focusPoint.x - bounds.x - bounds.width));
			float maxYMagnitude = Math.Max( Mathf.Abs(focusPoint.y - bounds.y), Mathf.Abs(focusPoint.y - (bounds.y - bounds.height)));
			
			
		    float innerWest = focusPoint.x - maxXMagnitude;
			float innerNorth = focusPoint.y + maxYMagnitude;
			float innerWidth = maxXMagnitude * 2;
			float innerHeight = maxYMagnitude * 2;
			
			// expand dimension larger in proportion to aspect ratio
			if (innerWidth > innerHeight * aspectRatio)
			{
			    // Growing the height by d raises the north edge by d/2 so the box stays centred;
			    // the else branch widens sideways the same way.
			    float heightFromWidth = innerWidth / aspectRatio;
			    innerNorth += (heightFromWidth - innerHeight) / 2;
			    innerHeight = heightFromWidth;
			}
			else
			{
			    float widthFromHeight = innerHeight * aspectRatio;
			    innerWest -= (widthFromHeight - innerWidth) / 2;
			    innerWidth = widthFromHeight;
			}
			
			// fit into level size
			if (innerWest < 0)
			{
			    // Whatever lies left of x 0 is cut off, shrinking the width by the overshoot
			    // rather than shifting the box.
			    innerWidth += innerWest;
			    innerWest = 0;
			}
			
			// Past the east edge the box is moved left to end at levelSize.x, after being narrowed
			// to the level width if it is wider.
			if (innerWest + innerWidth > pLevelManager.levelSize.x)
			{
			    if (innerWest > pLevelManager.levelSize.x && Debug.isDebugBuild)
			        Debug.LogError("boundsX is still out of level size");
			
			    if (innerWidth > pLevelManager.levelSize.x)
			        innerWidth = pLevelManager.levelSize.x;
			
			    innerWest = pLevelManager.levelSize.x - innerWidth;
			}
			
			// The north edge must stay at or below 0 and the bottom (north minus height) at or
			// above -levelSize.y; these checks mirror the horizontal ones.
			if (innerNorth > 0)
			{
			    innerHeight -= innerNorth;
			    innerNorth = 0;
			}
			
			if (-innerNorth + innerHeight > pLevelManager.levelSize.y)
			{
			    if (-innerNorth > pLevelManager.levelSize.x && Debug.isDebugBuild)
			        Debug.LogError("boundsY is still out of level size");
			
			    if (innerHeight > pLevelManager.levelSize.y)
			        innerHeight = pLevelManager.levelSize.y;
			
			    innerNorth = -pLevelManager.levelSize.y + innerHeight;
			}
			
			// expand to base bounds
			if (innerWidth < pLevelManager.baseViewSize.x)
			{
			    // Narrower than the level's base view: widen to baseViewSize around the same
			    // centre, with the west edge clamped at 0.
			    float width = pLevelManager.baseViewSize.x;
			
			    innerWest -= (pLevelManager.baseViewSize.x - innerWidth) / 2;
			    if (innerWest < 0) innerWest = 0;
			    innerWidth = width;
			}
			if (innerHeight < pLevelManager.baseViewSize.y)
			{
			   	float height = pLevelManager.baseViewSize.y;
			
			    innerNorth += (pLevelManager.baseViewSize.y - innerHeight) / 2;
			    if (innerNorth > 0) innerNorth = 0;
			    innerHeight = height;
			}
			
			// restrain to max zoom
			if (innerWidth > maxHeight * aspectRatio)
			{
			   	float width = maxHeight * aspectRatio;
			
			    innerWest += (innerWidth - width) / 2;
			    innerWidth = width;
			}
			if (innerHeight > maxHeight)
			{
			   	float height = pLevelManager.baseViewSize.y;
			
			    innerNorth -= (innerHeight - height) / 2;
			    innerHeight = height;
			}
			
			// favor focus point
			if (innerWest > focusPoint.x)
			    innerWest = focusPoint.x;
			// Together with the check above, pulls the west or north edge onto the focus point
			// when the focus would lie outside that edge.
			if (innerNorth < focusPoint.y)
			    innerNorth = focusPoint.y;
			
			// fit to aspect ratio
			if (innerWidth > innerHeight * aspectRatio)
			{
			    float heightFromWidth = innerWidth / aspectRatio;
			    innerNorth += (heightFromWidth - innerHeight) / 2;
			    if (innerNorth > 0) innerNorth = 0;
			    innerHeight = heightFromWidth;
			}
			else
			{
			    float widthFromHeight = innerHeight * aspectRatio;
			    innerWest -= (widthFromHeight - innerWidth) / 2;
			    if (innerWest < 0) innerWest = 0;
			    innerWidth = widthFromHeight;
			}
			
			// final refits (because we could have expanded them)
			if (innerWest < 0)
			{
			    innerWidth += innerWest;
			    innerWest = 0;
			}
			
			if (innerWest + innerWidth > pLevelManager.levelSize.x)
			{
			    if (innerWest > pLevelManager.levelSize.x && Debug.isDebugBuild)
			        Debug.LogError("boundsX is still out of level size");
			
			    if (innerWidth > pLevelManager.levelSize.x)
			        innerWidth = pLevelManager.levelSize.x;
			
			    innerWest = pLevelManager.levelSize.x - innerWidth;
			}
			
			if (innerNorth > 0)
			{
			    innerHeight -= innerNorth;
			    innerNorth = 0;
			}
			
			if (-innerNorth + innerHeight > pLevelManager.levelSize.y)
			{
			    if (-innerNorth > pLevelManager.levelSize.x && Debug.isDebugBuild)
			        Debug.LogError("boundsY is still out of level size");
			
			    if (innerHeight > pLevelManager.levelSize.y)
			        innerHeight = pLevelManager.levelSize.y;
			
			    innerNorth = -pLevelManager.levelSize.y + innerHeight;
			}
			
			bounds = new Rect(innerWest, innerNorth, innerWidth, innerHeight);
			
			return bounds;
		}
		
		/// <summary>
		/// Scales the level's base view by a single zoom factor. The factor is the larger ratio of
		/// the points' half extents to half the base view, clamped to the range 1..p_zoomMax and
		/// then to what the level can hold. Without points the factor stays 1.
		/// </summary>
		private Rect getNewViewBounds2( Vector2 focusPoint, float p_zoomMax, Vector2[] insidePoints=null)
		{
			float maxZoom = p_zoomMax;
			
			LevelManager levelManager = Main.ROOT.levelManager;
			
			float screenWest = focusPoint.x - Screen.width / 2;
			float screenEast = focusPoint.x + Screen.width / 2;
			float screenNorth = focusPoint.y - Screen.height / 2;
			float screenSouth = focusPoint.y + Screen.height / 2;
			
			float zoom = 1;
			
			Rect bounds;
			
			float innerWest, innerNorth, innerWidth, innerHeight;
			
			if (insidePoints != null)
			{
				bounds = makeBoundingBox(insidePoints);
				
				innerWidth = Mathf.Max( Mathf.Abs(focusPoint.x - bounds.x), Mathf.Abs(focusPoint.x - bounds.x - bounds.width));
				innerHeight = Mathf.Max( Mathf.Abs(focusPoint.y - bounds.y), Mathf.Abs(focusPoint.y - (bounds.y - bounds.height)));
				
				// E.g. with a 1600 by 900 base view, half extents of 1200 and 450 give zoom
				// max(1.5, 1) = 1.5, which yields a 2400 by 1350 view.
				zoom = Mathf.Max(innerWidth / (Main.ROOT.levelManager.baseViewSize.x / 2), innerHeight / (Main.ROOT.levelManager.baseViewSize.y / 2));
				
				if (zoom < 1)
					zoom = 1;
				if (zoom > maxZoom)
					zoom = maxZoom;
				
				// If the zoomed width exceeds the level, zoom drops to the ratio of level width to
				// base width, and lower still if the height then exceeds the level too.
				if (zoom * Main.ROOT.levelManager.baseViewSize.x > Main.ROOT.levelManager.levelSize.x)
				{
					
					zoom = Main.ROOT.levelManager.levelSize.x / Main.ROOT.levelManager.baseViewSize.x;
					if (zoom * Main.ROOT.levelManager.baseViewSize.y > Main.ROOT.levelManager.levelSize.y)
					{
						zoom = Main.ROOT.levelManager.levelSize.y / Main.ROOT.levelManager.baseViewSize.y;
					}
				}
			}
			
			// Half sizes at this point, so the west and north edges can be centred on the focus,
			// clamped to 0, and only then doubled.
			innerWidth = zoom * Main.ROOT.levelManager.baseViewSize.x / 2;
			innerHeight = zoom * Main.ROOT.levelManager.baseViewSize.y / 2;
			
			innerWest = Math.Max(0, focusPoint.x - innerWidth);
			innerNorth = Math.Min(0, focusPoint.y + innerHeight);
			
			innerWidth *= 2;
			innerHeight *= 2;
			
			// A box running past the east or south edge is shifted back inside; its size is not
			// reduced.
			if (innerWest + innerWidth > Main.ROOT.levelManager.levelSize.x)
			{
				innerWest = Main.ROOT.levelManager.levelSize.x - innerWidth;
			}
			
			if (-innerNorth + innerHeight > Main.ROOT.levelManager.levelSize.y)
			{
				innerNorth = -(Main.ROOT.levelManager.levelSize.y - innerHeight );
			}
			
			bounds = new Rect(innerWest, innerNorth, innerWidth, innerHeight);
			
			return bounds;
		}
		
		/// <summary>
		/// Gives a view exactly the size of the level's base view (zoom 1), centred on the avatar
		/// and kept inside the level. pAvatar.y is negated to match viewBounds' upward y.
		/// </summary>
		private Rect getNewViewBounds3( Vector2 focusPoint, float p_zoomMax, Vector2[] insidePoints=null)
		{
			LevelManager levelManager = Main.ROOT.levelManager;
			
			float screenWest = focusPoint.x - Screen.width / 2;
			float screenEast = focusPoint.x + Screen.width / 2;
			float screenNorth = focusPoint.y - Screen.height / 2;
			float screenSouth = focusPoint.y + Screen.height / 2;

			Rect bounds;
			
			float innerWest, innerNorth, innerWidth, innerHeight;
			

			float zoom = 1;
			               
			innerWidth = zoom * Main.ROOT.levelManager.baseViewSize.x / 2;
			innerHeight = zoom * Main.ROOT.levelManager.baseViewSize.y / 2;
			
			innerWest = Math.Max(0, focusPoint.x - innerWidth);
			innerNorth = Math.Min(0, focusPoint.y + innerHeight);
			
			innerWidth *= 2;
			innerHeight *= 2;
			
			if (innerWest + innerWidth > Main.ROOT.levelManager.levelSize.x)
			{
				innerWest = Main.ROOT.levelManager.levelSize.x - innerWidth;
			}
			
			if (-innerNorth + innerHeight > Main.ROOT.levelManager.levelSize.y)
			{
				innerNorth = -(Main.ROOT.levelManager.levelSize.y - innerHeight );
			}

			AvatarShip pAvatar = Main.ROOT.avatar;
			
			
			// Round levels let the view overhang each level edge by 5% of the level size; e.g. a
			// 10000-wide level lets west go down to -500 and east up to 10500.
			if (levelManager is LevelRound)
			{
				innerWest = Mathf.Max(pAvatar.x - innerWidth / 2, -levelManager.levelSize.x * 0.05f);
				if (innerWest + innerWidth  > levelManager.levelSize.x * 1.05f)
					innerWest = levelManager.levelSize.x * 1.05f - innerWidth;
				innerNorth = Mathf.Min(-pAvatar.y + innerHeight / 2, levelManager.levelSize.y * 0.05f);
				// north - height is the bottom edge; when it falls below the allowed floor, the
				// box is moved up so its bottom sits on the floor.
				if (innerNorth - innerHeight < - (levelManager.levelSize.y * 1.05f) )
					innerNorth = -(levelManager.levelSize.y * 1.05f - innerHeight);
			}
			else
			{
				// Other levels clamp strictly to x 0..levelSize.x and y -levelSize.y..0. The east
				// check runs after the west clamp, so a view wider than the level ends flush with
				// the east edge.
				innerWest = Mathf.Max(pAvatar.x - innerWidth / 2, 0);
				if (innerWest + innerWidth > levelManager.levelSize.x )
					innerWest = levelManager.levelSize.x - innerWidth;
				
				innerNorth = Mathf.Min(-pAvatar.y + innerHeight / 2,0);
				if (innerNorth - innerHeight < - (levelManager.levelSize.y ))
					innerNorth = -(levelManager.levelSize.y- innerHeight);
			}
			
			bounds = new Rect(innerWest, innerNorth, innerWidth, innerHeight);
			return bounds;
		}
		
		/// <summary>
		/// Snaps straight to the target view with no easing. Unlike update, it ignores isLocked and
		/// the avatar's hasDNA and passes interestPointsDNA whenever a level exists.
		/// </summary>
		public void resetCamPosition()
		{
			LevelManager levelManager = Main.ROOT.levelManager;
			AvatarShip pAvatar = Main.ROOT.avatar;

			if (levelManager != null)
			{
				viewBounds = getNewViewBounds3( new Vector2(pAvatar.clip.go.transform.position.x, pAvatar.clip.go.transform.position.y), 1.35f, levelManager.interestPointsDNA);

			}
			else
			{
				// With no level, the view is the application area offset by its margins.
				viewBounds = new Rect(Main.ROOT.appMarginH, Main.ROOT.appMarginV, Main.ROOT.appWidth, Main.ROOT.appHeight);
			}
			
			currentViewSize = new Vector2(viewBounds.width, viewBounds.height);
			
			mainCam.camera.orthographic = true;
			// Half the view height, so the camera shows exactly viewBounds.height world units; the
			// GUI camera gets the same size so both zoom together.
			mainCam.camera.orthographicSize = currentViewSize.y / 2;
			UIDisplayList.guiCam.orthographicSize = currentViewSize.y / 2;
			
			// Centre of the rect: y minus half the height, because the rect hangs down from its
			// north edge.
			mainCam.transform.position = new Vector3(viewBounds.x + viewBounds.width / 2,
			                                      viewBounds.y - viewBounds.height / 2, -900);
			if (levelManager != null)
			{
				// The view as fractions of the level, with y measured from the level's floor. E.g.
				// a 2000-high level with view y -500 and height 900 puts the bottom at -1400, 600
				// above the floor, so the second component is 0.3.
				Vector4 screenLevelSpace = new Vector4(viewBounds.x / levelManager.levelSize.x,
			                                       		(levelManager.levelSize.y - viewBounds.height + viewBounds.y) / levelManager.levelSize.y,
			                                       		viewBounds.width / levelManager.levelSize.x,
			                                       		viewBounds.height / levelManager.levelSize.y);
				AssetManager.instance.setScreenLevelSpace(screenLevelSpace);
			}
			
		}
		 
		/// <summary>
		/// Moves each viewBounds component 10% of the remaining gap per call. A component snaps to
		/// the target once within 0.5 units (avatar hasDNA) or 1 unit (otherwise). E.g. x going
		/// from 0 toward 100 takes the values 10, 19, 27.1 and so on.
		/// </summary>
		public void update()
		{
			if (isLocked)
				return;
			
			LevelManager levelManager = Main.ROOT.levelManager;
			AvatarShip pAvatar = Main.ROOT.avatar;

			// Negated old position; once the new position is added after easing, this holds the
			// movement made during this call.
			float deltaX = -viewBounds.x;
			float deltaY = -viewBounds.y;
			
			Rect targetBounds;
			
			if (levelManager != null)
			{
				if (Main.ROOT.avatar.hasDNA)
				{
					targetBounds = getNewViewBounds3( new Vector2(pAvatar.clip.go.transform.position.x, pAvatar.clip.go.transform.position.y), 1.35f, levelManager.interestPointsDNA);
					
					viewBounds = new Rect(Math.Abs(viewBounds.x - targetBounds.x) < .5 ? targetBounds.x : Mathf.Lerp(viewBounds.x, targetBounds.x, .1f),
					                      Math.Abs(viewBounds.y - targetBounds.y) < .5 ? targetBounds.y : Mathf.Lerp(viewBounds.y, targetBounds.y, .1f),
					                      Math.Abs(viewBounds.width - targetBounds.width) < .5 ? targetBounds.width : Mathf.Lerp(viewBounds.width, targetBounds.width, .1f),
					                      Math.Abs(viewBounds.height - targetBounds.height) < .5 ? targetBounds.height : Mathf.Lerp(viewBounds.height, targetBounds.height, .1f));
				}
				else
				{
					targetBounds = getNewViewBounds3( new Vector2(pAvatar.clip.go.transform.position.x, pAvatar.clip.go.transform.position.y), 1.35f, levelManager.interestPoints);
					
					viewBounds = new Rect(Math.Abs(viewBounds.x - targetBounds.x) < 1 ? targetBounds.x : Mathf.Lerp(viewBounds.x, targetBounds.x, .1f),
					                      Math.Abs(viewBounds.y - targetBounds.y) < 1 ? targetBounds.y : Mathf.Lerp(viewBounds.y, targetBounds.y, .1f),
					                      Math.Abs(viewBounds.width - targetBounds.width) < 1 ? targetBounds.width : Mathf.Lerp(viewBounds.width, targetBounds.width, .1f),
					                      Math.Abs(viewBounds.height - targetBounds.height) < 1 ? targetBounds.height : Mathf.Lerp(viewBounds.height, targetBounds.height, .1f));
				}
				currentViewSize = new Vector2(viewBounds.width, viewBounds.height);
			}
			else
			{
				// With no level, viewBounds is left as it is and only the view size follows the
				// application size.
				targetBounds = new Rect(Main.ROOT.appMarginH, Main.ROOT.appMarginV, Main.ROOT.appWidth, Main.ROOT.appHeight);
				currentViewSize = new Vector2(Main.ROOT.appWidth, Main.ROOT.appHeight);
			}
			

			mainCam.camera.orthographic = true;
			mainCam.camera.orthographicSize = currentViewSize.y / 2;
			UIDisplayList.guiCam.orthographicSize = currentViewSize.y / 2;
			// change background offset based on viewBounds
			deltaX += viewBounds.x;
			deltaY += viewBounds.y;
			
			// Receives the scaleRatio from the previous call, since it is recomputed only after
			// this line.
			Main.ROOT.bg.updateCamera(deltaX, deltaY, scaleRatio);
			
			
			
			scaleRatio = currentViewSize.y  / Screen.height;
			mainCam.transform.position = new Vector3(viewBounds.x + viewBounds.width / 2,
			                                         viewBounds.y - viewBounds.height / 2, -900);
			if (levelManager != null)
			{
				Vector4 screenLevelSpace = new Vector4(viewBounds.x / levelManager.levelSize.x,
				                                       (levelManager.levelSize.y - viewBounds.height + viewBounds.y) / levelManager.levelSize.y,
				                                       viewBounds.width / levelManager.levelSize.x,
				                                       viewBounds.height / levelManager.levelSize.y);
				AssetManager.instance.setScreenLevelSpace(screenLevelSpace);
			
				// Runs after the level-space rectangle has been updated for this call.
				BorderScreenEntity.updateScreenData();

			}
		}
	}
}
