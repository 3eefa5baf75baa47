/*
 * Defines bosses made of parts. Boss tracks ship parts, prefab parts, modules and obstacles, adds
 * parts at offsets from its own position, and on explode or destroy sets every module's and
 * obstacle's HP to zero. MidBossPlasma builds its movement from the chosen move type, adds
 * decorative eye and halo clips whose halos bob each update, and in init adds two shells, a muscle
 * and a heart module. BossMuscle is a non-colliding part whose explode does nothing. RoundCollider
 * stores a circle offset converted through a transform.
 */
using System.Collections.Generic;

using Transcripted.bullets;
using Transcripted.config;
using Transcripted.fxs;
using Transcripted.pickUps;
using Transcripted.scripting;
using Transcripted.ships;

using UnityEngine;

using ZentaLix.DataS;
using ZentaLix.Display;

namespace Transcripted.ships {
    // Modules presupposed to be bosses.
    public class Boss : OpponentShip, IMultiplePartsEntity {

        public enum MOVE_TYPE {
            NONE = 0,
            CIRCLE = 1,
            RANDOM = 2,
        }

        public enum SHOOT_TYPE {
            NONE = 0,
            TRACK = 1,
            AIM_CENTER = 2,
            ORBIT_CENTER = 3,
            ROTATE = 4,
            SPIRAL = 5,
            ZIGZAG = 6,
        }

        // Bloc containing the different parts of our boss + VFXs
        List<BaseShip> _shipParts;
        public List<BaseShip> shipParts { get { return _shipParts; } }

        List<PrefabEntity> _prefabParts;
        public List<PrefabEntity> prefabParts { get { return _prefabParts; } }

        // Modules that can be destroyed, or are HATEd first, shooting, other modules etc...
        public List<OpponentShip> modules;

        // Those will be destroyed when the boss dies.
        public List<OpponentShip> obstacles;

        // Indicate move behaviour:
        //      None - Stays at the same place.
        //      Circle - Circle move
        //      Random - Random Move
        public MOVE_TYPE moveType;

        // Shooting behaviour
        //      None - No shooting...
        public SHOOT_TYPE shootType;

        /// <summary>
        /// Bosses collide as BOSS and have their SNARE resistance entry set to 1.
        /// </summary>
        public Boss(MOVE_TYPE p_moveType = MOVE_TYPE.NONE, SHOOT_TYPE p_shootType = SHOOT_TYPE.NONE)
            : base(null) 
        {

            moveType = p_moveType;
            shootType = p_shootType;

            _shipParts = new List<BaseShip>();
            _prefabParts = new List<PrefabEntity>();

            modules = new List<OpponentShip>();
            obstacles = new List<OpponentShip>();

            collideTypes = CollideType.BOSS;

            acceleration = 0.1f;
            decelerationFactor = 0.95f;

            resis[DamageType.SNARE] = 1;
        }

        /// <summary>
        /// Prefab parts come from the level manager and are linked to this boss before being stored
        /// in prefabParts.
        /// </summary>
        protected T addPrefabModule<T>() where T : PrefabEntity, IBossPart, new() {

            T module = Main.ROOT.levelManager.addPrefab<T>();
            module.setBoss(this);

            _prefabParts.Add(module);
            return module;
        }

        /// <summary>
        /// Ship parts are linked to this boss, placed at its position plus the offset and kept in
        /// modules (the level manager's opponent group for this boss) and shipParts; obstacle
        /// parts are also kept in obstacles.
        /// </summary>
        protected T addModule<T>(float p_x, float p_y) where T : BossModule, new() {

            T module = new T();
            module.setBoss(this);
            module.setPosition(x + p_x, y + p_y);

            modules.Add(module);
            _shipParts.Add(module);
            if (module is BossObstacle)
                obstacles.Add(module);
            return module;
        }

        /// <summary>
        /// Obstacles added through addModule are also in modules, so they get HP set to zero in
        /// both loops.
        /// </summary>
        public override void explode() {
            foreach (OpponentShip module in modules)
                module.HP = 0;

            foreach (OpponentShip obstacle in obstacles)
                obstacle.HP = 0;
        }

        /// <summary>
        /// Runs the base destroy first, then zeroes the HP of all parts the same way explode does.
        /// </summary>
        public override void destroy() {
            base.destroy();

            foreach(OpponentShip module in modules)
                module.HP = 0;

            foreach (OpponentShip obstacle in obstacles)
                obstacle.HP = 0;
        }

    }

    // First mid-boss, for the starting planet Balv. Partially destroyable.
    class MidBossPlasma : Boss {
        
        MovieClip _eyeTL;
        MovieClip _eyeBL;
        MovieClip _eyeTR;
        MovieClip _eyeBR;
        MovieClip _halo1;
        MovieClip _halo2;
        MovieClip _halo3;

        float _t;

        MidBoss_Shell_Left leftShell;
        MidBoss_Shell_Right rightShell;

        /// <summary>
        /// Any HP change resets both shells' tint to opaque white once the shells exist; the check
        /// on leftShell covers both because init assigns them together.
        /// </summary>
        public override float HP {
            set {
                base.HP = value;
                if (leftShell != null) {
                    leftShell.clip.color = new Color(1, 1, 1, 1);
                    rightShell.clip.color = new Color(1, 1, 1, 1);
                }
            }
        }

        public MidBossPlasma(MOVE_TYPE p_moveType = MOVE_TYPE.CIRCLE, SHOOT_TYPE p_shootType = SHOOT_TYPE.NONE) : base(p_moveType, p_shootType) {
            // Moves
            List<Action<OpponentShip>> actions = new List<Action<OpponentShip>>();
            // RANDOM moves toward the level center within the inner level size, CIRCLE circles the
            // center with a 700 radius, and anything else waits 30 frames.
            if (moveType == MOVE_TYPE.RANDOM)
                actions.Add(new MoveTo<OpponentShip>(Main.ROOT.levelManager.levelSize.x * 0.5f, Main.ROOT.levelManager.levelSize.y * 0.5f, Main.ROOT.levelManager.innerLevelSize, 1));

            else if (moveType == MOVE_TYPE.CIRCLE)
                actions.Add(new MoveCircle(new Vector2(Main.ROOT.levelManager.levelSize.x * 0.5f, Main.ROOT.levelManager.levelSize.y * 0.5f), 700, 700, 1));
            else
                actions.Add(new Wait(30));

            // With NEVER, the collection does not report done, so the movement keeps running for
            // the boss's life.
            _actionsCollection = new ActionsCollection<OpponentShip>(actions, ActionCollectionDoneType.NEVER);

            acceleration = 0.2f;
            decelerationFactor = 0.95f;

            mainMaterial = AssetManager.instance.midBossShellMaterial;
            rimMaterial = AssetManager.instance.midBossShellMaterial;
            initOpponent("midBossPlasma", _actionsCollection, "midboss_eye", 1000);

            // A single hit circle of radius 55, offset 5 to the left of the clip's origin.
            roundColliders = new RoundCollider[1];
            roundColliders[0] = new RoundCollider(55, new Vector2(-5, 0), clip.go.transform);


            // Eyes
            _eyeTL = new MovieClip();
            // The eyes are placed in mirrored left and right pairs with differing rotations.
            _eyeTL.init("midboss_eye");
            _eyeTL.x = -67;
            _eyeTL.y = -22;
            _eyeTL.scaleX = _eyeTL.scaleY = 0.8f;
            _eyeTL.rotation = 45;
            clip.addChild(_eyeTL);
            _eyeTL.z = 0;

            _eyeBL = new MovieClip();
            _eyeBL.init("midboss_eye");
            _eyeBL.x = -53;
            _eyeBL.y = 42;
            _eyeBL.scaleX = _eyeBL.scaleY = 0.6f;
            _eyeBL.rotation = 105;
            clip.addChild(_eyeBL);
            _eyeBL.z = 0;

            _eyeTR = new MovieClip();
            _eyeTR.init("midboss_eye");
            _eyeTR.x = 67;
            _eyeTR.y = -22;
            _eyeTR.scaleX = _eyeTR.scaleY = 0.8f;
            _eyeTR.rotation = -90;
            clip.addChild(_eyeTR);
            _eyeTR.z = 0;

            _eyeBR = new MovieClip();
            _eyeBR.init("midboss_eye");
            _eyeBR.x = 53;
            _eyeBR.y = 42;
            _eyeBR.scaleX = _eyeBR.scaleY = 0.6f;
            _eyeBR.rotation = -135;
            clip.addChild(_eyeBR);
            _eyeBR.z = 0;

            // Halos
            _halo1 = new MovieClip();
            // Three glow clips at 0.7 alpha, set at z −0.01 relative to the boss clip.
            _halo1.init("midboss_orange_glow");
            _halo1.alpha = 0.7f;
            _halo1.x = 0;
            _halo1.y = 14;
            clip.addChild(_halo1);
            _halo1.z = -0.01f;

            _halo2 = new MovieClip();
            _halo2.init("midboss_orange_glow");
            _halo2.alpha = 0.7f;
            _halo2.x = -14;
            _halo2.y = -9;
            clip.addChild(_halo2);
            _halo2.z = -0.01f;

            _halo3 = new MovieClip();
            _halo3.init("midboss_orange_glow");
            _halo3.alpha = 0.7f;
            _halo3.x = 14;
            _halo3.y = -9;
            clip.addChild(_halo3);
            _halo3.z = -0.01f;
        }

        public override void update() {
            base.update();

            // _t grows 0.0924 per update, so the halo motion repeats about every 68 updates (2π /
            // 0.0924).
            _t += 0.09239978f;

            // The side halos move apart and together in mirror while the centre halo moves
            // vertically, all on the same cosine.
            _halo2.x = -14f - 4f * Mathf.Cos(_t);
            _halo3.x = 14f + 4f * Mathf.Cos(_t);
            _halo1.y = 14f + 4f * Mathf.Cos(_t);

            _halo2.y = -9f - 3f * Mathf.Cos(_t);
            _halo3.y = -9f - 3f * Mathf.Cos(_t);
        }
        
        public override void init() {
            base.init();

            // Parts are placed at offsets from the boss's current position, so the boss must be
            // positioned before init runs.
            OpponentShip module = addModule<MidBoss_Shell_Left>(-102, 9);
            module.z = Main.bossDepth - 0.1f;
            this.leftShell = module as MidBoss_Shell_Left;
            leftShell.baseColor = new Color(147 / 255.0f, 146 / 255.0f, 101 / 255.0f, 1);

            module = addModule<MidBoss_Shell_Right>(98, 8);
            module.z = Main.bossDepth - 0.1f;
            this.rightShell = module as MidBoss_Shell_Right;
            rightShell.baseColor = new Color(147 / 255.0f, 146 / 255.0f, 101 / 255.0f, 1);

            module = addModule<BossMuscle>(0 - 11, 3);
            module.rotation = 90;
            module.z = Main.bossDepth + 0.6f;
            module.baseColor = new Color(120 / 255.0f, 138 / 255.0f, 76 / 255.0f, 1);
            // Runs after addModule has called setBoss, so it overrides the true value BossMuscle
            // sets there.
            module.armageddonSurvivor = false;

            // The heart module is added last, at the boss's centre.
            module = addModule<MidBossPlasmaHeartModule>(0, 0);
            module.z = Main.bossDepth - 0.15f;
        }

        /// <summary>
        /// After the parts are zeroed, leaves a dead-shell ash effect and an XP3 pick-up at the
        /// boss's position.
        /// </summary>
        public override void explode() {
            base.explode();

            // Last dead "shell"
            FX_EntityToAshes fx = Main.ROOT.levelManager.fxEntityToAshesPool.create();
            fx.init("midboss_dead_shell", x, y, 100, 10);
            fx.z = Main.bossDepth;

            // A xp3
            PickUp pu = Main.ROOT.levelManager.pickUpPool.create();
            pu.init(PickUpType.XP3, x, y, 0, 0, true);
        }

        public override void explodeSFX() {
            Main.ROOT.soundManager.playBoss1Dead();
        }

        /// <summary>
        /// Frees the eye and halo child clips after the base destroy has zeroed the parts.
        /// </summary>
        public override void destroy() {
            base.destroy();

            _eyeBL.trueDestroy();
            _eyeBR.trueDestroy();
            _eyeTL.trueDestroy();
            _eyeTR.trueDestroy();

            _halo1.trueDestroy();
            _halo2.trueDestroy();
            _halo3.trueDestroy();
        }
    }

    /// <summary>
    /// A boss part that collides with nothing and repeats a 300-frame wait forever; all its setup
    /// happens in setBoss, not in the constructor.
    /// </summary>
    public class BossMuscle : BossModule {
        
        public BossMuscle() {
        }
        
        public override void setBoss(Boss p_boss) {
            base.setBoss(p_boss);

            List<Action<OpponentShip>> actions = new List<Action<OpponentShip>>();
            actions.Add(new Wait(300));

            ActionsCollection<OpponentShip> actionsCollection = new ActionsCollection<OpponentShip>(actions, ActionCollectionDoneType.NEVER);

            baseCollideWith = CollideType.NONE;
            collideWith = baseCollideWith;

            mainMaterial = AssetManager.instance.muscleMaterial;
            rimMaterial = AssetManager.instance.rimMuscleMaterial;
            
            alwaysCollidable = false;
            armageddonSurvivor = true;

            initOpponent("bossMuscle", actionsCollection, "bossMuscle", 1);
        }

        /// <summary>
        /// Overridden empty, so the muscle adds no explosion effects of its own.
        /// </summary>
        public override void explode() {}

    }

    // Params: radius - radius of the circle, decal - offset of the circle, transform - transform to compute global coordinates
    public class RoundCollider {

        public Transform transform;
        public Vector2 baseDecal;
        public float baseRadius;

        public Vector2 decal;
        public float radius;

        /// <summary>
        /// Stores the offset with y flipped, converts it through the transform (including its
        /// rotation and scale) and subtracts the transform's position; e.g. offset (−5, 0) with no
        /// rotation and scale 1 gives a decal of (−5, 0).
        /// </summary>
        public RoundCollider(float p_radius, Vector2 p_decal, Transform p_transform)
        {
            transform = p_transform;

            baseDecal = new Vector2(p_decal.x, -p_decal.y);
            radius = baseRadius = p_radius;

            Vector3 position = transform.TransformPoint(baseDecal);
            position.x -= transform.position.x;
            position.y -= transform.position.y;

            // decal reflects the transform at construction; radius starts equal to baseRadius.
            decal = new Vector2(position.x, -position.y);
        }
    }
}
