/*
 * An opponent that moves on a rail between two progression values and carries a study zone that
 * follows it. The zone's onAvatarControl callback calls the level manager's zumaOnStudy. The first
 * zone is spawned from the initOpponent override during construction. Whenever the zone is missing
 * or over, update counts down a cooldown and then spawns a replacement at the enzyme's current
 * spot. The body pulses in scale unless cold, and destroy flags the zone as over before the base
 * teardown.
 */
using System.Collections.Generic;
using UnityEngine;
using ZentaLix.Display;

using Transcripted.bullets;
using Transcripted.scripting;

namespace Transcripted.ships {
	public class Enzyme : OpponentShip {


		private MovieClip lightClip;
		private MovieClip refractClip;
		
		private StudyZone studyZone;
		
		/// <summary>
		/// The number of updates without a live zone before a new one appears. The respawn fires on
		/// the 301st, since studyDelayCount must exceed this value.
		/// </summary>
		private int studyCoolDown = 300;
		private int studyDelayCount = 0;
		private int scaleCounter = 0;
		
		public int currentProgression;
		// Default actions
		public Enzyme( int p_minProgression, int p_maxProgression, int p_speed, bool p_isLooping )
			: base( null )
		{
			// The whole script is one MoveOnRail step between the min and max progression at
			// p_speed.
			List<Action<OpponentShip>> defautActionsList = new List<Action<OpponentShip>>();

			defautActionsList.Add( new MoveOnRail<OpponentShip>(p_minProgression, p_maxProgression, p_speed, p_isLooping));
	

			ActionsCollection<OpponentShip> defaultActionsCollection = new ActionsCollection<OpponentShip>( defautActionsList, ActionCollectionDoneType.NEVER );


			// Collisions
			collideTypes          = CollideType.OPPONENT;
			baseCollideWith       = CollideType.AVATAR | CollideType.BULLET | CollideType.RAY | CollideType.SPLASH;
			collideWith           = baseCollideWith;
			bulletCollideWith     = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
			rayCollideWith        = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
			splashCollideWith     = CollideType.AVATAR;
			bubbleSmallNum        = 5;
			bubbleMediumNum       = 5;
			bubbleBigNum          = 2;

			acceleration          = 0.1f; // So it does not accelerate too fast
			decelerationFactor    = 0.95f; // So it stops sharply

			// Activation
			alwaysActive          = false;


			// Resis
			resis                 = new Dictionary<DamageType, float>();
			resis.Add( DamageType.BASE,     0.0f );
			resis.Add( DamageType.BURNING,  0.0f );
			resis.Add( DamageType.EMP,      0.0f );
			resis.Add( DamageType.ENERGY,   0.0f );
			resis.Add( DamageType.GHOST,    0.0f );
			resis.Add( DamageType.SNARE,    0.0f );
			resis.Add( DamageType.TOXIN,    0.0f );

			// Colliders
			roundColliders = new RoundCollider[1];
			roundColliders[0] = new RoundCollider( 45, Vector2.zero, clip.go.transform );

			// The initOpponent override below runs here, so the first study zone spawns at x and y
			// as they stand during construction, before currentProgression is set.
			initOpponent( "enzyme", defaultActionsCollection, "enzyme", 80 );
			
			//Lights 
			lightClip = new MovieClip();
			lightClip.init("enzyme_addLights");
			clip.addChild(lightClip);
			lightClip.z = -0.0001f;
			
			//Refraction
			refractClip = new MovieClip();
			refractClip.init("enzyme_refraction");
			clip.addChild(refractClip);
			refractClip.z = 0.0005f;
			
			threatOnDeath = 50;
			
			currentProgression = p_minProgression;
			
			// Frost
			_frostFrame = 1;
		}
		
		override public void update() {
			base.update();
			// hitByDNA is set back to true on every update.
			hitByDNA = true;
			if (studyZone != null && !studyZone.isOver ){
				studyZone.x = x;
				studyZone.y = y;
			} else {
				studyRespawn();
			}
			
			if(!isCold){
				// The counter advances only while not cold, so the pulse freezes in place. Scale
				// swings between 1.0 and 1.1, with X and Y a quarter turn apart; a full cycle
				// takes about 31 updates (2π × 5).
				scaleCounter++;
				clip.scaleX = 1.05f + Mathf.Cos(scaleCounter/5f)*0.05f;
		 		clip.scaleY = 1.05f + Mathf.Sin(scaleCounter/5f)*0.05f;
			}
			// Counter-rotates the refraction child by the body's rotation.
			refractClip.rotation = - clip.rotation;
		}
		
		private void studyRespawn() {
			// The reference is dropped on every waiting update, so each later update also comes
			// back here until a new zone exists.
			studyZone = null;
			studyDelayCount++;
			if (studyDelayCount > studyCoolDown) {
				studyDelayCount = 0;
				studyZone = (StudyZone)Main.ROOT.levelManager.spawnHackZone(new StudyZone(100, 1.5f), x,  y );
				studyZone.onAvatarControl = new hackZoneDelegate(onStudyDone);
			}
		}
		
		override public void initOpponent( string p_opponentId, ActionsCollection<OpponentShip> p_DefaultActionsCollection, string p_animation, int p_maxHP ) {
			base.initOpponent(p_opponentId, p_DefaultActionsCollection, p_animation, p_maxHP );
			studyZone = (StudyZone)Main.ROOT.levelManager.spawnHackZone(new StudyZone(100, 1.5f), x,  y );
			studyZone.onAvatarControl = new hackZoneDelegate(onStudyDone);
		}
		


		override public void destroy() {
			// Marks the zone with the same isOver flag that update reads to detect a finished
			// zone, before base.destroy runs.
			if (studyZone!=null){
				studyZone.isOver = true;
				studyZone = null;
			}
			base.destroy();
		}
		
		public void onStudyDone() {
			Main.ROOT.levelManager.zumaOnStudy();
		}
	}
}
