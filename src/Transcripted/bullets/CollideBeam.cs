/*
 * Draws a beam ray as one or more stretched animation clips, adding a blink warning whose interval
 * shortens and a short alpha fade-in on top of the base ray logic. blink and fadeIn only reset
 * counters; updateRayRendering advances those counters on each call and applies them to every
 * clip.
 */
using System.Collections.Generic;
using Transcripted.ships;
using ZentaLix.Display;
using ZentaLix.DataS;
using UnityEngine;

namespace Transcripted.bullets
{
	public class CollideBeam : BaseRay<CollideBeam>, INodeListable<CollideBeam> {
		
		protected List<string> animations;
		
		public bool isBlinking = false;
		int _blinkIterationTotal;
		int _blinkIterationCount;
		int _blinkDuration;
		int _blinkCount;
		
		
		bool _isFading;
		int _fadeDuration;
		int _fadeCount;
		
		float _trueWidth;
		
		
		public CollideBeam()  : base() {
		}
		
		
		internal virtual void init( CollideType p_collideWith, BaseEntity p_shooter, float p_targetX, float p_targetY, List<string> p_animations ) {
			
			base.init( p_collideWith, p_shooter, p_targetX, p_targetY, null );
			
			animations = p_animations;
			
		}
		
		protected override void updateRayLength() {
			// Against the avatar the beam always spans its full maximum length; other targets use
			// the base length computation.
			if ( collideWith == CollideType.AVATAR ) {
				rayLength = rayMaxLength;
			} else {
				base.updateRayLength();
			}
		}
		
		protected override void updateRayRendering() {
			
			base.updateRayRendering();
			
			if ( !container.go.active ) return;
			
			var floorRayLength = (int)rayLength;
			
			// Clips are built lazily: one pooled clip per animation name, on the first render call
			// that finds the list empty.
			if ( clips.Count == 0 ) {
				
				MovieClip clip;
				foreach ( string animation in animations ) {
					clip = Main.ROOT.mcPool.create();
					clip.init( animation );
					container.addChild( clip );
					clips.Add( clip );
				}
			}
			
			// Each blink phase lasts _blinkDuration calls, and the duration drops by one after
			// every even phase. Starting from blink() this gives phases of 7,7,6,6,...,1,1, so 14
			// phases over 56 calls, with clips shown on even phases and hidden on odd ones.
			if ( isBlinking ) {
				_blinkCount++;
				if ( _blinkCount >= _blinkDuration ) {
					_blinkIterationCount++;
					_blinkCount = 0;
					if ( _blinkIterationCount % 2 == 0 ) {
						_blinkDuration--;
					}
					if ( _blinkIterationCount >= _blinkIterationTotal ){
						isBlinking = false;
					}
				}
			}
			
			if ( _isFading ) {
				_fadeCount++;
				if ( _fadeCount > _fadeDuration ) {
					_isFading = false;
					_fadeCount = 0;
				}
			}
			
			foreach ( MovieClip clip in clips ) {
				// Dividing width by scaleX gives the unscaled width, so a 50-unit clip and a ray
				// length of 200.7 (truncated to 200) give a scaleX of 4.
				clip.scaleX = floorRayLength / ( clip.width / clip.scaleX );
				clip.x = 0;
				clip.y = 0;
				
				clip.material.SetFloat( "_myTime", UnityEngine.Time.realtimeSinceStartup );
				
				if ( isBlinking ) {
					clip.go.active = _blinkIterationCount % 2 == 0;
				} else {
					clip.go.active = true;
				}
				
				if ( _isFading ) {
					_fadeCount ++;
					// Beams aimed at the avatar fade up to 0.15 alpha; other beams fade up to full
					// opacity.
					clip.alpha = ( ( collideWith == CollideType.AVATAR ) ? 0.15f : 1 ) * _fadeCount / _fadeDuration;
				}
				clip.go.renderer.enabled = true;
			}
		}
		
		public void blink() {
			
			Main.ROOT.soundManager.playLasetTurretCharge();
			
			_blinkDuration = 7;
			_blinkCount = 0;
			_blinkIterationTotal = _blinkDuration * 2;
			_blinkIterationCount = 0;
			isBlinking = true;
		}
		
		
		public void fadeIn() {
			container.go.SetActiveRecursively( true );
			
			foreach ( MovieClip clip in clips ) {
				clip.alpha = 0;
			}
			
			_isFading = true;
			_fadeCount = 0;
			_fadeDuration = 15;
		}
	}
}
