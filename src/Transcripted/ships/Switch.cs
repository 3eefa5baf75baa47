/*
 * Stationary opponent that acts as a switch. A DNA cube that hits it while it is empty loads it
 * with that cube's colour. While loaded, it slows the cube, fades it to white and throws sparks,
 * then explodes and empties itself when the set duration runs out. Each update wobbles the clip,
 * runs this timer and then runs an action collection whose only action is a 300-frame wait.
 */
using System.Collections.Generic;
using ZentaLix;
using ZentaLix.Display;
using UnityEngine;
using Transcripted.bullets;
using Transcripted.config;
using Transcripted.puzzle;
using Transcripted.pickUps;
using Transcripted.fxs;
using Transcripted.scripting;

namespace Transcripted.ships
{	
	public class Switch : OpponentShip
	{
		public bool isTriggerOn { get { return _hasDNA; } }
		
		private MovieClip _cubeClip;
		
		private int _frameCount;
		private bool _hasDNA;
		private Color _baseColor;
		private int _dnaFrameCount;
		/// <summary>
		/// Number of loaded frames before the switch explodes and empties; the constructor default
		/// is 500.
		/// </summary>
		private int _dnaFrameDuration;

		public Switch(int p_duration = 500) : base(null)
		{
			List<Action<OpponentShip>> _actions = new List<Action<OpponentShip>>();
			
			_actions.Add (new Wait(300));
			
			ActionsCollection<OpponentShip> _actionsCollection = new ActionsCollection<OpponentShip>(_actions, ActionCollectionDoneType.NEVER);
			
			collideTypes = CollideType.OPPONENT | CollideType.SWITCH;
			baseCollideWith = CollideType.DNA_PROJECTILE; 
			
	       	collideWith = baseCollideWith;
	       	bulletCollideWith = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
	       	rayCollideWith = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
	        splashCollideWith = CollideType.AVATAR;
	       	
	       	this.bubbleSmallNum = 0;
			this.bubbleMediumNum = 0;
    		this.bubbleBigNum = 0;
	       	acceleration = 0.1f;
	       	decelerationFactor = 0.95f;
	       	alwaysActive = false; //can/should be desactived outside camera
	       	
	       	resis = new Dictionary<DamageType, float>();
			
			resis.Add(DamageType.BASE, 0);
			resis.Add(DamageType.BURNING, 0);
			resis.Add(DamageType.EMP, 0);
			resis.Add(DamageType.ENERGY, 0);
			resis.Add(DamageType.GHOST, 0);
			resis.Add(DamageType.SNARE, 0);
			resis.Add(DamageType.TOXIN, 0);
			
			roundColliders = new RoundCollider[1];
			roundColliders[0] = new RoundCollider( 30, Vector2.zero, this.clip.go.transform);
			
			rimMaterial = null;
			
			initOpponent("Switch", _actionsCollection, "FX_Switch", 1);
			
			_cubeClip = new MovieClip();
			_cubeClip.init("FX_SwitchCube");
			clip.addChild (_cubeClip);
			_cubeClip.z = -0.001f;
			_hasDNA = false;
			_dnaFrameCount = 0;
			_dnaFrameDuration = p_duration;
		}
		
		override public void interceptCube(DNA_Color dnaColor)
		{
			base.interceptCube(dnaColor);
			
			// A cube that hits a switch that is already loaded changes nothing beyond the base
			// call; colour, animation and timer are only set from the empty state.
			if (!_hasDNA)
			{
				Main.ROOT.soundManager.playSwitchOn();
				_cubeClip.init("dna_base");
				DNA_Puzzle.DNA_COLORIZE(_cubeClip, dnaColor);
				
				_cubeClip.gotoAndPlay("@close");		

				_hasDNA = true;
				_baseColor = _cubeClip.color;
				_dnaFrameCount = 0;
			}
			
		}		
		
		override public void update()
		{
			base.update();
			
			// _frameCount works as an angle in degrees. A step of 5 gives one full wobble every 72
			// frames, X and Y are a quarter turn out of phase, and each scale stays between 0.95
			// and 1.05.
			_frameCount = (_frameCount+5)%360; // variable frameOscillation servant a multiplier frameseconde
		
			clip.scaleX = 1f + Mathf.Cos(Mathf.PI*_frameCount/180f)*0.05f;
			clip.scaleY = 1f + Mathf.Sin(Mathf.PI*_frameCount/180f)*0.05f;
			
			int _lowFPS = DNA.unstableFPS; 	
			if (_hasDNA)
			{
				// The counter grows on every loaded frame, even when the FPS check below fails. If
				// that check only passes later, the rate may already be at or past 1 and the
				// switch explodes at once.
				_dnaFrameCount++;
				
				if (clip.FPS <= _lowFPS)
				{
					float _rate = (float) _dnaFrameCount / _dnaFrameDuration;
					// Squaring makes the fade start slowly. With a duration of 500, frame 250
					// gives a rate of 0.5, so FPS and colour are only a quarter of the way to
					// their end values.
					float _smoothRate = _rate*_rate;
					
					if (_rate < 1f)
					{
						_cubeClip.FPS = (int) Mathf.Lerp(DNA.normalFPS, _lowFPS, _smoothRate);
						_cubeClip.color = Color.Lerp(_baseColor, Color.white, _smoothRate);
						
						// Small sparks
						for(int i = 0; i < 3; i++)
						{
							// Each try sparks with probability rate*(rate-0.5), which is zero or
							// less until halfway. At rate 0.8 it is 0.24 for each of the three
							// tries.
							if (UnityEngine.Random.value < _rate * (_rate - 0.5))
							{
								float _vx = 5 - UnityEngine.Random.value * 10;
								float _vy = 5 - UnityEngine.Random.value * 10;
								
								FX _fx = Main.ROOT.levelManager.fxPool.create();
								_fx.init("FX_RedSpark", x + _vx, y + _vy, _vx, _vy, 2f, 1f);
								_fx.z = Main.fxAdditiveDepth;
							}
						}
						
					}
					else if (_rate >= 1f)
					{
						Main.ROOT.soundManager.playSwitchOff();
						
						FX _explosion = Main.ROOT.levelManager.fxPool.create();
						_explosion.init("dna_explode", x, y, 0, 0, 0, 1f);
						_explosion.z = Main.fxAdditiveDepth;
						
						FX_ExplosionWave _wave = Main.ROOT.levelManager.fxExplosionPool.create();
       					_wave.init(clip, 3f);
       					
						// Resetting the count and restoring the grey idle cube let the next DNA
						// hit load the switch again.
						_dnaFrameCount = 0;
						_hasDNA = false;
						_cubeClip.init("FX_SwitchCube");
						_cubeClip.color = new Color (0.5f,0.5f,0.5f);
					}
				}
				
			}
		
			_actionsCollection.Do(this);	
		}
	}
}
