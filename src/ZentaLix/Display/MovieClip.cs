/*
 * A sprite-sheet animation clip: it takes its animations, atlas and optional normal-map set from
 * an MCPrototype in MCManager.protoLib, and registers itself in MCManager.clipList. Each _update
 * turns elapsed time into whole frames at FPS and moves currentFrame by play mode and direction.
 * It then calls gotoAndPlay or gotoAndStop(int), which go through setFrameTexture to write that
 * frame's UVs and size. When size or pivot changes, _verticeChange is set and the next _update
 * rebuilds the quad's four vertices. Y is stored negated, so callers work with a downward y axis
 * while the transform uses Unity's upward one.
 */
namespace ZentaLix.Display {
	using ZentaLix.DataS;
	using UnityEngine;
	
	public class MovieClip : Object2DContainer, INodeListable<MovieClip> {
		private static int count = 0;
		public Texture2D atlas;
		public System.Collections.Generic.Dictionary<string, MCAnim> animations;
		public MCAnim currentAnim;
		public string protoName;
		/// <summary>
		/// Neutral tint that clear() compares against and restores.
		/// </summary>
		private static Color baseColor = new Color( 0.5f, 0.5f, 0.5f, 1 );
		
		// Normal map objects
		public Texture2D atlasNM;
		public System.Collections.Generic.Dictionary<string, MCAnim> animationsNM;
		public MCAnim currentAnimNM;
		
		// Current animation displayed
		public int currentFrame;
		public int totalFrames;
		public int totalFramesPlayed;
		
		public bool isTrackingEvents;
		protected float _FPS;
		public float frameDeltaTime;
		public bool isPlaying;
		/// <summary>
		/// Either 1 or -1; _update multiplies the whole frames to advance by it, and PINGPONG mode
		/// flips it at either end.
		/// </summary>
		public int playDirection;
		private PlayMode _playMode;
		
		public float FPS { get { return _FPS; } set { _FPS = value; } }
		public PlayMode playMode {
			get { return _playMode; }
			// The check reads the mode being replaced, so direction is also reset when PINGPONG is
			// assigned while already in PINGPONG.
			set { if ( _playMode == PlayMode.PINGPONG ) { playDirection = 1; }/* After changing from PINGPONG mode, play direction should be positive to avoid bug. */ _playMode = value; }
		}
		
		
		
		/// <summary>
		/// Setting y to 10 stores _y as -10 and places the transform at -10, so a positive y moves
		/// the clip down on screen.
		/// </summary>
		override public float y {
			get { return -_y; }
			set {
				_y = -value;
				go.transform.localPosition = new Vector3( _x, _y, _z );
			}
		}
		
		override public Vector2 position {
			get { return new Vector2( _x, -_y ); }
		}
		
		override public void setPosition( float p_x, float p_y ) {
			_x = p_x;
			_y = -p_y;
			go.transform.localPosition = new Vector3( _x, _y, _z );
		}
		
		
		
		//INodeListable partial implementation
		public MovieClip prev { get; set; }
		public MovieClip next { get; set; }
		public TList<MovieClip> parentList { get; set; }
		
		
		/// <summary>
		/// Registers the clip but loads no prototype, so animations stays null and init must run
		/// before any gotoAndPlay or gotoAndStop call.
		/// </summary>
		public MovieClip() {
			go.name = "Empty";
			currentFrame = 1;
			FPS = 6f;
			frameDeltaTime = 0f;
			_playMode = PlayMode.NORMAL;
			playDirection = 1;
			isPlaying = false;
			isTrackingEvents = false;
			
			MCManager.clipList.Add( this );
		}
		
		/// <summary>
		/// Registers and counts the clip, then init loads the prototype and starts its default
		/// animation before x and y are set in the downward y convention.
		/// </summary>
		public MovieClip( string p_ref, float p_x, float p_y ) {
			currentFrame = 1;
			FPS = 6f;
			frameDeltaTime = 0f;
			playDirection = 1;
			_playMode = PlayMode.NORMAL;
			isPlaying = false;
			MCManager.clipList.Add( this );
			count++;
			init( p_ref );
			x = p_x;
			y = p_y;
		}
		
		
		/* Instance Functions */
		public void gotoAndPlay( string p_name ) { gotoAndPlay( p_name, true ); }
		public void gotoAndStop( string p_name ) { gotoAndStop( p_name, true ); }
		
		/// <summary>
		/// Setting _verticeChange makes the next _update rebuild the quad even if the new frame has
		/// the same size. An unknown name throws from the dictionary, and when a normal atlas
		/// exists, animationsNM must hold the same key.
		/// </summary>
		public void gotoAndPlay( string p_name, int p_frame ) {
			currentAnim = animations[ p_name ];
			_verticeChange = true;
			if ( atlasNM != null ) { currentAnimNM = animationsNM[ p_name ]; }
			totalFrames = currentAnim.totalFrames;
			gotoAndPlay( p_frame );
			isPlaying = true;
		}
		
		public void gotoAndStop( string p_name, int p_frame ) {
			currentAnim = animations[ p_name ];
			_verticeChange = true;
			if ( atlasNM != null ) { currentAnimNM = animationsNM[ p_name ]; }
			totalFrames = currentAnim.totalFrames;
			gotoAndStop( p_frame );
		}
		
		/// <summary>
		/// With p_playFromStart false, currentFrame and the mesh UVs stay as they were, so the
		/// frame number can exceed the new totalFrames until _update wraps or clamps it.
		/// </summary>
		public void gotoAndPlay( string p_name, bool p_playFromStart ) {
			currentAnim = animations[ p_name ];
			if ( atlasNM != null ) { currentAnimNM = animationsNM[ p_name ]; }
			totalFrames = currentAnim.totalFrames;
			if ( p_playFromStart ) { gotoAndPlay( 1 ); }
			isPlaying = true;
		}
		
		public void gotoAndStop( string p_name, bool p_playFromStart ) {
			currentAnim = animations[ p_name ];
			if ( atlasNM != null ) { currentAnimNM = animationsNM[ p_name ]; }
			totalFrames = currentAnim.totalFrames;
			if ( p_playFromStart ) { gotoAndStop( 1 ); }
		}
		
		/// <summary>
		/// The null check catches a library entry that is not an MCPrototype. Here the normal maps
		/// are set up before base.init, and the object is named p_name rather than after the
		/// prototype.
		/// </summary>
		public void init( string p_protoName, string p_name ) {
			protoName = p_protoName;
			MCPrototype mcpAsset = MCManager.protoLib[ p_protoName ] as MCPrototype;
			if ( mcpAsset == null ) { throw new System.Exception( "MovieClip : " + p_name + " isn't loaded in the MCManager" ); }
			animations = mcpAsset.animations;
			
			atlas = mcpAsset.atlas;
			currentAnim = animations[ mcpAsset.defaultAnim ];
			if ( mcpAsset.normalMaps != null ) {
				animationsNM = mcpAsset.normalMaps.animations;
				atlasNM = mcpAsset.normalMaps.atlas;
				currentAnimNM = animationsNM[ mcpAsset.defaultAnim ];
				// The bump map is set on the prototype's material, which is also assigned as this
				// clip's sharedMaterial below, so every clip using that material gets it.
				mcpAsset.material.SetTexture( "_BumpMap", mcpAsset.normalMaps.atlas );
			} else {
				animationsNM = null;
				atlasNM = null;
				currentAnimNM = null;
			}
			
			totalFrames = currentAnim.totalFrames;
			
			// The base object is sized and pivoted from frame 1 of the default animation.
			base.init( p_name, currentAnim.baseWidth[0], currentAnim.baseHeight[0], currentAnim.pivotOffset[0] );
			renderer.sharedMaterial = mcpAsset.material;
			
			go.active = true;
			renderer.enabled = true;
			FPS = mcpAsset.defaultFPS;
			
			gotoAndPlay( mcpAsset.defaultAnim );
		}
		
		/// <summary>
		/// Unlike the two-argument overload, a null MCPrototype here fails with a
		/// NullReferenceException at the animations lookup, and the object is named after the
		/// prototype.
		/// </summary>
		virtual public void init( string p_protoName ) {
			protoName = p_protoName;
			MCPrototype mcpAsset = MCManager.protoLib[ p_protoName ] as MCPrototype;
			animations = mcpAsset.animations;
			
			atlas = mcpAsset.atlas;
			currentAnim = animations[ mcpAsset.defaultAnim ];
			totalFrames = currentAnim.totalFrames;
			
			base.init( p_protoName, currentAnim.baseWidth[0], currentAnim.baseHeight[0], currentAnim.pivotOffset[0] );
			
			renderer.sharedMaterial = mcpAsset.material;
			if ( mcpAsset.normalMaps != null ) {
				animationsNM = mcpAsset.normalMaps.animations;
				atlasNM = mcpAsset.normalMaps.atlas;
				currentAnimNM = animationsNM[ mcpAsset.defaultAnim ];
				mcpAsset.material.SetTexture( "_BumpMap", mcpAsset.normalMaps.atlas );
			} else {
				animationsNM = null;
				atlasNM = null;
				currentAnimNM = null;
			}
			
			go.active = true;
			renderer.enabled = true;
			FPS = mcpAsset.defaultFPS;
			
			gotoAndPlay( mcpAsset.defaultAnim );
		}
		
		
		
		/// <summary>
		/// Leftover time is carried in frameDeltaTime. At FPS 6 with 0.1 s carried and 0.1 s
		/// passed, 1.2 frames are due: one frame plays and 0.2 / 6 ≈ 0.033 s is kept.
		/// </summary>
		override public void _update( float p_deltaTime ) {
			frameDeltaTime += p_deltaTime;
			float framesToPlay = FPS * frameDeltaTime;
			int wholeFramesToPlay = (int) framesToPlay;
			frameDeltaTime = ( framesToPlay - wholeFramesToPlay ) / FPS;
			
			// One ENTER_FRAME event is sent per whole frame, and each carries the signed total for
			// this update.
			if ( isTrackingEvents ) {
				if ( wholeFramesToPlay != 0 ) {
					Event eEnterFrame = new Event( Event.ENTER_FRAME );
					eEnterFrame.frames = wholeFramesToPlay * playDirection;
					for ( int i = 0; i < wholeFramesToPlay; i++ ) {
						receiveEvent( eEnterFrame );
					}
				}
			}
			
			if ( wholeFramesToPlay > 0 ) {
				// A single-frame clip resting on frame 1 is skipped entirely.
				if ( totalFrames != 1 || currentFrame != 1 ) {
					if ( isPlaying && ( atlas != null ) ) {
						currentFrame += wholeFramesToPlay * playDirection;
						switch ( playMode ) {
						// Clamps to 1..totalFrames, then stops on the last frame when moving
						// forward or on frame 1 when moving backward; otherwise it keeps playing.
						case PlayMode.NOLOOP:
							if ( currentFrame < 1 ) {
								currentFrame = 1;
							} else if ( currentFrame > totalFrames ) {
								currentFrame = totalFrames;
							}
							
							if ( currentFrame >= totalFrames && playDirection > 0 ) {
								gotoAndStop( totalFrames );
							} else if ( currentFrame == 1 && playDirection < 0 ) {
								gotoAndStop( 1 );
							} else {
								gotoAndPlay( currentFrame );
							}
							break;
						case PlayMode.PINGPONG:
							// Overshoot is reflected. With 5 frames, going from 4 by +2 gives 6,
							// which becomes 2*5-6 = 4 with direction -1; going from 1 by -2 gives
							// -1, which becomes 2+1 = 3 with direction +1. The clamp below catches
							// overshoots longer than the clip.
							if ( currentFrame > totalFrames ) {
								currentFrame = 2 * totalFrames - currentFrame;
								playDirection = -1;
							} else if ( currentFrame < 1 ) {
								currentFrame = 2 - currentFrame;
								playDirection = 1;
							} else if ( currentFrame > totalFrames ) {
								currentFrame = currentFrame % totalFrames;
							}
							if ( currentFrame < 1 ) {
								currentFrame = 1;
							} else if ( currentFrame > totalFrames ) {
								currentFrame = totalFrames;
							}
							gotoAndPlay( currentFrame );
							break;
						default:
							// Forward loop by modulo. With 5 frames, going from 4 by +3 gives 7 %
							// 5 = 2, while exactly 10 gives 0, which the clamp turns into 1. Going
							// backward below 1 clamps to 1 without wrapping.
							if ( currentFrame > totalFrames ) {
								currentFrame = currentFrame % totalFrames;
							}
							if ( currentFrame < 1 ) {
								currentFrame = 1;
							} else if ( currentFrame > totalFrames ) {
								currentFrame = totalFrames;
							}
							gotoAndPlay( currentFrame );
							break;
						}
					}
				}
			}
			
			// Vertex order matches the UV order in setFrameTexture: upper left, upper right, lower
			// left, lower right. The quad is offset by the pivot and extends down by _height.
			if ( _verticeChange ) {
				Vector3[] verts = graphics.mesh.vertices;
				verts[ 0 ] = new Vector3( ( 0 - _pivotOffset.x ), ( 0 + _pivotOffset.y ), 0 );
				verts[ 1 ] = new Vector3( ( _width - _pivotOffset.x ), ( 0 + _pivotOffset.y ), 0 );
				verts[ 2 ] = new Vector3( ( 0 - _pivotOffset.x ), ( -_height + _pivotOffset.y ), 0 );
				verts[ 3 ] = new Vector3( ( _width - _pivotOffset.x ), ( -_height + _pivotOffset.y ), 0 );
				graphics.mesh.vertices = verts;
				graphics.mesh.RecalculateBounds();
				_verticeChange = false;
			}
		}
		
		/// <summary>
		/// p_frame is 1-based; frameIndexInAtlas maps it to a rectangle in atlasUVs. Normal-map UVs
		/// go to uv2. Vertices are not touched here; only _verticeChange is set for the next
		/// _update.
		/// </summary>
		public void setFrameTexture( int p_frame ) {
			// Set UVs
			Vector2[] UVs = new Vector2[ 4 ];
			Rect r = currentAnim.atlasUVs[ currentAnim.frameIndexInAtlas[ p_frame - 1 ] ];
			UVs[ 0 ] = new Vector2( r.xMin, r.yMin + r.height ); //Upper left corner
			UVs[ 1 ] = new Vector2( r.xMin + r.width, r.yMin + r.height ); //Upper right corner
			UVs[ 2 ] = new Vector2( r.xMin, r.yMin ); //Lower left corner
			UVs[ 3 ] = new Vector2( r.xMin + r.width, r.yMin ); //Lower right corner
			graphics.mesh.uv = UVs;
			
			if ( currentAnimNM != null ) {
				r = currentAnimNM.atlasUVs[ currentAnimNM.frameIndexInAtlas[ p_frame - 1 ] ];
				UVs[ 0 ] = new Vector2( r.xMin, r.yMin + r.height ); //Upper left corner
				UVs[ 1 ] = new Vector2( r.xMin + r.width, r.yMin + r.height ); //Upper right corner
				UVs[ 2 ] = new Vector2( r.xMin, r.yMin ); //Lower left corner
				UVs[ 3 ] = new Vector2( r.xMin + r.width, r.yMin ); //Lower right corner
				graphics.mesh.uv2 = UVs;
			}
			
			// Set pivot offset and rect size
			Vector3 testVector = (Vector3) currentAnim.pivotOffset[ p_frame - 1 ];
			float testWidth = currentAnim.baseWidth[ p_frame - 1 ];
			float testHeight = currentAnim.baseHeight[ p_frame - 1 ];
			if ( testWidth != _width ) { _width = testWidth; _verticeChange = true; } // width
			if ( testHeight != _height ) { _height = testHeight; _verticeChange = true; } // height
			if ( testVector != _pivotOffset ) { _pivotOffset = testVector; _verticeChange = true; } // pivot Offset
		}
		
		/// <summary>
		/// Wraps from the last frame to 1 without changing isPlaying.
		/// </summary>
		public void nextFrame() {
			if ( currentFrame < totalFrames ) {
				currentFrame++;
			} else {
				currentFrame = 1;
			}
			setFrameTexture( currentFrame );
		}
		
		public void prevFrame() {
			if ( currentFrame > 1 ) {
				currentFrame--;
			} else {
				currentFrame = totalFrames;
			}
			setFrameTexture( currentFrame );
		}
		
		/// <summary>
		/// The frame is not range-checked, so a value outside 1..totalFrames throws when
		/// setFrameTexture indexes the frame arrays.
		/// </summary>
		public void gotoAndPlay( int p_frameNumber ) {
			currentFrame = p_frameNumber;
			setFrameTexture( currentFrame );
			isPlaying = true;
		}
		
		public void gotoAndStop( int p_frameNumber ) {
			currentFrame = p_frameNumber;
			setFrameTexture( currentFrame );
			isPlaying = false;
		}
		
		public void stop() { isPlaying = false; }
		
		public void play() { isPlaying = true; }
		
		virtual public void destroy() {
			trueDestroy();
		}
		
		/// <summary>
		/// Children are walked from the end, which keeps the indices valid if a child removes
		/// itself from this list while being destroyed.
		/// </summary>
		override public void trueDestroy() {
			int childrenAmount = children.Count;
			for ( int i = childrenAmount - 1; i > -1; i-- ) {
				Object2D child = children[ i ];
				child.trueDestroy();
			}
			
			clear();
			base.trueDestroy();
			MCManager.clipList.Remove( this );
		}
		
		/// <summary>
		/// Detaches the clip from its parent, hides it and resets playback, transform and tint to
		/// their defaults.
		/// </summary>
		virtual public void clear() {
			children.Clear();
			if ( parent != null ) { parent.removeChild( this ); }
			parent = null;
			go.name = "Empty";
			go.active = false;
			renderer.enabled = false;
			
			isTrackingEvents = false;
			
			// _alpha is used and not corrupts base alpha ( which is 1f )
			rotation = 0f;
			currentFrame = 1;
			frameDeltaTime = 0f;
			_playMode = PlayMode.NORMAL;
			playDirection = 1;
			isPlaying = false;
			isTrackingEvents = false;
			if ( graphics != null ) {
				// Tint and alpha are reset only when graphics exists.
				if ( color != baseColor || alpha != 1f ) { _alpha = 1f; color = baseColor; }
			}
			setPosition( 0, 0 );
			if ( scaleX != 1f ) { scaleX = 1f; }
			if ( scaleY != 1f ) { scaleY = 1f; }
			hasDisplay = false;
		}
	}
}
