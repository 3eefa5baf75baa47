/*
 * A prefab entity drawn as a nerve center whose look is driven by an activation level from 0 to 4:
 * each level sets the mesh's vertex colour, the opacity of a separate flare clip and how strongly
 * the entity pulses in scale, and raising it fires a light-wave effect with screen shake. Every
 * frame update feeds the level's light map and the camera's view rectangle, in level-relative
 * terms, to the shared axone material, then applies the pulse. The flare clip is not a child of
 * the prefab, so the x and y setters move it by hand and destroy removes it separately. The
 * setShootPattern methods swap in firing sequences chosen by the player's shoot difficulty.
 */
using System.Collections.Generic;
using UnityEngine;
using ZentaLix.Display;
using ZentaLix.DataS;
using Transcripted.puzzle;
using Transcripted.fxs;
using Transcripted.bullets;
using Transcripted.scripting;
using Transcripted.config;
using Transcripted.levels;



namespace Transcripted.ships
{
    public class NerveCenter:PrefabEntity
    {
            
        private Material axoneMat;
        private MovieClip flareClip;

        /// <summary>
        /// Starts at -1 so the constructor's setActivationLevel(0) passes the change check and
        /// applies level 0.
        /// </summary>
        private int _currentActivationLevel;

        /// <summary>
        /// Last light map handed to axoneMat, kept to skip re-binding an unchanged texture.
        /// </summary>
        private Texture _lightMap;

        /// <summary>
        /// One colour per vertex of the "Plane01" mesh; Unity requires mesh.colors to match the
        /// vertex count, so that mesh is taken to have four vertices.
        /// </summary>
        private Color[] _vcolor;
        private Mesh mesh;

        /// <summary>
        /// Frame counter driving the pulse sine in update.
        /// </summary>
        private int _count;
        /// <summary>
        /// Pulse amplitude set by the activation level; 0 means no pulse.
        /// </summary>
        private float _scaleAmp;
        
     
        public override float x
        {
            get
            {
                return _x;
            }
            set
            {
                // Game y runs opposite to Unity's, so it is negated when written to the transform.
                main.transform.localPosition = new Vector3(value, -_y, _z);
                _x = value;

                // Reads back through the getter, which now returns the new value; the flare needs
                // flareClip to exist, so x must not be set before the constructor creates it.
                flareClip.x = x;
            }
        }

        public override float y
        {
            get
            {
                return _y;
            }
            set
            {
                main.transform.localPosition = new Vector3(_x, -value, _z);
                _y = value;

                flareClip.y = y;
            }
        }

        public override float z
        {
            get
            {
                return _z;
            }
            set
            {
                // Unlike x and y, z is not passed on to the flare clip.
                main.transform.localPosition = new Vector3(_x, -_y, value);
                _z = value;
            }
        }


        public NerveCenter() : base("Prefabs/NerveCenter")
        {
            axoneMat = Resources.Load("Materials/Axone_Mat") as Material;
            // Setting z here is fine before flareClip exists because the z setter never touches
            // it.
            z = Main.dnaDepth + 1;




            flareClip = new MovieClip();
            flareClip.init("flares_lightBlue");
            // The flare is placed 0.01 in front of the prefab in depth value and starts invisible
            // until level 4.
            flareClip.z = z - 0.01f;
            flareClip.go.active = true;
            flareClip.scaleX = 3;
            flareClip.scaleY = 3;
            flareClip.alpha = 0;
            flareClip.color = Color.white;


            HP = 1;

            List<Action<PrefabEntity>> _a = new List<Action<PrefabEntity>>();
            _a.Add(new Wait_Prefab(3000));
            // The single long wait in a collection that never completes keeps the entity idle
            // until a setShootPattern call replaces its actions.
            _actionsCollection = new ActionsCollection<PrefabEntity>(_a, ActionCollectionDoneType.NEVER);
            _actionsCollection.init();


 
            _vcolor = new Color[4];
            mesh = main.transform.Find("Plane01").gameObject.GetComponent<MeshFilter>().mesh;


            _currentActivationLevel = -1;
            setActivationLevel(0);

            _count = 0;
            _scaleAmp = 0;
        }



        public override void update()
        {

            base.update();

            LevelManager _level = Main.ROOT.levelManager;
 
            // Re-binds only when the level's light map is a different texture, so the material is
            // not updated every frame.
            if (_lightMap == null || _lightMap != _level.lightMap) {
                _lightMap = _level.lightMap;
                axoneMat.SetTexture("_LightMap", _lightMap);
            }

            Rect _viewBounds = Main.ROOT.camManager.viewBounds;

            // The view rectangle is normalised by level size with y flipped. Example: level
            // 1000x2000 and view x=100, y=300, w=400, h=500 give (0.1, (2000-500+300)/2000 = 0.9,
            // 0.4, 0.25).
            Vector4 _v4 = new Vector4(_viewBounds.x / _level.levelSize.x, (_level.levelSize.y - _viewBounds.height + _viewBounds.y) / _level.levelSize.y, _viewBounds.width / _level.levelSize.x, _viewBounds.height / _level.levelSize.y);
            axoneMat.SetVector("_screenLevelSpace", _v4);
     

            // sin(_count / 2.5) repeats every about 15.7 frames; clamping at 1 leaves only the
            // growing half, so with amplitude 0.05 the scale moves between 1 and 1.05.
            float _size =  1 + _scaleAmp * (float)System.Math.Sin(_count / 2.5f);
            if (_size < 1) { _size = 1; }
            main.transform.localScale = new Vector3(_size, _size, _size);
            _count++;
        }


        public override void destroy()
        {
            base.destroy();
            // The flare is destroyed explicitly because the base destroy does not own it.
            flareClip.destroy();
            axoneMat = null;
            _lightMap = null;
        }


        private void setVColor(Color p_color)
        {
            for (int i = 0; i < 4; i++) { 
                _vcolor[i] = p_color;
            }
            // The array must be assigned back to mesh.colors; changing _vcolor alone does not
            // reach the mesh.
            mesh.colors = _vcolor;
        }


        public void setActivationLevel(int p_level)
        {
            // Calling with the current level does nothing, so waves and shakes fire only on a
            // change.
            if (p_level != _currentActivationLevel) {
                switch (p_level)
                {
                    // Level 0 restores the neutral look without a light wave.
                    case 0:
                        setVColor(new Color(0.5f, 0.5f, 0.5f, 1));
                        flareClip.alpha = 0;
                        _scaleAmp = 0;
                        break;
                    case 1:
                        setVColor(new Color(0.6f, 0.6f, 0.6f, 1));
                        flareClip.alpha = 0;
                        _scaleAmp = 0.01f;
                        launchLightWave(1);
                        break;
                    case 2:
                        setVColor(new Color(0.7f, 0.8f, 0.8f, 1));
                        flareClip.alpha = 0;
                        _scaleAmp = 0.02f;
                        launchLightWave(2);
                        break;
                    case 3:
                        setVColor(new Color(0.9f, 0.9f, 0.9f, 1));
                        flareClip.alpha = 0;
                        _scaleAmp = 0.035f;
                        launchLightWave(3);
                        break;
                    // Only level 4 shows the flare, at half opacity.
                    case 4:
                        setVColor(new Color(1, 1, 1, 1));
                        flareClip.alpha = 0.5f;
                        _scaleAmp = 0.05f;
                        launchLightWave(4);
                        break;
                }
                // A level outside 0..4 changes nothing visible but is still recorded as current.
                _currentActivationLevel = p_level;
            }
        }


        public void launchLightWave(int p_level)
        {
            // Levels 1 to 3 get the smaller wave and a 30 long shake; all waves start 20 right of
            // and 38 below the entity's x, y.
            if (p_level == 1 || p_level == 2 || p_level == 3) {
                FX_OneFrame _fx = Main.ROOT.levelManager.fxOneFramePool.create();
                _fx.init("MCE_lightWave", x + 20, y + 38, 1, 1, 20, 0, 0, 0, 0, 1, 1, 4, 0, 0, 0.5f, 0);
                _fx.z = Main.fxAdditiveDepth;
                _fx.color = new Color(0.5f, 0.5f, 1);
                Main.ROOT.startScreenShake(5, 1, 1, 30);
            }

            if (p_level == 4)
            {
                FX_OneFrame _fx = Main.ROOT.levelManager.fxOneFramePool.create();
                _fx.init("MCE_lightWave", x + 20, y + 38, 1, 1, 30, 0, 0, 0, 0, 1, 1, 8, 0, 0, 1, 0);
                _fx.z = Main.fxAdditiveDepth;
                _fx.color = new Color(0.5f, 0.5f, 1);
                Main.ROOT.startScreenShake(6, 1, 1, 50);
            }

            // setActivationLevel never asks for the level 0 wave, so only direct calls produce
            // this largest wave and its strength 7 shake.
            if (p_level == 0)
            {
                FX_OneFrame _fx = Main.ROOT.levelManager.fxOneFramePool.create();
                _fx.init("MCE_lightWave", x + 20, y + 38, 1, 1, 30, 0, 0, 0, 0, 2, 2, 12, 0, 0, 1, 0);
                _fx.z = Main.fxAdditiveDepth;
                _fx.color = new Color(0.5f, 0.5f, 1);
                Main.ROOT.startScreenShake(7, 1, 1, 50);
            }
        }



        public void setShootPattern_1()
        {
            // Each difficulty replaces the whole action list; a difficulty not listed leaves the
            // current actions running.
            switch (Main.ROOT.currentAvatarConfSet.shootDifficulty)
            {
                case DifficultySetting.EASY:
                    List<Action<PrefabEntity>> _a = new List<Action<PrefabEntity>>();
                    // Across difficulties only the third to fifth arguments change (60/60/15,
                    // 70/50/12, 80/40/10), and the same triples appear in the other patterns.
                    _a.Add(new Shoot_Prefab_Spiral(WeaponConfig.PLASMA4, 350, 60, 60, 15, 6, 0, 0.008f));
                    setActions(_a);
                    break;
                case DifficultySetting.MEDIUM:
                    List<Action<PrefabEntity>> _b = new List<Action<PrefabEntity>>();
                    _b.Add(new Shoot_Prefab_Spiral(WeaponConfig.PLASMA4, 350, 70, 50, 12, 6, 0, 0.008f));
                    setActions(_b);
                    break;
                case DifficultySetting.HARD:
                    List<Action<PrefabEntity>> _c = new List<Action<PrefabEntity>>();
                    _c.Add(new Shoot_Prefab_Spiral(WeaponConfig.PLASMA4, 350, 80, 40, 10, 6, 0, 0.008f));
                    setActions(_c);
                    break;
            }
        }
        public void setShootPattern_2()
        {
            switch (Main.ROOT.currentAvatarConfSet.shootDifficulty)
            {
                case DifficultySetting.EASY:
                    List<Action<PrefabEntity>> _a = new List<Action<PrefabEntity>>();
                    // Pattern 2 puts a zigzag volley, framed by 60 frame waits, before the same
                    // spiral as pattern 1.
                    _a.Add(new Wait_Prefab(60));
                    _a.Add(new Shoot_Prefab_ZigZag(WeaponConfig.PLASMA4, 400, 100, 9, 3));
                    _a.Add(new Wait_Prefab(60));
                    _a.Add(new Shoot_Prefab_Spiral(WeaponConfig.PLASMA4, 350, 60, 60, 15, 6, 0, 0.008f));
                    setActions(_a);
                    break;
                case DifficultySetting.MEDIUM:
                    List<Action<PrefabEntity>> _b = new List<Action<PrefabEntity>>();
                    _b.Add(new Wait_Prefab(60));
                    _b.Add(new Shoot_Prefab_ZigZag(WeaponConfig.PLASMA4, 400, 80, 9, 3));
                    _b.Add(new Wait_Prefab(60));
                    _b.Add(new Shoot_Prefab_Spiral(WeaponConfig.PLASMA4, 350, 70, 50, 12, 6, 0, 0.008f));
                    setActions(_b);
                    break;
                case DifficultySetting.HARD:
                    List<Action<PrefabEntity>> _c = new List<Action<PrefabEntity>>();
                    _c.Add(new Wait_Prefab(60));
                    _c.Add(new Shoot_Prefab_ZigZag(WeaponConfig.PLASMA4, 400, 60, 9, 4));
                    _c.Add(new Wait_Prefab(60));
                    _c.Add(new Shoot_Prefab_Spiral(WeaponConfig.PLASMA4, 350, 80, 40, 10, 6, 0, 0.008f));
                    setActions(_c);
                    break;
            }
        }
        public void setShootPattern_3()
        {
            switch (Main.ROOT.currentAvatarConfSet.shootDifficulty)
            {
                case DifficultySetting.EASY:
                    List<Action<PrefabEntity>> _a = new List<Action<PrefabEntity>>();
                    _a.Add(new Wait_Prefab(60));
                    // Pattern 3 adds a dual sine spiral in front; its third argument drops from 40
                    // to 30 to 20 as difficulty rises.
                    _a.Add(new Shoot_Prefab_DualSpiralSin(WeaponConfig.PLASMA4, 400, 40, 6, 0, Mathf.PI / 4, 0.015f));
                    _a.Add(new Wait_Prefab(60));
                    _a.Add(new Shoot_Prefab_ZigZag(WeaponConfig.PLASMA4, 400, 100, 9, 3));
                    _a.Add(new Wait_Prefab(60));
                    _a.Add(new Shoot_Prefab_Spiral(WeaponConfig.PLASMA4, 350, 60, 60, 15, 6, 0, 0.008f));
                    setActions(_a);
                    break;
                case DifficultySetting.MEDIUM:
                    List<Action<PrefabEntity>> _b = new List<Action<PrefabEntity>>();
                    _b.Add(new Wait_Prefab(60));
                    _b.Add(new Shoot_Prefab_DualSpiralSin(WeaponConfig.PLASMA4, 400, 30, 6, 0, Mathf.PI / 4, 0.015f));
                    _b.Add(new Wait_Prefab(60));
                    _b.Add(new Shoot_Prefab_ZigZag(WeaponConfig.PLASMA4, 400, 80, 9, 3));
                    _b.Add(new Wait_Prefab(60));
                    _b.Add(new Shoot_Prefab_Spiral(WeaponConfig.PLASMA4, 350, 70, 50, 12, 6, 0, 0.008f));
                    setActions(_b);
                    break;
                case DifficultySetting.HARD:
                    List<Action<PrefabEntity>> _c = new List<Action<PrefabEntity>>();
                    _c.Add(new Wait_Prefab(60));
                    _c.Add(new Shoot_Prefab_DualSpiralSin(WeaponConfig.PLASMA4, 400, 20, 6, 0, Mathf.PI / 4, 0.015f));
                    _c.Add(new Wait_Prefab(60));
                    _c.Add(new Shoot_Prefab_ZigZag(WeaponConfig.PLASMA4, 400, 60, 9, 4));
                    _c.Add(new Wait_Prefab(60));
                    _c.Add(new Shoot_Prefab_Spiral(WeaponConfig.PLASMA4, 350, 80, 40, 10, 6, 0, 0.008f));
                    setActions(_c);
                    break;
            }
        }
    }
}
