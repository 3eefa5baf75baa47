/*
 * Runs a bubble that drifts, bounces and fades out, and is kept in a TList through the prev, next
 * and parentList links. init picks its graphic, top speed and score value from the avatar's
 * rp_bubble_level and the bubble size. It also places the bubble and gives it a starting velocity.
 * update is called once per frame: it moves the bubble, reflects it off the level edges, slows it
 * down and fades it out, then sets isOver when its lifetime runs out. clear resets the clip so the
 * bubble can be reused, and destroy removes the clip for good.
 */
using System;
using ZentaLix.Display;
using UnityEngine;
using ZentaLix.DataS;

namespace Transcripted.pickUps
{
	public class Bubble : ZentaLix.DataS.INodeListable<Bubble>
	{
		/// <summary>
		/// Created once in the constructor and reused by every init. The x, y and z setters mirror
		/// each position into it.
		/// </summary>
		public MovieClip clip;
		public BubbleType type;
		public float vMax;
		private float _vx;
		private float _vy;
		private float _decelerationFactor;
		private int _duration;
		private int _fadeCount;
		/// <summary>
		/// Number of frames the alpha takes to go from 1 to 0 once fading starts.
		/// </summary>
		private float _fadeDuration = 10f;
		/// <summary>
		/// Value of the bubble, set by init from its size and rp_bubble_level: for example 5 for
		/// MEDIUM at level 0, or 20 for BIG at level 3.
		/// </summary>
		public int score;
		public bool isOver = false;
		
		protected float _x;
		public float x {
			get
			{
				return this._x;
			} 
			set
			{
				this._x = value;
				this.clip.x = value;
			}
		}
		
		protected float _y;
		public float y {
			get
			{
				return this._y;
			} 
			set
			{
				this._y = value;
				this.clip.y = value;
			}
		}
		
		protected float _z;
		public float z {
			get
			{
				return this._z;
			} 
			set
			{
				this._z = value;
				this.clip.z = value;
			}
		}
		
		public Bubble ()
		{	
			this.clip = new MovieClip();
		}
		
		public void init (BubbleType p_type, float p_x, float p_y, float p_vx = 0, float p_vy = 0)
		{	
			this.type = p_type;
			// Only rp_bubble_level values 0 to 3 and the three listed sizes are accepted; anything
			// else throws. The levels share speed ranges and differ only in score.
			switch(Main.ROOT.avatar.rp_bubble_level)
			{
			case 0:
				switch(this.type)
				{
				case BubbleType.SMALL:
					this.clip.init( "FX_BubbleSmall" );
					this.vMax = UnityEngine.Random.value * 5 + 10;
					this.score = 1;
					break;
				case BubbleType.MEDIUM:
					this.clip.init( "FX_BubbleMedium" );
					this.vMax = UnityEngine.Random.value * 5 + 7;
					this.score = 5;
					break;
				case BubbleType.BIG:
					this.clip.init( "FX_BubbleBig" );
					this.vMax = UnityEngine.Random.value * 5 + 5;
					this.score = 10;
					break;
				default:
					throw new Exception( type + " : there's no such type of Bubble");
				}
				break;
			case 1:
				switch(this.type)
				{
				case BubbleType.SMALL:
					this.clip.init( "FX_BubbleSmall" );
					this.vMax = UnityEngine.Random.value * 5 + 10;
					this.score = 1;
					break;
				case BubbleType.MEDIUM:
					this.clip.init( "FX_BubbleMedium" );
					this.vMax = UnityEngine.Random.value * 5 + 7;
					this.score = 6;
					break;
				case BubbleType.BIG:
					this.clip.init( "FX_BubbleBig" );
					this.vMax = UnityEngine.Random.value * 5 + 5 ;
					this.score = 13;
					break;
				default:
					throw new Exception( type + " : there's no such type of Bubble");
				}
				break;
			case 2:
				switch(this.type)
				{
				case BubbleType.SMALL:
					this.clip.init( "FX_BubbleSmall" );
					this.vMax = UnityEngine.Random.value * 5 + 10;
					this.score = 2;
					break;
				case BubbleType.MEDIUM:
					this.clip.init( "FX_BubbleMedium" );
					this.vMax = UnityEngine.Random.value * 5 + 7;
					this.score = 8;
					break;
				case BubbleType.BIG:
					this.clip.init( "FX_BubbleBig" );
					this.vMax = UnityEngine.Random.value * 5 + 5;
					this.score = 16;
					break;
				default:
					throw new Exception( type + " : there's no such type of Bubble");
				}
				break;
			case 3:
				switch(this.type)
				{
				case BubbleType.SMALL:
					this.clip.init( "FX_BubbleSmall" );
					this.vMax = UnityEngine.Random.value * 5 + 10;
					this.score = 2;
					break;
				case BubbleType.MEDIUM:
					this.clip.init( "FX_BubbleMedium" );
					this.vMax = UnityEngine.Random.value * 5 + 7;
					this.score = 10;
					break;
				case BubbleType.BIG:
					this.clip.init( "FX_BubbleBig" );
					this.vMax = UnityEngine.Random.value * 5 + 5;
					this.score = 20;
					break;
				default:
					throw new Exception( type + " : there's no such type of Bubble");
				}
				break;
			default:
				throw new Exception( "Main.ROOT.avatar.rp_bubble_level : " + Main.ROOT.avatar.rp_bubble_level + " does not exist" );
			}
			
			// Two random phases, each in [0, 2π), are written with mirrored signs into the uv2 of
			// the four mesh vertices.
			Vector2 tempUv2 = new Vector2 (UnityEngine.Random.value*2f*(float)Math.PI, UnityEngine.Random.value*2f*(float)Math.PI);
			// pass params
			Vector4 tempParams = new Vector4 (tempUv2.x, tempUv2.y, 0, 0);
			Mesh mesh = this.clip.graphics.mesh;
			mesh.uv2 = new Vector2[]{new Vector2(-tempUv2.x, tempUv2.y), new Vector2(tempUv2.x, tempUv2.y), new Vector2(-tempUv2.x, -tempUv2.y), new Vector2(tempUv2.x, -tempUv2.y)};
			
			this.x = p_x;
			this.y = p_y;
			
			// A velocity of 0 means no velocity was given, so an exact zero cannot be asked for.
			if(p_vx == 0)
			{
				// In the outer quarter on either side, the random speed points inward. At x = 100
				// in a level 1000 wide, vx falls in [1, 6].
				if(this.x < Main.ROOT.levelManager.levelSize.x*0.25)
				{
					this._vx = UnityEngine.Random.value * 5 + 1;
				}
				else if(this.x > Main.ROOT.levelManager.levelSize.x*0.75)
				{
					this._vx = -UnityEngine.Random.value * 5 - 1;
				}
				else
				{
					this._vx = UnityEngine.Random.value * 10 - 5;
				}
			}
			else
			{
				this._vx = p_vx;
			}
			
			if(p_vy == 0)
			{
				// clip.y equals this.y here, because the y setter has just copied it across.
				if(this.clip.y < Main.ROOT.levelManager.levelSize.y*0.25)
				{
					this._vy = UnityEngine.Random.value * 5 + 1;
				}
				else if(this.clip.y > Main.ROOT.levelManager.levelSize.y*0.75)
				{
					this._vy = -UnityEngine.Random.value * 5 - 1;
				}
				else
				{
					this._vy = UnityEngine.Random.value * 10 - 5;
				}
			}
			else
			{
				this._vy = p_vy;
			}
			
			this._decelerationFactor = 0.95f;
			this.isOver = false;
			// UnityEngine.Random.Range with ints excludes the upper bound, so the lifetime is 600
			// to 749 frames.
			this._duration = 600 + UnityEngine.Random.Range(0, 150);
			
			this.clip.alpha = 1f;
			this.clip.go.active = true;
			this.clip.go.renderer.enabled = true;
		}
		
		public void update()
		{
			// add velocity
			this.x += this._vx;
			this.y += this._vy;
			
			// do collide bounds
			if(this.x < 0)
			{
				this.x = 0;
				this._vx = -this._vx;
			}
			else if(this.x > Main.ROOT.levelManager.levelSize.x)
			{
				this.x = Main.ROOT.levelManager.levelSize.x;
				this._vx = -this._vx;
			}
			
			if(this.y < 0)
			{
				this.y = 0;
				this._vy = -this._vy;
			}
			else if(this.y > Main.ROOT.levelManager.levelSize.y)
			{
				this.y = Main.ROOT.levelManager.levelSize.y;
				this._vy = -this._vy;
			}
			
			// deceleration
			if(this._vx > 0.1 || this._vx < -0.1)
			{
				this._vx *= this._decelerationFactor;
			}
			else
			{
				this._vx = 0;
			}
			
			if(this._vy > 0.1 || this._vy < -0.1)
			{
				this._vy *= this._decelerationFactor;
			}
			else
			{
				this._vy = 0;
			}
			
			// xfade out
			if((this._duration--) < 100)
			{
				this._fadeCount ++;
				this.clip.alpha = Mathf.Lerp(1, 0, this._fadeCount/this._fadeDuration);
			}
			
			// isOver becomes true about 100 frames after fading begins. The flag is left for the
			// owner to read.
			if(this._duration < 0)
			{
				this.isOver = true;
			}
		}
		
		public void clear()
		{
			this.clip.clear ();
			// The uv2 array that init wrote is dropped along with the clip state.
			this.clip.graphics.mesh.uv2 = null;
		}
		
		public void destroy()
		{
			this.clip.trueDestroy();
		}
		
		#region implement interface:
		
		public Transcripted.pickUps.Bubble prev
		{
			get;
			set;
		}
		
		public Transcripted.pickUps.Bubble next
		{
			get;
			set;
		}
		
		public ZentaLix.DataS.TList<Transcripted.pickUps.Bubble> parentList
		{
			get;
			set;
		}
		
		#endregion
	}
}
