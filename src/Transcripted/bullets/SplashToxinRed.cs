/*
 * Draws a toxin cloud as a hidden container clip holding six animated puff clips scattered around
 * the splash point. init places and pre-ages the puffs, then each update grows each puff from base
 * to final scale, fades it in and out, spins it, and respawns it at a new random spot when its
 * 80-tick life ends. The whole cloud fades over the last 30 ticks of the splash's life, and it
 * drifts only while velocity stays above a small threshold. clear releases the puffs before the
 * base splash clears, and destroy then releases the container.
 */
using System;
using UnityEngine;
using ZentaLix.DataS;
using ZentaLix.Display;
using Transcripted.config;
using Transcripted.gui;

namespace Transcripted.bullets
{
	public class SplashToxinRed : BaseSplash<SplashToxinRed>, ZentaLix.DataS.INodeListable<SplashToxinRed>
	{
		#region VAR
		
		public override SplashToxinRed prev {get; set;}
		public override SplashToxinRed next {get; set;}
	
		public override ZentaLix.DataS.TList<SplashToxinRed> parentList {get; set;}
		
		/// <summary>
		/// Puff offsets on each axis fall in [-radius, radius), so [-20, 20) here.
		/// </summary>
		private float radius = 20f;
		private int puffCount = 6;
		private float smokeIntensity = 0.8f;
		
		private float _puffBaseScale = 0.3f;
		private float _puffMedianScale = 0.8f;
		private float _puffFinalScale = 1.2f;
		private float _puffMaxLife = 80f;
		
		private float _flowFactor;
		private float[] _puffCurrentLife;
		private float[] _puffRotateSpeed;
		
		private ZentaLix.Display.MovieClip[] _puffClips;			
		
		private const int _cloudeFadeIn = 10;  /**When life is lower than this value, the cloud should fade in*/
		private const int _cloudFadeOut = 30;	/**When life is higher than, cloud should fade out*/
		
		private float posX;
		private float posY;
		
		public ZentaLix.Display.MovieClip clip;
		
		#endregion VAR
		
		
		//--------------------------- CONSTRUCTORS

		/** Constructor*/
		public SplashToxinRed()
		{
			clip = new ZentaLix.Display.MovieClip();
			
			// Only the container's own renderer is hidden; the puff children added in init still
			// draw.
			clip.go.renderer.enabled=false;
			
			// Each array is sized from puffCount here, so puffCount must not change after
			// construction.
			_puffCurrentLife = new float[puffCount];
			_puffRotateSpeed = new float[puffCount];
			_puffClips = new ZentaLix.Display.MovieClip[puffCount];
		}

		public override void init(Color p_tint, CollideType p_collideWith, float p_x, float p_y, 
					Damage[] p_damage = null, int p_collideRadius = 50, 
					int p_lifeDuration = 1, int p_collideGrowth = 0, string p_origin = "opponent")
		{
			base.init(p_tint, p_collideWith, p_x, p_y, p_damage, p_collideRadius, p_lifeDuration, p_collideGrowth, p_origin);
			_angle = UnityEngine.Random.value*(float)Math.PI*2.0f;
			//random angle
			_vx = 0f;
			_vy = 0f;
					
			clip.setPosition( p_x, p_y );
			clip.z = Main.dnaDepth +0.1f;
			clip.go.name = "Toxin_cloud";

			for(int i=0; i<puffCount; i++) {
				_puffClips[i]= new MovieClip();
				_puffClips[i].init("MCE_FX_Toxin");
				// Random.Range with int bounds excludes the upper bound, so this picks frame 1, 2
				// or 3.
				_puffClips[i].gotoAndStop(UnityEngine.Random.Range(1,4));
				clip.addChild(_puffClips[i]);
				_puffClips[i].x = UnityEngine.Random.value*radius*2-radius;
				_puffClips[i].y = UnityEngine.Random.value*radius*2-radius;
				
				// Spreads starting ages evenly over the cycle: for six puffs they are 0, 13.3,
				// 26.7, 40, 53.3 and 66.7, so puffs respawn on different ticks.
				float percent = i/(float)puffCount;
				_puffCurrentLife[i] = percent * _puffMaxLife;
				
				float t_scale;
				float t_intensity;
				
				// In the first half, scale goes from 0.3 to 0.8 and alpha rises from 0 to
				// smokeIntensity; e.g. life 20 gives scale 0.55 and alpha 0.4. In the second half,
				// life 60 gives scale 1.0 and alpha 0.8 - 0.5 = 0.3.
				if(_puffCurrentLife[i]<_puffMaxLife*.5f){
					t_scale = _puffBaseScale + (_puffMedianScale - _puffBaseScale) * (_puffCurrentLife[i]/(_puffMaxLife*.5f));
					t_intensity = smokeIntensity*(_puffCurrentLife[i]/(_puffMaxLife*.5f));
				}else{
					t_scale = _puffMedianScale + (_puffFinalScale - _puffMedianScale) * ((_puffCurrentLife[i]/_puffMaxLife - 0.5f) * 2);
					t_intensity = smokeIntensity*1f - ((_puffCurrentLife[i]/_puffMaxLife - 0.5f) * 2);
				}

				_puffClips[i].setScale(t_scale);
				_puffClips[i].alpha =t_intensity;
				_puffClips[i].rotation = UnityEngine.Random.value*360;
				// Spin speed falls in [-2, 2) degrees per update.
				_puffRotateSpeed[i] = UnityEngine.Random.value*4-2;
			}
		}
		
		//--------------------------- METHODS
		
		/** Update cloud status*/
		public override void update()
		{
			base.update();
			
			float p_cloudIntensity;

			if(_lifeCount<_cloudeFadeIn) {
				p_cloudIntensity = 1.0f;
			} else if(_lifeCount<_lifeDuration-_cloudFadeOut) {
				p_cloudIntensity = 1.0f;
			} else {
				// Scales the whole cloud down linearly over the final 30 ticks, e.g. with
				// _lifeDuration 100 and _lifeCount 85 this gives 1 - 15/30 = 0.5.
				p_cloudIntensity = 1.0f-(_lifeCount-(_lifeDuration-_cloudFadeOut))/(float)_cloudFadeOut;
			}
			
			for(int i=0; i<puffCount;i++) {
				float t_scale;
				float t_intensity;

				if(_puffCurrentLife[i]<_puffMaxLife*.5f){
					t_scale = _puffBaseScale + (_puffMedianScale - _puffBaseScale) * (_puffCurrentLife[i]/(_puffMaxLife*.5f));
					t_intensity = smokeIntensity*(_puffCurrentLife[i]/(_puffMaxLife*.5f))*p_cloudIntensity;
				}else{
					t_scale = _puffMedianScale + (_puffFinalScale - _puffMedianScale) * ((_puffCurrentLife[i]/_puffMaxLife - 0.5f) * 2);
					t_intensity = (smokeIntensity*1f - ((_puffCurrentLife[i]/_puffMaxLife - 0.5f) * 2))*p_cloudIntensity;
				}

				_puffClips[i].setScale(t_scale);
				_puffClips[i].alpha = t_intensity;
				_puffClips[i].rotation+=_puffRotateSpeed[i];
				_puffCurrentLife[i]++;
				
				// When a puff reaches the end of its life, it restarts at age 0 at a new random
				// offset, so the cloud keeps changing shape without creating new clips.
				if(_puffCurrentLife[i]>=_puffMaxLife) {
					_puffCurrentLife[i] = 0;
					_puffClips[i].x = UnityEngine.Random.value*radius*2-radius;
					_puffClips[i].y = UnityEngine.Random.value*radius*2-radius;
				}
			}
			
			// Since init zeroes velocity, the cloud moves only if something else later sets _vx or
			// _vy; it then slows by _decelerationFactor each tick and stops once both components
			// are within 0.1.
			if(_vx>0.1f || _vy>0.1f || _vx<-0.1f || _vy<-0.1f){
				_x += _vx;
				_y += _vy;
				_vx *= _decelerationFactor;
				_vy *= _decelerationFactor;
				clip.setPosition( _x, _y );
			}
		}

		/** Destroy*/
		public override void clear()
		{
			// The puffs are detached and destroyed before base.clear runs; the container clip
			// itself survives until destroy.
			for(int i=0; i<puffCount; i++) {
				clip.removeChild(_puffClips[i]);
				_puffClips[i].trueDestroy();
			}
			base.clear();
		}
		
		/** Destroy*/
		public override void destroy()
		{
			base.destroy();
			clip.trueDestroy();
		}
	}
}
