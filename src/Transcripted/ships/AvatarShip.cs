/*
 * Drives the player's ship. Each frame it turns keyboard, mouse or gamepad input into movement,
 * aiming and weapon fire, regenerates energy and shield, handles a carried DNA cube and poison,
 * and keeps the HUD widgets from GUIManager.instance in step. loadConfSet maps the skill levels of
 * an AvatarConfSet to stats and to the weapon lists. init then applies those values to clips,
 * colliders and gauges and clears the per-level state, so loadConfSet must run before init. update
 * is the per-frame entry point and calls the sub-updates in a fixed order. State shared across
 * methods: _hasDNA, the GHOST bit of collideTypes, the shield regen delay counter, and the impacts
 * array that is mirrored into the shield material.
 */
namespace Transcripted.ships
{
    #region USING

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using ZentaLix;
    using ZentaLix.Display;
    using UnityEngine;
    using config;
    using bullets;
    using fxs;
    using gui;
    using levels;
    using puzzle;
    using weapons;
    using Debug = UnityEngine.Debug;
    using Random = UnityEngine.Random;
    using PlayMode = ZentaLix.Display.PlayMode;

    #endregion USING

    public class AvatarShip : BaseShip
    {
        #region PRIVATE MEMBERS

        private const bool _cureOnShootDNA = true;

        /// <summary>
        /// Poison deals damage once every this many frames of updatePoisonStatus; the same value is
        /// also passed as an argument to the poison, bubble-trail and cure FX init calls.
        /// </summary>
        private const int _poisonTickInterval = 30;

        #endregion PRIVATE MEMBERS

        #region PUBLIC MEMBERS

        /// <summary>
        /// Parented to the clip in the constructor; only updatePadTargeting ever shows it, and only
        /// when aiming with the laser or while in ghost mode.
        /// </summary>
        public AimingBeam aimingBeam;

        /// <summary>
        /// Rebuilt in init with radius 50 times _shieldScaleFactor, so at shield radius level 2
        /// (factor 0.8) it is 40.
        /// </summary>
        public RoundCollider shieldCollider;

        #endregion PUBLIC MEMBERS

        #region PRIVATE MEMBERS

        private bool _isShieldUnlocked = false;

        public bool isDNACollectorUnlocked = false;

        private MovieClip _avatarNeonClip;

        private MovieClip _avatarCoreClip;

        private MovieClip _avatarHalo;

        public MovieClip avatarShieldImpacted;

        private MovieClip _avatarShieldBase;

        private GameObject _avatarLight;

        /// <summary>
        /// While non-null, the aim angle is frozen in both targeting methods, and fire input is
        /// suppressed for as long as the ray reports active; updateWeapons clears it once the ray
        /// is inactive.
        /// </summary>
        public AvatarLaserRay currentLaserRay = null;

        /// <summary>
        /// Acceleration used outside ghost mode; disableGhostMode copies it into acceleration, and
        /// enableGhostMode replaces it with _ghostModeAcceleration.
        /// </summary>
        private float _avatarModeAcceleration;

        private float _ghostModeAcceleration;

        /// <summary>
        /// Multiplies vx and vy every frame while isSnared, so a higher resist level keeps more
        /// speed: 0.1 keeps 10% of the velocity per frame, 0.55 keeps 55%.
        /// </summary>
        private float _snareDecelerationFactor;

        #endregion PRIVATE MEMBERS

        #region ACCESSORS

        public bool isShieldUnlocked
        {
            get { return _isShieldUnlocked; }
            // Every assignment, including false, refills the shield to _maxShield. In the
            // constructor _maxShield is still 0, so the shield only gets its real value from
            // loadConfSet and init.
            set
            {
                _isShieldUnlocked = value;
                _avatarShieldBase.isVisible = value;
                avatarShieldImpacted.isVisible = value;
                currentShield = _maxShield;
                GUIManager.instance.shieldRoundGauge.isVisible = value;
            }
        }

        public List<Satellite> satellites { get { return _satellites; } }

        private List<Satellite> _satellites;

        public int maxSat { get { return _maxSat; } }

        private int _maxSat = 3;

        /// <summary>
        /// Counts live satellites; addSatellite compares this count to _maxSat before adding one.
        /// </summary>
        public int currentSatNum { get { return this._satellites.Count; } }

        /// <summary>
        /// Sums currentLevel over all primary weapons, for example plasma at 2 plus laser at 1
        /// gives 3; with an empty list the result is 0.
        /// </summary>
        public int weaponsTotalLevels
        {
            get
            {
                int total = 0;
                foreach (Weapon w in _primaryWeapons)
                {
                    total = total + w.currentLevel;
                }
                return total;
            }
        }
        #endregion ACCESSORS

        #region POSITION

        /// <summary>
        /// Position in Unity space (y negated) cached each update; updateSpeed subtracts
        /// oldAvatarPos from it to feed the snare material the per-frame movement.
        /// </summary>
        Vector3 currentAvatarPos = new Vector3();

        Vector3 oldAvatarPos = new Vector3();

        /// <summary>
        /// Input acceleration for the current frame only; updateSpeed zeroes it and recomputes it
        /// before adding it to velocity.
        /// </summary>
        float _ax;

        float _ay;

        /// <summary>
        /// Tilt row of the ship animation, 0 to 8; updateSpeed moves it one step per frame toward
        /// the row implied by the current speed.
        /// </summary>
        int inclinaisonFrame = 0;

        /// <summary>
        /// updateSpeed declares a local with the same name, so this field is only ever reset in
        /// init.
        /// </summary>
        int angleFrame = 0;

        #endregion POSITION

        #region AIMING

        /// <summary>
        /// Aim vector and its angle in radians from Mathf.Atan2, written by updateMouseTargeting or
        /// updatePadTargeting; isAiming is true when the vector is non-zero.
        /// </summary>
        public float aim_dx, aim_dy, aim_angle;

        public bool isAiming = false;

        #endregion AIMING

        #region STATES

        /// <summary>
        /// When true, updateSpeed scales velocity by _snareDecelerationFactor each frame; init
        /// clears it.
        /// </summary>
        public bool isSnared = false;

        private bool _isPoisoned;

        /// <summary>
        /// True for the 60 frames after cure(); during that time poison() ignores new toxin damage
        /// and the HUD shows the curing state.
        /// </summary>
        private bool _isCuring;
        
        private int _cureCount;

        private float _poisonDamagePerTick;

        private int _poisonFrameCount;

        public bool isPoisoned { get { return _isPoisoned; } }

        /// <summary>
        /// While poisoned, emits a poison FX every frame and removes _poisonDamagePerTick HP every
        /// _poisonTickInterval frames, so at 40 per tick the ship loses 120 HP over 90 frames.
        /// While curing, counts to 60 frames and then leaves the curing state.
        /// </summary>
        private void updatePoisonStatus()
        {
            if (_isPoisoned)
            {
                
                emitPoisonFX();
                _poisonFrameCount++;
                // The counter starts at 0 when poisoning begins and is incremented before the
                // modulo test, so the first damage tick lands on frame 30, not frame 0.
                if (_poisonFrameCount % _poisonTickInterval == 0)
                {
                    HP -= _poisonDamagePerTick;
                    if (_poisonDamagePerTick > 0)
                        emitDamagesFX();
                }
                // Poison is cured automatically once the level manager reports that the level is
                // ending, so it does not carry past the end of the level.
                if (Main.ROOT.levelManager.isEnding)
                    cure();
            }
            else if (_isCuring)
            {
                _cureCount++;
                // Once the 60 frames have passed, poison() accepts toxin damage again.
                if (_cureCount >= 60) // sec pour refermer le trou
                {
                    _cureCount = 0;
                    _isCuring = false;
                }
                emitCureFX();
            }
        }

        

        #endregion STATES

        #region WEAPONS

        /// <summary>
        /// Filled by loadConfSet; BaseWeapon is always added first, which is why
        /// setPrimaryWeapon(0) and initWeapons can rely on index 0.
        /// </summary>
        private List<Weapon> _primaryWeapons;

        private Weapon _currentPrimaryWeapon;

        /// <summary>
        /// Index into _primaryWeapons, kept so prev/nextPrimaryWeapon can cycle with wrap-around.
        /// </summary>
        private int _currentPrimaryWeaponIndex;

        private List<Weapon> _secondaryWeapons;

        private Weapon _currentSecondaryWeapon;

        private int _currentSecondaryWeaponIndex;

        public Weapon currentPrimaryWeapon { get { return _currentPrimaryWeapon; } }

        public Weapon currentSecondaryWeapon { get { return _currentSecondaryWeapon; } }

        #endregion WEAPONS

        #region ENERGY

        private float _currentEnergy;

        private float _maxEnergy;

        private float _regenEnergy;

        /// <summary>
        /// Energy added when a DNA cube is grabbed: 300 at level 0, up to 600 at level 3.
        /// </summary>
        private int _dnaRestoreEnergy;

        /// <summary>
        /// Frames left of infinite energy; while it is above 0 the currentEnergy setter ignores
        /// every decrease, and updateEnergy counts it down by one per frame.
        /// </summary>
        private int _infiniteEnergyCount;

        #endregion ENERGY

        #region SHIELD

        /// <summary>
        /// Shield restored when a carried DNA cube is absorbed with secondary fire: 50 at level 1,
        /// 0 otherwise.
        /// </summary>
        private int _dnaShieldAbsorb;

        /// <summary>
        /// Energy drained every frame while carrying DNA, during which regen is off. At 3 per frame
        /// a full 1000 lasts about 334 frames.
        /// </summary>
        private float _DNAEnergyCostPerFrame;

        /// <summary>
        /// Throttle for emitDamagesFX: set to 10 when FX are emitted, decremented once per update,
        /// and FX are skipped while it is above 0.
        /// </summary>
        private int _damageFX_counter = 0;

        /// <summary>
        /// Scales the shield clips, the physics sphere and shieldCollider; it goes down by 0.1 per
        /// shield radius level, from 1 to 0.7.
        /// </summary>
        private float _shieldScaleFactor;

        private float _currentShield;

        private int _maxShield;

        private float _regenShield;

        /// <summary>
        /// Frames that must pass after damage before the shield starts to regenerate: 300 at level
        /// 0, minus 30 per level.
        /// </summary>
        private int _shieldRegenFreezeDuration;

        private int _shieldRegenFreezeCountValue;

        /// <summary>
        /// Chance, per frame, of playing the shield reflection animation. It starts negative and
        /// rises by 0.0005 per frame while the default animation plays, so it first becomes
        /// positive after 30 frames and reaches 0.01 after 50. It is reset after each reflection.
        /// </summary>
        private float _shieldReflectChance = -0.015f;

        /// <summary>
        /// Set when the shield drops to 0 or rises from 0; updateShield then makes the shield blink
        /// at random for _shieldInstableCount frames.
        /// </summary>
        private bool _shieldInstable;

        private int _shieldInstableCount;

        /// <summary>
        /// Regen delay counter, incremented by updateShield and reset to 0 by damage. Writing it
        /// updates the cooldown gauge; reaching the duration hides the gauge and starts the
        /// reloading animation if the shield is not full. A reset to 0 while the shield is unlocked
        /// shows the cooldown gauge again if the shield is not full.
        /// </summary>
        private int _shieldRegenFreezeCount { get { return _shieldRegenFreezeCountValue; } set { _shieldRegenFreezeCountValue = value; GUIManager.instance.shieldCooldownRoundGauge.currentValue = value; if (value >= _shieldRegenFreezeDuration) { GUIManager.instance.shieldCooldownRoundGauge.isVisible = false; if (_currentShield < _maxShield && !GUIManager.instance.shieldReloadingState.isVisible) { if (Debug.isDebugBuild) Debug.Log("Reload !!!"); GUIManager.instance.shieldReloadingState.isVisible = true; GUIManager.instance.shieldReloadingState.gotoAndPlay(1);  } } else if (value == 0 && isShieldUnlocked && !GUIManager.instance.shieldCooldownRoundGauge.isVisible) { if (_currentShield < _maxShield) GUIManager.instance.shieldCooldownRoundGauge.isVisible = true; GUIManager.instance.shieldReloadingState.isVisible = false; } } }

        /// <summary>
        /// Hides both shield clips without changing shield values or the unlocked flag.
        /// </summary>
        public void tutorialAvatarWinClear()
        {
            _avatarShieldBase.isVisible = false;
            avatarShieldImpacted.isVisible = false;
        }

        /// <summary>
        /// Reloading means the delay has elapsed and the shield is still below max; cooldown means
        /// the delay is still running and the shield is below max. Both are false when the shield
        /// is full.
        /// </summary>
        public bool isShieldReloading { get { return _shieldRegenFreezeCount >= _shieldRegenFreezeDuration && _currentShield < _maxShield; } }

        public bool isShieldOnCooldown { get { return _shieldRegenFreezeCount < _shieldRegenFreezeDuration && _currentShield < _maxShield; } }

        /// <summary>
        /// DNA projectile settings chosen in loadConfSet from the DNA_SHOOT_SPEED and
        /// DNA_SHOOT_DAMAGES levels. At damage level 0 only the collide mask is set and the damage
        /// array is left as it was.
        /// </summary>
        public float projectileDNASpeed = 0;

        public CollideType projectileDNACollideWith;

        public Damage[] projectileDNADamages;

        #endregion SHIELD

        #region CUBE

        /// <summary>
        /// Child object on Main.avatarLayer that carries sphereCollider; it is parented to the
        /// clip's GameObject so it follows the ship.
        /// </summary>
        private GameObject physicsGo;

        /// <summary>
        /// le collider physique, sa scale permet de changer le rayon, mais on préfère utiliser la propriété "radius"
        /// </summary>
        public SphereCollider sphereCollider;

        /// <summary>
        /// Le rigidbody, attaché à l'avatar, je sais pas trop à quoi il peut servir d'autre que pour faire fonctionner les "OnTriggerEnter"
        /// </summary>
        private Rigidbody rigidbody;

        /// <summary>
        /// la taille du mc originale en Vector2
        /// </summary>
        private Vector2 _avatarBaseSize;

        /// <summary>
        /// Eight shield impact slots sent to the shield material as _Impact0 to _Impact7: x and y
        /// are the local hit point, z is the intensity (1 when hit, decaying in updateShield) and w
        /// is z times 100. A slot with z equal to 0 is free.
        /// </summary>
        public Vector4[] impacts;

        ///<summary>
        /// la propriété d'accès au rayon de pickup (tractiondes items comme les sats, les bulles, le dna)
        /// </summary>
        public int grabPickupRadius;

        /// <summary>
        /// Hold flags make DNA actions need a fresh press; gotDNA sets both so a button still held
        /// during the pickup does not immediately launch or absorb the cube.
        /// </summary>
        private bool _holdPrimaryFire;

        private bool _holdSecondaryFire;

        private bool _hasDNA;

        private DNA_Color _DNAColor;

        /// <summary>
        /// Makes the no-aim fail sound play once per press of primary fire instead of every frame.
        /// </summary>
        private bool _noAimingBuz;

        public bool hasDNA { get { return _hasDNA; } }

        public DNA_Color dnaColor { get { return _DNAColor; } }

        #endregion CUBE

        #region SKILLS

        private float _hacking_speed;

        /// <summary>
        /// RP loot skill level, copied straight from the conf set when it is in 0 to 3.
        /// </summary>
        private int _rp_bubble_level;

        public float hacking_speed { get { return _hacking_speed; } }

        public int rp_bubble_level { get { return _rp_bubble_level; } }

        /// <summary>
        /// The setter also pushes the new maximum to the HUD energy gauge.
        /// </summary>
        public float maxEnergy
        {
            get
            {
                return _maxEnergy;
            }
            set
            {
                _maxEnergy = value;
                GUIManager.instance.energyRoundGauge.maxValue = value;
            }
        }

        /// <summary>
        /// Decreases are dropped while infinite energy is active, and they can trigger low-energy
        /// hints. The stored value is then clamped to 0 to _maxEnergy.
        /// </summary>
        public float currentEnergy
        {
            get
            {
                return _currentEnergy;
            }
            set
            {
                if (value < _currentEnergy)
                {
                    if (_infiniteEnergyCount > 0) return;
                    // The hint thresholds differ by state: below 100 while carrying DNA (which
                    // drains energy), below 50 otherwise.
                    if (value < 100 && hasDNA) Main.ROOT.hintManager.testHint(HintNameEnum.ENERGY_LOW_CUBE);
                    else if (value < 50 && !hasDNA) Main.ROOT.hintManager.testHint(HintNameEnum.ENERGY_LOW_SHOOT);
                }

                _currentEnergy = value;
                _currentEnergy = _currentEnergy > _maxEnergy ? _maxEnergy : _currentEnergy;
                _currentEnergy = _currentEnergy < 0 ? 0 : _currentEnergy;
                GUIManager.instance.energyRoundGauge.currentValue = value;

            }
        }

        public float regenEnergy
        {
            get
            {
                return _regenEnergy;
            }
            set
            {
                _regenEnergy = value;
            }
        }

        public int maxShield
        {
            get
            {
                return _maxShield;
            }
            set
            {
                _maxShield = value;
                GUIManager.instance.shieldRoundGauge.maxValue = value;
            }
        }

        /// <summary>
        /// A decrease clamps at 0 and restarts the regen delay; reaching 0 starts the blink and the
        /// SHIELD_LOST hint. An increase is clamped to _maxShield and starts the blink if the
        /// shield was at 0. The reticule gets the ratio, so 500 of 1000 gives 0.5.
        /// </summary>
        public float currentShield
        {
            get
            {
                return _currentShield;
            }
            set
            {
                if (value < _currentShield)
                {
                    _currentShield = value < 0 ? 0 : value;
                    _shieldRegenFreezeCount = 0;
                    if (value <= 0)
                    {
                        _shieldInstable = true;
                        Main.ROOT.hintManager.testHint(HintNameEnum.SHIELD_LOST);
                    }
                }
                else
                {
                    // Coming back from an empty shield also makes it blink before it settles
                    // visible.
                    if (_currentShield == 0)
                    {
                        _shieldInstable = true;
                    }
                    _currentShield = value > _maxShield ? _maxShield : value;
                }

                // Uses the value as passed, not the clamped one, to decide whether the gauge
                // blinks below 200.
                if (value < 200)
                    GUIManager.instance.shieldRoundGauge.isBlinking = true;
                else
                    GUIManager.instance.shieldRoundGauge.isBlinking = false;

                Main.ROOT.reticule.setAvatarShieldToTexture(_currentShield / _maxShield);

                GUIManager.instance.shieldRoundGauge.currentValue = _currentShield;
            }
        }

        public float regenShield
        {
            get
            {
                return _regenShield;
            }
            set
            {
                _regenShield = value;
            }
        }

        /// <summary>
        /// Any HP loss that does not land exactly on 0 restarts the shield regen delay, so body
        /// damage also postpones shield regen. The value is then clamped to 0 to _maxHP, and the
        /// gauge blinks strictly between 0 and 333.
        /// </summary>
        public override float HP
        {
            get
            {
                return this._HP;
            }
            set
            {
                var oldValue = this.HP;
                var newValue = value;

                // Compares the raw new value, so a hit that would go below zero still resets the
                // delay; only a value of exactly 0 skips it.
                if (newValue < oldValue && newValue != 0)
                {
                    _shieldRegenFreezeCount = 0;
                }

                if (value < 0) value = 0;
                if (value > _maxHP) value = _maxHP;

                if (value < 333 && value > 0)
                    GUIManager.instance.lifeRoundGauge.isBlinking = true;
                else
                    GUIManager.instance.lifeRoundGauge.isBlinking = false;

                base.HP = value;
                Main.ROOT.reticule.setAvatarHPToTexture(this.HP / this.maxHP);

                GUIManager.instance.lifeRoundGauge.currentValue = value;
            }
        }

        public override float maxHP
        {
            get
            {
                return this._maxHP;
            }
            set
            {
                // Max HP is capped at 2000, which matches the top life skill level in loadConfSet.
                value = value > 2000 ? 2000 : value;
                base.maxHP = value;
                GUIManager.instance.lifeRoundGauge.maxValue = value;
            }
        }

        #endregion SKILLS

        #region CONSTRUCTOR

        /// <summary>
        /// Builds the objects that live as long as the ship: light, clips, weapon and satellite
        /// lists, physics collider, kinematic rigidbody and aiming beam. Stats are still zero here;
        /// loadConfSet and init fill them in.
        /// </summary>
        public AvatarShip()
            : base()
        {
            _avatarLight = new GameObject("AvatarLight");
            _avatarLight.AddComponent<Light>();
            _avatarLight.light.color = Color.white;
            _avatarLight.light.intensity = 2.5f;
            _avatarLight.light.range = 1000;
            // The light uses the main camera's culling mask, so it lights the same layers that
            // camera renders.
            _avatarLight.light.cullingMask = Main.ROOT.camManager.mainCam.camera.cullingMask;

            this._avatarNeonClip = new MovieClip();
            this._avatarCoreClip = new MovieClip();
            this._avatarHalo = new MovieClip();
            this.avatarShieldImpacted = new MovieClip();
            this._avatarShieldBase = new MovieClip();

            this._primaryWeapons = new List<Weapon>();
            this._secondaryWeapons = new List<Weapon>();
            this._satellites = new List<Satellite>();
            this._maxSat = 3;

            this.clip.init("Avatar_Closed");
            this._avatarNeonClip.init("Avatar_NeonClosed");

            // Body and neon start on frame 15 of the closed clips; the neon clip always mirrors
            // the body frame.
            this.clip.gotoAndStop(15);
            this._avatarNeonClip.gotoAndStop(15);
            this.clip.addChild(_avatarNeonClip);

            this._avatarBaseSize = new Vector2(this.clip.width, this.clip.height);

            x = 0f;
            y = 0f;
            this.oldAvatarPos = new Vector3(0, 0, 0);
            this.decelerationFactor = 0.7f;

            this.impacts = new Vector4[8];



            // Runs the isShieldUnlocked setter, which makes the shield clips and the HUD shield
            // gauge visible.
            this.isShieldUnlocked = true;

            this.isDNACollectorUnlocked = true;

            // The sphere radius here is unscaled; init multiplies it by _shieldScaleFactor.
            this.physicsGo = new GameObject("avatarPhysicsCollider");
            this.physicsGo.layer = Main.avatarLayer;
            this.physicsGo.transform.parent = clip.go.transform;
            this.sphereCollider = this.physicsGo.AddComponent<SphereCollider>();
            this.sphereCollider.radius = 25f;

            // Kinematic and without gravity, so physics never moves the ship; updatePosition
            // drives its position through setPosition.
            this.rigidbody = clip.go.AddComponent<Rigidbody>();
            this.rigidbody.isKinematic = true;
            this.rigidbody.useGravity = false;
            this.rigidbody.constraints =
                RigidbodyConstraints.FreezePositionZ |
                RigidbodyConstraints.FreezeRotationX |
                RigidbodyConstraints.FreezeRotationY |
                RigidbodyConstraints.FreezeRotationZ;

            this.grabPickupRadius = 100;

            this.aimingBeam = new AimingBeam("AimingBeam_Mat");
            this.aimingBeam.go.transform.parent = this.clip.go.transform;
        }

        #endregion CONSTRUCTOR

        #region INTERFACE

        public bool isVisible
        {
            get { return clip.isVisible; }
            set
            {
                this.clip.isVisible = value;
                this._avatarCoreClip.isVisible = value;
                this._avatarLight.active = value;
                this._avatarHalo.isVisible = value;
                this.avatarShieldImpacted.isVisible = value;
            }
        }

        /// <summary>
        /// Prepares the ship for a level from the values loadConfSet stored. It sets collide masks,
        /// resets clips, puts the ship at the level start position, refills HP, shield and energy,
        /// rebuilds colliders at the shield scale, and clears ghost, snare and poison state. It
        /// ends with initWeapons.
        /// </summary>
        public override void init()
        {
            base.init();
            // Normal-mode collide types; enableGhostMode swaps AVATAR for GHOST and
            // disableGhostMode restores this set.
            this.collideTypes = CollideType.AVATAR | CollideType.SHIELD | CollideType.HACKER;

            this.baseCollideWith = CollideType.OPPONENT | CollideType.OBSTACLE |
                CollideType.BOSS | CollideType.DNA_CUBE | CollideType.HACK_ZONE | CollideType.BULLET |
                CollideType.RAY | CollideType.SPLASH | CollideType.PICK_UP;

            // collideWith starts as the base mask each level.
            this.collideWith = this.baseCollideWith;

            this.bulletCollideWith = CollideType.OPPONENT | CollideType.OBSTACLE | CollideType.BOSS;

            this.rayCollideWith = CollideType.OPPONENT | CollideType.OBSTACLE | CollideType.BOSS;

            this.splashCollideWith = CollideType.OPPONENT | CollideType.BOSS;

            this.clip.init("Avatar_Closed");
            this._avatarNeonClip.init("Avatar_NeonClosed");

            this.clip.gotoAndStop(15);
            this._avatarNeonClip.gotoAndStop(15);

            // Position de départ
            this.isVisible = true;

            Vector2 pos = Main.ROOT.levelManager.avatarStartPos;

            this.x = pos.x;
            this.y = pos.y;
            this.z = Main.avatarDepth;

            // Re-assigning through the properties pushes the loaded maximum to the life gauge,
            // applies the 2000 cap and fills HP.
            this.maxHP = _maxHP;
            this.HP = this.maxHP;

            this._avatarShieldBase.init("FX_shieldPerma");
            this._avatarShieldBase.gotoAndStop("default");

            if (isShieldUnlocked)
            {
                this.maxShield = _maxShield;
                this.currentShield = this.maxShield;
                this.regenShield = _regenShield;
                // With the counter set to the full duration, regen is active right away and no
                // cooldown is shown; the setter hides the cooldown gauge, and the shield is
                // already full so no reloading state appears.
                this._shieldRegenFreezeCount = _shieldRegenFreezeDuration; // début sans shield
                GUIManager.instance.shieldCooldownRoundGauge.maxValue = _shieldRegenFreezeDuration;
                GUIManager.instance.shieldCooldownRoundGauge.currentValue = _shieldRegenFreezeDuration;
            }

            this._avatarHalo.z = Main.fxAdditiveDepth;
            this._avatarHalo.init("gui_halo");
            this._avatarHalo.scaleX = 3;
            this._avatarHalo.scaleY = 3;
            this._avatarHalo.color = new Color(0.1f, 0.3f, 0.6f);

            // Cleared here because the currentShield assignment above may have set the blink flag
            // if the shield rose from 0.
            this._shieldInstable = false;

            this._shieldInstableCount = 15;

            this.avatarShieldImpacted.z = Main.fxAdditiveDepth;
            this.avatarShieldImpacted.init("FX_shieldImpact");
            this.avatarShieldImpacted.material = AssetManager.instance.avatarShieldMaterial;

            GUIManager.instance.lifeRoundGauge.isBlinking = false;
            GUIManager.instance.lifeRoundGauge.currentValue = this._HP;
            

            this.maxEnergy = _maxEnergy;
            this.currentEnergy = this.maxEnergy;
            // Energy regen is fixed at 8 per frame, so refilling 1000 from empty takes 125 frames
            // without DNA.
            this.regenEnergy = 8;
            this._infiniteEnergyCount = 0;

            this._hasDNA = false;

            this.setPrimaryWeapon(0);


            this.roundColliders = new RoundCollider[1];
            // The hit circle keeps radius 25 whatever the shield level, while the shield collider
            // and physics sphere scale: at factor 0.8 they get radii 40 and 20.
            this.roundColliders[0] = new RoundCollider(25, Vector2.zero, clip.go.transform);

            this._avatarShieldBase.setScale(this._shieldScaleFactor);
            this.avatarShieldImpacted.setScale(this._shieldScaleFactor);
            this.sphereCollider.radius = 25f*this._shieldScaleFactor;
            this.shieldCollider = new RoundCollider(50*this._shieldScaleFactor, Vector2.zero, clip.go.transform);

            this.inclinaisonFrame = 0;
            this.angleFrame = 0;

            // Restores normal collide types, hides the shield if it is empty and sets acceleration
            // back to _avatarModeAcceleration.
            this.disableGhostMode();
            this.isSnared = false;
            this._isPoisoned = false;
            this._poisonDamagePerTick = 0;
            this._damageFX_counter = 0;

            this.initWeapons();
        }

        /// <summary>
        /// Converts skill levels into stats through fixed lookup chains. A level outside a chain
        /// leaves that field unchanged, logging an error in debug builds only. Builds the primary
        /// list (BaseWeapon always, then laser, missile and cold spray when their level is above 0)
        /// and the secondary list (EMP only). The set is also stored on Main.ROOT, where
        /// updateWeapons and the HUD bubbles read it.
        /// </summary>
        public void loadConfSet(AvatarConfSet set)
        {
            Main.ROOT.currentAvatarConfSet = set;

            this._primaryWeapons.Clear();
            this._secondaryWeapons.Clear();

            Weapon w;

            w = new BaseWeapon();
            this._primaryWeapons.Add(w);
            w.setWeaponSkillLevel(set.skillLevels[SkillEnum.PLASMA_MAX]);
            if (set.skillLevels[SkillEnum.LASER_MAX] > 0)
            {
                w = new LaserWeapon();
                this._primaryWeapons.Add(w);
                w.setWeaponSkillLevel(set.skillLevels[SkillEnum.LASER_MAX]);
            }
            if (set.skillLevels[SkillEnum.MISSILE_MAX] > 0)
            {
                w = new MissileLauncher();
                this._primaryWeapons.Add(w);
                w.setWeaponSkillLevel(set.skillLevels[SkillEnum.MISSILE_MAX]);
            }
            if (set.skillLevels[SkillEnum.TOXIN_MAX] > 0)
            {
                w = new ColdSpray();
                this._primaryWeapons.Add(w);
                w.setWeaponSkillLevel(set.skillLevels[SkillEnum.TOXIN_MAX]);
            }

            if (set.skillLevels[SkillEnum.EMP_MAX] > 0)
            {
                w = new EMPWeapon();
                this._secondaryWeapons.Add(w);
                w.setWeaponSkillLevel(set.skillLevels[SkillEnum.EMP_MAX]);
            }

            // Max HP grows by 200 per level: level 0 gives 1000, level 3 gives 1600, level 5 gives
            // 2000.
            int lifeLevel = set.skillLevels[SkillEnum.LIFE_MAX];
            if (lifeLevel == 0) _maxHP = 1000;
            else if (lifeLevel == 1) _maxHP = 1200;
            else if (lifeLevel == 2) _maxHP = 1400;
            else if (lifeLevel == 3) _maxHP = 1600;
            else if (lifeLevel == 4) _maxHP = 1800;
            else if (lifeLevel == 5) _maxHP = 2000;
            else if (Debug.isDebugBuild) Debug.LogError("Valeur de skill_max_hp_level : " + lifeLevel + " // MAX : " + 2000);

            int shieldLevel = set.skillLevels[SkillEnum.SHIELD_MAX];
            if (shieldLevel == 0) _maxShield = 1000;
            else if (shieldLevel == 1) _maxShield = 1200;
            else if (shieldLevel == 2) _maxShield = 1400;
            else if (shieldLevel == 3) _maxShield = 1600;
            else if (shieldLevel == 4) _maxShield = 1800;
            else if (shieldLevel == 5) _maxShield = 2000;
            else if (Debug.isDebugBuild) Debug.LogError("Valeur de skill_max_shield_level : " + shieldLevel + " // MAX : " + 2000);

            // Goes through the currentShield setter, which clamps to _maxShield; init re-applies
            // it together with the HUD maximum.
            currentShield = _maxShield;

            int avatarSpeedLevel = set.skillLevels[SkillEnum.AVATAR_SPEED];
            if (avatarSpeedLevel == 0) _avatarModeAcceleration = 2f;
            else if (avatarSpeedLevel == 1) _avatarModeAcceleration = 2.2f;
            else if (avatarSpeedLevel == 2) _avatarModeAcceleration = 2.4f;
            else if (avatarSpeedLevel == 3) _avatarModeAcceleration = 2.6f;
            else if (avatarSpeedLevel == 4) _avatarModeAcceleration = 2.8f;
            else if (avatarSpeedLevel == 5) _avatarModeAcceleration = 3f;
            else if (Debug.isDebugBuild) Debug.LogError("Valeur de skill_acceleration_level : " + avatarSpeedLevel + " // MAX : " + 3f);
            // Applied immediately; ghost mode overrides it with _ghostModeAcceleration while a
            // cube is carried.
            acceleration = _avatarModeAcceleration;


            int valEnergyLevel = set.skillLevels[SkillEnum.ENERGY_MAX];
            if (valEnergyLevel == 0) _maxEnergy = 1000;
            else if (valEnergyLevel == 1) _maxEnergy = 1200;
            else if (valEnergyLevel == 2) _maxEnergy = 1400;
            else if (valEnergyLevel == 3) _maxEnergy = 1600;
            else if (valEnergyLevel == 4) _maxEnergy = 1800;
            else if (valEnergyLevel == 5) _maxEnergy = 2000;
            else if (Debug.isDebugBuild) Debug.LogError("Valeur de skill_MaxEnergy_level : " + valEnergyLevel + " // MAX : " + 2000);
            currentEnergy = _maxEnergy;

            // Level 0 restores 300 energy on pickup and each level adds 100.
            var valEnerDNALevel = set.skillLevels[SkillEnum.ENERGY_BOOST_FROM_DNA];
            if (valEnerDNALevel == 0) _dnaRestoreEnergy = 300;
            else if (valEnerDNALevel == 1) _dnaRestoreEnergy = 400;
            else if (valEnerDNALevel == 2) _dnaRestoreEnergy = 500;
            else if (valEnerDNALevel == 3) _dnaRestoreEnergy = 600;
            else if (Debug.isDebugBuild) Debug.LogError("Valeur de skill_dna_energy_level : " + valEnerDNALevel + " // MAX : " + 600);

            // Acceleration while carrying DNA, lower than normal mode: 0.6 at level 0 against 2
            // for normal mode.
            var dnaCarefulLevel = set.skillLevels[SkillEnum.GHOST_SPEED];
            if (dnaCarefulLevel == 0) _ghostModeAcceleration = 0.6f;
            else if (dnaCarefulLevel == 1) _ghostModeAcceleration = 0.8f;
            else if (dnaCarefulLevel == 2) _ghostModeAcceleration = 1;
            else if (dnaCarefulLevel == 3) _ghostModeAcceleration = 1.2f;
            else if (dnaCarefulLevel == 4) _ghostModeAcceleration = 1.4f;
            else if (dnaCarefulLevel == 5) _ghostModeAcceleration = 1.6f;
            else if (Debug.isDebugBuild) Debug.LogError("Valeur de skill_dna_carrier_level : " + dnaCarefulLevel + " // MAX : " + 1.6f);

            // Shield regained per frame once the delay has elapsed; at 2 per frame, 1000 shield
            // refills from empty in 500 frames.
            var shieldRegenLevel = set.skillLevels[SkillEnum.SHIELD_REGEN];
            if (shieldRegenLevel == 0) _regenShield = 2f;
            else if (shieldRegenLevel == 1) _regenShield = 2.66f;
            else if (shieldRegenLevel == 2) _regenShield = 3.32f;
            else if (shieldRegenLevel == 3) _regenShield = 4f;
            else if (Debug.isDebugBuild) Debug.LogError("Valeur de SkillEnum.SHIELD_REGEN : " + shieldRegenLevel + " // MAX : " + SkillManager.skillMaxLevel[SkillEnum.SHIELD_REGEN]);

            var shieldFreezeDuration = set.skillLevels[SkillEnum.SHIELD_COOLDOWN];
            if (shieldFreezeDuration == 0) _shieldRegenFreezeDuration = 300;
            else if (shieldFreezeDuration == 1) _shieldRegenFreezeDuration = 270;
            else if (shieldFreezeDuration == 2) _shieldRegenFreezeDuration = 240;
            else if (shieldFreezeDuration == 3) _shieldRegenFreezeDuration = 210;
            else if (Debug.isDebugBuild) Debug.LogError("Valeur de SkillEnum.SHIELD_COOLDOWN : " + shieldFreezeDuration + " // MAX : " + SkillManager.skillMaxLevel[SkillEnum.SHIELD_COOLDOWN]);
            
            // Each level adds about 0.09 to the fraction of velocity kept per frame while snared.
            var resistSnareLevel = set.skillLevels[SkillEnum.RESIST_SNARE];
            if (resistSnareLevel == 0) _snareDecelerationFactor = 0.1f;
            else if (resistSnareLevel == 1) _snareDecelerationFactor = 0.19000003f;
            else if (resistSnareLevel == 2) _snareDecelerationFactor = 0.28f;
            else if (resistSnareLevel == 3) _snareDecelerationFactor = 0.37f;
            else if (resistSnareLevel == 4) _snareDecelerationFactor = 0.45999998f;
            else if (resistSnareLevel == 5) _snareDecelerationFactor = 0.55f;
            else if (Debug.isDebugBuild) Debug.LogError("Level de SkillEnum.RESIST_SNARE : " + resistSnareLevel + " // MAX : " + SkillManager.skillMaxLevel[SkillEnum.RESIST_SNARE]);

            var shootDNASpeedLevel = set.skillLevels[SkillEnum.DNA_SHOOT_SPEED];
            if (shootDNASpeedLevel == 0) projectileDNASpeed = 16;
            else if (shootDNASpeedLevel == 1) projectileDNASpeed = 21.28f;
            else if (shootDNASpeedLevel == 2) projectileDNASpeed = 26.56f;
            else if (shootDNASpeedLevel == 3) projectileDNASpeed = 32;
            else if (Debug.isDebugBuild) Debug.LogError("Valeur de SkillEnum.SHIELD_COOLDOWN : " + shootDNASpeedLevel + " // MAX : " + SkillManager.skillMaxLevel[SkillEnum.DNA_SHOOT_SPEED]);

            // A higher level makes the shield smaller.
            int shieldRadius = set.skillLevels[SkillEnum.SHIELD_RADIUS];
            if (shieldRadius == 0) _shieldScaleFactor = 1;
            else if (shieldRadius == 1) _shieldScaleFactor = 0.9f;
            else if (shieldRadius == 2) _shieldScaleFactor = 0.8f;
            else if (shieldRadius == 3) _shieldScaleFactor = 0.7f;
            else if (Debug.isDebugBuild) Debug.LogError("Valeur de SkillEnum.SHIELD_RADIUS : " + shieldRadius + " // MAX : " + SkillManager.skillMaxLevel[SkillEnum.SHIELD_RADIUS]);

            var shieldDNAAbsorbLevel = set.skillLevels[SkillEnum.SHIELD_DNA_ABSORB];
            if (shieldDNAAbsorbLevel == 0) _dnaShieldAbsorb = 0;
            else if (shieldDNAAbsorbLevel == 1) _dnaShieldAbsorb = 50;
            else if (Debug.isDebugBuild) Debug.LogError("Valeur de SkillEnum.SHIELD_DNA_ABSORB : " + shieldDNAAbsorbLevel + " // MAX : " + SkillManager.skillMaxLevel[SkillEnum.SHIELD_DNA_ABSORB]);

            // Drain per frame while carrying DNA falls by 0.6 per level, from 3 to 1.2.
            var energyConsuEnergyLevel = set.skillLevels[SkillEnum.ENERGY_CONSUMPTION_FROM_DNA];
            if (energyConsuEnergyLevel == 0) _DNAEnergyCostPerFrame = 3;
            else if (energyConsuEnergyLevel == 1) _DNAEnergyCostPerFrame = 2.4f;
            else if (energyConsuEnergyLevel == 2) _DNAEnergyCostPerFrame = 1.8000001f;
            else if (energyConsuEnergyLevel == 3) _DNAEnergyCostPerFrame = 1.2f;
            else if (Debug.isDebugBuild) Debug.LogError("Valeur de SkillEnum.ENERGY_CONSUMPTION_FROM_DNA : " + energyConsuEnergyLevel + " // MAX : " + SkillManager.skillMaxLevel[SkillEnum.ENERGY_CONSUMPTION_FROM_DNA]);

            GUIManager.instance.setGaugeFromAvatarConfSet();

            // Fraction of toxin damage removed before it becomes poison per tick: at 0.3, a toxin
            // hit of 40 becomes 28 per tick.
            var resistToxinLevel = set.skillLevels[SkillEnum.RESIST_TOXINS];
            if (resistToxinLevel == 0) this.resis[DamageType.TOXIN] = 0;
            else if (resistToxinLevel == 1) this.resis[DamageType.TOXIN] = 0.1f;
            else if (resistToxinLevel == 2) this.resis[DamageType.TOXIN] = 0.2f;
            else if (resistToxinLevel == 3) this.resis[DamageType.TOXIN] = 0.3f;
            else if (Debug.isDebugBuild) Debug.LogError("Valeur de SkillEnum.SHIELD_RADIUS : " + resistToxinLevel + " // MAX : " + SkillManager.skillMaxLevel[SkillEnum.RESIST_TOXINS]);

            // At level 0 the DNA projectile only hits HACKER and SWITCH targets; levels 1 to 3 add
            // opponents and bosses with 100, 150 or 200 BASE damage.
            var shootDNADamageLevel = set.skillLevels[SkillEnum.DNA_SHOOT_DAMAGES];
            if (shootDNADamageLevel == 0)
            {
                projectileDNACollideWith = CollideType.HACKER | CollideType.SWITCH;
            }
            else if (shootDNADamageLevel == 1)
            {
                projectileDNADamages = new Damage[] { new Damage(DamageType.BASE, 100) };
                projectileDNACollideWith = CollideType.OPPONENT | CollideType.BOSS | CollideType.HACKER | CollideType.SWITCH;
            }
            else if (shootDNADamageLevel == 2)
            {
                projectileDNADamages = new Damage[] { new Damage(DamageType.BASE, 150) };
                projectileDNACollideWith = CollideType.OPPONENT | CollideType.BOSS | CollideType.HACKER | CollideType.SWITCH;
            }
            else if (shootDNADamageLevel == 3)
            {
                projectileDNADamages = new Damage[] { new Damage(DamageType.BASE, 200) };
                projectileDNACollideWith = CollideType.OPPONENT | CollideType.BOSS | CollideType.HACKER | CollideType.SWITCH;
            }
            else if (Debug.isDebugBuild) Debug.LogError("Valeur de SkillEnum.SHIELD_RADIUS : " + resistToxinLevel + " // MAX : " + SkillManager.skillMaxLevel[SkillEnum.RESIST_TOXINS]);

            var hackerSpeedLevel = set.skillLevels[SkillEnum.HACKING_SPEED];
            if (hackerSpeedLevel == 0) this._hacking_speed = 1;
            else if (hackerSpeedLevel == 1) this._hacking_speed = 1.33f;
            else if (hackerSpeedLevel == 2) this._hacking_speed = 1.66f;
            else if (hackerSpeedLevel == 3) this._hacking_speed = 2;
            else if (Debug.isDebugBuild) Debug.LogError("Valeur de SkillEnum.HACKING_SPEED : " + hackerSpeedLevel + " // MAX : " + SkillManager.skillMaxLevel[SkillEnum.HACKING_SPEED]);

            int rpLootLevel = set.skillLevels[SkillEnum.RP_LOOT_FROM_MOBS];
            if (rpLootLevel >= 0 && rpLootLevel <= 3) this._rp_bubble_level = rpLootLevel;
            else if (Debug.isDebugBuild) Debug.LogError("Valeur de SkillEnum.RP_LOOT_FROM_MOBS : " + rpLootLevel + " // MAX : " + SkillManager.skillMaxLevel[SkillEnum.RP_LOOT_FROM_MOBS]);

            int satelliteMaxLevel = set.skillLevels[SkillEnum.SATELLITE_MAX];
            // Stores level plus one, so the satellite cap ranges from 1 to 4.
            if (satelliteMaxLevel >= 0 && satelliteMaxLevel <= 3) this._maxSat = satelliteMaxLevel+1;
            else if (Debug.isDebugBuild) Debug.LogError("Valeur de SkillEnum.SATELLITE_MAX : " + satelliteMaxLevel + " // MAX : " + SkillManager.skillMaxLevel[SkillEnum.SATELLITE_MAX]);
        }

        /// <summary>
        /// Indexing the List throws ArgumentOutOfRangeException for a bad index. The core clip is
        /// re-initialised only when no cube is carried, so the DNA look survives a weapon change;
        /// deleteDNA later restores the weapon animation.
        /// </summary>
        public void setPrimaryWeapon(int p_index)
        {
            _currentPrimaryWeapon = _primaryWeapons[p_index];
            _currentPrimaryWeaponIndex = p_index;
            if (!_hasDNA) this._avatarCoreClip.init(_currentPrimaryWeapon.animationId);
            this._avatarNeonClip.color = _currentPrimaryWeapon.neonColor;
        }


        /// <summary>
        /// When the new secondary is an EMPWeapon, the EMP cooldown gauge gets its max and current
        /// value set.
        /// </summary>
        public void setSecondaryWeapon(int p_index)
        {
            _currentSecondaryWeapon = _secondaryWeapons[p_index];
            _currentSecondaryWeaponIndex = p_index;
            Debug.LogWarning("setSecondaryWeapon : " + p_index);
            if (_currentSecondaryWeapon is EMPWeapon)
            {
                GUIManager.instance.empCooldownRoundGauge.maxValue = _currentPrimaryWeapon.coolDownDuration;
                GUIManager.instance.empCooldownRoundGauge.currentValue = _currentPrimaryWeapon.coolDownDuration;
            }
        }

        /// <summary>
        /// Cycles backwards with wrap-around, so with 3 weapons index 0 goes to 2. Switching is
        /// refused while carrying DNA.
        /// </summary>
        public void prevPrimaryWeapon()
        {
            if (_hasDNA) return;
            this.setPrimaryWeapon(_currentPrimaryWeaponIndex == 0 ? _primaryWeapons.Count - 1 : _currentPrimaryWeaponIndex - 1);
            Main.ROOT.soundManager.playWeaponSwap();
        }

        public void nextPrimaryWeapon()
        {
            if (_hasDNA) return;
            // Forward cycle: the last index wraps to 0.
            this.setPrimaryWeapon(_currentPrimaryWeaponIndex == _primaryWeapons.Count - 1 ? 0 : _currentPrimaryWeaponIndex + 1);
            Main.ROOT.soundManager.playWeaponSwap();
        }

        public void swapWeapon()
        {
        }

        /// <summary>
        /// Holding the cube sets both hold flags, swaps body and neon to the opened clips on the
        /// same frame, colours the core and the HUD DNA widget, adds _dnaRestoreEnergy and enters
        /// ghost mode.
        /// </summary>
        public void gotDNA(DNA_Color p_DNAColor)
        {
            _holdPrimaryFire = true;
            _holdSecondaryFire = true;
            this._hasDNA = true;
            this._DNAColor = p_DNAColor;

            this._avatarCoreClip.init("dna_base");

            DNA_Puzzle.DNA_COLORIZE(_avatarCoreClip, p_DNAColor);
            this._avatarCoreClip.gotoAndPlay("@close");

            Main.ROOT.soundManager.playZumaGrab();
            // The frame is saved so the tilt and heading frame carries over to the opened clips.
            int currFrame = this.clip.currentFrame;

            this.clip.init("Avatar_Opened");
            this._avatarNeonClip.init("Avatar_NeonOpened");

            this.clip.gotoAndStop(currFrame);
            this._avatarNeonClip.gotoAndStop(currFrame);

            this.currentEnergy += _dnaRestoreEnergy;
            if (this.currentEnergy > this._maxEnergy) this.currentEnergy = this.maxEnergy;
            this.enableGhostMode();
            Main.ROOT.hintManager.testHint(HintNameEnum.CUBE_BASICS);

            DNA_Puzzle.DNA_COLORIZE(GUIManager.instance.dna_state, this._DNAColor);
        }

        /// <summary>
        /// Maps the hit point (y negated into Unity space) into the shield clip's local space,
        /// scales it by the clip's scale and records it at full intensity 1 with w equal to 100.
        /// </summary>
        public void setShieldImpact(float p_x, float p_y)
        {
            var transformed = this.avatarShieldImpacted.go.transform.InverseTransformPoint(new Vector3(p_x, -p_y, Main.avatarDepth));
            this.setImpact(new Vector4(transformed.x * this.avatarShieldImpacted.scaleX, transformed.y * this.avatarShieldImpacted.scaleY, 1, 100));
        }

        /// <summary>
        /// Writes the impact into the first free slot (z equal to 0). If all eight are in use, it
        /// overwrites the one with the smallest z. smallestStep starts at 2, above the maximum
        /// intensity of 1, so any active slot can be chosen. For example, among intensities 0.9 and
        /// 0.5, the 0.5 slot is replaced.
        /// </summary>
        public void setImpact(Vector4 p_impact)
        {
            int smallestIndex = 0;

            float smallestStep = 2;

            for (int i = 0; i < impacts.Length; i++)
            {
                if (impacts[i].z == 0)
                {
                    impacts[i] = p_impact;
                    AssetManager.instance.avatarShieldMaterial.SetVector("_Impact" + i, p_impact);
                    return;
                }
                else if (impacts[i].z < smallestStep)
                {
                    smallestStep = impacts[i].z;
                    smallestIndex = i;
                }
            }

            impacts[smallestIndex] = p_impact;

            AssetManager.instance.avatarShieldMaterial.SetVector("_Impact" + smallestIndex, p_impact);
        }

        /// <summary>
        /// Fills energy and starts a countdown in frames; until it reaches 0 the currentEnergy
        /// setter ignores decreases, so firing and the DNA drain cost nothing.
        /// </summary>
        public void setInfiniteEnergyFor(int p_time)
        {
            this.currentEnergy = this.maxEnergy;
            this._infiniteEnergyCount = p_time;
        }

        /// <summary>
        /// Order matters. Position is updated before updateSpeed, so velocity changed this frame
        /// moves the ship on the next frame. currentAvatarPos is cached before updateSpeed uses it
        /// for the snare material. HUD bubbles update only during active play that is neither
        /// ending nor won. oldAvatarPos is stored last for the next frame's movement vector.
        /// </summary>
        public override void update()
        {
            this.updateSatelittes();
            this.updatePosition();
            this.currentAvatarPos.x = _x;
            this.currentAvatarPos.y = -_y;
            this.currentAvatarPos.z = _z;
            this.updateSpeed();

            // Camera grain decays by 5% per frame and snaps to 0.1 once it drops below 0.205, so
            // grain set to 1 by emitDamagesFX settles after about 31 frames.
            if (Main.ROOT.camManager.noise.grainIntensityMax > 0.1f)
            {
                float grain = Main.ROOT.camManager.noise.grainIntensityMax * 0.95f;
                if (grain < 0.2050f) grain = 0.1f;
                Main.ROOT.camManager.noise.grainIntensityMax = grain;
            }

            this.updateWeapons();
            this.updateEnergy();
            this.updateDNA();
            this.updatePoisonStatus();
            aimingBeam.update();

            if (Controller.CURRENT_CONTROLLER == ControllerType.MOUSE) this.updateMouseTargeting();
            else this.updatePadTargeting();
            this.updateShield();
            if (Main.ROOT.gameState == GameState.GAME && !Main.ROOT.levelManager.isEnding && !Main.ROOT.levelManager.isWon)
            {
                updateBubblePrimaryWeapon();
                updateBubbleSecondaryWeapon();
                updateBubbleState();
            }

            oldAvatarPos = currentAvatarPos;
            if (_damageFX_counter > 0) _damageFX_counter--;
        }

        /// <summary>
        /// Reads the current position (y flipped) and adds velocity per axis, but only if the step
        /// stays inside the camera view bounds; otherwise that axis stands still this frame and
        /// velocity is kept. It then clamps to the level shape and moves all attached visuals and
        /// the light.
        /// </summary>
        private void updatePosition()
        {
            var mustSnapX = false;
            var mustSnapY = false;

            this._x = this.clip.go.transform.position.x;
            this._y = -this.clip.go.transform.position.y;

            // With no camera manager both axes are treated as out of bounds, so the ship does not
            // move.
            if (Main.ROOT.camManager == null || _x + vx > Main.ROOT.camManager.viewBounds.left + Main.ROOT.camManager.viewBounds.width || _x + vx < Main.ROOT.camManager.viewBounds.left)
                mustSnapX = true;

            if (Main.ROOT.camManager == null || _y + vy > -Main.ROOT.camManager.viewBounds.top + Main.ROOT.camManager.viewBounds.height || _y + vy < -Main.ROOT.camManager.viewBounds.top)
                mustSnapY = true;

            if (!mustSnapX) _x += vx;
            if (!mustSnapY) _y += vy;

            // Round levels clamp to a circle: with center (0,0) and radius 500, the point
            // (600,800) at distance 1000 is pulled back to (300,400).
            if (Main.ROOT.levelManager is LevelRound)
            {
                var lm = Main.ROOT.levelManager as LevelRound;
                var pos = new Vector2(_x, _y) - lm.levelCenter;
                if (pos.magnitude > lm.levelRadius)
                {
                    pos = Vector2.ClampMagnitude(pos, lm.levelRadius) + lm.levelCenter;
                    _x = pos.x;
                    _y = pos.y;
                }
            }
            else
            {
                float left, top, right, bottom;

                // With a black frame, the playable rectangle is inset by levelPadding on every
                // side; without one it is the whole levelSize.
                if (Main.ROOT.levelManager.blackFrame != null)
                {
                    left = Main.ROOT.levelManager.levelPadding.x;
                    top = Main.ROOT.levelManager.levelPadding.y;
                    right = Main.ROOT.levelManager.levelSize.x - Main.ROOT.levelManager.levelPadding.x;
                    bottom = Main.ROOT.levelManager.levelSize.y - Main.ROOT.levelManager.levelPadding.y;
                }
                else
                {
                    left = 0;
                    top = 0;
                    right = Main.ROOT.levelManager.levelSize.x;
                    bottom = Main.ROOT.levelManager.levelSize.y;
                }

                _x = _x < left ? left : _x;
                _x = _x > right ? right : _x;
                _y = _y < top ? top : _y;
                _y = _y > bottom ? bottom : _y;
            }

            this.setPosition(_x, _y);

            this._avatarCoreClip.x = this.x;
            this._avatarCoreClip.y = this.y;
            this._avatarHalo.x = this.x;
            this._avatarHalo.y = this.y;
            this.avatarShieldImpacted.x = this.x;
            this.avatarShieldImpacted.y = this.y;
            this._avatarShieldBase.x = this.x;
            this._avatarShieldBase.y = this.y;

            // The light sits at z -60 in Unity space, with y negated from the game coordinate.
            this._avatarLight.transform.position = new Vector3(x, -y, -60);
        }

        private void updateSatelittes()
        {
            foreach (Satellite s in this._satellites)
            {
                s.update();
            }
        }

        /// <summary>
        /// While carrying DNA the cube drain replaces regen. During infinite energy the drain is
        /// written but dropped by the setter.
        /// </summary>
        private void updateEnergy()
        {
            if (this._infiniteEnergyCount > 0) this._infiniteEnergyCount--;

            if (this._hasDNA)
            {
                currentEnergy -= _DNAEnergyCostPerFrame;
            }
            else
            {
                this.currentEnergy += this.regenEnergy;
            }
        }

        /// <summary>
        /// Below 142 energy with a cube, each frame jumps the core clip to a random frame and
        /// spawns a spark; when energy reaches 0 the cube is lost.
        /// </summary>
        private void updateDNA()
        {
            if (this._hasDNA && this.currentEnergy < 142)
            {
                FX fx;
                // The 0.9999 factor keeps r below totalFrames, and a result of 0 is moved to 1 so
                // the frame index is never 0.
                var r = (int)(UnityEngine.Random.value * 0.9999f * this._avatarCoreClip.totalFrames);
                if (r == 0) r = 1;
                this._avatarCoreClip.gotoAndPlay(r);
                fx = Main.ROOT.levelManager.fxPool.create();
                fx.init("FX_BlueSpark", x, y, UnityEngine.Random.value * 2 - 1, UnityEngine.Random.value * 2 - 1, UnityEngine.Random.value * 2 + 1, 1f);
                fx.z = Main.fxAdditiveDepth;

                if (this.currentEnergy <= 0) this.loseDNA();
            }
        }

        /// <summary>
        /// Reads the aiming stick axes. While a laser ray exists, the previous angle is kept and
        /// the vector is rebuilt as a unit vector from it, so the beam direction cannot turn. The
        /// aiming beam is shown only while aiming with the laser or in ghost mode.
        /// </summary>
        private void updatePadTargeting()
        {
            var _ax_old = this.aim_angle;
            this.aim_dx = Input.GetAxis("AimingHorizontal");
            this.aim_dy = Input.GetAxis("AimingVertical");
            this.aim_angle = Mathf.Atan2(this.aim_dy, this.aim_dx);

            if (this.currentLaserRay != null)
            {
                this.aim_angle = _ax_old;
                this.aim_dx = Mathf.Cos(this.aim_angle);
                this.aim_dy = Mathf.Sin(this.aim_angle);
            }

            this.isAiming = this.aim_dx != 0 || this.aim_dy != 0;

            if (this.isAiming && (this._currentPrimaryWeapon is LaserWeapon || (collideTypes & CollideType.GHOST) > 0))
            {
                aimingBeam.isVisible = true;
                // Radians to degrees: aim_angle π/2 gives 90.
                var rot = aim_angle *180 / Mathf.PI;
                // When the body clip is mirrored (scaleX -1), the beam, a child of it, uses rot +
                // 180 instead of -rot so it still points along the aim.
                if (clip.scaleX > 0)
                    aimingBeam.go.transform.localEulerAngles = new Vector3(0, 0, -rot);
                else
                    aimingBeam.go.transform.localEulerAngles = new Vector3(0, 0, rot + 180);
            }
            else
            {
                aimingBeam.isVisible = false;
            }
        }

        /// <summary>
        /// With the mouse exactly on the ship there is no aim and everything is zeroed. Otherwise
        /// the aim is the vector from ship to cursor, frozen the same way while a laser ray exists.
        /// The aiming beam is always hidden in mouse mode.
        /// </summary>
        private void updateMouseTargeting()
        {
            if (Main.ROOT.mousePosition.x == x && Main.ROOT.mousePosition.y == y)
            {
                this.isAiming = false;
                this.aim_dx = 0;
                this.aim_dy = 0;
                this.aim_angle = 0;
            }
            else
            {
                var _ax_old = this.aim_angle;
                this.isAiming = true;
                this.aim_dx = Main.ROOT.mousePosition.x - this.x;
                this.aim_dy = Main.ROOT.mousePosition.y - this.y;
                this.aim_angle = Mathf.Atan2(this.aim_dy, this.aim_dx);

                if (this.currentLaserRay != null)
                {
                    this.aim_angle = _ax_old;
                    this.aim_dx = Mathf.Cos(this.aim_angle);
                    this.aim_dy = Mathf.Sin(this.aim_angle);
                }
            }

            aimingBeam.isVisible = false;
        }

        /// <summary>
        /// Without a cube, counts the regen delay up to its duration and then adds regenShield each
        /// frame; carrying DNA pauses both. It then plays random reflections, blinks the shield
        /// after it empties or refills, jitters it in ghost mode, hides it at 0 HP, and decays the
        /// impact slots.
        /// </summary>
        private void updateShield()
        {
            if (!this._hasDNA)
            {
                if (this._shieldRegenFreezeCount < _shieldRegenFreezeDuration)
                {
                    _shieldRegenFreezeCount += 1;
                }
                else if (this._shieldRegenFreezeCount >= this._shieldRegenFreezeDuration)
                {
                    this.currentShield += this.regenShield;
                    if (_currentShield >= _maxShield && GUIManager.instance.shieldReloadingState.isVisible)
                    {
                        GUIManager.instance.shieldReloadingState.isVisible = false;
                    }
                }
            }
            
            if (isShieldUnlocked)
            {
                if (_avatarShieldBase.currentAnim.name == "default")
                {
                    // Random.value is in [0,1], so a negative chance never passes; reflections can
                    // only start after the chance has climbed above 0.
                    if (Random.value < _shieldReflectChance)
                    {
                        _avatarShieldBase.playMode = PlayMode.ONCE;
                        _avatarShieldBase.gotoAndPlay("reflection", true);
                        _shieldReflectChance = - 0.015f;
                    }
                    else
                    {
                        _shieldReflectChance += 0.0005f;
                    }
                }
                else if (_avatarShieldBase.currentAnim.name == "reflection" && !_avatarShieldBase.isPlaying)
                {
                    _avatarShieldBase.playMode = PlayMode.LOOP;
                    _avatarShieldBase.gotoAndPlay("default");
                }

                
                // No blinking in ghost mode, where enableGhostMode keeps the shield visible.
                if (this._shieldInstable && (collideTypes & CollideType.GHOST) == 0)
                {
                    if (this._shieldInstableCount <= 0)
                    {
                        // At the end of the blink the shield stays visible only if it has charge.
                        _avatarShieldBase.isVisible = _currentShield > 0;
                        this._shieldInstable = false;
                        this._shieldInstableCount = 15;
                    }
                    else
                    {
                        this._shieldInstableCount--;
                        _avatarShieldBase.isVisible = Random.value < 0.5;
                    }
                }
            }

            // In ghost mode the shield scale jitters up to 20% above _shieldScaleFactor each
            // frame, alpha stays between 0.8 and 1, and the tint is white; outside ghost mode the
            // grey tint and base scale are restored.
            if (visibility == ViewType.GHOST)
            {
                _avatarShieldBase.scaleX = _shieldScaleFactor * (Random.value * 0.2f + 1);
                _avatarShieldBase.scaleY = _shieldScaleFactor * (Random.value * 0.2f + 1);
                _avatarShieldBase.alpha = Random.value*0.2f+0.8f;
                _avatarShieldBase.color = Color.white;
            }
            else if (_avatarShieldBase.scaleX != 1 || _avatarShieldBase.scaleY != 1 || _avatarShieldBase.alpha != 1)
            {
                _avatarShieldBase.scaleX = _shieldScaleFactor;
                _avatarShieldBase.scaleY = _shieldScaleFactor;
                _avatarShieldBase.alpha = 1;
                _avatarShieldBase.color = new Color(0.5f, 0.5f, 0.5f);
            }

            if (HP <= 0)
            {
                _avatarShieldBase.isVisible = false;
            }

            var imp = new Vector4();
            for (int i = 0; i < this.impacts.Length; i++)
            {
                imp = impacts[i];
                if (imp.z > 0)
                {
                    // Each active impact loses 5% of its intensity per frame and is freed once it
                    // drops to 0.05 or below, so a fresh hit fades in about 59 frames.
                    var step = imp.z * 0.95f;
                    imp = new Vector4(imp.x, imp.y, step > 0.05f ? step : 0, step > 0.05f ? step * 100 : 0);
                    AssetManager.instance.avatarShieldMaterial.SetVector("_Impact" + i, imp);
                    this.impacts[i] = imp;
                }
            }
        }

        /// <summary>
        /// Decays velocity by decelerationFactor (0.7 from the constructor), emits a trail while
        /// moving, applies the snare, feeds position and movement to the snare material, then adds
        /// input acceleration and picks the animation frame from speed and heading. With constant
        /// input the speed settles at v = 0.7v + a, so with a of 2 it approaches 6.67.
        /// </summary>
        private void updateSpeed()
        {
            //deceleration
            if (vx > 0)
                vx = vx < 0.01 ? 0f : vx * decelerationFactor;
            else if (vx < 0)
                vx = vx > -0.01 ? 0f : vx * decelerationFactor;

            if (vy > 0)
                vy = vy < 0.001 ? 0f : vy * decelerationFactor;
            else if (vy < 0)
                vy = vy > -0.01 ? 0f : vy * decelerationFactor;

            // The trail check runs after decay and before new input, so it reflects the previous
            // frame's remaining motion.
            if (vx != 0f || vy != 0f)
                this.emitBubbleTrail();

            if (this.isSnared)
            {
                vx = vx * this._snareDecelerationFactor;
                vy = vy * this._snareDecelerationFactor;
            }

            var avatarPosition = currentAvatarPos - oldAvatarPos;
            var pos = new Vector4(currentAvatarPos.x, currentAvatarPos.y, currentAvatarPos.z, 0);
            var move = new Vector4(avatarPosition.x, avatarPosition.y, avatarPosition.z, 1);
            AssetManager.instance.snareMaterial.SetVector("_avatarPosition", pos);
            AssetManager.instance.snareMaterial.SetVector("_avatarMove", move);

            _ax = 0;
            _ay = 0;

            var h = 0f;
            var v = 0f;

            if (Controller.CURRENT_CONTROLLER == ControllerType.MOUSE)
            {
                var f = Input.GetAxis("HorizontalArrow");
                // In mouse mode the arrow-key axes take priority, and the regular
                // Horizontal/Vertical axes are used only when the arrows read 0.
                h = f != 0 ? f : Input.GetAxis("Horizontal");

                var g = Input.GetAxis("VerticalArrow");
                v = g != 0 ? g : Input.GetAxis("Vertical");
            }
            else
            {
                h = Input.GetAxis("GPadHorizontal");
                v = Input.GetAxis("GPadVertical");
            }

            // Input is normalised to a unit direction, so diagonals are not faster and partial
            // stick deflection still gives full acceleration: h and v of 1 give a times 0.707 on
            // each axis.
            var sqr = Math.Sqrt(h * h + v * v);
            if (sqr > 0)
            {
                _ax = acceleration * h / (float)sqr;
                // The vertical input is negated because game y grows downward.
                _ay = -acceleration * v / (float)sqr;

            }

            vx += _ax;
            vy += _ay;
            int currentAnimationFrame = 1;
            // Speed scaled to [0, 0.99]: 6.67 divided by 6.001 is above 1 and caps at 0.99, which
            // rounds to tilt row 9 and is then limited to 8.
            var force = Mathf.Min(Mathf.Sqrt(vx * vx + vy * vy) / 6.001f, 0.99f);
            // The heading is shifted so 0° means moving up, 90° right and 180° down; moving up (vy
            // negative) gives -90, then 270, then 360 mod 360 = 0.
            float angle = (float)(Mathf.Atan2(vy, vx) * 180 / Math.PI);
            if (angle < 0) angle = 360 + angle; //180 -> -179
            angle += 90;
            angle = angle % 360;

            var forceFrame = Mathf.RoundToInt(9 * force);
            if (forceFrame == 9) forceFrame = 8;
            // The heading is split into 34 steps, 0 to 33; moving right (90°) gives
            // RoundToInt(8.5), which is 8.
            var angleFrame = Mathf.RoundToInt(34 * angle / 360) % 34;

            // The tilt eases one row per frame toward the target instead of jumping.
            if (forceFrame > inclinaisonFrame) inclinaisonFrame++;
            else if (forceFrame < inclinaisonFrame) inclinaisonFrame--;

            // Steps 0 to 17 use the frames directly. Steps 18 to 33 use the mirrored step 34 minus
            // angleFrame with the clip flipped. Tilt 0 always shows frame 1. For example, tilt 8
            // with step 8 gives 2 + 126 + 8 = 136, and step 25 mirrors to 9, giving frame 137.
            if (angleFrame <= 17)
            {
                this.clip.scaleX = 1;
                currentAnimationFrame = inclinaisonFrame > 0 ? 2 + 18 * (inclinaisonFrame - 1) + angleFrame : 1;
            }
            else
            {
                this.clip.scaleX = -1;
                currentAnimationFrame = inclinaisonFrame > 0 ? (2 + 18 * (inclinaisonFrame - 1) + (34 - angleFrame)) : 1;
            }

            
            // The frame is changed only when it differs, and the neon clip is kept on the same
            // frame as the body.
            if (currentAnimationFrame != this.clip.currentFrame)
            {
                this.clip.gotoAndStop(currentAnimationFrame);
                this._avatarNeonClip.gotoAndStop(this.clip.currentFrame);
            }
        }

        /// <summary>
        /// Selects the first primary, clears the secondary and selects EMP if it exists, and greys
        /// the core clip as deleteDNA does.
        /// </summary>
        private void initWeapons()
        {
            this.setPrimaryWeapon(0);

            this._currentSecondaryWeapon = null;
            if (_secondaryWeapons.Count > 0) this.setSecondaryWeapon(0);
            this._avatarCoreClip.color = new Color(0.5f, 0.5f, 0.5f);
        }

        /// <summary>
        /// Reads fire input, suppresses it while a laser ray is active, then handles primary and
        /// secondary fire. After that it ticks every weapon, selected or not, so each one keeps
        /// updating, and with cold spray selected it spawns a splash at each satellite.
        /// </summary>
        private void updateWeapons()
        {
            var primaryFire = false;
            var secondaryFire = false;

            if (Controller.CURRENT_CONTROLLER == ControllerType.MOUSE)
            {
                primaryFire = Input.GetMouseButton(0);
                secondaryFire = Input.GetMouseButton(1);
            }
            else
            {
                var gpadPF = Input.GetAxis("Fire");
                var gpadSF = Input.GetAxis("SecondaryFire");
                // On a gamepad, fire counts only when the trigger axis reads exactly 1.
                primaryFire = gpadPF == 1;
                secondaryFire = gpadSF == 1;
            }

            if (currentLaserRay != null)
            {
                if (currentLaserRay.active == true)
                {
                    primaryFire = false;
                    secondaryFire = false;
                }
                else
                {
                    this.currentLaserRay = null;
                }
            }

            if (primaryFire)
            {
                // Only the DNA actions set _holdPrimaryFire. A normal weapon's fire is called
                // every frame the button is held with enough energy, while DNA actions need the
                // button released first.
                if (!_holdPrimaryFire)
                {
                    if (_hasDNA)
                    {
                        // When poisoned, primary fire with a cube uses the cube to cure instead of
                        // launching it.
                        if (_isPoisoned)
                        {
                            cure();
                            deleteDNA();
                            _holdPrimaryFire = true;
                        }
                        else if (this.isAiming)
                        {
                            Main.ROOT.soundManager.playZumaLaunch();
                            Main.ROOT.levelManager.launchProjectile(_DNAColor);
                            deleteDNA();
                            _holdPrimaryFire = true;
                        }
                        else
                        {
                            Main.ROOT.soundManager.playWeaponFail();
                        }
                    }
                    else if (this.isAiming)
                    {
                        if (this.currentEnergy >= _currentPrimaryWeapon.energyCost)
                        this._currentPrimaryWeapon.fire(this);
                    }
                    else if (!_noAimingBuz)
                    {
                        Main.ROOT.soundManager.playWeaponFail();
                        _noAimingBuz = true;
                    }
                }
            }
            else
            {
                _holdPrimaryFire = false;
                _noAimingBuz = false;
            }

            if (secondaryFire)
            {
                if (!_holdSecondaryFire)
                {
                    if (hasDNA)
                    {
                        // With the absorb skill the cube turns into shield, followed by a flash
                        // and 40 hex FX stuck to the ship. The radius cycles 0, 5, 10 through i %
                        // 3, the radius-5 ones are offset by 9°, and the base angle advances by
                        // 57° or 76° at random.
                        if (Main.ROOT.currentAvatarConfSet.skillLevels[SkillEnum.SHIELD_DNA_ABSORB] > 0)
                        {
                            currentShield += _dnaShieldAbsorb;
                            Main.ROOT.soundManager.playDna2Shield();
                            deleteDNA();
                            var fx = Main.ROOT.levelManager.fxOneFramePool.create();
                            fx.init("flares_blueFlash", x, y, 1, 1, 10, 0, 0, 0, 0, 2f, 2f, 1, 0, 0, 1, 0);
                            var num = 40;
                            int angle = 0;
                            int baseAngle = 0;
                            float radAngle = 0;
                            int radius = 0;
                            FX_Sticky s;
                            for (int i = 0; i < num; i++)
                            {
                                s = Main.ROOT.levelManager.fxStickyPool.create();
                                var step = i%3;
                                radius = step * 5;
                                if (radius == 5)
                                    angle = baseAngle + 9;
                                else
                                    angle = baseAngle;

                                radAngle = (angle % 360) * Mathf.PI / 180;
                                s.init("FX_shieldHex", this, (float)(-Math.Cos(radAngle)) * radius, (float)(-Math.Sin(radAngle)) * radius);

                                s.gotoAndPlay((int)(UnityEngine.Random.value * 10) + 15);
                                s.rotation = radAngle * 180 / Mathf.PI;
                                baseAngle += UnityEngine.Random.value < 0.5 ? 57 : 76;
                            }
                        }

                        // The hold flag is set even without the absorb skill, so in that case the
                        // press does nothing until the button is released.
                        _holdSecondaryFire = true;
                    }
                    else if (_currentSecondaryWeapon != null && this.currentEnergy >= _currentSecondaryWeapon.energyCost)
                    {
                        this._currentSecondaryWeapon.fire(this);
                    }
                }
            }
            else
            {
                _holdSecondaryFire = false;
            }

            var count = _primaryWeapons.Count;
            for (int i = 0; i < count; i++)
            {
                _primaryWeapons[i].update();
            }

            count = _secondaryWeapons.Count;
            for (int i = 0; i < count; i++)
            {
                _secondaryWeapons[i].update();
            }

            // With cold spray selected, each satellite spawns a splash every frame, whether or not
            // fire is pressed.
            if (_currentPrimaryWeapon is ColdSpray)
            {
                SplashColdSpray splash;
                foreach (Satellite sat in this.satellites)
                {
                    splash = Main.ROOT.levelManager.avatarColdSprayPool.create();
                    splash.init(Color.white, this.splashCollideWith, sat.satRayHolder.x, sat.satRayHolder.y,
                        0, 0, WeaponConfig.COLD_SPRAY_1.damages,
                        WeaponConfig.COLD_SPRAY_1.collideRadius, 10, WeaponConfig.COLD_SPRAY_1.collideRadiusGrowth,
                        "avatar", true);
                }
            }
        }

        /// <summary>
        /// Shows exactly one HUD state widget, by priority: curing, then poisoned, then carrying
        /// DNA, then shield cooldown, then shield reloading, otherwise none. Each widget is set
        /// only when it differs, so running animations are not restarted every frame.
        /// </summary>
        private void updateBubbleState()
        {
            if (this._isCuring)
            {
                if (!GUIManager.instance.poisonState.isVisible || GUIManager.instance.poisonState.currentAnim.name != "@curing")
                {
                    GUIManager.instance.poisonState.isVisible = true;
                    GUIManager.instance.poisonState.gotoAndStop("@curing");
                }
                if (GUIManager.instance.shieldReloadingState.isVisible)
                {
                    GUIManager.instance.shieldReloadingState.isVisible = false;
                }
                if (GUIManager.instance.shieldCooldownRoundGauge.isVisible)
                {
                    GUIManager.instance.shieldCooldownRoundGauge.isVisible = false;
                }
                if (GUIManager.instance.dna_state.isVisible)
                {
                    GUIManager.instance.dna_state.isVisible = false;
                }
            }
            else if (this._isPoisoned)
            {
                if (!GUIManager.instance.poisonState.isVisible || GUIManager.instance.poisonState.currentAnim.name != "@poisoned")
                {
                    GUIManager.instance.poisonState.isVisible = true;
                    GUIManager.instance.poisonState.gotoAndStop("@poisoned");
                }
                if (GUIManager.instance.shieldReloadingState.isVisible)
                {
                    GUIManager.instance.shieldReloadingState.isVisible = false;
                }
                if (GUIManager.instance.shieldCooldownRoundGauge.isVisible)
                {
                    GUIManager.instance.shieldCooldownRoundGauge.isVisible = false;
                }
                if (GUIManager.instance.dna_state.isVisible)
                {
                    GUIManager.instance.dna_state.isVisible = false;
                }
            }
            else if (_hasDNA)
            {
                if (!GUIManager.instance.dna_state.isVisible)
                {
                    GUIManager.instance.dna_state.isVisible = true;
                    GUIManager.instance.dna_state.gotoAndPlay("@close");
                    DNA_Puzzle.DNA_COLORIZE(GUIManager.instance.dna_state, this._DNAColor);
                }
                if (GUIManager.instance.shieldReloadingState.isVisible)
                {
                    GUIManager.instance.shieldReloadingState.isVisible = false;
                }
                if (GUIManager.instance.shieldCooldownRoundGauge.isVisible)
                {
                    GUIManager.instance.shieldCooldownRoundGauge.isVisible = false;
                }
                if (GUIManager.instance.poisonState.isVisible)
                {
                    GUIManager.instance.poisonState.isVisible = false;
                }
            }
            else if (isShieldUnlocked && isShieldOnCooldown)
            {
                if (!GUIManager.instance.shieldCooldownRoundGauge.isVisible)
                {
                    GUIManager.instance.shieldCooldownRoundGauge.isVisible = true;
                }
                if (GUIManager.instance.shieldReloadingState.isVisible)
                {
                    GUIManager.instance.shieldReloadingState.isVisible = false;
                }
                if (GUIManager.instance.dna_state.isVisible)
                {
                    GUIManager.instance.dna_state.isVisible = false;
                }
                if (GUIManager.instance.poisonState.isVisible)
                {
                    GUIManager.instance.poisonState.isVisible = false;
                }
            }
            else if (isShieldUnlocked && isShieldReloading)
            {
                if (!GUIManager.instance.shieldReloadingState.isVisible)
                {
                    GUIManager.instance.shieldReloadingState.isVisible = true;
                }
                if (GUIManager.instance.shieldCooldownRoundGauge.isVisible)
                {
                    GUIManager.instance.shieldCooldownRoundGauge.isVisible = false;
                }
                if (GUIManager.instance.dna_state.isVisible)
                {
                    GUIManager.instance.dna_state.isVisible = false;
                }
                if (GUIManager.instance.poisonState.isVisible)
                {
                    GUIManager.instance.poisonState.isVisible = false;
                }
            }
            else
            {
                if (GUIManager.instance.shieldReloadingState.isVisible)
                {
                    GUIManager.instance.shieldReloadingState.isVisible = false;
                }
                if (GUIManager.instance.shieldCooldownRoundGauge.isVisible)
                {
                    GUIManager.instance.shieldCooldownRoundGauge.isVisible = false;
                }
                if (GUIManager.instance.dna_state.isVisible)
                {
                    GUIManager.instance.dna_state.isVisible = false;
                }
                if (GUIManager.instance.poisonState.isVisible)
                {
                    GUIManager.instance.poisonState.isVisible = false;
                }
            }
        }

        /// <summary>
        /// With a cube, shows the cure, DNA-damage or DNA icon and hides the weapon level. Without
        /// one, shows the current weapon's icon. When the icon is already correct the method
        /// returns early, so the weapon level widget is touched only on frames where the icon
        /// changed. For plasma the neon colour is set every frame.
        /// </summary>
        private void updateBubblePrimaryWeapon()
        {
            if (this._hasDNA)
            {
                if (this._isPoisoned)
                {
                    if (GUIManager.instance.weaponType.currentAnim.name != "@cure")
                    {
                        GUIManager.instance.weaponType.gotoAndPlay("@cure");
                    }
                }
                else
                {
                    if (Main.ROOT.currentAvatarConfSet.skillLevels[SkillEnum.DNA_SHOOT_DAMAGES] > 0)
                    {
                        if (GUIManager.instance.weaponType.currentAnim.name != "@DNA_damage")
                        {
                            GUIManager.instance.weaponType.gotoAndPlay("@DNA_damage");
                        }
                    }
                    else
                    {
                        if (GUIManager.instance.weaponType.currentAnim.name != "@DNA")
                        {
                            GUIManager.instance.weaponType.gotoAndPlay("@DNA");
                        }
                    }
                }
                if (GUIManager.instance.weaponLevel.isVisible)
                {
                    GUIManager.instance.weaponLevel.isVisible = false;
                }
            }
            else
            {
                if (this._currentPrimaryWeapon is BaseWeapon)
                {
                    this._avatarNeonClip.color = _currentPrimaryWeapon.neonColor;
                    if (GUIManager.instance.weaponType.currentAnim.name != "@plasma")
                    {
                        GUIManager.instance.weaponType.gotoAndPlay("@plasma");
                    }
                    else return;
                }
                else if (this._currentPrimaryWeapon is LaserWeapon)
                {
                    if (GUIManager.instance.weaponType.currentAnim.name != "@laser")
                    {
                        GUIManager.instance.weaponType.gotoAndPlay("@laser");
                        this._avatarNeonClip.color = _currentPrimaryWeapon.neonColor;
                    }
                    else return;
                }
                else if (this._currentPrimaryWeapon is MissileLauncher)
                {
                    if (GUIManager.instance.weaponType.currentAnim.name != "@missile")
                    {
                        GUIManager.instance.weaponType.gotoAndPlay("@missile");
                        this._avatarNeonClip.color = _currentPrimaryWeapon.neonColor;
                    }
                    else return;
                }
                else if (this._currentPrimaryWeapon is ColdSpray)
                {
                    if (GUIManager.instance.weaponType.currentAnim.name != "@spray")
                    {
                        GUIManager.instance.weaponType.gotoAndPlay("@spray");
                        this._avatarNeonClip.color = _currentPrimaryWeapon.neonColor;
                    }
                    else return;
                }
                if (!GUIManager.instance.weaponLevel.isVisible)
                {
                    GUIManager.instance.weaponLevel.isVisible = true;
                }
                return;
            }
        }

        /// <summary>
        /// With a cube, the secondary bubble shows absorb when the skill is owned and locked
        /// otherwise, and the EMP gauge is hidden. Without a cube, the bubble is unlocked when a
        /// secondary exists, with the EMP gauge shown for EMPWeapon.
        /// </summary>
        private void updateBubbleSecondaryWeapon()
        {
            if (this._hasDNA)
            {
                if (Main.ROOT.currentAvatarConfSet.skillLevels[SkillEnum.SHIELD_DNA_ABSORB] > 0)
                {
                    if (GUIManager.instance.bubble_secondaryWeapon.isVisible && GUIManager.instance.bubble_secondaryWeapon.currentAnim.name == "@absorb") return;

                    GUIManager.instance.bubble_secondaryWeapon.isVisible = true;
                    GUIManager.instance.bubble_secondaryWeapon.gotoAndStop("@absorb");
                }
                else
                {
                    if (GUIManager.instance.bubble_secondaryWeapon.isVisible && GUIManager.instance.bubble_secondaryWeapon.currentAnim.name == "@locked") return;

                    GUIManager.instance.bubble_secondaryWeapon.isVisible = true;
                    GUIManager.instance.bubble_secondaryWeapon.gotoAndStop("@locked");
                }

                if (this._currentSecondaryWeapon is EMPWeapon) if (GUIManager.instance.empCooldownRoundGauge.isVisible) GUIManager.instance.empCooldownRoundGauge.isVisible = false;
            }
            else if (_secondaryWeapons.Count > 0)
            {
                if (GUIManager.instance.bubble_secondaryWeapon.currentAnim.name != "@unlocked")
                {
                    GUIManager.instance.bubble_secondaryWeapon.gotoAndStop("@unlocked");
                }

                if (this._currentSecondaryWeapon is EMPWeapon)
                {
                    if (!GUIManager.instance.empCooldownRoundGauge.isVisible) GUIManager.instance.empCooldownRoundGauge.isVisible = true;
                }
                else
                {
                    if (GUIManager.instance.empCooldownRoundGauge.isVisible) GUIManager.instance.empCooldownRoundGauge.isVisible = false;
                }
            }
            else
            {
                if (GUIManager.instance.bubble_secondaryWeapon.currentAnim.name != "@locked")
                {
                    GUIManager.instance.bubble_secondaryWeapon.gotoAndStop("@locked");
                }
                
                if (GUIManager.instance.empCooldownRoundGauge.isVisible)
                {
                    GUIManager.instance.empCooldownRoundGauge.isVisible = false;
                }
            }
        }

        /// <summary>
        /// Undoes gotDNA's visuals on the current frame: closed clips, the weapon's core animation
        /// in grey, and the HUD states recomputed from the shield. It then leaves ghost mode, which
        /// restores normal collide types and acceleration.
        /// </summary>
        private void deleteDNA()
        {
            int currFrame = this.clip.currentFrame;
            this.clip.init("Avatar_Closed");
            this._avatarNeonClip.init("Avatar_NeonClosed");
            this.clip.gotoAndStop(currFrame);
            this._avatarNeonClip.gotoAndStop(currFrame);
            this._avatarCoreClip.init(_currentPrimaryWeapon.animationId);
            this._avatarCoreClip.color = new Color(0.5f, 0.5f, 0.5f);

            GUIManager.instance.dna_state.isVisible = false;
            GUIManager.instance.shieldCooldownRoundGauge.isVisible = Main.ROOT.avatar.isShieldUnlocked && Main.ROOT.avatar.isShieldOnCooldown;
            GUIManager.instance.shieldReloadingState.isVisible = Main.ROOT.avatar.isShieldUnlocked && Main.ROOT.avatar.isShieldReloading;

            this._hasDNA = false;

            this.disableGhostMode();

            if (this._currentSecondaryWeapon is EMPWeapon)
            {
                GUIManager.instance.empCooldownRoundGauge.isVisible = true;
                GUIManager.instance.bubble_secondaryWeapon.gotoAndStop("@unlocked");
            }
            else
            {
                GUIManager.instance.bubble_secondaryWeapon.gotoAndStop("@locked");
            }
        }

        /// <summary>
        /// Drops the cube with a pop sound and 50 sparks; updateDNA calls it when energy runs out.
        /// </summary>
        public void loseDNA()
        {
            this.deleteDNA();
            Main.ROOT.soundManager.playZumaPop();

            for (int i = 0; i < 50; i++)
            {
                FX fx = Main.ROOT.levelManager.fxPool.create();
                fx.init("FX_BlueSpark", x, y, UnityEngine.Random.value * 2 - 1, UnityEngine.Random.value * 2 - 1, UnityEngine.Random.value * 3 + 1, 1f);
                fx.z = Main.fxAdditiveDepth;
            }
        }

        /// <summary>
        /// Replacing AVATAR with GHOST in collideTypes makes resolveDamages count only GHOST
        /// damage, while toxin hits still poison the body. The shield is forced visible with a cyan
        /// tint, and acceleration drops to the ghost value.
        /// </summary>
        public void enableGhostMode()
        {
            this.visibility = ViewType.GHOST;
            this.collideTypes = CollideType.SHIELD | CollideType.GHOST | CollideType.HACKER;
            this._avatarShieldBase.isVisible = true;
            this._avatarShieldBase.color = new Color(0.5f, 1, 1);

            this.acceleration = this._ghostModeAcceleration;
        }

        public void disableGhostMode()
        {
            this.visibility = ViewType.NORMAL;
            this.collideTypes = CollideType.AVATAR | CollideType.SHIELD | CollideType.HACKER;
            // Leaving ghost mode hides the shield if it is empty or the shield is locked.
            if (this.currentShield <= 0 || !_isShieldUnlocked) this._avatarShieldBase.isVisible = false;
            this._avatarShieldBase.color = new Color(0.5f, 0.5f, 0.5f);
            this.acceleration = _avatarModeAcceleration;
        }

        /// <summary>
        /// Resets grain, hides the ship and shield, clears satellites through reset, then spawns
        /// one core debris plus 80 fragments with random speed, spread and type; the first fragment
        /// type is drawn at double scale.
        /// </summary>
        public override void explode()
        {
            Main.ROOT.camManager.noise.grainIntensityMax = 0.1f;
            this.isVisible = false;
            this._avatarShieldBase.isVisible = false;
            this.reset();
            FX fx;

            var numDebris = 80;

            fx = Main.ROOT.levelManager.debrisPool.create();
            fx.init("avatarExplode_core", this.x, this.y, 0, 0, 0, 1);
            fx.z = Main.debrisDepth;

            Main.ROOT.soundManager.playProbeExplosion();
            for (int i = 0; i < numDebris; i++)
            {
                fx = Main.ROOT.levelManager.debrisPool.create();
                var speed = Random.value * 10 + 1;
                var friction = 5 - Random.value * 10;
                var decel = 5 - Random.value * 10;
                var px = x + 10 - UnityEngine.Random.value * 20;
                var py = y + 10 - UnityEngine.Random.value * 20;
                if (Random.value < 0.5)
                {
                    fx.init("avatarExplode_frag1", px, py, friction, decel, speed, 1f);
                    fx.z = Main.debrisDepth;
                    fx.scaleX = 2;
                    fx.scaleY = 2;
                }
                else
                {
                    fx.init("avatarExplode_frag2", px, py, friction, decel, speed, 1f);
                    fx.z = Main.debrisDepth;
                }
            }
        }

        /// <summary>
        /// Destroys and removes every satellite, hides the shield and aiming beam, drops the laser
        /// ray reference and ends infinite energy.
        /// </summary>
        public void reset()
        {
            foreach (Satellite s in this._satellites)
            {
                s.destroy();
            }

            this._satellites.Clear();

            this._avatarShieldBase.isVisible = false;

            this.aimingBeam.isVisible = false;

            this.currentLaserRay = null;
            this._infiniteEnergyCount = 0;
        }

        /// <summary>
        /// Below the cap, adds a satellite and re-spaces all of them evenly, so three satellites
        /// sit at 0°, 120° and 240°, each re-initialised and flashed.
        /// </summary>
        public void addSatellite()
        {
            if (this._satellites.Count < _maxSat)
            {
                this._satellites.Add(new Satellite());
                var delta = 360f / this._satellites.Count;
                Satellite sat;
                for (int i = 0; i < this._satellites.Count; i++)
                {
                    sat = this._satellites[i];
                    sat.init(i * delta);
                    sat.flash();
                }
            }
        }

        public void upgradeCurrentWeapon()
        {
            // Raises the current primary weapon by one level, unless it is already at maxLevel.
            if (this._currentPrimaryWeapon.currentLevel < this._currentPrimaryWeapon.maxLevel)
            {
                this._currentPrimaryWeapon.setWeaponLevel(this._currentPrimaryWeapon.currentLevel + 1);
            }
        }

        #region DNA

        /// <summary>
        /// Adds up the damage after type multipliers and resistance fractions, then scales it by
        /// difficulty and applies it to the shield or to HP; returns true only when the total is
        /// above 0. In normal mode with no resistance and medium difficulty, 100 BURNING on the
        /// shield removes 400 shield, 100 EMP on the shield removes 500, and 100 EMP on the body
        /// removes 25 HP.
        /// </summary>
        public override bool resolveDamages(Damage[] damages, float p_impactX, float p_impactY, bool onShield = false)
        {
            int total = 0;

            if ((collideTypes & CollideType.GHOST) > 0)
            {
                foreach (Damage d in damages)
                {
                    if (d.type == DamageType.GHOST)
                    {
                        total += (int)(d.value * (1 - this.resis[d.type]));
                    }
                    else if (d.type == DamageType.TOXIN)
                    {
                        // Toxin hits on the shield never poison; only body hits do.
                        if (!onShield) poison(d.value);
                    }
                }
            }
            else
            {
                foreach (Damage d in damages)
                {
                    switch (d.type)
                    {
                        case DamageType.BURNING:
                            total += (int)(d.value * (onShield ? 4 : 2) * (1 - this.resis[DamageType.BURNING]));
                            break;
                        case DamageType.EMP:
                            // On the shield the EMP value is truncated before being multiplied by
                            // 5; on the body it is multiplied by 0.25 before truncation.
                            if (onShield)
                                total += (int)(d.value * (1 - this.resis[DamageType.EMP])) * 5;
                            else
                                total += (int)(d.value * (1 - this.resis[DamageType.EMP]) * 0.25f);
                            break;
                        case DamageType.TOXIN:
                            if (!onShield) poison(d.value);
                            break;
                        default:
                            total += (int)(d.value * (1 - this.resis[d.type]));
                            break;
                    }
                }
            }

            if (onShield)
            {
                // Shield loss is doubled on HARD, 1:1 on MEDIUM and 75% otherwise; body loss is
                // 1.5 times on HARD, with the same MEDIUM and default rules.
                if (Main.ROOT.currentAvatarConfSet.shootDifficulty == DifficultySetting.HARD)
                    currentShield -= 2 * total;
                else if (Main.ROOT.currentAvatarConfSet.shootDifficulty == DifficultySetting.MEDIUM)
                    currentShield -= total;
                else
                    currentShield -= (int)(total * 0.75f);

                if (total > 0)
                {
                    setShieldImpact(p_impactX, p_impactY);
                    Main.ROOT.soundManager.playShieldImpact();
                    return true;
                }
            }
            else
            {
                if (Main.ROOT.currentAvatarConfSet.shootDifficulty == DifficultySetting.HARD)
                    HP -= (int)(1.5f * total);
                else if (Main.ROOT.currentAvatarConfSet.shootDifficulty == DifficultySetting.MEDIUM)
                    HP -= total;
                else
                    HP -= (int)(total * 0.75f);

                if (total > 0)
                {
                    emitDamagesFX();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Ignored during level end, for non-positive values or while curing. The first poisoning
        /// resets the tick counter and shows the hint. The tick damage keeps the stronger poison:
        /// with 20 per tick already active, a new 40 at 0.3 resistance makes it 28.
        /// </summary>
        private void poison(float p_dmgValue)
        {
            if (Main.ROOT.levelManager.isEnding) return;
            if (p_dmgValue <= 0) return;
            if (_isCuring) return;
            if (!this._isPoisoned)
            {
                _poisonFrameCount = 0;
                Main.ROOT.hintManager.testHint(HintNameEnum.TOXINS);
            }
            this._isPoisoned = true;
            _poisonDamagePerTick = Mathf.Max(_poisonDamagePerTick, p_dmgValue * (1 - this.resis[DamageType.TOXIN]));
        }

        /// <summary>
        /// Ends poison and starts the 60-frame curing period, which blocks new poison, then plays
        /// the cure sound and FX.
        /// </summary>
        private void cure()
        {
            this._isPoisoned = false;
            this._isCuring = true;
            this._cureCount = 0;
            this._poisonDamagePerTick = 0;
            Main.ROOT.soundManager.playToxinCure();
            var fx = Main.ROOT.levelManager.fxOneFramePool.create();
            fx.init("flares_orangeFlash", x, y, 1, 1, 10, 0, 0, 0, 0, 1.5f, 1.5f, 1, 0, 0, 1, 0);

            FX_Sticky fxs = Main.ROOT.levelManager.fxStickyPool.create();
            fxs.init("FX_LightningTrail", this, 0, 0);
            fxs.color = new Color(1, 0, 0.3f);
            fxs.setScale(2);
            fxs.z = Main.fxAdditiveDepth;
            this.emitCureFX();
        }

        #endregion DNA

        #region EMIT SPECIFICS FXS

        /// <summary>
        /// Emits at most once per 10 frames. The damage sound and full grain trigger only when
        /// grain is below 1; update's decay brings grain back under 1 on the next frame.
        /// </summary>
        public void emitDamagesFX()
        {
            if (_damageFX_counter > 0) return;
            _damageFX_counter = 10;

            FX fx;
            for (int i = 0; i < 10; i++)
            {
                fx = Main.ROOT.levelManager.fxPool.create();
                fx.init("FX_BlueSpark", x, y, 1 - Random.value * 2, 1 - Random.value * 2, Random.value * 6 + 2, 1f);
                fx.currentFrame = (int)(Random.value * 0.9999f * 10) + 1;
                fx.z = Main.fxAdditiveDepth;
            }

            if (Main.ROOT.camManager.noise.grainIntensityMax < 1)
            {
                Main.ROOT.soundManager.playDamage();
                Main.ROOT.camManager.noise.grainIntensityMax = 1;
            }
        }

        private void emitPoisonFX()
        {
            // One poison bubble per frame at a random spot within 30 units of the ship on each
            // axis.
            FX_OneFrame fx = Main.ROOT.levelManager.fxOneFramePool.create();
            var s = Random.value*0.75f + 0.25f;
            fx.init("FX_Poison", x + 30 - Random.value * 60, y + 30 - Random.value * 60, 5, 3, _poisonTickInterval, 1 - Random.value * 2, 1 - Random.value * 2, Random.value * 2, 0,
                s, s, s, 0, 0, 1, 0);
            fx.z = Main.fxAdditiveDepth;
        }

        private void emitBubbleTrail()
        {
            // One trail bubble within 20 units on each axis, drawn smaller and fainter than the
            // poison FX.
            FX_OneFrame fx = Main.ROOT.levelManager.fxOneFramePool.create();
            var s = Random.value * 0.75f + 0.25f;
            fx.init("MCE_WhiteBubble", x + 20 - Random.value * 40, y + 20 - Random.value * 40, 5, 3, _poisonTickInterval, 1 - Random.value * 2, 1 - Random.value * 2, Random.value * 1.5f, 0,
                s, s, s, 0, 0, 0.3f, 0);
            fx.z = Main.fxAdditiveDepth;
        }

        private void emitCureFX()
        {
            // A cure particle is spawned on about half of the calls.
            if(UnityEngine.Random.value < 0.5)
            {
                FX_OneFrame fx = Main.ROOT.levelManager.fxOneFramePool.create();
                var s = Random.value * 0.75f + 0.25f;
                fx.init("FX_Cure", x + 30 - Random.value * 60, y + 30 - Random.value * 60, 5, 3, _poisonTickInterval, 0, -1, Random.value * 2 + 2, 0,
                    s, s, s, 0, 0, 1, 0);
                fx.z = Main.fxAdditiveDepth;
            }
        }
        #endregion EMIT SPECIFICS FXS
        #endregion INTERFACE
    }
}
