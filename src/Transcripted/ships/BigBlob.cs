/*
 * Configures an opponent ship in its constructor. It builds a one-action movement list, sets
 * collision masks, bubble counts, movement tuning, zero damage resistances and a single round
 * collider, then hands everything to initOpponent.
 */
using ZentaLix.Display;

using UnityEngine;
using System.Collections.Generic;

using Transcripted.bullets;
using Transcripted.config;
using Transcripted.gui;
using Transcripted.levels;
using Transcripted.scripting;


namespace Transcripted.ships {
	public class BigBlob : OpponentShip {
			
			public BigBlob( ActionsCollection<OpponentShip> p_actions = null) : base( p_actions ) {
				// HARD shoot difficulty gives 1.5 and any other setting gives 1; the value goes to
				// whichever move action is chosen.
				var speedFactor = Main.ROOT.currentAvatarConfSet.shootDifficulty == DifficultySetting.HARD ? 1.5f : 1f;

				var actions = new System.Collections.Generic.List<Action<OpponentShip>>();

				// Level "Story1" uses its own move action. Other levels move toward the level
				// centre, e.g. a levelSize of 1000x800 gives (500, 400).
				if( Main.ROOT.levelManager.lvlName == "Story1" ) {
					actions.Add(new MoveTo_Story1<OpponentShip>( speedFactor ));
				}else{
					actions.Add(new MoveTo<OpponentShip>( Main.ROOT.levelManager.levelSize.x * 0.5f, Main.ROOT.levelManager.levelSize.y * 0.5f, Main.ROOT.levelManager.innerLevelSize, speedFactor ));
				}
				
				// This collection, not p_actions, is what initOpponent receives.
				ActionsCollection<OpponentShip> actions2 = new ActionsCollection<OpponentShip>( actions, ActionCollectionDoneType.NEVER);
				

				collideTypes      		= CollideType.OPPONENT ;
				baseCollideWith   		= CollideType.AVATAR | CollideType.BULLET | CollideType.RAY | CollideType.SPLASH;
				collideWith       		= baseCollideWith;
				bulletCollideWith 		= CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
				rayCollideWith    		= CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
				splashCollideWith 		= CollideType.AVATAR;
				
				bubbleSmallNum 	= 5;
				bubbleMediumNum	= 2;
				bubbleBigNum	= 0;
				
				acceleration              = 0.1f ;
				decelerationFactor        = 0.95f ;
				
				alwaysActive              = false;
				
				resis = new Dictionary <DamageType, float>();
				resis[ DamageType.BASE ]		= 0f;
				resis[ DamageType.BURNING ]		= 0f;
				resis[ DamageType.EMP ]			= 0f;
				resis[ DamageType.ENERGY ]		= 0f;
				resis[ DamageType.GHOST ]		= 0f;
				resis[ DamageType.SNARE ]		= 0f;
				resis[ DamageType.TOXIN ]		= 0f;
				
				roundColliders = new RoundCollider[1];
				// clip is read here before initOpponent runs, so it must already exist at this
				// point.
				roundColliders[0] = new RoundCollider(30, Vector2.zero, clip.go.transform);
				
				initOpponent( "bigBlob", actions2, "mobRoundBlob", 80);
				
				
			}
			
	}
}
