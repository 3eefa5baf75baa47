/*
 * Plasma turret opponent that pops open, fires a spiral pattern and closes again. The pattern is
 * chosen from the avatar's shoot difficulty unless one is given. The constructor builds hidden
 * child clips for a bubble, a ball, flares and five orbiting satellites. update shows them with a
 * burst of splashes once the open animation reaches frame 15, animates them while they are shown,
 * and hides them whenever the turret is depopped. explode only starts a splash effect that update
 * carries on.
 */
using System.Collections.Generic;
using ZentaLix;
using ZentaLix.Display;
using ManagedSteam;
using UnityEngine;
using Transcripted.bullets;
using Transcripted.config;
using Transcripted.fxs;
using Transcripted.scripting;

namespace Transcripted.ships
{

public class TurretPlasma : OpponentShip
{
	private MovieClip bubbleClip;
	private MovieClip ballClip;
	private MovieClip flareClip;
	private MovieClip[] satelliteClip;
	
	private bool bubblePop;
	private bool bubbleDepop;
	
	private int bubbleFrameCount;
	
	
	public TurretPlasma(Action<OpponentShip> p_shooting_pattern = null) : base(null)
	{
		collideTypes = CollideType.OPPONENT;
		baseCollideWith = CollideType.AVATAR | CollideType.BULLET | CollideType.RAY | CollideType.SPLASH;
		
       	collideWith = baseCollideWith;
       	bulletCollideWith = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
       	rayCollideWith = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
        splashCollideWith = CollideType.AVATAR;

		this.bubbleSmallNum = 25;
		this.bubbleMediumNum = 25;
		this.bubbleBigNum = 10;
       	acceleration = 0.1f;
       	decelerationFactor = 0.95f;
       	alwaysActive = false; //can/should be desactived outside camera
		
		resis = new Dictionary<DamageType, float>();
		resis.Add(DamageType.BASE, ShipConfig.TURRET_BASE_RESIS);
		resis.Add(DamageType.BURNING, ShipConfig.TURRET_BURNING_RESIS);
		resis.Add(DamageType.EMP, ShipConfig.TURRET_EMP_RESIS);
		resis.Add(DamageType.ENERGY, ShipConfig.TURRET_ENERGY_RESIS);
		resis.Add(DamageType.GHOST, ShipConfig.TURRET_GHOST_RESIS);
		resis.Add(DamageType.SNARE, ShipConfig.TURRET_SNARE_RESIS);
		resis.Add(DamageType.TOXIN, ShipConfig.TURRET_TOXIN_RESIS);
		

		roundColliders = new RoundCollider[1];
		roundColliders[0] = new RoundCollider( 30, Vector2.zero, this.clip.go.transform);
		
		List<Action<OpponentShip>> _actions = new List<Action<OpponentShip>>();
		
		// The actions run in this order: pop, wait 90 frames, shoot the pattern, wait 90 frames,
		// depop.
		_actions.Add(new Pop("@loop", 300, 300));
		_actions.Add(new Wait(90));
		
		// Shooting pattern default value
		if (p_shooting_pattern == null)
		{
			// If the difficulty matches none of the three cases, the pattern stays null and is
			// passed on unchanged. EASY and MEDIUM differ only in the fifth argument, while HARD
			// also changes the third and fourth.
			switch(Main.ROOT.currentAvatarConfSet.shootDifficulty)
			{
				case DifficultySetting.EASY:
					p_shooting_pattern = new Shoot_Spiral(WeaponConfig.PLASMA4, 5000, 100, 250, 20, 7);	
					break;
				case DifficultySetting.MEDIUM:
					p_shooting_pattern = new Shoot_Spiral(WeaponConfig.PLASMA4, 5000, 100, 250, 15, 7);
					break;
				case DifficultySetting.HARD:
					p_shooting_pattern = new Shoot_Spiral(WeaponConfig.PLASMA4, 5000, 120, 180, 10, 7);
					break;
			}
		}
		
		_actions.Add(new Shoot_Turret_Pattern(p_shooting_pattern));
		_actions.Add(new Wait(90));
		_actions.Add(new Depop("@close"));
		
		ActionsCollection<OpponentShip> _actionsCollection = new ActionsCollection<OpponentShip>(_actions, ActionCollectionDoneType.NEVER);
		
		this.initOpponent("turretPlasma", _actionsCollection, "Flower_Turret", 2000);
		
		clip.playMode = PlayMode.STOP;
		
		
		
		// Bubble
		
		this.bubbleClip = new MovieClip();
		this.bubbleClip.init("FX_plasmaTurretBubble");
		this.clip.addChild(this.bubbleClip);
		// Each child clip is created inactive and is only switched on by update once the open
		// animation is far enough along.
		this.bubbleClip.go.active = false;
		this.bubbleClip.z = -0.01f;
		
		// Ball
		
		this.ballClip = new MovieClip();
		this.ballClip.init("FX_plasmaTurretBall");
		this.clip.addChild(this.ballClip);
		this.ballClip.go.active = false;
		this.ballClip.z = -0.02f;
		
		// Flares
		flareClip = new MovieClip();
		flareClip.init("flares_orange");
		flareClip.go.active = false;
		clip.addChild(flareClip);
		flareClip.scaleX = 8f;
		flareClip.scaleY = 8f;
		flareClip.alpha = 0.4f;
		flareClip.z = -2f;
		
		// Satellite
		
		this.satelliteClip = new MovieClip[5];
		
		MovieClip _satellite = null;
		// A random start angle, with 72 degrees added before each satellite, spaces the five
		// evenly around the circle. For example, a start of 10 gives 82, 154, 226, 298 and 10.
		int _offsetRot = (int)(UnityEngine.Random.value * 360f);
		float _s = 0.3f;

		for (int i = 0; i < 5; i++)
		{
			_offsetRot = (_offsetRot + 72)%360;
			
			_satellite = new MovieClip();
			_satellite.init("FX_plasmaTurretSatellite");
			this.clip.addChild(_satellite);
			
			_satellite.y -= UnityEngine.Random.value*5f;
			
			// Each satellite starts on a random frame, so their animations are out of step with
			// one another.
			_satellite.gotoAndPlay(UnityEngine.Random.Range (1, _satellite.totalFrames));
			
			_satellite.scaleX = _s;
			_satellite.scaleY = _s;
			
			_satellite.rotation = _offsetRot;
			
			satelliteClip[i] = _satellite;
			
			_satellite.go.active = false;
		}
		
		
		canDepop = true;
		
		isDepop = true;
		
		bubblePop = false;
		bubbleDepop = false;
		
		bubbleFrameCount = 0;
		
		armageddonSurvivor = true;
		threatOnDeath = 200;
		
	}
	
	override public void update()
	{
		base.update();
		
		if (bubblePop)
		{
			float _s;
			
			// The wobble angle advances 12 degrees per frame, giving a 30-frame cycle. The X and Y
			// scales are a quarter turn apart, each within 5 percent of 1.
			this.bubbleFrameCount = (this.bubbleFrameCount+12)%360;
			
			
			bubbleClip.scaleX = 1f + Mathf.Cos(Mathf.PI*bubbleFrameCount/180f)*0.05f;
			bubbleClip.scaleY = 1f + Mathf.Sin(Mathf.PI*bubbleFrameCount/180f)*0.05f;
			
			for (int i = 0; i < 5; i++)
			{
				// Rotation is read back as a whole number, so any fraction is dropped before the
				// 5-degree step.
				int _angularPosition = (int)satelliteClip[i].rotation;
				
				_angularPosition += 5;
				
				// The three branches give a factor that rises linearly from 0 at 90 degrees to 1
				// at 270, then falls to 0.5 at 0 or 360. After the remap to 0.3 + s*0.3, the scale
				// runs from 0.3 to 0.6; for example, 180 degrees gives 0.5 and then 0.45.
				if (_angularPosition >= 90 && _angularPosition <= 270)
				{
					_s = (_angularPosition - 90)/180f;
				}
				else if (_angularPosition < 90)
				{
					_s = (90 - _angularPosition)/180f;
				}
				else
				{
					_s = (450 - _angularPosition)/180f;
				}
				
				_s = 0.3f + _s*0.3f;

				satelliteClip[i].rotation = _angularPosition;
				satelliteClip[i].scaleX = _s;
				satelliteClip[i].scaleY = _s;
			}
		}
		else if (!bubblePop && clip.currentFrame >= 15 && clip.currentFrame != clip.totalFrames && clip.currentAnim.name == "@open")
		{
			this.bubbleClip.go.active = true;
			this.ballClip.go.active = true;
			flareClip.go.active = true;
			
			for (int i = 0; i < 5; i++)
			{
				satelliteClip[i].go.active = true;
			}
						
			// Effet explosion part 2
			int _nb = 8;
			
			for(int i = 0; i < _nb; i++)
			{
				FX _fx1 = Main.ROOT.levelManager.fxPool.create();
				
				// Each splash starts within 10 units of the turret centre on each axis, with a
				// velocity from -5 to 5 on each axis.
				float _x = clip.x + UnityEngine.Random.value*20 - 10;
				float _y = clip.y + UnityEngine.Random.value*20 - 10; 
				float _velocityX = UnityEngine.Random.value*10 - 5;
				float _velocityY = UnityEngine.Random.value*10 - 5; 
				
				_fx1.init("FX_WhiteSplash", _x, _y, _velocityX, _velocityY, UnityEngine.Random.value*3+2f, 1f);
				_fx1.color = new Color(1f, 0.5f, 0f);
				_fx1.rotation = UnityEngine.Random.value*6f;
				
				_fx1.z = Main.fxAdditiveDepth;
			}
			
			bubblePop = true;
		}
		
		if (clip.currentAnim.name == "@open" && clip.currentFrame == 1)
		{
			Main.ROOT.soundManager.playMonsterPlop();
		}
		
		// Deleting visual clips
		if (isDepop && this.bubbleClip.go.active)
		{
			
			this.bubbleClip.go.active = false;
			this.ballClip.go.active = false;
			flareClip.go.active = false;
			bubblePop = false;
			
			for (int i = 0; i < 5; i++)
			{
				satelliteClip[i].go.active = false;
			}
		}

		if(bubbleDepop)
		{
			int _nb = 1;
			
			for(int i = 0; i < _nb; i++)
			{
				FX _fx1 = Main.ROOT.levelManager.fxPool.create();
				
				float _x = clip.x + UnityEngine.Random.value*20 - 10;
				float _y = clip.y + UnityEngine.Random.value*20 - 10; 
				float _velocityX = UnityEngine.Random.value*10 - 5;
				float _velocityY = UnityEngine.Random.value*10 - 5; 
				
				_fx1.init("FX_WhiteSplash", _x, _y, _velocityX, _velocityY, UnityEngine.Random.value*3+2f, 1f);
				_fx1.color = new Color(1f, 0.5f, 0f);
				_fx1.rotation = UnityEngine.Random.value*6f;
				
				_fx1.z = Main.fxAdditiveDepth;
			}
			
			// The per-update splash ends once the close animation reaches frame 15.
			if (bubbleDepop && clip.currentFrame >= 15 && clip.currentAnim.name == "@close")
			{
				bubbleDepop = false;
			}
		}
	}

	/// <summary>
	/// Spawns five orange splashes at once and sets bubbleDepop, so update keeps adding one splash
	/// per frame until the close animation reaches frame 15.
	/// </summary>
	override public void explode()
	{
		// Effet explosion part 2
		for(int i = 0; i < 5; i++)
		{
			FX _fx1 = Main.ROOT.levelManager.fxPool.create();
			
			float _x = clip.x + UnityEngine.Random.value*20 - 10;
			float _y = clip.y + UnityEngine.Random.value*20 - 10;
			float _velocityX = UnityEngine.Random.value*10 - 5;
			float _velocityY = UnityEngine.Random.value*10 - 5;
			
			_fx1.init("FX_WhiteSplash", _x, _y, _velocityX, _velocityY, UnityEngine.Random.value*3+2f, 1f);
			_fx1.color = new Color(1f, 0.5f, 0f);
			_fx1.rotation = UnityEngine.Random.value*6f;
			
			_fx1.z = Main.fxAdditiveDepth;
		}
		
		bubbleDepop = true;
	}

}
	
}
