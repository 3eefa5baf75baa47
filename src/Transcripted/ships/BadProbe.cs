/*
 * Builds and drives an opponent ship that spins at a fixed random rate. Six tentacle sprites and a
 * light sprite ride on its main clip as children. Four more clips (core, flare, cube and a
 * shield-impact flash) are kept separate, and update copies the ship's x and y onto them every
 * frame, so they follow it without spinning with it. coreToCube and cubeToCore switch between two
 * modes by swapping which of those clips is visible and by replacing the collision masks and the
 * whole resis table. While the cube is showing, resolveDamages flashes the shield toward the hit
 * before passing the damage on, and destroy releases the four separate clips itself.
 */
using System;
using System.Collections.Generic;
using ZentaLix;
using ZentaLix.Display;
using ZentaLix.Tween;
using Transcripted.bullets;
using Transcripted.config;
using Transcripted.gui;
using Transcripted.levels;
using Transcripted.scripting;

using UnityEngine;
using Transcripted.puzzle;
namespace Transcripted.ships
{
	public class BadProbe : OpponentShip
	{
		private MovieClip lightClip;
		private MovieClip tentacle1;
		private MovieClip tentacle2;
		private MovieClip tentacle3;
		private MovieClip tentacle4;
		private MovieClip tentacle5;
		private MovieClip tentacle6;
        /// <summary>
        /// Degrees added to clip.rotation on every update; it is set once in the constructor and
        /// never changes afterwards.
        /// </summary>
        private float rotationSpeed;
        
        /// <summary>
        /// These three and _shieldClip are never added to clip with addChild; their z is taken from
        /// clip.z at construction, and update moves their x and y onto the clip each frame.
        /// </summary>
        public MovieClip coreClip;
        public MovieClip flareClip;
        public MovieClip cubeClip;
        
        /// <summary>
        /// Shown only while cubeClip is visible: resolveDamages raises its alpha and turns it
        /// toward the hit, and update fades it back out.
        /// </summary>
        private MovieClip _shieldClip;
    
		public BadProbe(ActionsCollection<OpponentShip> p_actions = null) : base(p_actions)
		{
			// The collection handed to initOpponent below holds only BadProbeAction with
			// ActionCollectionDoneType.NEVER; p_actions goes only to the base constructor.
			List<Transcripted.scripting.Action<OpponentShip>> list = new List<Transcripted.scripting.Action<OpponentShip>>();
			
			list.Add(new BadProbeAction());	
			
			ActionsCollection<OpponentShip> value = new ActionsCollection<OpponentShip>(list, ActionCollectionDoneType.NEVER);
			// collideWith starts equal to baseCollideWith; cubeToCore later writes the same four
			// flags back by hand rather than reading baseCollideWith.
			this.collideTypes = CollideType.OPPONENT;
			this.baseCollideWith = CollideType.AVATAR | CollideType.BULLET | CollideType.RAY | CollideType.SPLASH;
			this.collideWith = this.baseCollideWith;
			this.bulletCollideWith = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
			this.rayCollideWith = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
			this.splashCollideWith = CollideType.AVATAR;
			this.bubbleSmallNum = 5;
			this.bubbleMediumNum = 1;
			this.bubbleBigNum = 1;
			this.acceleration = 0.3f;
			this.decelerationFactor = 0.95f;
			this.alwaysActive = false;
			// Every listed damage type starts at 0.5. coreToCube replaces the whole table with 1s
			// and cubeToCore with 0s, so neither switch brings these starting values back.
			this.resis = new Dictionary<DamageType, float>();
			this.resis.Add(DamageType.BASE, 0.5f);
			this.resis.Add(DamageType.BURNING, 0.5f);
			this.resis.Add(DamageType.EMP, 0.5f);
			this.resis.Add(DamageType.ENERGY, 0.5f);
			this.resis.Add(DamageType.GHOST, 0.5f);
			this.resis.Add(DamageType.SNARE, 0.5f);
			this.resis.Add(DamageType.TOXIN, 0.5f);
			// One round collider, tied to the main clip's transform with a zero offset vector,
			// built before initOpponent is called.
			this.roundColliders = new RoundCollider[1];
			this.roundColliders[0] = new RoundCollider(40f, Vector2.zero, clip.go.transform);
			this.initOpponent("Bad_Probe", value, "BadProbe_diffuse", 150);
			
			// Child of clip, so it turns with the body. Its z is nudged by -0.0001 while every
			// tentacle gets +0.0001, which puts the light and the tentacles on opposite sides of
			// the body in depth.
			this.lightClip = new MovieClip();//art
			lightClip.init("BadProbe_light");
			this.clip.addChild(this.lightClip);
			this.lightClip.z = -0.0001f;
		
			this.coreClip = new MovieClip();
			this.coreClip.init("flares_orangeFlash");
            this.coreClip.z = this.clip.z - 0.0001f;
            this.coreClip.setScale(0.35f);
            
            this.cubeClip = new MovieClip();
			this.cubeClip.init("dna_base");
            this.cubeClip.z = this.clip.z - 0.0001f;
            this.cubeClip.setScale(0.8f);
            // The cube starts on its @close label and hidden; coreToCube tints it and reveals it.
            this.cubeClip.gotoAndPlay("@close");
            this.cubeClip.isVisible = false;
            
            this.flareClip = new MovieClip();
			this.flareClip.init("flares_orange");
            this.flareClip.z = this.clip.z - 0.0001f;
            this.flareClip.scaleX = 5;
            this.flareClip.scaleY = 0.5f;
            this.flareClip.alpha = 0.5f;
            
        	// All six tentacles share one texture and are children of clip. Rotation, offset and
        	// scale (0.8 for tentacles 1 to 3, 0.6 for 4 to 6) fan them around the body. Most
        	// start playing at frame 7, tentacle3 at frame 24, and tentacle2 gets no gotoAndPlay,
        	// so their animations start from different frames.
        	this.tentacle1 = new MovieClip();//art
			this.tentacle1.init("BadProbe_tentacle_diffuse");
			this.clip.addChild(this.tentacle1);
			this.tentacle1.z = 0.0001f;
			this.tentacle1.rotation = 60f;
			this.tentacle1.setScale(0.8f);
            this.tentacle1.gotoAndPlay(7);
			this.tentacle1.x = -6f;
			this.tentacle1.y = -6f;
           
            this.tentacle4 = new MovieClip();//art
			this.tentacle4.init("BadProbe_tentacle_diffuse");
			this.clip.addChild(this.tentacle4);
			this.tentacle4.z = 0.0001f;
			this.tentacle4.rotation= 85f;
			this.tentacle4.setScale(0.6f);
            this.tentacle4.gotoAndPlay(7);
			this.tentacle4.x = -8f;
			this.tentacle4.y = -8f;
	        
	        this.tentacle2 = new MovieClip();//art
			this.tentacle2.init("BadProbe_tentacle_diffuse");
			this.clip.addChild(this.tentacle2);
			this.tentacle2.z = 0.0001f;
			this.tentacle2.rotation = 180f;
			this.tentacle2.setScale(0.8f);
			this.tentacle2.y = 10f;
			
			this.tentacle5 = new MovieClip();//art
			this.tentacle5.init("BadProbe_tentacle_diffuse");
			this.clip.addChild(this.tentacle5);
			this.tentacle5.z = 0.0001f;
			this.tentacle5.rotation = 205f;
			this.tentacle5.setScale(0.6f);
			this.tentacle5.gotoAndPlay(7);
			this.tentacle5.x = 0f;
			this.tentacle5.y = 12f;

			this.tentacle3 = new MovieClip();//art
			this.tentacle3.init("BadProbe_tentacle_diffuse");
			this.clip.addChild(this.tentacle3);
			this.tentacle3.z = 0.0001f;
			this.tentacle3.rotation = 300f;
			this.tentacle3.setScale(0.8f);
            this.tentacle3.gotoAndPlay(24);
			this.tentacle3.x = 6f;
			this.tentacle3.y = -6f;
	        
	        this.tentacle6 = new MovieClip();
			this.tentacle6.init("BadProbe_tentacle_diffuse");
			this.clip.addChild(this.tentacle6);
			this.tentacle6.z = 0.0001f;
			this.tentacle6.rotation = 325f;
			this.tentacle6.setScale(0.6f);
            this.tentacle6.gotoAndPlay(7);
			this.tentacle6.x = 8f;
			this.tentacle6.y = -8f;
            
			// The shield flash starts fully transparent at alpha 0 and only becomes visible
			// through resolveDamages.
			this._shieldClip = new MovieClip();
            this._shieldClip.init("MCE_RedShieldImpact");
            this._shieldClip.z = this.clip.z - 0.0001f;
            this._shieldClip.setScale(0.55f);
            this._shieldClip.y = -10;
            this._shieldClip.alpha = 0f;
			this._shieldClip.color = new Color(1f, 1f, 1f);
            this._frostScale = 1.2f;
            // Random.value lies between 0 and 1, so the spin lies between -2 and 2 degrees per
            // update, and its sign picks the direction.
            this.rotationSpeed = UnityEngine.Random.value * 4f - 2f;
		}
        
        /// <summary>
        /// Damage always reaches base.resolveDamages; the cube branch only adds the flash and a
        /// sound on top.
        /// </summary>
        public override bool resolveDamages(Damage[] damages, float p_impactX, float p_impactY, bool onShield = false)
        {
            if (this.cubeClip.isVisible)
            {
                // Each hit adds 0.4 alpha, capped at 1. Three quick hits give 0.4, 0.8, then 1.0,
                // and at 0.05 per update a full flash fades in about 20 updates.
                this._shieldClip.alpha += 0.4f;
                if (this._shieldClip.alpha > 1f)
                {
                    this._shieldClip.alpha = 1f;
                }
                // Turns the flash toward the impact: Atan2 of the x and y offsets from the ship,
                // converted to degrees, minus 90. A hit with dx 0 and a positive dy gives Atan2(0,
                // dy) = 0 and a rotation of -90.
                this._shieldClip.rotation = (float)Math.Atan2((double)(p_impactX - this.x), (double)(p_impactY - this.y)) / 3.1415927f * 180f - 90f;
                Main.ROOT.soundManager.playShieldImpact();
            }
            return base.resolveDamages(damages, p_impactX, p_impactY, onShield);
        }
        public override void update()
		{
			base.update();
            if (this._shieldClip.alpha > 0f)
            {
                this._shieldClip.alpha -= 0.05f;
            }
			
			// Only clip and its children spin; the four separate clips below are re-positioned but
			// never rotated.
			this.clip.rotation += this.rotationSpeed;
			
			this.flareClip.setPosition(this.clip.x, this.clip.y);
			this.coreClip.setPosition(this.clip.x, this.clip.y);
			this.cubeClip.setPosition(this.clip.x, this.clip.y);
            this._shieldClip.setPosition(this.clip.x, this.clip.y);
            
            
			// tentacle1's material stands in for all six, and no swap is made if it already
			// matches. The rim material goes on when the avatar has DNA and this ship is not
			// alwaysCollidable, but only while rimState is RIMLIGHT. Otherwise mainMaterial comes
			// back, but only while rimState is SPECULAR_COLOR, so in any other rim state the
			// tentacles keep what they have.
			if (this.rimMaterial != null)
			{
				if (!this.alwaysCollidable && Main.ROOT.avatar.hasDNA)
				{
					if (this.tentacle1.go.renderer.sharedMaterial != this.rimMaterial && Main.ROOT.levelManager.rimState == rimFadeState.RIMLIGHT)
					{
						this.tentacle1.go.renderer.sharedMaterial = this.rimMaterial;
						this.tentacle2.go.renderer.sharedMaterial = this.rimMaterial;
						this.tentacle3.go.renderer.sharedMaterial = this.rimMaterial;
						this.tentacle4.go.renderer.sharedMaterial = this.rimMaterial;
						this.tentacle5.go.renderer.sharedMaterial = this.rimMaterial;
						this.tentacle6.go.renderer.sharedMaterial = this.rimMaterial;
					}
				}
				else if (this.tentacle1.go.renderer.sharedMaterial != this.mainMaterial && Main.ROOT.levelManager.rimState == rimFadeState.SPECULAR_COLOR)
				{
					this.tentacle1.go.renderer.sharedMaterial = this.mainMaterial;
					this.tentacle2.go.renderer.sharedMaterial = this.mainMaterial;
					this.tentacle3.go.renderer.sharedMaterial = this.mainMaterial;
					this.tentacle4.go.renderer.sharedMaterial = this.mainMaterial;
					this.tentacle5.go.renderer.sharedMaterial = this.mainMaterial;
					this.tentacle6.go.renderer.sharedMaterial = this.mainMaterial;
				}
			}
		}
        
        /// <summary>
        /// Cube mode: hides the core and flare, and tints the cube with p_dnaColor through
        /// DNA_Puzzle.DNA_COLORIZE before showing it. It then adds DNA_PROJECTILE to what the ship
        /// collides with and HACKER to its own types, and sets every resis entry to 1. Because
        /// resolveDamages checks cubeClip.isVisible, shield flashes begin with this call.
        /// </summary>
        public void coreToCube(DNA_Color p_dnaColor){
            this.flareClip.isVisible = false;
            this.coreClip.isVisible = false;
			
            DNA_Puzzle.DNA_COLORIZE(this.cubeClip, p_dnaColor);
            
			this.cubeClip.isVisible = true;
			
			this.collideWith = CollideType.AVATAR | CollideType.BULLET | CollideType.RAY | CollideType.SPLASH | CollideType.DNA_PROJECTILE;
			this.collideTypes = CollideType.OPPONENT | CollideType.HACKER;
			
            
			// A fresh dictionary replaces the table, so any entries added to the old one elsewhere
			// are dropped as well.
			this.resis = new Dictionary<DamageType, float>();
			this.resis.Add(DamageType.BASE, 1f);
			this.resis.Add(DamageType.BURNING, 1f);
			this.resis.Add(DamageType.EMP, 1f);
			this.resis.Add(DamageType.ENERGY, 1f);
			this.resis.Add(DamageType.GHOST, 1f);
			this.resis.Add(DamageType.SNARE, 1f);
			this.resis.Add(DamageType.TOXIN, 1f);
        }
        
        /// <summary>
        /// Reverse switch: shows the core and flare and hides the cube, which ends the shield
        /// flashes. It sets every resis entry to 0 and writes collideWith back to the constructor's
        /// four flags. collideTypes keeps HACKER, so it does not return to plain OPPONENT.
        /// </summary>
        public void cubeToCore()
        {
            this.flareClip.isVisible = true;
            this.coreClip.isVisible = true;
			
			this.cubeClip.isVisible = false;

			this.resis = new Dictionary<DamageType, float>();
			this.resis.Add(DamageType.BASE, 0f);
			this.resis.Add(DamageType.BURNING, 0f);
			this.resis.Add(DamageType.EMP, 0f);
			this.resis.Add(DamageType.ENERGY, 0f);
			this.resis.Add(DamageType.GHOST, 0f);
			this.resis.Add(DamageType.SNARE, 0f);
			this.resis.Add(DamageType.TOXIN, 0f);
			
			this.collideWith = CollideType.AVATAR | CollideType.BULLET | CollideType.RAY | CollideType.SPLASH;
			this.collideTypes = CollideType.OPPONENT | CollideType.HACKER;
        }
        
        /// <summary>
        /// Tears down the four clips that were never added to clip and nulls their fields before
        /// base.destroy(). update and resolveDamages dereference those fields, so neither may run
        /// on this ship afterwards.
        /// </summary>
        public override void destroy()
        {
            this.flareClip.trueDestroy();
            this.flareClip = null;
            
            this.coreClip.trueDestroy();
            this.coreClip = null;
	
			this.cubeClip.trueDestroy();
            this.cubeClip = null;

            this._shieldClip.trueDestroy();
            this._shieldClip = null;
		    base.destroy();
        }
		
		/// <summary>
		/// After the base handling, HP is forced to 0 whatever colour came in.
		/// </summary>
		public override void interceptCube(DNA_Color dnaColor)
		{
			base.interceptCube(dnaColor);
			
			Debug.Log("::::::::::::::::::::::::::::::::::::");
			this.HP = 0;
		}
	}
}
