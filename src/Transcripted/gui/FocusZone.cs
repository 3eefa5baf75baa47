/*
 * Draws an animated frame made of four corner clips around a point, optionally tracking a live
 * entity. init places the corners wide apart and transparent. Each update call then advances one
 * of three phases in turn: fade in while closing to the target size, hold with a small pulse for
 * the display duration, then fade out while opening slightly. currentFocusDuration is the single
 * tick counter all three phases share. isOver turns true only after the fade-out phase ends, and
 * from then on update only moves the frame.
 */
using Transcripted.ships;
using ZentaLix.Display;
using UnityEngine;

namespace Transcripted.gui
{
	public class FocusZone : BaseEntity
	{
		protected float _x;
		protected float _y;
		protected float _z;

		/// <summary>
		/// Lengths of the in and out phases in update calls, since the counter rises by one per
		/// call.
		/// </summary>
		static int focusInDuration = 10;
		static int focusOutDuration = 10;
		
		/// <summary>
		/// Parent of the four corners; the x, y and z setters move this clip, which carries the
		/// corners, whose offsets stay relative to it.
		/// </summary>
		MovieClip focusClip;
		MovieClip corner_tl;
		MovieClip corner_tr;
		MovieClip corner_bl;
		MovieClip corner_br;
		
		BaseEntity followEntity;
		
		Vector2 focusPoint;
		int focusSize;
		int focusDisplayDuration;
		/// <summary>
		/// Reset to 0 at every phase change, so each phase counts from 1.
		/// </summary>
		int currentFocusDuration;
		
		/// <summary>
		/// Set strictly in this order; update tests them in the same order, so only one phase
		/// animates per call.
		/// </summary>
		bool focusInOk;
		bool focusOk;
		bool focusOutOk;

		public override float x
		{
			get
			{
				return _x;
			}
			set
			{
				_x = value;
				focusClip.x = value;
			}
		}

		public override float y
		{
			get
			{
				return _y;
			}
			set
			{
				_y = value;
				focusClip.y = value;
			}
		}

		public override float z
		{
			get
			{
				return _z;
			}
			set
			{
				_z = value;
				focusClip.z = value;
			}
		}
		
		
		public bool isOver
		{
			get
			{
				return focusOutOk;
			}
		}
		
		
		public FocusZone()
			: base()
		{
			focusClip = new MovieClip();
			focusClip.go.name = "FocusZone";
			
			corner_tl = new MovieClip();
			corner_tl.init("FX_FocusCorner");
			focusClip.addChild(corner_tl);
			
			corner_tr = new MovieClip();
			corner_tr.init("FX_FocusCorner");
			// The single corner asset is reused, turned by -90, -180 or -270 degrees to face each
			// corner; the top-left one keeps rotation 0.
			corner_tr.rotation = -90;
			focusClip.addChild(corner_tr);
			
			corner_bl = new MovieClip();
			corner_bl.init("FX_FocusCorner");
			corner_bl.rotation = -270;
			focusClip.addChild(corner_bl);
			
			corner_br = new MovieClip();
			corner_br.init("FX_FocusCorner");
			corner_br.rotation = -180;
			focusClip.addChild(corner_br);
			
			// Stays hidden until init shows it.
			focusClip.isVisible = false;
		}

		public void init(float p_focusX, float p_focusY, int p_focusSize, int p_focusDisplayDuration)
		{
			focusPoint = new Vector2( p_focusX, p_focusY );
			focusSize = p_focusSize;
			focusDisplayDuration = p_focusDisplayDuration;
			
			// Starting half-width is 100 px wider on each side than the target; for focusSize 100
			// it is 150, closing to 50.
			float nCorner = ( focusSize + 200 )/2f;
			
			x = focusPoint.x;
			y = focusPoint.y;
			
			corner_tl.x = - nCorner;
			corner_tl.y = - nCorner;
			corner_tl.alpha = 0;
			
			corner_tr.x = nCorner;
			corner_tr.y = - nCorner;
			corner_tr.alpha = 0;
			
			corner_br.x = nCorner;
			corner_br.y = nCorner;
			corner_br.alpha = 0;
			
			corner_bl.x = - nCorner;
			corner_bl.y = nCorner;
			corner_bl.alpha = 0;
			
			currentFocusDuration = 0;
			
			focusClip.isVisible = true;
			
			focusInOk = false;
			focusOk = false;
			focusOutOk = false;
			
			z = Main.fxAdditiveDepth;
			// init clears any tracked entity, so follow must be called after init.
			followEntity = null;
		}
		
		public void follow(BaseEntity entity)
		{
			followEntity = entity;
		}
		
		
		public override void update()
		{
			if(followEntity!=null)
			{
				if(followEntity.HP>0)
				{
					x = followEntity.x;
					y = followEntity.y;
				}else if(!focusInOk || !focusOk ){
					focusInOk = true;
					focusOk = true;
					currentFocusDuration = 0;
				}
			}
			if(!focusInOk)
			{
				currentFocusDuration ++;
				
				// SmoothStep eases from the wide offset to focusSize/2 as the ratio goes from 0.1
				// to 1 over the 10 ticks; alpha rises from 0 to 1 on the same curve.
				float nSize = Mathf.SmoothStep(( focusSize + 200 )/2f, focusSize/2f , currentFocusDuration/(float)focusInDuration);
				float nAlpha = Mathf.SmoothStep(0 , 1 , currentFocusDuration/(float)focusInDuration);
				
				corner_tl.x = - nSize;
				corner_tl.y = - nSize;
				corner_tl.alpha = nAlpha;
				
				corner_tr.x = nSize;
				corner_tr.y = - nSize;
				corner_tr.alpha = nAlpha;
				
				corner_br.x = nSize;
				corner_br.y = nSize;
				corner_br.alpha = nAlpha;
				
				corner_bl.x = - nSize;
				corner_bl.y = nSize;
				corner_bl.alpha = nAlpha;
				
				if( currentFocusDuration >= focusInDuration )
				{
					currentFocusDuration = 0;
					focusInOk = true;
				}
			}
			else if(!focusOk)
			{
				currentFocusDuration ++;
				
				// Pulse around the target: for focusSize 100 the half-width swings between 45 and
				// 55 as the sine goes from -1 to 1.
				float nWave =  ( focusSize + Mathf.Sin( currentFocusDuration / 10f ) * 10 ) / 2;
				
				corner_tl.x = - nWave;
				corner_tl.y = - nWave;
				
				corner_tr.x = nWave;
				corner_tr.y = - nWave;
				
				corner_br.x = nWave;
				corner_br.y = nWave;
				
				corner_bl.x = - nWave;
				corner_bl.y = nWave;
				
				if( currentFocusDuration >= focusDisplayDuration )
				{
					currentFocusDuration = 0;
					focusOk = true;
				}
			}
			else if(!focusOutOk)
			{
				currentFocusDuration ++;
				
				// Opens by 25 px per side while fading; for focusSize 100 the half-width goes from
				// 50 to 75 and alpha from 1 to 0.
				float nSize = Mathf.SmoothStep( focusSize/2f , ( focusSize + 50 )/2f, currentFocusDuration/(float)focusOutDuration);
				float nAlpha = Mathf.SmoothStep(1 , 0, currentFocusDuration/(float)focusOutDuration);
				
				corner_tl.x = - nSize;
				corner_tl.y = - nSize;
				corner_tl.alpha = nAlpha;
				
				corner_tr.x = nSize;
				corner_tr.y = - nSize;
				corner_tr.alpha = nAlpha;
				
				corner_br.x = nSize;
				corner_br.y = nSize;
				corner_br.alpha = nAlpha;
				
				corner_bl.x = - nSize;
				corner_bl.y = nSize;
				corner_bl.alpha = nAlpha;
				
				if( currentFocusDuration >= focusOutDuration )
				{
					currentFocusDuration = 0;
					focusOutOk = true;
				}
			}
		}
		
		public override void destroy()
		{
			// HP is zeroed before the clip is destroyed.
			HP=0;
			focusClip.trueDestroy();
		}
	}
}
