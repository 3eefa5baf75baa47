/*
 * Defines a spinning toxic blob opponent that moves toward the level center and, when destroyed
 * during normal play, releases six toxin clouds. The constructor builds a single MoveTo into an
 * action collection and sets the collision masks, a zeroed resistance table and one round
 * collider. It then passes the actions to initOpponent and adjusts the clip's scale and rotation
 * afterward. update adds a steady spin on top of the base update, and explode draws the clouds
 * from the level manager's red toxin pool.
 */
using System.Collections.Generic;
using Transcripted.scripting;
using Transcripted.weapons;
using Transcripted.levels;
using Transcripted.bullets;
using Transcripted.config;

namespace Transcripted.ships 
{
	public class ToxicBlob : OpponentShip
	{

		public ToxicBlob(ActionsCollection<OpponentShip> p_actions = null)
        : base(p_actions)
        {
            // HARD shoot difficulty makes the move 1.5 times faster; any other setting keeps a
            // ratio of 1.
            float speedRatio = (Main.ROOT.currentAvatarConfSet.shootDifficulty == DifficultySetting.HARD) ? 1.5f : 1f;
            List<Action<OpponentShip>> actionsList = new List<Action<OpponentShip>>();
            // The target is the middle of the level size, and innerLevelSize is passed along with
            // it.
            actionsList.Add(new MoveTo<OpponentShip>(Main.ROOT.levelManager.levelSize.x * 0.5f, 
                                                    Main.ROOT.levelManager.levelSize.y * 0.5f, 
                                                    Main.ROOT.levelManager.innerLevelSize,
                                                    speedRatio));

            // The p_actions argument only reaches the base constructor; initOpponent receives the
            // myActions collection built here.
            ActionsCollection<OpponentShip> myActions = new ActionsCollection<OpponentShip>(actionsList, ActionCollectionDoneType.NEVER);

                
            collideTypes = CollideType.OPPONENT;

            // The blob is hit by the avatar, bullets, rays and splashes. The bullet and ray masks
            // list the avatar, obstacles and shields, and the splash mask lists only the avatar.
            baseCollideWith = CollideType.AVATAR | CollideType.BULLET | CollideType.RAY | CollideType.SPLASH;
            collideWith = baseCollideWith;

            bulletCollideWith = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
            rayCollideWith  = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
            splashCollideWith = CollideType.AVATAR;

            bubbleSmallNum = 3;
            bubbleMediumNum = 0;
            bubbleBigNum = 0;

            acceleration = 0.1f;
            decelerationFactor = 0.95f;

            alwaysActive = false;

            // Every listed damage type starts at 0 resistance.
            resis = new Dictionary<DamageType, float>();
            resis.Add(DamageType.BASE, 0.0f);
            resis.Add(DamageType.BURNING, 0.0f);
            resis.Add(DamageType.EMP, 0.0f);
            resis.Add(DamageType.ENERGY, 0.0f);
            resis.Add(DamageType.GHOST, 0.0f);
            resis.Add(DamageType.SNARE, 0.0f);
            resis.Add(DamageType.TOXIN, 0.0f);

            // Radius 40 at the clip's center, following clip.go.transform, which is read here
            // before initOpponent runs.
            roundColliders = new RoundCollider[1];
            roundColliders[0] = new RoundCollider(40, UnityEngine.Vector2.zero, clip.go.transform);
                
            
            initOpponent("ToxicBlob", myActions, "Toxics_blob_diffuse", 80);
            
            // Scale and a random start angle in [0, 360] are applied after initOpponent.
            clip.setScale(1.5f);
            clip.rotation = UnityEngine.Random.value * 360;

            _frostScale = 1.75f;
        }//end ToxicBlob

        public override void update()
        {
            base.update();
            // Adds 0.5 to the angle on every update, on top of the random start angle.
            clip.rotation += 0.5f;
        }

        public override void explode()
        {
            base.explode();
            if (Main.ROOT.levelManager.toxinRedPool == null)
                UnityEngine.Debug.LogError("Trying to instanciate a SplashToxinRed with no pool instanciate!!!");

            // base.explode() has already run by this point; the sound and the clouds are skipped
            // once the level is won, ending or in armageddon.
            if(Main.ROOT.levelManager.isWon || Main.ROOT.levelManager.isEnding || Main.ROOT.levelManager.isArmageddonOn)
            {
                return;
            }

            Main.ROOT.soundManager.playExplodeGas();

            // Six clouds spawn at the blob's position with the toxin weapon config values, and
            // each then gets initSpeed(1, 15, 0.9f).
            for (int p = 0 ; p < 6 ; p++)
            {
                var go_python = Main.ROOT.levelManager.toxinRedPool.create();
                go_python.init(new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f),
                    WeaponConfig.TOXIN_COLLIDE,
                    this.x,
                    this.y,
                    WeaponConfig.TOXIN_DAMAGES,
                    WeaponConfig.TOXIN_RADIUS,
                    WeaponConfig.TOXIN_DURATION,
                    WeaponConfig.TOXIN_GROWTH,
                    "opponent"
                    );

                go_python.initSpeed(1, 15, 0.9f);
            }

        }//end explode

	}//end class ToxicBlob

}
