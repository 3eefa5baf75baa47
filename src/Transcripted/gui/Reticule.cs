/*
 * Draws two edge overlays, one on each side of the screen, through its own orthographic camera
 * that follows the main camera, and passes HP and shield ratios to their materials as shader
 * floats. The constructor creates the camera and builds both meshes at unit size; update() then
 * copies the main camera's rect, size and position and rebuilds the vertices to the current view
 * on every call. buildReticule adds the renderer, material and parenting only on the first call
 * per side and afterwards just replaces vertices. The ratio setters rely on the renderers that the
 * constructor's build calls add.
 */
using UnityEngine;

namespace Transcripted.gui
{
    public class Reticule
    {
        public GameObject reticuleLeft;
        public GameObject reticuleRight;

        private Camera _cam;
        private GameObject _camContainer;

        private float _hpRatio;
        private float _shieldRatio;

        public UnityEngine.Camera cam
        {
            get
            {
                return _cam;
            }
        }

        /// <summary>
        /// The first call per side creates the GameObject and a MeshFilter; a later call finds the
        /// renderer present and reuses the existing filter.
        /// </summary>
        private void buildReticule(bool isLeft, float p_with, float p_halfHeight)
        {
            if (isLeft && reticuleLeft == null)
            {
                reticuleLeft = new GameObject();
            }
            else if (!isLeft && reticuleRight == null)
            {
                reticuleRight = new GameObject();
            }

            GameObject reticuleGO = null;
            if (isLeft == true)
            {
                reticuleGO = reticuleLeft;
            }
            else
            {
                reticuleGO = reticuleRight;
            }

            MeshFilter mf = null;
            if (reticuleGO.renderer == null)
            {
                mf = reticuleGO.AddComponent<MeshFilter>();
            }
            else
            {
                mf = reticuleGO.GetComponent<MeshFilter>();
            }

            // Six vertices in three rows of two (bottom, middle, top), with x growing inward from
            // the screen edge: positive for the left side, negative for the right.
            Vector3[] newVertices = new Vector3[6];
            if (isLeft == true)
            {
                newVertices[0] = new Vector3(0, 0, 0);
                newVertices[1] = new Vector3(p_with, 0, 0); 
                newVertices[2] = new Vector3(0, p_halfHeight, 0);
                newVertices[3] = new Vector3(p_with, p_halfHeight, 0);
                newVertices[4] = new Vector3(0, p_halfHeight * 2, 0);
                newVertices[5] = new Vector3(p_with, p_halfHeight * 2, 0);
            }
            else
            {
                newVertices[0] = new Vector3(0, 0, 0); 
                newVertices[1] = new Vector3(0 - p_with, 0, 0);
                newVertices[2] = new Vector3(0, p_halfHeight, 0);
                newVertices[3] = new Vector3(0 - p_with, p_halfHeight, 0);
                newVertices[4] = new Vector3(0, p_halfHeight * 2, 0);
                newVertices[5] = new Vector3(0 - p_with, p_halfHeight * 2, 0);
            }

            // On the first build the vertices are set before the triangles so indices 0..5 are in
            // range; later builds keep the count at six, so the existing triangles stay valid.
            mf.mesh.vertices = newVertices;

            if (reticuleGO.renderer == null)
            {
                // Two quads stacked: rows 0-1 to 2-3, and rows 2-3 to 4-5.
                int[] newTriangles = new int[] { 0, 3, 1, 3, 0, 2, 2, 4, 3, 3, 4, 5 };
                mf.mesh.triangles = newTriangles;

                Vector2[] newUV = new Vector2[6];

                // V is 1 on the bottom and top rows and 0 in the middle, so each half maps the
                // texture once, mirrored about the centre line.
                newUV[0] = new Vector2(0, 1);
                newUV[1] = new Vector2(1, 1);
                newUV[2] = new Vector2(0, 0);
                newUV[3] = new Vector2(1, 0);
                newUV[4] = new Vector2(0, 1);
                newUV[5] = new Vector2(1, 1);

                mf.mesh.uv = newUV;

                Color[] newColors = new Color[6];

                // Alpha 0.9 only at the outer bottom and top corners; every other vertex is fully
                // transparent.
                newColors[0] = new Color(0, 0, 0, 0.9f);
                newColors[1] = new Color(0, 0, 0, 0);
                newColors[2] = new Color(0, 0, 0, 0);
                newColors[3] = new Color(0, 0, 0, 0);
                newColors[4] = new Color(0, 0, 0, 0.9f);
                newColors[5] = new Color(0, 0, 0, 0);

                mf.mesh.colors = newColors;

                Vector3[] normalsT = new Vector3[6];

                normalsT[0] = new Vector3(0, 0, -1);
                normalsT[1] = new Vector3(0, 0, -1);
                normalsT[2] = new Vector3(0, 0, -1);
                normalsT[3] = new Vector3(0, 0, -1);
                normalsT[4] = new Vector3(0, 0, -1);
                normalsT[5] = new Vector3(0, 0, -1);

                mf.mesh.normals = normalsT;

                MeshRenderer mr = reticuleGO.AddComponent<MeshRenderer>();
                reticuleGO.renderer.material = new Material(Resources.Load("Shaders/reticule_new") as Shader);
                reticuleGO.renderer.material.SetTexture("_MainTex", (Resources.Load("Textures/reticule") as Texture2D));
                reticuleGO.renderer.material.SetTexture("_GlowTex", (Resources.Load("Textures/reticuleGlows") as Texture2D));
                // The camera's culling mask admits only layer 11, so this layer value must be 11
                // for the overlay to show.
                reticuleGO.layer = Main.scalable2dGUILayer;

                reticuleGO.transform.parent = _camContainer.transform;
            }

            // Bounds must follow the new vertex extents, or the renderer culls against the old
            // unit-size box.
            mf.mesh.RecalculateBounds();
        }

        public Reticule()
        {
            _camContainer = new GameObject("reticuleCamera");
            _cam = _camContainer.AddComponent<Camera>();
            _camContainer.transform.position = Main.ROOT.camManager.mainCam.transform.position;

            _cam.orthographic = true;
            // Starting value only; update() overwrites it with the main camera's size.
            _cam.orthographicSize = Main.ROOT.appHeight * 0.5f;
            _cam.cullingMask = 1 << 11;
            // Nothing is cleared, so the overlay draws over the frame contents already rendered.
            _cam.clearFlags = CameraClearFlags.Nothing;
            _cam.depth = 0;

            // Unit-size placeholders; the real size is set on the first update().
            buildReticule(true, 1, 1);
            buildReticule(false, 1, 1);
        }

        public void setAvatarHPToTexture(float p_hpRatio)
        {
            // Unchanged values skip the SetFloat calls; since _hpRatio starts at 0, a first call
            // with 0 is also skipped until resetColor sets it to 1.
            if (_hpRatio == p_hpRatio)
            {
                return;
            }
            _hpRatio = p_hpRatio;

            reticuleLeft.renderer.material.SetFloat("_hpLeft", p_hpRatio);
            reticuleRight.renderer.material.SetFloat("_hpLeft", p_hpRatio);
        }

        public void setAvatarShieldToTexture(float p_shieldRatio)
        {
            if (_shieldRatio == p_shieldRatio)
            {
                return;
            }
            _shieldRatio = p_shieldRatio;

            reticuleLeft.renderer.material.SetFloat("_shieldLeft", p_shieldRatio);
            reticuleRight.renderer.material.SetFloat("_shieldLeft", p_shieldRatio);
        }

        public void resetColor()
        {
            _hpRatio = 1;
            _shieldRatio = 1;
            reticuleLeft.renderer.material.SetFloat("_hpLeft", 1);
            reticuleRight.renderer.material.SetFloat("_hpLeft", 1);
            reticuleLeft.renderer.material.SetFloat("_shieldLeft", 1);
            reticuleRight.renderer.material.SetFloat("_shieldLeft", 1);
        }

        public void update()
        {
            _cam.pixelRect = Main.ROOT.camManager.mainCam.camera.pixelRect;
            _cam.orthographicSize = Main.ROOT.camManager.mainCam.camera.orthographicSize;
            _camContainer.transform.position = Main.ROOT.camManager.mainCam.transform.position;

            // w is half the view width in world units. Example: size 450 and aspect 16/9 give w =
            // 800, so each side is 320 wide and 900 tall and sits at x = -800 or 800, y = -450.
            float w = _cam.orthographicSize * _cam.aspect;
            buildReticule(true, w * 0.4f, _cam.orthographicSize);
            buildReticule(false, w * 0.4f, _cam.orthographicSize);

            reticuleLeft.name = "reticuleLeft";
            reticuleLeft.transform.localPosition = new Vector3(0 - w, 0 - _cam.orthographicSize, 100);
            reticuleRight.name = "reticuleRight";
            reticuleRight.transform.localPosition = new Vector3(w, 0 - _cam.orthographicSize, 100);
        }
    }
}
