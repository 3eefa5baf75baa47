/*
 * Runs the alien boss: a core and three arc modules, a state machine that alternates charging at
 * random points with recentering and waiting, a push that throws back a close avatar, and a
 * pulsing light colour. Setting currentState resets the ramp counter and speeds and installs the
 * action list for the new state. update then advances the fighting ramp or checks for the next
 * transition on every call. init must run before threatLevel is set, since that setter forwards to
 * the core module created there.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using ZentaLix;
using ZentaLix.DataS;
using ZentaLix.Display;

using Transcripted.bullets;
using Transcripted.fxs;


namespace Transcripted.ships
{
	internal class Boss_Alien : Boss
	{
		//--------------------------------
		//	PRIV
		//--------------------------------
		
		private const float AVATAR_EJECT_SPEED = 100f;
		private const float PICKUP_EJECT_SPEED = 5f;
		private const float EJECT_RADIUS = 200f;
		
		
		//--------------------------------
		//	PUB
		//--------------------------------
		
		public enum AlienBossState
		{
			isSleeping,
			isFighting,
			isRecentering,
			isWaiting
		}
		
		
		/// <summary>
		/// Every change resets wakeCount, acceleration, arc spin and target light colour, so each
		/// state starts from calm values; isSleeping installs no new actions here.
		/// </summary>
		private AlienBossState _currentState;
		public AlienBossState currentState
		{
			get { return _currentState; }
			set
			{
				_currentState = value;
				wakeCount = 0;
				acceleration = 0.1f;
				arcRotSpeed = 0.1f;
				lightTargetColor = new Color(0f, 0f, 0f);
				
				if(_currentState == AlienBossState.isFighting)
				{
					Main.ROOT.startScreenShake(5f, 1, 1, 30);
					Main.ROOT.soundManager.playBoss2Charge();
					List<Transcripted.scripting.Action<OpponentShip>> list = new List<Transcripted.scripting.Action<OpponentShip>>();
					list.Add(new Transcripted.scripting.AlienBoss_Move<OpponentShip>());
					setActions(list);
				} else if(_currentState == AlienBossState.isRecentering) {
					Main.ROOT.startScreenShake(5f, 1, 1, 30);
					Main.ROOT.soundManager.playBoss2Death();
					List<Transcripted.scripting.Action<OpponentShip>> list = new List<Transcripted.scripting.Action<OpponentShip>>();
					// Goes back to (1100, 900), the same centre AlienBoss_Move picks its targets
					// around, then waits.
					list.Add(new Transcripted.scripting.MoveTo<OpponentShip>(1100f, 900f, new Vector2(0f, 0f), 1f));
					list.Add(new Transcripted.scripting.Wait(3000));
					setActions(list);
				} else if(_currentState == AlienBossState.isWaiting) {
					List<Transcripted.scripting.Action<OpponentShip>> list = new List<Transcripted.scripting.Action<OpponentShip>>();
					list.Add(new Transcripted.scripting.Wait(3000));
					setActions(list);
				}
			}
		}
		
		public List<BaseEntity> ignoreList;
		private AlienBoss_Core core;
		private AlienBoss_Arc arc1;
		private AlienBoss_Arc arc2;
		private AlienBoss_Arc arc3;
		private int _threatLevel;
		public int threatLevel
		{
			get { return _threatLevel; }
			set
			{
				_threatLevel = value;
				core.setAttackPattern(value);
			}
		}
		private Color lightCurrentColor;
		private Color lightTargetColor;
		private Color lightCalm = new Color(0.2f, 0.5f, 1.0f);
		private Color lightMax = new Color(1.0f, 0.4f, 0.2f);
		
		private float lightIntensity;
		public float lightPulseMultiplier;
		private float lightIntensityPhase;
		private float lightIntensityAmp;
		private Material lightMat;
		private float arcRotSpeed;
		public float arcRotation;
		
		/// <summary>
		/// Number of updates the fighting ramp takes to reach full power: 5400.
		/// </summary>
		private int maxPowerCount = 60*90;
		private int wakeCount;
		
		public Boss_Alien() : base(MOVE_TYPE.NONE, SHOOT_TYPE.NONE)
		{
			//--------------------------------
			//	ACTIONS
			//--------------------------------
			
			List<Transcripted.scripting.Action<OpponentShip>> list = new List<Transcripted.scripting.Action<OpponentShip>>();
			list.Add(new Transcripted.scripting.Wait(3000));
			_actionsCollection = new Transcripted.scripting.ActionsCollection<OpponentShip>(list, Transcripted.scripting.ActionCollectionDoneType.NEVER);
			
			
			//--------------------------------
			//	PROPERTIES
			//--------------------------------
			
			acceleration = 0.1f;
			HP = 1.0f;
			
			
			//--------------------------------
			//	COLLISION
			//--------------------------------
			
			collideTypes = CollideType.OPPONENT;
			baseCollideWith = CollideType.BULLET | CollideType.RAY | CollideType.DNA_PROJECTILE;
			collideWith = baseCollideWith;
			
			// Every damage type gets the multiplier 1.0.
			resis = new Dictionary<DamageType, float>();
			resis.Add(DamageType.BASE, 1.0f);
			resis.Add(DamageType.BURNING, 1.0f);
			resis.Add(DamageType.EMP, 1.0f);
			resis.Add(DamageType.ENERGY, 1.0f);
			resis.Add(DamageType.GHOST, 1.0f);
			resis.Add(DamageType.SNARE, 1.0f);
			resis.Add(DamageType.TOXIN, 1.0f);
			
			roundColliders = new RoundCollider[1];
			// One circle of radius 140, offset 20 units down, attached to the clip's transform.
			roundColliders[0] = new RoundCollider(140f, new Vector2(0f, -20f), clip.go.transform);
			
			
			//--------------------------------
			//	EFFECTS
			//--------------------------------
			
			arcRotSpeed = 0.1f;
			arcRotation = 0f;
			lightIntensity = 0.75f;
			lightIntensityAmp = 0.25f;
			lightIntensityPhase = 0f;
			lightCurrentColor = new Color(0f, 0f, 0f);
			lightTargetColor = new Color(0f, 0f, 0f);
			lightPulseMultiplier = 1f;
			// Goes through the setter, which for isSleeping only resets values.
			currentState = AlienBossState.isSleeping;
			wakeCount = 0;
		}

		public override void init()
		{
			base.init();
			
			ignoreList = new List<BaseEntity>();
			
			core = addPrefabModule<AlienBoss_Core>();
			core.decal = new Vector2(0f, 0f);
			core.main.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
			ignoreList.Add(core);
			
			arc1 = addPrefabModule<AlienBoss_Arc>();
			arc1.decal = new Vector2(0f, 0f);
			arc1.main.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
			ignoreList.Add(arc1);
			
			arc2 = addPrefabModule<AlienBoss_Arc>();
			arc2.decal = new Vector2(0f, 0f);
			// The three arcs start 120 degrees apart and then spin at the same speed.
			arc2.main.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 120f));
			ignoreList.Add(arc2);
			
			arc3 = addPrefabModule<AlienBoss_Arc>();
			arc3.decal = new Vector2(0f, 0f);
			arc3.main.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 240f));
			ignoreList.Add(arc3);
			
			arc1.setRotSpeed(arcRotSpeed);
			arc2.setRotSpeed(arcRotSpeed);
			arc3.setRotSpeed(arcRotSpeed);
			
			// The light material comes from arc1 only; as a shared material, a colour set on it
			// shows on every renderer that shares it.
			lightMat = arc1.main.transform.Find("BossAlien_Arc_Light").gameObject.GetComponent<Renderer>().sharedMaterial;
			lightMat.SetColor("_Color", new Color(0f, 0f, 0f));
		}


		public override void update()
		{
			base.update();
			
			// 40000 is 200 squared, so this fires while the avatar is within 200 units. The
			// avatar's velocity is replaced, not added to, by a 100-unit push pointing from the
			// boss to the avatar; the effect, shake and sound repeat on every update while it
			// stays inside.
			if(40000f > (Main.ROOT.avatar.x - x)*(Main.ROOT.avatar.x - x) + (Main.ROOT.avatar.y - y)*(Main.ROOT.avatar.y - y))
			{
				Vector2 pushVector = new Vector2(x - Main.ROOT.avatar.x, y - Main.ROOT.avatar.y).normalized*AVATAR_EJECT_SPEED;
				Main.ROOT.avatar.vx =  -pushVector.x;
				Main.ROOT.avatar.vy =  -pushVector.y;
				FX_OneFrame fx = Main.ROOT.levelManager.fxOneFramePool.create();
				fx.init("MCE_lightWave", x, y, 3, 1, 10, 0f, 0f, 0f, 0f, 2f, 4f, 6f, 0f, 0f, 0.5f, 0f);
				fx.z = Main.fxAdditiveDepth;
				fx.color = new Color(0.5f, 0.5f, 1.0f);
				Main.ROOT.startScreenShake(5f, 1, 1, 30);
				Main.ROOT.soundManager.playEMPStrike();
			}
			
			if(currentState == AlienBossState.isFighting)
			{
				// Ramp example: at wakeCount 2700, half of 5400, acceleration is 0.25 and arc spin
				// 1.1; at full power they reach 0.4 and 2.1 and stop changing.
				if(wakeCount < maxPowerCount)
				{
					wakeCount++;
					lightTargetColor = Color.Lerp(lightCalm, lightMax, wakeCount/(float)maxPowerCount);
					acceleration = 0.1f + 0.3f*wakeCount/maxPowerCount;
					arcRotSpeed = 0.1f + 2f*wakeCount/maxPowerCount;
				}
			} else if(currentState == AlienBossState.isRecentering) {
				// 400 is 20 squared, so recentering ends within 20 units of the centre.
				if((x - 1100f) * (x - 1100f) + (y - 900f) * (y - 900f) < 400f)
				{
					currentState = AlienBossState.isWaiting;
				}
			} else if(currentState == AlienBossState.isWaiting) {
				// The setter reset wakeCount, so fighting resumes after 301 updates of waiting.
				wakeCount++;
				if(wakeCount > 60*5)
				{
					currentState = AlienBossState.isFighting;
				}
			}
			// Pushed on every update because both the state setter and the fighting ramp change
			// arcRotSpeed.
			arc1.setRotSpeed(arcRotSpeed);
			arc2.setRotSpeed(arcRotSpeed);
			arc3.setRotSpeed(arcRotSpeed);
			arcRotation += arcRotSpeed;
			
			updateColor();
		}
		
		
		private void updateColor()
		{
			// Intensity swings between 0.5 and 1.0; with the phase stepping by 0.1, one cycle
			// takes about 63 updates.
			float intensity = lightIntensity + lightIntensityAmp * (float)Math.Cos(lightIntensityPhase);
			lightIntensityPhase += 0.1f;
			
			// Closes 10% of the remaining gap to the target on each update, so colour changes
			// between states fade in.
			lightCurrentColor = Color.Lerp(lightCurrentColor, lightTargetColor, 0.1f);
			// A multiplier above 1 loses a quarter of its excess on each update, e.g. 2 → 1.75 →
			// 1.5625, and is left alone once within 0.01 of 1.
			if(lightPulseMultiplier > 1.01)
			{
				lightPulseMultiplier += (1f - lightPulseMultiplier)*0.25f;
			}
			lightMat.SetColor("_Color", lightCurrentColor*intensity*lightPulseMultiplier);
		}
	}
}
