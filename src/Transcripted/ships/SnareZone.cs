/*
 * A snare entity built from one of four random prefabs. It grows in, stays for a while, then fades
 * out. update runs a three-phase state machine on one counter: the scale is lerped up, then held,
 * then alpha is lowered through the mesh's vertex colours. After the fade, isOver is set; update
 * does not destroy the entity itself. destroy drops the mesh, colour array and transform
 * references before the base cleanup.
 */
using UnityEngine;

using Transcripted.levels;

namespace Transcripted.ships
{
    public class SnareZone : PrefabEntity
    {
        public float radius;

        private int _count;
        private int _lifeDuration;
        private int _growDuration;
        private int _fadeDuration;

        public bool isOver;
        private bool isGrowing;
        private bool isFading;

        private Color[] vcolor;
        private Mesh mesh;
        private Transform transform;

        public SnareZone() : base(null)
        {
            // mesh creation 
            float rand = Random.value;
            // Each prefab has an equal 25% chance.
            if (rand > 0.75f)
            {
                main = (GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/Snare1"));
            }
            else if (rand > 0.50f)
            {
                main = (GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/Snare2"));
            }
            else if (rand > 0.25f)
            {
                main = (GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/Snare3"));
            }
            else
            {
                main = (GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/Snare4"));
            }

            // Called once main holds the new instance.
            updateColliders();

            z = Main.debrisDepth;
            radius = 85.0f;
            _growDuration = 8;
            _lifeDuration = 600;
            _fadeDuration = 60;

            _count = 0;

            isOver = false;
            isGrowing = true;
            isFading = false;

            // setAlpha writes these 121 entries to mesh.colors. Unity expects that array to match
            // the mesh's vertex count, so each snare prefab mesh needs 121 vertices.
            vcolor = new Color[121];
            int i;
            for (i = 0; i < 121; i++)
            {
                vcolor[i] = new Color(1f, 1f, 1f, 1f);
            }

            mesh = main.GetComponent<MeshFilter>().mesh;
            transform = main.transform;

            _alpha = 1.0f;

            // The snare starts almost invisible. The grow lerp then starts from 0.01, not from
            // this value.
            _scale = 0.001f;
            // A random uniform target scale in [0.9, 1.1].
            float _scaleValue = (Random.value * 0.2f) + 0.9f;
            _targetScale = new Vector3(_scaleValue, _scaleValue, _scaleValue);
            transform.localScale = new Vector3(_scale, _scale, _scale);
        }

        public virtual void init()
        {

        }

        private float _scale;
        private Vector3 _targetScale;

        private float _alpha;

        public override void update()
        {
            LevelManager lm = Main.ROOT.levelManager;
            if (isGrowing)
            {
                transform.localScale = Vector3.Lerp(new Vector3(0.01f, 0.01f, 0.01f), _targetScale, _count / (float)_growDuration);

                // With _growDuration 8, counts 0 to 8 give t from 0 to 1, so growth takes 9 frames
                // and the counter is left at 9.
                if (_count++ >= _growDuration)
                {
                    isGrowing = false;
                }
            }
            else if (isFading)
            {
                // With _fadeDuration 60, alpha drops by 1/60 per frame and reaches 0 at count 60.
                // isOver is set on that same call.
                setAlpha(1 - (_count / (float)_fadeDuration));

                if (_count++ >= _fadeDuration)
                {
                    isOver = true;
                }
            }
            else
            {
                // The counter is not reset after growth, so the hold phase lasts _lifeDuration
                // minus the grow frames: 600 − 9 = 591 frames.
                if (_count++ >= _lifeDuration)
                {
                    isFading = true;
                    // The counter restarts so the fade begins at alpha 1.
                    _count = 0;
                }
            }
        }

        /// <summary>
        /// Has no explosion effect of its own; it only destroys the snare.
        /// </summary>
        public void explode()
        {
            destroy();
        }

        public override void destroy()
        {
            mesh = null;
            vcolor = null;
            transform = null;
            base.destroy();
        }

        /// <summary>
        /// Every vertex gets the same white colour with the new alpha, and the whole array is
        /// pushed to the mesh at once.
        /// </summary>
        public void setAlpha(float p_alpha)
        {
            _alpha = p_alpha;

            for (int i = 0; i < 121; i++)
            {
                vcolor[i] = new Color(1f, 1f, 1f, _alpha);
            }
            mesh.colors = vcolor;
        }
    }
}
