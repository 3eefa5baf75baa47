/*
 * An opponent blob. p_actions is handed to the base constructor, but initOpponent is then given a
 * new collection containing only a MitosisAction with the initial velocity. The constructor sets
 * collision masks, zero resistance for each listed damage type, a single collider of radius 20,
 * and a purple tint. The static MITOSIS_TOTAL is incremented in the constructor and decremented in
 * destroy.
 */
using UnityEngine;

using ZentaLix.Display ; 

using Transcripted.scripting ;
using Transcripted.bullets ;
using System.Collections.Generic;
namespace Transcripted.ships
{
	public class MitosisBlob : OpponentShip
	{
        /// <summary>
        /// Goes up by one per constructed blob and down by one per destroy call. It stays accurate
        /// only if destroy runs once per blob.
        /// </summary>
        public static int MITOSIS_TOTAL;

        public MitosisBlob(ActionsCollection<OpponentShip> p_actions=null, float p_vx_init=666, float p_vy_init=666) : base(p_actions)
        {
            List<Action<OpponentShip>> actions = new List<Action<OpponentShip>>();
            actions.Add(new MitosisAction(p_vx_init, p_vy_init));
            // NEVER keeps the mitosis behaviour from being treated as finished.
            ActionsCollection<OpponentShip> ac = new ActionsCollection<OpponentShip>(actions, ActionCollectionDoneType.NEVER);

		

			this.collideTypes = CollideType.OPPONENT ;
 			
			this.baseCollideWith 	= CollideType.AVATAR | CollideType.BULLET | CollideType.RAY | CollideType.SPLASH ;
			this.collideWith 		= this.baseCollideWith ;
			
			this.bulletCollideWith 	= CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD ;
			this.rayCollideWith 	= CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD ;
			this.splashCollideWith 	= CollideType.AVATAR; 
			
			this.bubbleSmallNum  = 5;
			this.bubbleMediumNum = 3;
			this.bubbleBigNum    = 3;
			
			this.acceleration = 0.1f;
			this.decelerationFactor = 0.95f;
			
			this.alwaysActive = false;
			
			this.resis = new Dictionary<DamageType, float>();
			
			this.resis[DamageType.BASE ] = 0;
			this.resis[DamageType.BURNING ] = 0;
			this.resis[DamageType.EMP ] = 0;
			this.resis[DamageType.ENERGY ] = 0;
			this.resis[DamageType.GHOST ] = 0;
			this.resis[DamageType.SNARE ] = 0;
			this.resis[DamageType.TOXIN ] = 0;
			
			this.roundColliders = new RoundCollider[1];
			roundColliders[0] = new RoundCollider(20, Vector2.zero, clip.go.transform);
			
            // Called after the collision masks and colliders are set, then followed by the scale
            // and colour, which override values set during initialisation.
            this.initOpponent("mitosisBlob", ac, "mitosisBlob", 50);

			this.clip.setScale(1.1f);
			this.baseColor = new Color(0.5f, 0.4f, 1);
			this.threatOnDeath = 1 ;

            MitosisBlob.MITOSIS_TOTAL++;

            _frostScale = 0.95f;

            this.clip.color = baseColor;

            // Switches to the rim material only if one exists, the blob is not always collidable,
            // the avatar has DNA, the material is not already in use, and the level is in the
            // RIMLIGHT state.
            if (this.rimMaterial != null && !alwaysCollidable && Main.ROOT.avatar.hasDNA == true && this.clip.go.renderer.sharedMaterial != this.rimMaterial && Main.ROOT.levelManager.rimState == levels.rimFadeState.RIMLIGHT)
            {
                this.clip.go.renderer.sharedMaterial = this.rimMaterial;
            }
		}

        public override void destroy()
        {
            base.destroy();
            MitosisBlob.MITOSIS_TOTAL--;
        }
    }
}
